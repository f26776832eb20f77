// The host's part of the scenes: what Unity's scene and prefab files would hold, built in code
// out of the game's own classes. Art is left out; sprites are blank placeholders.
using System.Collections.Generic;
using Melreza;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Hands Engine a builder for each scene index and each prefab path. Each builder creates
/// GameObjects, sets the game components' fields as a scene file would, and wires buttons to
/// persistent onClick calls.
/// </summary>
public static class Scenes
{
	/// <summary>Registers the prefabs under their Resources paths and the two scene builders.</summary>
	public static void Register()
	{
		// Index 0 is the scene Host.Start loads first.
		Engine.Scenes[0] = BuildIntro;
		Engine.Scenes[1] = BuildMain;
		Engine.Prefab("GAv3", () => { GameObject g = Go("GAv3"); Add<GoogleAnalyticsV3>(g); return g; });
		Engine.Prefab("AlertView", BuildAlertView);
		// Reading infoList goes through the parser's Instance, so the costume CSV is read during
		// registration. Each iteration's lambda captures its own info, so each path builds its own
		// costume name.
		foreach (CostumeInfo info in CostumeInfoParser.Instance.infoList)
			Engine.Prefab("costume/" + info.prefebsName, () => BuildCostume(info.prefebsName));
	}

	// ---- helpers ----

	static GameObject Go(string name, GameObject parent = null, bool active = true, string tag = null)
	{
		// SetParent with worldPositionStays false keeps the local values, so positions set later
		// by At are relative to the parent.
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		if (tag != null) g.tag = tag;
		// Deactivating happens after parenting and tagging. Components added afterwards sit on an
		// inactive object, and Host's FindObjectsOfType lookups don't see it until it is
		// activated.
		if (!active) g.SetActive(false);
		return g;
	}
	static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
	/// <summary>
	/// Returns the same object so that creation, placement and assignment fit in one expression.
	/// </summary>
	static GameObject At(GameObject g, float x, float y, float z = 0) { g.transform.localPosition = new Vector3(x, y, z); return g; }
	/// <summary>
	/// The controller comes from a Resources path. When nothing is found there, Resources.Load
	/// gives null and the Animator has no controller.
	/// </summary>
	static Animator Anim(GameObject g, string controller)
	{
		Animator a = Add<Animator>(g);
		a.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(controller);
		return a;
	}
	/// <summary>
	/// When a key is given, a LocalizedText component carries it. The text starts as passed, which
	/// is often empty, and Host.Changes skips empty texts.
	/// </summary>
	static Text Label(string name, GameObject parent, string text = "", string key = null)
	{
		Text t = Add<Text>(Go(name, parent));
		t.text = text;
		if (key != null) Add<LocalizedText>(t.gameObject).localizedKey = key;
		return t;
	}
	/// <summary>
	/// The sprite's Resources path is the object's own name, for example "rank_image".
	/// </summary>
	static Image Img(string name, GameObject parent, bool active = true)
	{
		Image i = Add<Image>(Go(name, parent, active));
		i.sprite = Resources.Load<Sprite>(name);
		return i;
	}
	static (Object, string, object) On(Object target, string method, object argument = null) { return (target, method, argument); }
	/// <summary>A button wired as the scene's onClick would be, with the game's click sound and animation.</summary>
	static Button Btn(string name, GameObject parent, params (Object target, string method, object argument)[] calls)
	{
		GameObject g = Go(name, parent);
		Add<Animator>(g);
		Button b = Add<Button>(g);
		Add<MelrezaButton>(g);
		foreach ((Object target, string method, object argument) c in calls) b.onClick.AddPersistent(c.target, c.method, c.argument);
		return b;
	}
	/// <summary>
	/// Reports the action string through GAProxy.ReportUIAction. It is appended last in most button
	/// call lists.
	/// </summary>
	static (Object, string, object) Ui(GAProxy ga, string action) { return On(ga, "ReportUIAction", action); }
	/// <summary>
	/// No Resources path is given. The returned object goes into a prefab field, and each call
	/// builds its own named effect with the "effect" controller.
	/// </summary>
	static GameObject Effect(string name)
	{
		return Engine.Prefab(null, () =>
		{
			GameObject g = Go(name);
			Anim(g, "effect");
			Add<AnimatorEventHandler>(g);
			return g;
		});
	}

