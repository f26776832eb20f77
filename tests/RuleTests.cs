/*
 * Tests that drive the game through the GameTest helpers (Launch, Main, Play, Spawn, the host's
 * taps, keys and waits, Engine.Frame) and then check the GameCenter, GameProperty and scene state
 * that results. Most tests enter the main screen with Main, and call Play before any gameplay
 * step. Between the helper calls, a test can set stored values directly through GameProperty,
 * which changes what later screens show. Tests also share a fake server time, the saved prefs file
 * and the captured Output.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Melreza;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ServerDownChangesNothing()
	{
		// With the server unreachable, every tuning value read here must keep its local default.
		Launch(serverUp: false);
		Assert.Equal(15, GameCenter.Instance.rubiDropProbability);
		Assert.Equal(0.8f, GameCenter.Instance.delayChangeSubType);
		Assert.Equal(0, GameProperty.Instance.GetWaveVersion());
		Assert.Equal(3, GameCenter.Instance.wavePattern.Count);
		Assert.Equal(1, AdMobController.Instance.interstitialADPeriods.Count);
		NoErrors();
	}

	[Fact]
	public void EmitterChangesSubWaveLevelAndCycleWithTheirDelays()
	{
		Main(serverUp: false);
		// Two top-level entries: the first holds two spawns with pre and post delays, the second
		// holds one spawn with a pre delay.
		GameCenter.Instance.wavePattern = LitJson.JsonMapper.ToObject(
			"[[[{\"id\":2,\"count\":1,\"term\":0.5,\"post_delay\":0.2},{\"id\":0,\"count\":1,\"term\":0.5,\"pre_delay\":0.3}]]," +
			"[[{\"id\":0,\"count\":1,\"term\":0.5,\"pre_delay\":0.1}]]]");
		Play(holdEmitter: false);
		// Invincibility keeps the hero alive for the whole run of frames, so emitting never stops
		// on a death.
		Hero.isInvincibility = true;
		EmitController emitter = Game.emitController;
		emitter.Reset();
		var pauses = new System.Collections.Generic.List<(int lv, int sub, float delay, float weight)>();
		float last = 0;
		// A pause is recorded only when emitDelay rises above the previous frame's value, meaning
		// a new delay was just set. The loop stops after 360 frames (30 × 12) or once three pauses
		// are found.
		for (int frame = 0; frame < 30 * 12 && pauses.Count < 3; frame++)
		{
			// Lowering weightDelay before the third pause lets the last assert show how the
			// emitter changes it: 0.5 set here, 0.4 expected.
			if (pauses.Count == 2) emitter.weightDelay = 0.5f;
			Engine.Frame();
			if (emitter.emitDelay > last) pauses.Add((emitter.waveLv, emitter.waveSubType, emitter.emitDelay, emitter.weightDelay));
			last = emitter.emitDelay;
		}
		Assert.Equal((0, 1), (pauses[0].lv, pauses[0].sub));
		// 0.8 (delayChangeSubType) + 0.1 + 0.3 + 0.2 + 0.5 = 1.9, compared to three decimal
		// places.
		Assert.Equal(0.8f + 0.1f + 0.3f + 0.2f + 0.5f, pauses[0].delay, 3);
		Assert.Equal((1, 0), (pauses[1].lv, pauses[1].sub));
		Assert.Equal(1.0f + 0.1f + 0.5f, pauses[1].delay, 3);
		Assert.Equal((0, 0, 2f), (pauses[2].lv, pauses[2].sub, pauses[2].delay));
		Assert.Equal(0.4f, pauses[2].weight);
	}

	[Fact]
	public void AttackHitsTheNearestLiveEnemyOnThatSideWithinRange()
	{
		Main();
		Play();
		// Two enemies on the left at -1.0 and -1.5, and one far to the right at 3.
		AIBase near = Spawn(0, -1.0f), behind = Spawn(0, -1.5f), other = Spawn(0, 3f);
		host.Frames(1);
		// Only the nearest left enemy may die; the one behind it survives the same tap.
		host.Tap("left");
		Assert.True(near.bDie);
		Assert.False(behind.bDie || other.bDie);
		host.Wait(0.3f);
		// The enemy at 3 is out of range, so the attack misses and plays the fail animation.
		host.Tap("right");
		Assert.False(other.bDie);
		Assert.Equal("cha_fail_attack", Hero.animator.currentState);
	}

	/// <summary>
	/// Each row pairs an enemy id and its spawn position with the death animation it must cause.
	/// </summary>
	[Theory]
	[InlineData(1, "cha_deadByAllow", 3.5f, -1.94f)]
	[InlineData(4, "cha_dead01", -4f, 1.5f)]
	[InlineData(3, "cha_deadBysword", 2.9f, -1.94f)]
	public void ArrowsEaglesAndMolesKillByTheirOwnCause(int id, string cause, float x, float y)
	{
		Main();
		Play();
		Spawn(id, x, y);
		host.Wait(2.5f);
		Assert.Equal(Hero.Status.DEAD, Hero.status);
		Assert.Equal(cause, Hero.animator.currentState);
		NoErrors();
	}

	[Fact]
	public void RetryPriceDoublesByCountAndTheAdOnlyComesFirst()
	{
		Main();
		Play();
		GameProperty.Instance.SetRubi(100);
		// The fourth price repeats x 8, so the five retries cost 2+4+8+8+16 = 38 gems, which gives
		// the 100 - 38 check below.
		string[] prices = { "x 2", "x 4", "x 8", "x 8", "x 16" };
		for (int i = 0; i < prices.Length; i++)
		{
			Game.GameOver();
			host.Frames(1);
			Assert.Equal(prices[i], host.Text("retry_price_text"));
			// The watch-ad button is interactable only on the first game over.
			Assert.Equal(i == 0, Game.uiController.ingamePanel.retryPanel.GetComponent<RetryPanel>().watchButton.interactable);
			host.Tap("retry_gems");
			host.Tap("tap_to_start");
		}
		Assert.Equal(100 - 38, GameProperty.Instance.GetRubi());
		Assert.Equal(0, GameProperty.Instance.GetGamePlayCount());
	}

	[Fact]
	public void AttendanceSameDayMissedDayAndAfterTheLastDay()
	{
		// The first launch shows the attendance alert and records day 1.
		Launch();
		host.Tap("alert_ok");
		Launch();
		Assert.False(host.IsOpen("AlertView"));
		Assert.Equal(1, GameProperty.Instance.GetAttendanceDays());
		// Skipping two days (2 × 86400 s) breaks the streak, so the count restarts at 1 while the
		// coin reward still shows.
		serverTime += 2 * 86400;
		Launch();
		Assert.Equal("You got 100 coins!", host.Text("alert_message"));
		Assert.Equal(1, GameProperty.Instance.GetAttendanceDays());
		GameProperty.Instance.SetAttendanceDays(7);
		// A finished seven-day streak also restarts at 1, and the maximum keeps 7.
		GameProperty.Instance.SetAttendanceStartTimestamp(serverTime - 7 * 86400);
		Launch();
		Assert.Equal("You got 100 coins!", host.Text("alert_message"));
		Assert.Equal(1, GameProperty.Instance.GetAttendanceDays());
		Assert.Equal(7, GameProperty.Instance.GetMaxAttendanceDays());
	}

	[Fact]
	public void CostumeBrowseWrapsAndMissionsUnlockWhenMet()
	{
		Main();
		// A best score of 150 meets the Ninja costume's mission target of 100.
		GameProperty.Instance.SetBestScore(150);
		host.Tap("costume_shop");
		host.Tap("costume_back");
		Assert.True(host.IsOpen("shop_new_mark"));
		host.Tap("costume_shop");
		// Going back from the first costume wraps to the last (6/6), and going forward from there
		// wraps to 1/6.
		host.Tap("costume_prev");
		Assert.Equal("6/6", host.Text("costume_index_text"));
		Assert.Equal("ATTENDANCE: 7days", host.Text("costume_mission_text"));
		Assert.Equal("1 / 7", host.Text("costume_mission_state_text"));
		Assert.False(host.IsOpen("costume_select"));
		host.Tap("costume_next");
		Assert.Equal("1/6", host.Text("costume_index_text"));
		// Three steps forward from 1/6 reach the Ninja costume.
		for (int i = 0; i < 3; i++) host.Tap("costume_next");
		Assert.Equal("Ninja", host.Text("costume_name_text"));
		Assert.Equal("150 / 100", host.Text("costume_mission_state_text"));
		Assert.True(host.IsOpen("costume_new_mark"));
		Assert.True(host.IsOpen("costume_select"));
		Assert.False(Find("costume_camera").GetComponent<Grayscale>().enabled);
		host.Tap("costume_select");
		// After selecting this costume the hero is expected to have 2 lives with the first heart
		// shown, and the shop's new mark is cleared.
		Assert.Equal(2, Hero.Life);
		Assert.True(Hero.firstHeart.activeSelf);
		Assert.False(host.IsOpen("shop_new_mark"));
	}

	[Fact]
	public void UpgradeAtTheTopLevelShowsMaxAndBuysNothing()
	{
		Main();
		// Level 4 is the top dex level, so the gold button buys nothing and the 5000 coins stay.
		GameProperty.Instance.SetUpgradeDex(4);
		GameProperty.Instance.SetCoin(5000);
		host.Tap("upgrades");
		Assert.True(host.IsOpen("upgrade_dex_max"));
		host.Tap("upgrade_dex_gold");
		Assert.Equal(4, GameProperty.Instance.GetUpgradeDex());
		Assert.Equal(5000, GameProperty.Instance.GetCoin());
	}

	[Fact]
	public void BackKeyClosesTheTopMostPanelFirst()
	{
		Main();
		host.Tap("settings");
		host.Tap("setting_coupon");
		// Each Escape closes only the topmost panel. With none left open, the next one opens the
		// quit panel.
		host.Key(KeyCode.Escape);
		Assert.False(host.IsOpen("CouponPanel"));
		Assert.True(host.IsOpen("SettingPanel"));
		host.Key(KeyCode.Escape);
		Assert.False(host.IsOpen("SettingPanel"));
		Assert.False(host.IsOpen("QuitPanel"));
		host.Key(KeyCode.Escape);
		Assert.True(host.IsOpen("QuitPanel"));
	}

	[Fact]
	public void CouponUsedInvalidAndReplyWithoutResult()
	{
		Main();
		host.Tap("settings");
		host.Tap("setting_coupon");
		// The same code used twice gives the already-used message; an unknown code gives the
		// invalid message. The one success lifts coins from 100 to 200.
		foreach ((string code, string message) in new[] { ("WELCOME100", "You got 100 coins!"), ("WELCOME100", "This coupon has already been used."), ("NOPE", "This coupon is not valid.") })
		{
			host.Type("coupon_code", code);
			host.Tap("coupon_submit");
			Assert.Equal(message, host.Text("alert_message"));
			host.Tap("alert_ok");
		}
		// Port 0 lets the OS pick a free port.
		TcpListener fake = new TcpListener(IPAddress.Loopback, 0);
		fake.Start();
		Task.Run(() =>
		{
			using TcpClient c = fake.AcceptTcpClient();
			using NetworkStream s = c.GetStream();
			// The fake reads the request once and answers 200 with an empty JSON object, a reply
			// with no result field.
			s.Read(new byte[4096], 0, 4096);
			byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\n{}");
			s.Write(reply, 0, reply.Length);
		});
		// The default proxy sends HttpClient requests to the fake listener instead of the real
		// server.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)fake.LocalEndpoint).Port);
		host.Type("coupon_code", "ANY");
		host.Tap("coupon_submit");
		fake.Stop();
		Assert.Equal("Network error. Please try again.", host.Text("alert_message"));
		// The reply without a result must show the network error and add no coins.
		Assert.Equal(200, GameProperty.Instance.GetCoin());
	}

	[Fact]
	public void EditedSavedValueReadsAsItsDefault()
	{
		Main();
		Assert.Equal(100, GameProperty.Instance.GetCoin());
		// The stored coin value is changed by hand. On the next launch the edited entry reads as
		// 0, while the untouched attendance entry still reads 1.
		File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("\"coin\":\"s:100\"", "\"coin\":\"s:99999\""));
		Launch();
		Assert.Equal(0, GameProperty.Instance.GetCoin());
		Assert.Equal(1, GameProperty.Instance.GetAttendanceDays());
	}

	[Fact]
	public void ForgedReceiptCreditsNothing()
	{
		Main();
		Product product = StandInStore.Current.products.WithID("coin_type1");
		// The receipt names a product other than coin_type1 and carries a bogus payload, so
		// processing it must grant no gems and log the invalid-receipt line.
		product.receipt = "GooglePlay|" + Application.bundleIdentifier + "|gem_pack_1|forged";
		UnityEngine.Object.FindObjectOfType<Purchaser>().ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		Assert.Equal(0, GameProperty.Instance.GetRubi());
		Assert.Contains("Invalid receipt, not unlocking content.", Output);
	}

	[Fact]
	public void RankShowsTierAndChangeAgainstTheSavedRank()
	{
		Main();
		MainPanel main = UnityEngine.Object.FindObjectOfType<MainPanel>();
		GameProperty.Instance.SetRanking(5);
		// Saved rank 5 against new rank 12 shows ▼7 (12 - 5) and tier 2, and the saved rank
		// becomes 12.
		main.SetRank(12);
		Assert.Equal("Rank12(<color=aqua>▼7</color>)", main.rankText.text);
		Assert.Equal("rank_tier2", main.rankImage.sprite.name);
		Assert.Equal(12, GameProperty.Instance.GetRanking());
		main.SetRank(1500);
		Assert.Equal("rank_tier6", main.rankImage.sprite.name);
	}

	[Fact]
	public void ConnectRewardDoesNothingWhenNoneAreLeft()
	{
		Main();
		// With zero rewards left, tapping reward must leave coins at 100 and gems at 0.
		GameProperty.Instance.SetConnectRewardCount(0);
		host.Tap("reward");
		Assert.Equal(100, GameProperty.Instance.GetCoin());
		Assert.Equal(0, GameProperty.Instance.GetRubi());
	}

	[Fact]
	public void InputRightAfterASceneLoadAndARageHitInASpawnFrameFindStartedObjects()
	{
		Main();
		Play();
		// An enemy at 1.1 reaches the hero within the 2.8 s wait, which leads to the retry panel
		// and then the game-over panel.
		Spawn(0, 1.1f);
		host.Wait(2.8f);
		host.Tap("retry_close");
		host.Wait(1);
		host.Tap("gameover_home");
		// Tap returns true only if the play button was found on the same frame the scene loaded.
		Assert.True(host.Tap("play"));
		Assert.Equal("cha_start", Hero.animator.currentState);
		host.Wait(2);
		EmitController emitter = Game.emitController;
		Hero.isInvincibility = true;
		host.Key(KeyCode.K);
		emitter.weightDelay = 0;
		// Zeroing emitDelay every frame forces a spawn on each frame, for up to 60 frames, until
		// emitDelay reads 2.5. Every enemy left, including any spawned on the same frame as the K
		// key hit, must be dead.
		for (int frame = 0; frame < 60 && emitter.emitDelay != 2.5f; frame++)
		{
			emitter.emitDelay = 0;
			Engine.Frame();
		}
		Assert.Equal(2.5f, emitter.emitDelay);
		Assert.All(GameObject.FindGameObjectsWithTag("Enemy"), e => Assert.True(e.GetComponentInChildren<AIBase>().bDie));
		NoErrors();
	}

	[Fact]
	public void PlayGamesRankSurvivesARestartAndADeclinedSignInShowsTheSignInButtons()
	{
		Main();
		// Reports a score of 30 and loads it before the restart, so the rank shown later comes
		// from before the relaunch.
		Social.ReportScore(30, "YOUR_LEADERBOARD_ID", null);
		GooglePlayServiceController.Instance.LoadUsersAndDisplay();
		Environment.SetEnvironmentVariable("PLAY_GAMES_DECLINE_SIGN_IN", "1");
		// The finally clears the variable even if Launch throws, so later tests are not declined.
		try { Launch(); }
		finally { Environment.SetEnvironmentVariable("PLAY_GAMES_DECLINE_SIGN_IN", null); }
		Assert.True(host.IsOpen("rank_sign_in"));
		Assert.False(host.IsOpen("rank"));
		// Signing in from the achievements button must bring back the rank view showing Rank1.
		Assert.True(host.Tap("achievements_sign_in"));
		Assert.True(host.IsOpen("rank"));
		Assert.Equal("Rank1", host.Text("rank_text"));
		NoErrors();
	}
}
