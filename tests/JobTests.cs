/*
 * Plays the game end to end through the Host that GameTest starts, one fact for each feature:
 * launch, server config, rounds and enemy waves, attacks, rage, retry and game over, shops,
 * attendance, coupons, settings, ads and saved progress. Each fact gets its own temporary
 * saved-data file. Launch and Main point the default HTTP proxy at a loopback GameServer, or at
 * port 1 when the server is meant to be down. Play marks the tutorial as seen and, by default,
 * holds the emitter, so most facts place enemies with Spawn and step time with Wait and Frames.
 * Most facts end with NoErrors, which fails if the engine logged any error.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using GoogleMobileAds.Api;
using GooglePlayGames;
using Melreza;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>One test for each job of the game, played through the scenes that the start builds.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Starts the host directly rather than through Launch, so this fact starts no GameServer and
	/// only watches the intro's loading and the first tap.
	/// </summary>
	[Fact]
	public void LaunchToMain()
	{
		host = Host.Start(prefs, 1);
		Engine.Frame();
		// After a single frame loading is partway: the pattern accepts 0% to 89% but never 100%,
		// and the tap prompt is still hidden.
		Assert.Matches("^[0-8]?[0-9]%$", host.Text("loading_text"));
		Assert.False(host.IsOpen("tap_to_start_text"));
		// One second of game time finishes the loading and shows the English prompt.
		host.Wait(1);
		Assert.Equal("100%", host.Text("loading_text"));
		Assert.Equal("Tap to start", host.Text("tap_to_start_text"));
		Assert.Equal("title_en", UnityEngine.Object.FindObjectOfType<IntroScene>().titleSpriteRenderer.sprite.name);
		Assert.Equal("en", GameProperty.Instance.GetLanguageCode());
		host.Tap("tap");
		host.Wait(0.5f);
		Assert.True(host.IsOpen("MainPanel"));
		Assert.Equal("Best: 0", host.Text("best_score_text"));
		Assert.Equal("Total: 0", host.Text("total_score_text"));
		Assert.Equal("0", host.Text("gem_text"));
		// Fresh saved data gives the basic costume, id 10000.
		Assert.Equal(10000, Hero.costumeInfo.id);
		Assert.Equal("hero_basic_avatar", Hero.avator.name);
		NoErrors();
	}

	/// <summary>
	/// Every value checked here comes from the config.json that GameServer reads.
	/// </summary>
	[Fact]
	public void ServerConfig()
	{
		Launch();
		Assert.Equal(50, GameCenter.Instance.rubiDropProbability);
		Assert.Equal(0.7f, GameCenter.Instance.delayChangeSubType);
		Assert.Equal(1.2f, GameCenter.Instance.delayChangeLV);
		Assert.Equal(0.2f, GameCenter.Instance.delayBomber);
		Assert.Equal(0.15f, GameCenter.Instance.waveDelayWeight);
		// The wave plan and its version are stored, so the server judged the client's wave_ver
		// older than its own; a missing or unparsable wave_ver counts as 0 there.
		Assert.Equal(2, GameProperty.Instance.GetWaveVersion());
		Assert.Equal(2, GameCenter.Instance.wavePattern.Count);
		Assert.Equal(2, JsonCount(GameProperty.Instance.GetWavePattern()));
		Assert.Equal(2, AdMobController.Instance.interstitialADPeriods.Count);
		Assert.Equal(1.5, AdMobController.Instance.maxInterstitialDelay);
		// Launch fixes the server's clock to serverTime, and the attendance time equals the
		// timestamp the server writes from that clock.
		Assert.Equal(serverTime, AttendanceController.Instance.currentUTCTimeStamp);
		NoErrors();
	}
	static int JsonCount(string json) { return LitJson.JsonMapper.ToObject(json).Count; }

	[Fact]
	public void RoundStart()
	{
		Main();
		// Attack speed level 1 shows up below as an animator attackSpeed of 1.1, the same value
		// Upgrades checks after buying that level.
		GameProperty.Instance.SetUpgradeAttackSpeed(1);
		GameProperty.Instance.SetDidShowTutorial(true);
		// Unlike Play, this leaves the emitter running, so the first enemy arrives on the game's
		// own schedule.
		host.Tap("play");
		Assert.True(Game.letsCrushObject.activeSelf);
		Assert.False(host.IsOpen("score_root"));
		Assert.Equal("cha_start", Hero.animator.currentState);
		Assert.Equal(1.1f, Hero.animator.GetFloat("attackSpeed"));
		Assert.Equal(1, UnityEngine.Object.FindObjectOfType<Background>().backgrounds.Count(b => b.activeSelf));
		// By 1.6 s the start banner is gone and no enemy exists yet; by 2.8 s exactly one has been
		// placed.
		host.Wait(1.6f);
		Assert.False(Game.letsCrushObject.activeSelf);
		Assert.Equal("0", host.Text("score_text"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		host.Wait(1.2f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
		NoErrors();
	}

	[Fact]
	public void EnemyWaves()
	{
		// The emitter runs freely, and the hero is made invincible so that the 1200 frames (40 s
		// at 30 frames a second) are not cut short by a death.
		Main(serverUp: false);
		Play(holdEmitter: false);
		Hero.isInvincibility = true;
		EmitController emitter = Game.emitController;
		LitJson.JsonData plan = GameCenter.Instance.wavePattern[0][emitter.waveType];
		var seen = new System.Collections.Generic.List<(string name, Vector3 at)>();
		for (int frame = 0; frame < 30 * 40; frame++)
		{
			// Each frame every live enemy is recorded once by name and position and then killed,
			// so each entry in seen is the place where an enemy appeared; dead ones are skipped.
			foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
			{
				AIBase ai = e.GetComponentInChildren<AIBase>();
				if (!ai.bDie) seen.Add((e.name, e.transform.position));
				ai.OnDead();
			}
			Engine.Frame();
		}
		foreach ((string name, Vector3 at) in seen)
		{
			// Enemies appear 6 units out on either side (within 1) at a height set by kind: eagles
			// at 1.5, miners at -2.5, all others at -1.94, the height Spawn uses by default.
			Assert.Equal(6f, Math.Abs(at.x), 1);
			Assert.Equal(name == "eagle" ? 1.5f : name == "miner" ? -2.5f : -1.94f, at.y, 2);
		}
		// Listed in enemy id order, so a plan entry's id indexes this array.
		string[] names = { "soldier", "archer", "bomber", "mole", "eagle", "miner" };
		// The first plan entry's count of enemies all share its kind, and the next enemy is of the
		// second entry's kind, so the emitter follows the plan in order.
		int first = (int)plan[0]["count"];
		Assert.All(seen.Take(first), e => Assert.Equal(names[(int)plan[0]["id"]], e.name));
		Assert.Equal(names[(int)plan[1]["id"]], seen[first].name);
		// After 40 s the emitter has either raised its wave level or cut its delay weight below 1.
		Assert.True(emitter.waveLv > 0 || emitter.weightDelay < 1);
		Assert.Contains(seen, e => e.at.x < 0);
		Assert.Contains(seen, e => e.at.x > 0);
	}

	[Fact]
	public void Attack()
	{
		Main();
		Play();
		// A soldier 1 unit to the left, near enough for one tap on the left to kill it.
		AIBase soldier = Spawn(0, -1.0f);
		// A drop chance of 100 makes the kill drop a coin for certain: the 100 coins from Main's
		// attendance reward become 110.
		soldier.coinDropProbability = 100;
		host.Frames(2);
		host.Tap("left");
		Assert.True(soldier.bDie);
		Assert.Equal("1", host.Text("score_text"));
		Assert.Equal(110, GameProperty.Instance.GetCoin());
		// One kill fills 1/30 of the rage gauge, which is why Rage starts the score at 29.
		Assert.Equal(1f / 30f, UnityEngine.Object.FindObjectOfType<InGamePanel>().rageAttackProgressImage.fillAmount, 4);
		Assert.Equal(Hero.Status.ATTACKING, Hero.status);
		host.Wait(0.3f);
		Assert.Equal(Hero.Status.IDLE, Hero.status);
		host.Wait(1.5f);
		// By 1.8 s the dead soldier has been destroyed; Unity's overloaded == makes a destroyed
		// object compare equal to null.
		Assert.True(soldier == null);
		// With no enemy left in reach, the L key plays the failed attack, and the hero is idle
		// again after 0.5 s.
		host.Key(KeyCode.L);
		Assert.Equal("cha_fail_attack", Hero.animator.currentState);
		host.Wait(0.5f);
		Assert.Equal(Hero.Status.IDLE, Hero.status);
		NoErrors();
	}

	[Fact]
	public void EnemyAttacksAndDeath()
	{
		Main();
		// Costume 10002 is set both in saved data and on the hero, so the round starts with 2
		// lives.
		GameProperty.Instance.SetCostumeID(10002);
		Hero.ApplyCostumeByID(10002, false);
		Play();
		Assert.Equal(2, Hero.Life);
		// One soldier beside the hero and one 20 units away, too far to reach the hero before the
		// death below.
		Spawn(0, 1.1f);
		AIBase far = Spawn(0, -20f);
		// The near soldier's hit costs one life and switches on invincibility with the reflecting
		// shield shown.
		host.Wait(0.6f);
		Assert.Equal(1, Hero.Life);
		Assert.True(Hero.isInvincibility);
		Assert.True(Hero.shieldReflectRootObject.activeInHierarchy);
		// A miner (id 5, at its own height of -2.5) attacks while the hero is invincible, so no
		// life is lost; by 2.2 s the invincibility has ended.
		Spawn(5, 1.1f, -2.5f);
		host.Wait(1.6f);
		Assert.False(Hero.isInvincibility);
		Assert.Equal(1, Hero.Life);
		// A bomber (id 2) then takes the last life and leaves a bomb effect.
		Spawn(2, -1.1f);
		host.Wait(0.6f);
		Assert.Equal(Hero.Status.DEAD, Hero.status);
		Assert.Equal("cha_dead01", Hero.animator.currentState);
		Assert.NotNull(Find("bomb_effect"));
		// The far soldier's parent does not move after the death, so enemies halt once the hero is
		// dead.
		float x = far.transform.parent.position.x;
		host.Wait(0.5f);
		Assert.Equal(x, far.transform.parent.position.x);
		// The retry panel is still closed 0.5 s after the death and open by 2.1 s.
		Assert.False(host.IsOpen("RetryPanel"));
		host.Wait(1.6f);
		Assert.True(host.IsOpen("RetryPanel"));
		NoErrors();
	}

	[Fact]
	public void Rage()
	{
		Main();
		Play();
		// One point short of a full gauge, so the soldier's kill fills it and makes the rage
		// button tappable.
		Game.RageScore = 29;
		AIBase first = Spawn(0, -1.0f);
		// An archer 3.5 units off on the right, out of reach of the left tap, left for the rage to
		// kill.
		AIBase second = Spawn(1, 3.5f);
		host.Frames(2);
		Assert.False(Game.uiController.ingamePanel.rageAttackButton.interactable);
		host.Tap("left");
		Assert.True(Game.uiController.ingamePanel.rageAttackButton.interactable);
		host.Wait(0.4f);
		Assert.True(host.Tap("rage"));
		Assert.True(Game.rageEffectObject.activeSelf);
		Assert.Equal(Hero.Status.RAGING, Hero.status);
		host.Wait(0.6f);
		Assert.True(second.bDie);
		Assert.NotNull(Find("bomb_effect"));
		Assert.True(Game.emitController.emitDelay > 2);
		host.Wait(0.8f);
		Assert.Equal(Hero.Status.IDLE, Hero.status);
		// After the rage ends the hero faces the emitter's current side.
		Assert.Equal(Game.emitController.bLeft, Hero.bLeftDirection);
		Assert.False(Game.rageEffectObject.activeSelf);
		// Score 2: the soldier from the tap and the archer from the rage.
		Assert.Equal("2", host.Text("score_text"));
		NoErrors();
	}

	/// <summary>
	/// Lets a soldier beside the hero attack for 2.8 s, long enough to kill the hero and open the
	/// retry panel; callers hold the emitter so that no other enemy interferes.
	/// </summary>
	void Die()
	{
		Spawn(0, 1.1f);
		host.Wait(2.8f);
		Assert.True(host.IsOpen("RetryPanel"));
	}

	[Fact]
	public void Retry()
	{
		Main();
		Play();
		Die();
		// The first retry costs 2 gems.
		Assert.Equal("x 2", host.Text("retry_price_text"));
		// With no gems, tapping the gem retry opens the gem shop instead.
		Assert.True(host.Tap("retry_gems"));
		Assert.True(host.IsOpen("IapPanel"));
		host.Tap("iap_close");
		// With 10 gems the retry takes 2, leaving 8.
		GameProperty.Instance.AddRubi(10);
		// Wave level and sub type are saved first so the test can see that the retried round
		// resumes the same wave.
		int waveLv = Game.emitController.waveLv, waveSubType = Game.emitController.waveSubType;
		host.Tap("retry_gems");
		Assert.Equal(8, GameProperty.Instance.GetRubi());
		Assert.True(host.Tap("tap_to_start"));
		Assert.False(host.IsOpen("RetryPanel"));
		Assert.False(host.IsOpen("TapToStartPanel"));
		Assert.Equal(waveLv, Game.emitController.waveLv);
		Assert.Equal(waveSubType, Game.emitController.waveSubType);
		host.Wait(2);
		// The retried round runs the emitter again, so it is held before the second death.
		Game.emitController.emitDelay = 1e6f;
		Die();
		// The second retry costs 4, double the first.
		Assert.Equal("x 4", host.Text("retry_price_text"));
		// The ad retry button can't be tapped here.
		Assert.False(host.Tap("retry_ad"));
		host.Tap("retry_close");
		Assert.True(host.IsOpen("GameoverPanel"));
		// Retries do not count as new games: one play in total after two deaths.
		Assert.Equal(1, GameProperty.Instance.GetGamePlayCount());
		NoErrors();
	}

	[Fact]
	public void GameOver()
	{
		Main();
		Play();
		// The score is set directly, so game over records 12 as both best and total score.
		Game.Score = 12;
		Die();
		host.Tap("retry_close");
		host.Wait(1);
		Assert.Equal("12", host.Text("gameover_score_text"));
		Assert.Equal(12, GameProperty.Instance.GetBestScore());
		Assert.Equal(12, GameProperty.Instance.GetTotalScore());
		Assert.True(host.IsOpen("new_best_mark"));
		Assert.Contains("YOUR_ACHIEVEMENT_ID_COMBO_10", GameProperty.Instance.GetAchivementsJsonstring());
		// The leaderboard now holds 12 as the local user's score.
		UnityEngine.SocialPlatforms.ILeaderboard board = Social.CreateLeaderboard();
		board.id = "YOUR_LEADERBOARD_ID";
		board.LoadScores(null);
		Assert.Equal(12, board.localUserScore.value);
		Assert.Contains("Analytics: gameover / score / 12", Output);
		// No interstitial after this first game over; one appears after the second game over
		// below.
		Assert.DoesNotContain("interstitial shown", Output);
		host.Tap("gameover_restart");
		Assert.False(host.IsOpen("GameoverPanel"));
		Game.emitController.emitDelay = 1e6f;
		host.Wait(2);
		Die();
		host.Tap("retry_close");
		Assert.Contains("interstitial shown", Output);
		// The second round scored nothing, so the total stays at 12.
		Assert.Equal(12, GameProperty.Instance.GetTotalScore());
		GameProperty property = GameProperty.Instance;
		host.Tap("gameover_home");
		host.Wait(0.5f);
		Assert.True(host.IsOpen("MainPanel"));
		// Going home keeps the same GameProperty instance rather than building a new one.
		Assert.Same(property, GameProperty.Instance);
		Assert.Equal("Best: 12", host.Text("best_score_text"));
		NoErrors();
	}

	[Fact]
	public void PauseAndBackKey()
	{
		Main();
		// On the main panel Escape opens the quit panel, and a second Escape closes it.
		host.Key(KeyCode.Escape);
		Assert.True(host.IsOpen("QuitPanel"));
		host.Key(KeyCode.Escape);
		Assert.False(host.IsOpen("QuitPanel"));
		Play();
		// During a round Escape pauses: the pause panel opens and the time scale drops to 0;
		// Escape again resumes at 1.
		host.Key(KeyCode.Escape);
		Assert.True(host.IsOpen("PausePanel"));
		Assert.Equal(0, Time.timeScale);
		host.Tap("pause_sound");
		Assert.False(GameProperty.Instance.GetSoundOn());
		host.Key(KeyCode.Escape);
		Assert.False(host.IsOpen("PausePanel"));
		Assert.Equal(1, Time.timeScale);
		// While an alert is shown, Escape does not open the pause panel.
		AlertViewController.Instance.Show("hello");
		host.Key(KeyCode.Escape);
		Assert.False(host.IsOpen("PausePanel"));
		host.Tap("alert_ok");
		Die();
		host.Tap("retry_close");
		// After game over Escape opens no pause panel, and the in-game panel is gone.
		host.Key(KeyCode.Escape);
		Assert.False(host.IsOpen("PausePanel"));
		Assert.False(host.IsOpen("InGamePanel"));
		NoErrors();
	}

	[Fact]
	public void Quit()
	{
		// Quitting ends the program, so this fact runs the start program as its own process;
		// GAME_PREFS and http_proxy stand in for what Launch sets in-process, and port 1 keeps the
		// server down.
		string dir = AppContext.BaseDirectory;
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(dir, "Player.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = dir
		};
		start.Environment["GAME_PREFS"] = prefs;
		start.Environment["http_proxy"] = "http://127.0.0.1:1";
		using Process p = Process.Start(start);
		// After quit_yes the process exits, so the last command, screen, is never echoed; the
		// final assert checks that.
		p.StandardInput.Write("wait 1\ntap tap\nwait 1\ntap alert_ok\ntap attendance_close\nkey Escape\ntap quit_yes\nscreen\n");
		p.StandardInput.Flush();
		string text = p.StandardOutput.ReadToEnd();
		// ReadToEnd returns only once the process closes its output, and the wait fails the fact
		// if the process has not exited within 20 s.
		Assert.True(p.WaitForExit(20000));
		Assert.Contains("opened QuitPanel", text);
		Assert.Contains("Analytics: exit_game / game_count / 0", text);
		Assert.DoesNotContain("> screen", text);
	}

	[Fact]
	public void Settings()
	{
		Main();
		AudioController audio = Util.GetAudioController();
		Assert.True(audio.bgMain.isPlaying);
		host.Tap("settings");
		// The music toggle mutes the main music without stopping it, and a second tap unmutes it.
		host.Tap("setting_music");
		Assert.True(audio.bgMain.mute);
		Assert.True(host.IsOpen("setting_music_off"));
		host.Tap("setting_music");
		Assert.False(audio.bgMain.mute);
		Assert.True(audio.bgMain.isPlaying);
		// With sound off the avatar's audio no longer plays on awake, and a coin drop plays no
		// sound.
		host.Tap("setting_sound");
		Assert.False(Hero.avator.GetComponent<AudioSource>().playOnAwake);
		audio.dropCoin.Stop();
		Game.DropCoin(Vector3.zero);
		Assert.False(audio.dropCoin.isPlaying);
		// A relaunch on the same saved data keeps sound off and music on.
		Launch();
		Assert.False(GameProperty.Instance.GetSoundOn());
		Assert.True(GameProperty.Instance.GetMusicOn());
		NoErrors();
	}

	[Fact]
	public void Upgrades()
	{
		Main();
		host.Tap("upgrades");
		Assert.Equal("100", host.Text("upgrade_speed_gold_text"));
		Assert.Equal("2", host.Text("upgrade_speed_gem_text"));
		// 50 coins is below the 100-coin price, so the purchase shows an alert instead.
		GameProperty.Instance.SetCoin(50);
		host.Tap("upgrade_speed_gold");
		Assert.Equal("Not enough coins.", host.Text("alert_message"));
		host.Tap("alert_ok");
		// With no gems the gem upgrade opens the gem shop.
		host.Tap("upgrade_rage_gem");
		Assert.True(host.IsOpen("IapPanel"));
		host.Tap("iap_close");
		// 1000 coins buys level 1 for 100, leaving 900, and the next level's price becomes 300.
		GameProperty.Instance.SetCoin(1000);
		host.Tap("upgrade_speed_gold");
		Assert.Equal(1, GameProperty.Instance.GetUpgradeAttackSpeed());
		Assert.Equal(900, GameProperty.Instance.GetCoin());
		Assert.Equal("300", host.Text("upgrade_speed_gold_text"));
		// The first progress mark turns on for level 1.
		Assert.Equal("upgrade_on", Find("upgrade_speed_progress").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name);
		host.Tap("upgrade_close");
		Play();
		Assert.Equal(1.1f, Hero.animator.GetFloat("attackSpeed"));
		NoErrors();
	}

	[Fact]
	public void CostumeShop()
	{
		Main();
		host.Tap("costume_shop");
		Assert.Equal("Smasher", host.Text("costume_name_text"));
		// The shop opens on the first of six costumes, moves the hero under the costume camera and
		// blurs the main camera.
		Assert.Equal("1/6", host.Text("costume_index_text"));
		Assert.Same(Find("costume_camera").transform, Hero.transform.parent);
		Assert.True(Game.mainCamera.blurComponent.enabled);
		host.Tap("costume_next");
		Assert.Equal("Knight", host.Text("costume_name_text"));
		Assert.Equal("500", host.Text("costume_price_text"));
		// A costume that isn't owned is shown in grayscale and has no select button.
		Assert.True(Find("costume_camera").GetComponent<Grayscale>().enabled);
		Assert.False(host.IsOpen("costume_select"));
		host.Tap("costume_buy");
		Assert.Equal("Not enough coins.", host.Text("alert_message"));
		host.Tap("alert_ok");
		// 600 coins buys the 500-coin knight after a confirm alert, leaving 100.
		GameProperty.Instance.SetCoin(600);
		host.Tap("costume_buy");
		Assert.Equal("Buy Knight?", host.Text("alert_message"));
		host.Tap("alert_ok");
		Assert.Equal(100, GameProperty.Instance.GetCoin());
		Assert.NotNull(Find("buy_costume_effect"));
		// Once the costume is owned, buy can't be tapped but select can, and selecting returns to
		// the main panel.
		Assert.False(host.Tap("costume_buy"));
		Assert.True(host.Tap("costume_select"));
		Assert.Equal(10001, GameProperty.Instance.GetCostumeID());
		Assert.True(host.IsOpen("MainPanel"));
		host.Tap("costume_shop");
		host.Tap("costume_next");
		// Leaving the shop on another costume keeps the selected knight on the hero and puts the
		// hero back under the background.
		host.Tap("costume_back");
		host.Frames(1);
		Assert.Equal(10001, Hero.costumeInfo.id);
		Assert.Equal("hero_knight_avatar", Hero.avator.name);
		Assert.Same(Find("Background").transform, Hero.transform.parent);
		NoErrors();
	}

	[Fact]
	public void GemShop()
	{
		Main();
		host.Tap("gem_shop");
		host.Frames(1);
		var cells = UnityEngine.Object.FindObjectsOfType<IapCell>();
		Assert.Equal(5, cells.Length);
		// Each cell shows gems with its bonus in red: the second pack gives 55 plus 5.
		Assert.Equal("x55<color=red> +5</color>", cells[1].daimondText.text);
		Assert.Equal("x10", cells[0].daimondText.text);
		Assert.Equal("1200원", cells[0].priceText.text);
		Assert.Equal("$39.99", cells[4].priceText.text);
		// Taps the second buy button; the store reports that purchase failed, so no gems are
		// added.
		host.Tap("iap_buy", 2);
		Assert.Contains("OnPurchaseFailed: FAIL. Product: 'gem_pack_2'", Output);
		Assert.Equal(0, GameProperty.Instance.GetRubi());
		// Completing coin_type2 afterwards through the store grants 60 gems, the 55 plus the 5
		// bonus.
		StandInStore.Current.CompletePurchase("coin_type2");
		Assert.Equal(60, GameProperty.Instance.GetRubi());
		NoErrors();
	}

	[Fact]
	public void ChargeByAd()
	{
		Main();
		host.Tap("charge");
		Assert.Equal("Watch an ad and get 3 gems.", host.Text("charge_text"));
		// The ad gives 3 gems and an alert; the charge panel is hidden while the alert is up and
		// comes back after OK.
		host.Tap("charge_watch");
		Assert.Contains("Ad: rewarded video shown", Output);
		Assert.Equal(3, GameProperty.Instance.GetRubi());
		Assert.Equal("You got 3 gems!", host.Text("alert_message"));
		Assert.False(host.IsOpen("ChargePanel"));
		host.Tap("alert_ok");
		Assert.True(host.IsOpen("ChargePanel"));
		NoErrors();
	}

	[Fact]
	public void Attendance()
	{
		Launch();
		// The day-one reward is paid only on OK: 0 coins while the alert is shown, 100 afterwards.
		Assert.Equal("You got 100 coins!", host.Text("alert_message"));
		Assert.Equal(0, GameProperty.Instance.GetCoin());
		host.Tap("alert_ok");
		Assert.Equal(100, GameProperty.Instance.GetCoin());
		// Only the first of the seven day marks is checked.
		var checks = UnityEngine.Object.FindObjectsOfType<AttendanceCell>().Select(c => c.checkMark.activeSelf).ToArray();
		Assert.Equal(new[] { true, false, false, false, false, false, false }, checks);
		// Moving the server clock on by one day (86400 s) makes the next launch pay day two's 150
		// coins.
		serverTime += 86400;
		Launch();
		Assert.Equal("You got 150 coins!", host.Text("alert_message"));
		Assert.Equal(2, GameProperty.Instance.GetAttendanceDays());
		NoErrors();
	}

	[Fact]
	public void Coupon()
	{
		Main();
		host.Tap("settings");
		host.Tap("setting_coupon");
		// An empty code can't be submitted.
		Assert.False(host.Tap("coupon_submit"));
		// Codes come from the coupons.csv that GameServer reads; this one gives 500 coins and 5
		// gems, taking coins from 100 to 600.
		host.Type("coupon_code", "BOTHWAYS");
		host.Tap("coupon_submit");
		Assert.Equal("You got 500 coins and 5 gems!", host.Text("alert_message"));
		Assert.Equal(600, GameProperty.Instance.GetCoin());
		Assert.Equal(5, GameProperty.Instance.GetRubi());
		host.Tap("alert_ok");
		// A costume coupon closes the settings, grants and selects the costume, and puts it on the
		// hero.
		host.Type("coupon_code", "NINJAGIFT");
		host.Tap("coupon_submit");
		Assert.False(host.IsOpen("SettingPanel"));
		Assert.Equal("You got Ninja and 5 gems!", host.Text("alert_message"));
		host.Tap("alert_ok");
		Assert.Equal(10003, GameProperty.Instance.GetCostumeID());
		Assert.Equal(10003, Hero.costumeInfo.id);
		Assert.True(ItemManager.Instance.ContainOpenItem(10003));
		// Starting and stopping a listener yields a loopback port that nothing listens on; as the
		// proxy it makes the next request fail to connect.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		closed.Stop();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
		host.Tap("settings");
		host.Tap("setting_coupon");
		host.Type("coupon_code", "WELCOME100");
		host.Tap("coupon_submit");
		// A failed request shows the network error and hides the busy indicator.
		Assert.Equal("Network error. Please try again.", host.Text("alert_message"));
		Assert.False(host.IsOpen("busy_indicator"));
		NoErrors();
	}

	[Fact]
	public void ConnectReward()
	{
		Main();
		host.Tap("reward");
		// One reward leaves the count at 199.
		Assert.Equal(199, GameProperty.Instance.GetConnectRewardCount());
		// The reward is either 10 coins (100 to 110) or one gem, and the fact accepts either.
		bool coin = GameProperty.Instance.GetCoin() == 110;
		Assert.True(coin || GameProperty.Instance.GetRubi() == 1);
		GameObject drop = Find(coin ? "coin_drop" : "gem_drop");
		// The drop appears at the hero's head.
		Assert.Equal(Hero.headPostionObject.transform.position, drop.transform.position);
		NoErrors();
	}

	[Fact]
	public void PlayGames()
	{
		Main();
		Assert.True(host.IsOpen("rank"));
		Assert.False(host.IsOpen("rank_sign_in"));
		// The rank button shows without the sign-in button, and the rank reads as a dash while
		// there is no score.
		Assert.Equal("Rank -", host.Text("rank_text"));
		// After a reported score and a saved rank of 5, reloading shows rank 1 with an up arrow of
		// 4, the gain from 5 to 1.
		Social.ReportScore(30, "YOUR_LEADERBOARD_ID", null);
		GameProperty.Instance.SetRanking(5);
		GooglePlayServiceController.Instance.LoadUsersAndDisplay();
		Assert.Equal("Rank1(<color=red>▲4</color>)", host.Text("rank_text"));
		Assert.Equal("rank_tier0", UnityEngine.Object.FindObjectOfType<MainPanel>().rankImage.sprite.name);
		host.Tap("rank");
		Assert.Contains("Play Games: leaderboard view YOUR_LEADERBOARD_ID", Output);
		host.Tap("achievements");
		Assert.Contains("Play Games: achievements view", Output);
		NoErrors();
	}

	[Fact]
	public void Language()
	{
		Main();
		host.Tap("settings");
		host.Tap("setting_language");
		host.Frames(1);
		// One cell per row of the language table, in its order.
		Assert.Equal(new[] { "English", "한국어" }, UnityEngine.Object.FindObjectsOfType<LanguageCell>().Select(c => c.title.text));
		// Choosing the second cell switches to Korean, and the main and settings texts follow.
		host.Tap("language_choose", 2);
		host.Wait(0.5f);
		Assert.Equal("ko", GameProperty.Instance.GetLanguageCode());
		Assert.Equal("최고 점수: 0", host.Text("best_score_text"));
		host.Tap("settings");
		host.Frames(1);
		Assert.Equal("설정", host.Text("setting_title"));
		NoErrors();
	}

	[Fact]
	public void Share()
	{
		Main();
		// Each share button writes its message and link to the console.
		host.Tap("share");
		host.Tap("share_general");
		host.Tap("share_facebook");
		host.Tap("share_twitter");
		Assert.Contains("Share: KingOfSmash: Welcome to KING OF SMASH! http://studio.example/kingofsmash", Output);
		Assert.Contains("Share to Facebook: http://studio.example/kingofsmash", Output);
		Assert.Contains("Share to Twitter: http://studio.example/kingofsmash", Output);
		NoErrors();
	}

	[Fact]
	public void Tutorial()
	{
		Main();
		// The first play opens the tutorial with time stopped; closing it saves it as seen and
		// restores the time scale.
		host.Tap("play");
		host.Frames(1);
		Assert.True(host.IsOpen("TutorialPanel"));
		Assert.Equal(0, Time.timeScale);
		host.Tap("tutorial_close");
		Assert.True(GameProperty.Instance.GetDidShowTutorial());
		Assert.Equal(1, Time.timeScale);
		// After a relaunch on the same saved data, play no longer opens the tutorial.
		Launch();
		host.Tap("alert_ok");
		host.Tap("play");
		host.Frames(1);
		Assert.False(host.IsOpen("TutorialPanel"));
		NoErrors();
	}

	[Fact]
	public void Ads()
	{
		Main();
		// The main panel shows a banner, and a rewarded video is already loaded.
		Assert.Contains("Ad: banner shown", Output);
		Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
		Play();
		// GameOver is called directly five times, each time closed with retry_close; an
		// interstitial has appeared by the second, and two appear in all.
		Game.GameOver();
		host.Tap("retry_close");
		Game.GameOver();
		host.Tap("retry_close");
		Assert.Contains("Ad: interstitial shown", Output);
		Game.GameOver();
		host.Tap("retry_close");
		Game.GameOver();
		host.Tap("retry_close");
		Game.GameOver();
		host.Tap("retry_close");
		Assert.Equal(2, Output.Split("Ad: interstitial shown").Length - 1);
		NoErrors();
	}

	[Fact]
	public void SavedProgress()
	{
		// Changes made here persist across a relaunch on the same saved data; serverTime is
		// unchanged, so no new attendance day is paid and coins stay at 100.
		Main();
		GameProperty.Instance.AddRubi(7);
		GameProperty.Instance.SetCostumeID(10002);
		GameProperty.Instance.SetUpgradeDex(2);
		GameProperty.Instance.SetMusicOn(false);
		Launch();
		Assert.Equal(100, GameProperty.Instance.GetCoin());
		Assert.Equal(7, GameProperty.Instance.GetRubi());
		Assert.Equal(10002, Hero.costumeInfo.id);
		Assert.Equal(2, GameProperty.Instance.GetUpgradeDex());
		Assert.False(GameProperty.Instance.GetMusicOn());
		Assert.Equal("en", GameProperty.Instance.GetLanguageCode());
		Assert.Equal(1, GameProperty.Instance.GetAttendanceDays());
		Assert.Equal("7", host.Text("gem_text"));
		NoErrors();
	}

	[Fact]
	public void AlertsAndBusyIndicator()
	{
		Main();
		bool ok = false, cancel = false;
		// Cancel runs only the cancel callback and closes the alert.
		AlertViewController.Instance.Confirm("Sure?", () => ok = true, () => cancel = true);
		host.Frames(1);
		host.Tap("alert_cancel");
		Assert.True(cancel && !ok);
		Assert.False(host.IsOpen("AlertView"));
		// A null cancel callback is accepted.
		AlertViewController.Instance.Confirm("Sure?", () => ok = true, null);
		host.Frames(1);
		host.Tap("alert_ok");
		Assert.True(ok);
		ActivityIndicatorController.Instance.Show();
		host.Frames(1);
		Assert.True(host.IsOpen("busy_indicator"));
		// While the busy indicator is shown, Escape opens no quit panel.
		host.Key(KeyCode.Escape);
		Assert.False(host.IsOpen("QuitPanel"));
		// The indicator closes by itself between 6.5 s and 7.1 s.
		host.Wait(6.5f);
		Assert.True(host.IsOpen("busy_indicator"));
		host.Wait(0.6f);
		Assert.False(host.IsOpen("busy_indicator"));
		NoErrors();
	}

	[Fact]
	public void ScreenFitAndFps()
	{
		// Screen is static, so the finally block puts the height back to 1920 for later facts.
		Screen.width = 1080;
		Screen.height = 2400;
		try
		{
			Main();
			Rect rect = Game.mainCamera.GetComponent<Camera>().rect;
			// The camera is letterboxed: a 9:16 view on a 1080x2400 screen takes 1920/2400 = 0.8
			// of the height, centred at y = (1 - 0.8) / 2 = 0.1, with the full width.
			Assert.Equal(0.8f, rect.height, 3);
			Assert.Equal(0.1f, rect.y, 3);
			Assert.Equal(1f, rect.width);
			host.Wait(3);
			// After 3 s the frame-time label reads 30 frames a second.
			Assert.Equal("33.3 ms (30 fps)", GUI.lastLabel);
		}
		finally { Screen.height = 1920; }
		NoErrors();
	}

	[Fact]
	public void Analytics()
	{
		Main();
		host.Tap("settings");
		host.Tap("setting_close");
		Play();
		// Opening the settings, tapping play and the round's start each log an analytics event.
		Assert.Contains("Analytics: game / ui_settings / 0", Output);
		Assert.Contains("Analytics: game / ui_play / 0", Output);
		Assert.Contains("Analytics: game / game_restart / 0", Output);
		NoErrors();
	}
}