	// ---- prefabs ----

	static GameObject BuildAlertView()
	{
		// The object is named AlertView, which Host counts as a panel, so opening and closing it
		// are reported.
		GameObject root = Go("AlertView");
		AlertView view = Add<AlertView>(root);
		view.titleText = Label("alert_message", root);
		view.confirmRootPanel = Go("alert_confirm", root);
		view.okRootPanel = Go("alert_single", root);
		view.okText = Label("alert_ok_label", view.confirmRootPanel, "OK");
		view.cancelText = Label("alert_cancel_label", view.confirmRootPanel, "Cancel");
		Btn("alert_ok", view.confirmRootPanel, On(view, "okButtonClicked"));
		Btn("alert_cancel", view.confirmRootPanel, On(view, "cancelButtonClicked"));
		// A second button named alert_ok sits under the single-button root. When both roots are
		// active, Host's tap count n chooses between them.
		Btn("alert_ok", view.okRootPanel, On(view, "okButtonClicked"));
		return root;
	}

	/// <summary>A costume: a shell whose first child is the avatar, with the shield holder and the "come on" effect.</summary>
	static GameObject BuildCostume(string name)
	{
		// The avatar's name is the shell's name plus "_avatar", and it holds the hero controller,
		// the audio and the two children that the summary names.
		GameObject shell = Go(name);
		GameObject avatar = Go(name + "_avatar", shell);
		Anim(avatar, "hero");
		Add<AudioSource>(avatar);
		Go("shield_holder", avatar);
		Add<SpriteRenderer>(Go("eff_comeon", avatar));
		return shell;
	}

	/// <summary>
	/// The root is tagged Enemy so Host.Screen can find it by tag, but the AI, the collider and the
	/// animator sit on the _body child. Screen reaches the AI with GetComponentInChildren. childTag
	/// tags only that body.
	/// </summary>
	static GameObject Enemy<T>(string name, float speed, float range, float coinDrop, string deadAnimation, string controller, string childTag = null) where T : AIBase
	{
		return Engine.Prefab(null, () =>
		{
			GameObject root = Go(name, null, true, "Enemy");
			GameObject body = Go(name + "_body", root, true, childTag);
			Anim(body, controller);
			Add<Collider2D>(body);
			// The numeric arguments are copied straight into the AI's fields.
			T ai = Add<T>(body);
			ai.speed = speed;
			ai.attackRange = range;
			ai.coinDropProbability = coinDrop;
			ai.heroDeadAnimationName = deadAnimation;
			return root;
		});
	}

	// ---- scene 0: intro ----

	static void BuildIntro()
	{
		GameObject root = Go("Intro");
		IntroScene intro = Add<IntroScene>(root);
		intro.loadingAnimator = Anim(Go("loading", root), "loading");
		intro.enTitle = Resources.Load<Sprite>("title_en");
		intro.koTitle = Resources.Load<Sprite>("title_ko");
		intro.titleSpriteRenderer = Add<SpriteRenderer>(Go("title", root));
		intro.title2SpriteRenderer = Add<SpriteRenderer>(Go("title_shadow", root));
		intro.loadingText = Label("loading_text", root, "0%");
		intro.tabToStartText = Label("tap_to_start_text", root, "", "tap_to_start");
		// A plain Button with no Animator or MelrezaButton. Host reaches it as "tap tap", and it
		// calls the intro's LoadMainScene.
		Add<Button>(Go("tap", root)).onClick.AddPersistent(intro, "LoadMainScene");
		// Sits at the root, outside the Intro object.
		Add<ServerConfigCenter>(Go("ServerConfigCenter"));
	}

	// ---- scene 1: main ----

	static void BuildMain()
	{
		// Sounds
		AudioController audio = Add<AudioController>(Go("AudioController"));
		// DeclaredOnly skips inherited fields. Every public instance field that AudioController
		// declares gets a child AudioSource named sound_<field>, so each of those fields must
		// accept an AudioSource or SetValue throws.
		foreach (System.Reflection.FieldInfo f in typeof(AudioController).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
		{
			AudioSource s = Add<AudioSource>(Go("sound_" + f.Name, audio.gameObject));
			// Keeps the sounds silent until something plays them.
			s.playOnAwake = false;
			f.SetValue(audio, s);
		}

		// UI
		GameObject canvas = Go("Canvas");
		UIController ui = Add<UIController>(canvas);
		// The only GAProxy. Every Ui(ga, ...) call below targets it.
		GAProxy ga = Add<GAProxy>(canvas);

		// MainPanel is the one panel under Canvas that is built active. The panels after it start
		// hidden and are opened by button calls.
		GameObject mainGo = Go("MainPanel", canvas);
		MainPanel main = Add<MainPanel>(mainGo);
		ui.mainPanel = main;
		main.coinText = Label("coin_text", mainGo);
		main.rubiText = Label("gem_text", mainGo);
		main.bestScoreText = Label("best_score_text", mainGo);
		main.totalScoreText = Label("total_score_text", mainGo);
		main.rankText = Label("rank_text", mainGo);
		main.rewardText = Label("reward_text", mainGo);
		main.rankImage = Img("rank_image", mainGo);
		main.rankSprites = new Sprite[7];
		// Fills seven slots from rank_tier0 through rank_tier6.
		for (int i = 0; i < 7; i++) main.rankSprites[i] = Resources.Load<Sprite>("rank_tier" + i);
		main.shopNewMark = Go("shop_new_mark", mainGo);
		main.rankActivityIndicatorView = Go("rank_busy", mainGo, false);

		// Gameover, pause, retry and tutorial panels are children of this inactive panel.
		// Activating any one of them shows nothing until InGamePanel is active too.
		GameObject ingameGo = Go("InGamePanel", canvas, false);
		InGamePanel ingame = Add<InGamePanel>(ingameGo);
		ui.ingamePanel = ingame;
		ingame.coinText = Label("ingame_coin_text", ingameGo);
		ingame.rubiText = Label("ingame_gem_text", ingameGo);
		ingame.rootScoreText = Go("score_root", ingameGo);
		ingame.scoreText = Label("score_text", ingame.rootScoreText, "0");
		// The score animation runs on the text's own object.
		Anim(ingame.scoreText.gameObject, "score");
		ingame.rageGaugeController = Add<GaugeController>(Go("rage_gauge", ingameGo));
		ingame.rageGaugeController.initialScale = 1;
		ingame.rageAttackProgressImage = Img("rage_progress", ingameGo);

		GameObject gameoverGo = Go("GameoverPanel", ingameGo, false);
		GameoverPanel gameover = Add<GameoverPanel>(gameoverGo);
		ingame.gameoverPanel = gameover;
		Anim(gameoverGo, "gameover");
		gameover.numberCounter = Add<NumberCounter>(gameoverGo);
		gameover.scoreText = Label("gameover_score_text", gameoverGo);
		gameover.bestScoreText = Label("gameover_best_text", gameoverGo);
		gameover.newReword = Go("new_best_mark", gameoverGo, false);
		Label("gameover_title", gameoverGo, "", "game_over");

		GameObject pauseGo = Go("PausePanel", ingameGo, false);
		PausePanel pause = Add<PausePanel>(pauseGo);
		ingame.pausePanel = pause;
		pause.musicOffImage = Img("pause_music_off", pauseGo);
		pause.soundOffImage = Img("pause_sound_off", pauseGo);
		Label("pause_title", pauseGo, "", "pause");

		GameObject retryGo = Go("RetryPanel", ingameGo, false);
		RetryPanel retry = Add<RetryPanel>(retryGo);
		Anim(retryGo, "panel");
		// The same GameObject is given to both the in-game panel and the UIController.
		// retry.gameController is set later, once GameController exists.
		ingame.retryPanel = retryGo;
		ui.retryPanel = retryGo;
		retry.uiController = ui;
		retry.rubyText = Label("retry_price_text", retryGo);
		Label("retry_title", retryGo, "", "retry_title");

		GameObject tutorialGo = Go("TutorialPanel", ingameGo, false);
		ingame.tutorialPanel = Add<TutorialPanel>(tutorialGo);
		Label("tutorial_text", tutorialGo, "", "tutorial_message");

		// Parented to Canvas rather than InGamePanel, so it can show while the in-game panel is
		// hidden.
		GameObject tapGo = Go("TapToStartPanel", canvas, false);
		ui.clickToStartPanel = tapGo;
		Label("tap_to_start_label", tapGo, "", "tap_to_start");

		GameObject costumeGo = Go("CostumePanel", canvas, false);
		CostumePanel costume = Add<CostumePanel>(costumeGo);
		ui.costumePanel = costume;
		costume.uiController = ui;
		costume.nameText = Label("costume_name_text", costumeGo);
		costume.coinText = Label("costume_coin_text", costumeGo);
		costume.rubiText = Label("costume_gem_text", costumeGo);
		costume.indexText = Label("costume_index_text", costumeGo);
		costume.rubiMarkImage = Img("costume_gem_mark", costumeGo);
		costume.coinMarkImage = Img("costume_coin_mark", costumeGo);
		// A plain Button with no listeners added here. Its text, state text and gauge are its
		// children.
		costume.missionableButton = Add<Button>(Go("costume_mission", costumeGo));
		costume.missionableText = Label("costume_mission_text", costume.missionableButton.gameObject);
		costume.missionStateText = Label("costume_mission_state_text", costume.missionableButton.gameObject);
		costume.missionGaugeView = Add<GaugeController>(Go("costume_mission_gauge", costume.missionableButton.gameObject));
		costume.missionGaugeView.initialScale = 1;
		costume.newMark = Go("costume_new_mark", costumeGo, false);

		GameObject upgradeGo = Go("UpgradePanel", canvas, false);
		Add<UpgradePanel>(upgradeGo);
		Label("upgrade_title", upgradeGo, "", "upgrade");
		// The cells are collected so their buy buttons can be added once the button section runs.
		List<UpgradeCell> cells = new List<UpgradeCell>();
		foreach ((string key, UpgradeInfo.TYPE type) in new[] { ("speed", UpgradeInfo.TYPE.ATTACK_SPEED), ("dex", UpgradeInfo.TYPE.DEX), ("rage", UpgradeInfo.TYPE.RAGE) })
		{
			GameObject cellGo = Go("upgrade_" + key, upgradeGo);
			UpgradeCell cell = Add<UpgradeCell>(cellGo);
			cell.upgradeType = type;
			// "speed" takes the localization key upgrade_attack_speed, while "dex" and "rage" use
			// upgrade_dex and upgrade_rage.
			Label("upgrade_" + key + "_name", cellGo, "", "upgrade_" + (key == "speed" ? "attack_speed" : key));
			cell.goldText = Label("upgrade_" + key + "_gold_text", cellGo);
			cell.daimondText = Label("upgrade_" + key + "_gem_text", cellGo);
			cell.constraintScoreText = Label("upgrade_" + key + "_score_text", cellGo);
			cell.progressParentView = Go("upgrade_" + key + "_progress", cellGo);
			// Four child Images, light0 through light3, with no sprite, under each cell's progress
			// parent.
			for (int i = 0; i < 4; i++) Add<Image>(Go("light" + i, cell.progressParentView));
			// A plain inactive GameObject, not a Button.
			cell.maxButton = Go("upgrade_" + key + "_max", cellGo, false);
			cells.Add(cell);
		}

		GameObject iapGo = Go("IapPanel", canvas, false);
		IapPanel iap = Add<IapPanel>(iapGo);
		Anim(iapGo, "panel");
		ui.iapPanel = iap;
		Label("iap_title", iapGo, "", "gem_shop");
		iap.contentView = Go("iap_content", iapGo);
		// The content view already holds this child before any cells are made from the prefab
		// below.
		Go("placeholder_cell", iap.contentView);
		iap.iapCellPrefebs = Engine.Prefab(null, () =>
		{
			GameObject g = Go("IapCell");
			IapCell c = Add<IapCell>(g);
			c.daimondText = Label("iap_gems_text", g);
			c.priceText = Label("iap_price_text", g);
			// Each cell's buy button targets that same cell's IapCell.
			Btn("iap_buy", g, On(c, "Buy"));
			return g;
		});

		GameObject chargeGo = Go("ChargePanel", canvas, false);
		ChargePanel charge = Add<ChargePanel>(chargeGo);
		// UIController receives the GameObject here, unlike the iap and attendance panels, which
		// pass their components.
		ui.chargePanel = chargeGo;
		charge.chargeText = Label("charge_text", chargeGo);

		GameObject attendanceGo = Go("AttendancePanel", canvas, false);
		AttendancePanel attendance = Add<AttendancePanel>(attendanceGo);
		ui.attendancePanel = attendance;
		Label("attendance_title", attendanceGo, "", "attendance");
		attendance.contentView = Go("attendance_content", attendanceGo);
		attendance.attendanceCellPrefebs = Engine.Prefab(null, () =>
		{
			GameObject g = Go("AttendanceCell");
			AttendanceCell c = Add<AttendanceCell>(g);
			c.dayText = Label("attendance_day_text", g);
			c.checkMark = Go("attendance_check", g);
			c.goldImage = Img("attendance_reward_image", g);
			return g;
		});

		GameObject settingGo = Go("SettingPanel", canvas, false);
		SettingPanel setting = Add<SettingPanel>(settingGo);
		Label("setting_title", settingGo, "", "settings");
		// The settings panel gets plain GameObjects, whereas the pause panel gets Image
		// components.
		setting.musicOffImage = Go("setting_music_off", settingGo);
		setting.soundOffImage = Go("setting_sound_off", settingGo);

		GameObject couponGo = Go("CouponPanel", canvas, false);
		CouponPanel coupon = Add<CouponPanel>(couponGo);
		Label("coupon_title", couponGo, "", "coupon");
		// Host's "type coupon_code <text>" sets this field's text.
		coupon.inputField = Add<InputField>(Go("coupon_code", couponGo));

		GameObject languageGo = Go("SelectLanguagePanel", canvas, false);
		SelectLanguagePanel language = Add<SelectLanguagePanel>(languageGo);
		Label("language_title", languageGo, "", "language");
		language.contentView = Go("language_content", languageGo);
		language.languageCellPrefebs = Engine.Prefab(null, () =>
		{
			GameObject g = Go("LanguageCell");
			LanguageCell c = Add<LanguageCell>(g);
			c.title = Label("language_name_text", g);
			Btn("language_choose", g, On(c, "ChangeLanguage"));
			return g;
		});

		GameObject shareGo = Go("SocialSharePanel", canvas, false);
		SocialSharePanel share = Add<SocialSharePanel>(shareGo);
		ui.socialSharePanel = share;
		Label("share_title", shareGo, "", "share");

		GameObject quitGo = Go("QuitPanel", canvas, false);
		QuitPanel quit = Add<QuitPanel>(quitGo);
		ui.quitPanel = quitGo;
		Label("quit_text", quitGo, "", "quit_message");

		// The fader's name doesn't match Host's panel test, so its changes go unreported.
		// busy_indicator does match.
		ui.faderPanel = Go("fader", canvas, false);
		ui.activityIndicatorView = Add<ActivityIndicatorView>(Go("busy_indicator", canvas, false));

		// World
		GameObject backgroundGo = Go("Background");
		Background background = Add<Background>(backgroundGo);
		Anim(backgroundGo, "background");
		// The three background layers are children of the shake object, so CameraShake's offsets
		// move all of them together. The mole centers are siblings of the shake object and stay
		// still.
		GameObject shake = Go("background_shake", backgroundGo);
		background.backgroundShake = Add<CameraShake>(shake);
		background.backgrounds = new GameObject[3];
		for (int i = 0; i < 3; i++) background.backgrounds[i] = Go("background" + i, shake);
		background.leftMoleCenter = At(Go("left_mole_center", backgroundGo), -2.5f, 2f);
		background.rightMoleCenter = At(Go("right_mole_center", backgroundGo), 2.5f, 2f);
		costume.backgroud = background;

		// The hero sits under Background at local y -1.94, the same y the emitter uses for ground
		// spawns at x ±6. Its z is 10 and its scale is 0.5.
		GameObject heroGo = At(Go("Hero", backgroundGo, true, "Hero"), 0, -1.94f, 10);
		heroGo.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		Hero hero = Add<Hero>(heroGo);
		Add<Collider2D>(heroGo).size = new Vector3(1, 2, 1);
		// Under the 0.5 scale, local y 4 puts the head 2 units above the hero. The hearts at 4.59
		// sit 2.295 above it, and heart2's offset of 1 becomes 0.5.
		hero.headPostionObject = At(Go("head_position", heroGo), 0, 4);
		hero.heartRoot = At(Go("hearts", heroGo), 0, 4.59f);
		hero.firstHeart = Go("heart1", hero.heartRoot);
		hero.firstHeartSR = Add<SpriteRenderer>(hero.firstHeart);
		Anim(hero.firstHeart, "heart");
		hero.secondHeart = At(Go("heart2", hero.heartRoot), 1, 0);
		hero.secondHeartSR = Add<SpriteRenderer>(hero.secondHeart);
		Anim(hero.secondHeart, "heart");
		// The shield starts hidden, with HeroProxy on it and the damage effect as its child.
		hero.shieldReflectRootObject = Go("shield", heroGo, false);
		hero.shieldAnimator = Anim(hero.shieldReflectRootObject, "shield");
		Add<HeroProxy>(hero.shieldReflectRootObject);
		hero.shieldDamageObject = Go("shield_damage", hero.shieldReflectRootObject);
		hero.shieldDamageAnimator = Anim(hero.shieldDamageObject, "effect");
		hero.damagePrefebs = Effect("damage_effect");

		GameObject controllerGo = Go("GameController");
		GameController game = Add<GameController>(controllerGo);
		game.hero = hero;
		game.uiController = ui;
		// The hero and GameController refer to each other, so each field is set only after both
		// exist.
		hero.gameController = game;
		retry.gameController = game;
		game.coinDropPrefebs = Effect("coin_drop");
		game.rubiDropPrefebs = Effect("gem_drop");
		// Sits at the root and starts inactive. Its animation child carries the animator event
		// handler.
		game.letsCrushObject = Go("lets_crush", null, false);
		Anim(Go("lets_crush_animation", game.letsCrushObject), "lets_crush").gameObject.AddComponent<AnimatorEventHandler>();
		game.rageEffectObject = Go("rage_effect", null, false);

		// The spawn points are children of this inactive object: ground at y -1.94, sky at 1.5 and
		// underground at -2.5, each at x -6 and 6.
		GameObject emitterGo = Go("EmitController", null, false);
		EmitController emitter = Add<EmitController>(emitterGo);
		game.emitController = emitter;
		emitter.leftPosition = At(Go("left_ground", emitterGo), -6, -1.94f);
		emitter.rightPosition = At(Go("right_ground", emitterGo), 6, -1.94f);
		emitter.leftEaglePosition = At(Go("left_sky", emitterGo), -6, 1.5f);
		emitter.rightEaglePosition = At(Go("right_sky", emitterGo), 6, 1.5f);
		emitter.leftMinerPostion = At(Go("left_underground", emitterGo), -6, -2.5f);
		emitter.rightMinerPostion = At(Go("right_underground", emitterGo), 6, -2.5f);
		// The archer is made before the array because the object Engine.Prefab returns is read for
		// its AIArcher, which then gets a center and an arrow prefab.
		GameObject archer = Enemy<AIArcher>("archer", 1.5f, 4f, 30, "cha_dead00", "enemy_archer");
		AIArcher archerAi = archer.GetComponentInChildren<AIArcher>();
		archerAi.centerGameobject = At(Go("archer_center", archerAi.gameObject), 0, 0.5f);
		archerAi.arrowPrefebs = Engine.Prefab(null, () =>
		{
			// The arrow is tagged Arrow, and its collider is 0.5 by 0.2.
			GameObject g = Go("arrow", null, true, "Arrow");
			Add<Projectile>(g);
			Add<Collider2D>(g).size = new Vector3(0.5f, 0.2f, 1);
			return g;
		});
		// The order is soldier, archer, bomber, mole, eagle, miner, at indices 0 to 5. Only the
		// mole and eagle bodies get a child tag.
		emitter.enemysPrefebs = new[]
		{
			Enemy<AISolder>("soldier", 2f, 1.2f, 30, "cha_dead00", "enemy_melee"),
			archer,
			Enemy<AIBomber>("bomber", 2.5f, 1.2f, 50, "cha_dead01", "enemy_melee"),
			Enemy<AIMole>("mole", 2f, 3f, 30, "cha_deadBysword", "enemy_mole", "Enemy_mole"),
			Enemy<AIEagle>("eagle", 3f, 2.5f, 30, "cha_dead01", "enemy_eagle", "Enemy_eagle"),
			Enemy<AIMiner>("miner", 2f, 1.2f, 40, "cha_dead00", "enemy_melee"),
		};

		PrefebsController prefabs = Add<PrefebsController>(Go("PrefebsController"));
		prefabs.bomeEffect = Effect("bomb_effect");
		prefabs.buyCostumeEffect = Effect("buy_costume_effect");
		prefabs.upgradeOnSprite = Resources.Load<Sprite>("upgrade_on");
		prefabs.upgradeOffSprite = Resources.Load<Sprite>("upgrade_off");
		Add<Purchaser>(Go("Purchaser"));
		Add<FPSDisplay>(Go("FPSDisplay"));

		GameObject cameraGo = Go("MainCamera");
		Add<Camera>(cameraGo);
		game.mainCamera = Add<MainCamera>(cameraGo);
		game.mainCamera.blurComponent = Add<Blur>(cameraGo);
		// The blur starts disabled.
		game.mainCamera.blurComponent.enabled = false;
		Add<CustomCamera>(cameraGo);
		// This second camera starts inactive and carries a Grayscale effect.
		costume.renderTextureCamera = Go("costume_camera", null, false);
		Add<Camera>(costume.renderTextureCamera);
		Add<Grayscale>(costume.renderTextureCamera);

		// Buttons, as the scene's onClick lists them
		Btn("play", mainGo, On(game, "StartGame"), On(game, "Restart"), On(background, "PlayEnterBattleAnimation"), On(mainGo, "SetActive", false), Ui(ga, "play"));
		// Opens CostumePanel before hiding MainPanel. The next four buttons open their panels and
		// leave MainPanel active.
		Btn("costume_shop", mainGo, On(costumeGo, "SetActive", true), On(mainGo, "SetActive", false), On(background, "PlayEnterShopAnimation"), Ui(ga, "costume"));
		Btn("upgrades", mainGo, On(upgradeGo, "SetActive", true), Ui(ga, "upgrade"));
		Btn("gem_shop", mainGo, On(iapGo, "SetActive", true), Ui(ga, "gem_shop"));
		Btn("charge", mainGo, On(chargeGo, "SetActive", true), Ui(ga, "charge"));
		Btn("settings", mainGo, On(settingGo, "SetActive", true), Ui(ga, "settings"));
		main.rewardButton = Btn("reward", mainGo, On(main, "RewardButtonAction"), Ui(ga, "reward"));
		// rank and rank_sign_in run the same calls, but MainPanel holds each of them as a separate
		// GameObject. The two achievement buttons follow the same pattern.
		main.greenRankButton = Btn("rank", mainGo, On(game, "ShowLeaderboard"), Ui(ga, "rank")).gameObject;
		main.grayRankButton = Btn("rank_sign_in", mainGo, On(game, "ShowLeaderboard"), Ui(ga, "rank")).gameObject;
		main.greenAchivementButton = Btn("achievements", mainGo, On(game, "ShowAchivement"), Ui(ga, "achievements")).gameObject;
		main.grayAchivementButton = Btn("achievements_sign_in", mainGo, On(game, "ShowAchivement"), Ui(ga, "achievements")).gameObject;
		Btn("share", mainGo, On(shareGo, "SetActive", true), Ui(ga, "share"));

		// The attack buttons report nothing to GAProxy.
		Btn("left", ingameGo, On(hero, "OnLeftAttack"));
		Btn("right", ingameGo, On(hero, "OnRightAttack"));
		ingame.rageAttackButton = Btn("rage", ingameGo, On(game, "SetRageMode"));
		ingame.skillButtonAnimator = Anim(ingame.rageAttackButton.gameObject, "skill_button");
		// PausePanel is a child of InGamePanel, so this opens it only while the in-game panel is
		// active.
		Btn("pause", ingameGo, On(pauseGo, "SetActive", true), Ui(ga, "pause"));
		Btn("pause_resume", pauseGo, On(pause, "BackAction"));
		Btn("pause_music", pauseGo, On(pause, "ToggleMusicOn"));
		Btn("pause_sound", pauseGo, On(pause, "ToggleSoundOn"));
		retry.rubyButton = Btn("retry_gems", retryGo, On(retry, "RetryByRubi"));
		retry.watchButton = Btn("retry_ad", retryGo, On(retry, "RetryByAd"));
		Btn("retry_close", retryGo, On(retry, "BackAction"));
		// Calls Retry, then hides the panel this button sits on.
		Btn("tap_to_start", tapGo, On(game, "Retry"), On(tapGo, "SetActive", false));
		// Starts the same way as play but leaves MainPanel as it is.
		Btn("gameover_restart", gameoverGo, On(game, "StartGame"), On(game, "Restart"), Ui(ga, "restart"));
		Btn("gameover_home", gameoverGo, On(gameover, "BackAction"), Ui(ga, "home"));
		Btn("tutorial_close", tutorialGo, On(ingame.tutorialPanel, "BackAction"));

		Btn("costume_prev", costumeGo, On(costume, "Previous"));
		Btn("costume_next", costumeGo, On(costume, "Next"));
		costume.pricebleButton = Btn("costume_buy", costumeGo, On(costume, "Buy"));
		// The price label is created as a child of the buy button, after the button exists.
		costume.pricebleText = Label("costume_price_text", costume.pricebleButton.gameObject);
		costume.selectButton = Btn("costume_select", costumeGo, On(costume, "Select"));
		Btn("costume_back", costumeGo, On(costume, "BackAction"));

		foreach (UpgradeCell cell in cells)
		{
			// The cell names from the loop above give buttons such as upgrade_speed_gold and
			// upgrade_speed_gem.
			string key = cell.gameObject.name;
			Btn(key + "_gold", cell.gameObject, On(cell, "BuyUsingGold"));
			Btn(key + "_gem", cell.gameObject, On(cell, "BuyUsingDaimond"));
		}
		// The UpgradePanel component was never kept in a variable, so it is looked up on its
		// object.
		Btn("upgrade_close", upgradeGo, On(upgradeGo.GetComponent<UpgradePanel>(), "BackAction"));
		Btn("iap_close", iapGo, On(iap, "BackAction"));
		Btn("charge_watch", chargeGo, On(charge, "WatchAD"));
		Btn("charge_close", chargeGo, On(charge, "BackAction"));
		Btn("attendance_close", attendanceGo, On(attendance, "BackAction"));
		Btn("setting_music", settingGo, On(setting, "ToggleMusicOn"));
		Btn("setting_sound", settingGo, On(setting, "ToggleSoundOn"));
		// CouponPanel is a sibling of SettingPanel under Canvas, so opening it leaves the settings
		// panel active.
		Btn("setting_coupon", settingGo, On(couponGo, "SetActive", true), Ui(ga, "coupon"));
		Btn("setting_language", settingGo, On(languageGo, "SetActive", true), Ui(ga, "language"));
		Btn("setting_share", settingGo, On(shareGo, "SetActive", true), Ui(ga, "share"));
		Btn("setting_close", settingGo, On(setting, "BackAction"));
		coupon.submitButton = Btn("coupon_submit", couponGo, On(coupon, "VerifyCoupon"));
		Btn("coupon_close", couponGo, On(coupon, "BackAction"));
		Btn("language_close", languageGo, On(language, "BackAction"));
		Btn("share_general", shareGo, On(share, "Share"));
		share.facebookButton = Btn("share_facebook", shareGo, On(share, "ShareFacebook"));
		share.twitterButton = Btn("share_twitter", shareGo, On(share, "ShareTwitter"));
		// No calls are passed, so this button's onClick gets no listeners here.
		share.instagramButton = Btn("share_instagram", shareGo);
		Btn("share_close", shareGo, On(share, "BackAction"));
		// Only the "yes" button calls QuitGame. "No" calls the panel's BackAction.
		Btn("quit_yes", quitGo, On(quit, "QuitGame"));
		Btn("quit_no", quitGo, On(quit, "BackAction"));
	}
}
