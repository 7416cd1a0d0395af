// The level scenes (M1-M5, I1-I5, T1-T5, B1-B5) and the tutorials (Tutorial1-3): SYSTEM with the
// level's GUI (gear lever, hop arrows, quick menu, tab, inventory and centre-menu buttons) seen by
// the main camera at the GUI's height, the start screen, SCENE/00LevelSettings, the cart, and a
// straight track along +z: gold nuggets, a gold pile, a bonus crate, a ball-throwing trap, a movie
// camera trigger and the finish. A tutorial adds TutorialController and its steps along the track.
using UnityEngine;

public static partial class Scenes
{
	static void Level(int theme, int number)
	{
		bool tutorial = theme <= -10;
		GameObject sys = MakeSystem(true);
		Controller controller = sys.AddComponent<Controller>();
		controller.pauseOnPannel = true;
		controller.settingsPannel = Prefab(SettingsPanel(true)).gameObject;
		Transform centreMenu = CentreMenuPrefab();
		controller.centreMenu = centreMenu.gameObject;
		controller.radioRemote = RadioRemotePrefab();
		GameMain gameMain = sys.GetComponent<GameMain>();
		gameMain.goldMagnet = MagnetPrefab();
		gameMain.showInventory = InventoryPrefab();
		gameMain.confirmExit = ConfirmExitPrefab();
		GameObject cam = sys.transform.Find("CamPositioner/Main Camera").gameObject;
		PopText pop = Obj("PopText", cam, 0, 0.25f, 1).AddComponent<PopText>();
		pop.transform.localScale = Vector3.zero;
		pop.display = Text("PopTextDisplay", pop.gameObject, 0, 0, 0);
		LevelGui(sys);

		GameObject start = Obj("StartScreen", null, -0.4f, 32.53121f, 0);
		start.AddComponent<StartScreen>().textDisplay = new[] {
			Text("LevelName", start, 0, 0.2f, 0), Text("AwardTimes", start, 0, 0.05f, 0), Text("BestTime", start, 0, -0.1f, 0) };
		Button("StartRound", start, 0, -0.3f, 0, 0.08f, 0.3f);

		float finish = tutorial ? 160 : 200;
		GameObject scene = new GameObject("SCENE");
		LevelSettings settings = Obj("00LevelSettings", scene, 0, 0, 0).AddComponent<LevelSettings>();
		settings.thisTheme = theme;
		settings.playerStartPoint = new Vector3(0, 0.6f, 0);
		settings.playerSpawnRotation = Quaternion.identity;
		Shape("Track", scene, 0, 0, finish / 2).transform.localScale = new Vector3(2, 0.1f, finish);
		for (int z = 20; z <= 60; z += 5)
			Zone("GoldNugget", scene, z, "Gold");
		Zone("GoldPile", scene, 75, "GoldPile");

		GameObject crate = Zone("PickUpCrate", scene, 90, "Untagged");
		crate.AddComponent<AudioSource>();
		BonusSpawn bonus = crate.AddComponent<BonusSpawn>();
		bonus.getItems = true;
		bonus.spawnList = new spawnSet[4];
		for (int i = 0; i < bonus.spawnList.Length; i++)
			bonus.spawnList[i] = new spawnSet();
		for (int i = 1; i <= 3; i++)
			Obj("GoldNugget" + i, crate, 0, 0, 3 + 2 * i);
		bonus.goldNugget = Prefab(Zone("GoldNugget", null, 0, "Gold"));
		bonus.goldPile = Prefab(Zone("GoldPile", null, 0, "GoldPile"));
		bonus.crate = bonus.emptyItem = Prefab(Obj("EmptyItem", null, 0, 0, 0));
		bonus.message = new[] { "Bonus gold!", "Lucky find!" };
		bonus.textColor = Color.yellow;
		bonus.soundList = new[] { Clip("BonusSound", 1) };

		GameObject trap = Zone("BallTrowerTrap", scene, 115, "Untagged", new Vector3(10, 4, 20));
		BallTrowerTrap thrower = trap.AddComponent<BallTrowerTrap>();
		trap.audio.clip = Clip("Throw", 0.5f);
		thrower.powerRange = new Vector2(100, 200);
		thrower.trowOffset = new Vector3(6, 1, 0);
		thrower.randomRangeTimer = true;
		thrower.timerRange = new Vector2(0.5f, 1.5f);
		GameObject ball = Shape("Ball", null, 0, 0, 0);
		ball.AddComponent<BoxCollider>();
		ball.AddComponent<Rigidbody>().isKinematic = true;
		ball.AddComponent<RollingStones>();
		ball.AddComponent<KillTimer>().time = 5;
		thrower.ball = Prefab(ball);
		Traps(scene, thrower.ball);

		MovieCamTrigger movie = Zone("MovieCamTrigger", scene, 140, "Untagged").AddComponent<MovieCamTrigger>();
		movie.camstate = 3;
		movie.camposition = new Vector3(6, 3, 150);
		movie.restoretime = 2;
		Zone("Finish", scene, finish, "Finish", new Vector3(40, 10, 2));

		Cart(cam);
		if (tutorial)
			Tutorial(sys, scene, number, centreMenu);
	}

	// A trigger across the track at z (wide, so a cart that hopped a lane still meets it).
	static GameObject Zone(string name, GameObject parent, float z, string tag, Vector3 size = default(Vector3))
	{
		GameObject go = Shape(name, parent, 0, 0.6f, z);
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size == default(Vector3) ? new Vector3(8, 3, 1) : size;
		return go;
	}

	// The level's GUI on SYSTEM, in the plane x 0 at the GUI's height (left of the screen is +z).
	static void LevelGui(GameObject sys)
	{
		float y = GuiY;
		Ratio(Obj("LeftSide_Aspect", sys, 0, y, 0.9f));
		Ratio(Obj("RightSide_Aspect", sys, 0, y, -0.9f));
		Ratio(Button("CallInventory", sys, 0, y + 0.55f, 0.8f, 0.1f, 0.15f));
		Button("CallQuickMenu", sys, 0, y + 0.55f, -0.8f, 0.1f, 0.15f);
		for (int i = 1; i <= 3; i++)
			Shape("Shift" + i, sys, 0, y - 0.6f, 0.3f + 0.1f * i);

		GameObject buttons = Obj("GuiButtons", sys, 0, y, 0);
		GameObject arrows = Ratio(Obj("arrowkeys", buttons, 0, -0.45f, 0.6f));
		Button("LeftShift", arrows, 0, 0, 0.12f, 0.15f, 0.2f);
		Button("RightShift", arrows, 0, 0, -0.12f, 0.15f, 0.2f);
		// The lever: gears named by their power, StopEngine at the pointer's rest height 0.1919.
		GameObject lever = Ratio(Obj("lever", buttons, 0, -0.45f, -0.75f));
		Shape("GearRoller", lever, 0.05f, 0.1919f, 0.12f).AddComponent<GearRoller>();
		Shape("Pointer", lever, -0.01f, 0.1919f, 0.1f);
		string[] gears = { "15", "10", "7", "3", "StopEngine", "-3", "-7", "-10", "-15" };
		for (int i = 0; i < gears.Length; i++)
			Button(gears[i], lever, 0, 0.1919f + 0.09f * (4 - i), 0, 0.08f, 0.15f);

		// The quick menu is turned 90 degrees about x, so that moving forward lowers it: a child's
		// local y is the screen's z and its local z the depth of the screen's y.
		GameObject quick = Ratio(Obj("QuickMenu", sys, 0, y + 1, 0));
		quick.transform.localRotation = Quaternion.Euler(90, 0, 0);
		GuiQuickMenu menu = quick.AddComponent<GuiQuickMenu>();
		menu.startPos = y + 1;
		menu.endPos = y + 0.15f;
		string[] items = { "Retry", "ExitGame", "CallPannel", "CallRadio" };
		for (int i = 0; i < items.Length; i++)
			Shape(items[i], quick, 0, 0.45f - 0.3f * i, 0).AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.25f, 0.1f);

		GameObject tabs = Ratio(Obj("TimersAndTabButtons", sys, 0, y, 0.75f));
		GameObject tab = Box("TabShifter", tabs, 0, 0.3f, 0, 0.15f, 0.1f);
		TabShifter shifter = tab.AddComponent<TabShifter>();
		shifter.booster = Icon("Booster", tab, 0, -0.15f, 0);
		shifter.magnet = Icon("GoldMagnet", tab, 0, -0.3f, 0);
		shifter.timeStretch = Icon("TimeStretcher", tab, 0, -0.45f, 0);
		shifter.camSwitch = Icon("SwitchCam", tab, 0, -0.6f, 0, true);
		Button("CentreMenuButton", tabs, 0, 0.55f, -0.75f, 0.1f, 0.2f);
	}

	// The cart: its body, engine, trigger handler, sound, wheels on the track, the miner, the
	// follow object, three cameras and the radio.
	static void Cart(GameObject mainCamera)
	{
		GameObject cart = Obj("MineCart", null, 0, 0.6f, 0);
		cart.tag = "MineCart";
		Rigidbody body = cart.AddComponent<Rigidbody>();
		body.drag = 0.05f;
		body.angularDrag = 0.5f;
		cart.AddComponent<Track>();
		MineCartEngine engine = cart.AddComponent<MineCartEngine>();
		MineCartTrigger trigger = cart.AddComponent<MineCartTrigger>();
		trigger.goldBurst = Obj("GoldBurst", mainCamera, 0.5f, 0.5f, 1).AddComponent<ParticleSystem>();
		trigger.goldBurst.enableEmission = false;
		trigger.roundFinisher = RoundFinisherPrefab();
		CartSound sound = cart.AddComponent<CartSound>();
		cart.audio.loop = true;
		sound.railsSpeed1 = Clip("Rails1", 2);
		sound.railsSpeed2 = Clip("Rails2", 2);
		sound.railsSpeed3 = Clip("Rails3", 2);
		sound.railsqueek1 = Clip("RailSqueak", 1);
		sound.wind = Clip("Wind", 3);
		sound.speedVolRatio = 56;

		GameObject shape = Obj("MineCartShape", cart, 0, 0, 0);
		shape.tag = "MineCart";
		shape.AddComponent<BoxCollider>().size = new Vector3(1, 0.8f, 1.6f);
		engine.leftWheel1 = Wheel("LeftWheel1", cart, -0.5f, -0.4f, 0.5f);
		engine.leftWheel2 = Wheel("LeftWheel2", cart, -0.5f, -0.4f, -0.5f);
		engine.rightWheel1 = Wheel("RightWheel1", cart, 0.5f, -0.4f, 0.5f);
		engine.rightWheel2 = Wheel("RightWheel2", cart, 0.5f, -0.4f, -0.5f);
		engine.leftTopWheel = Wheel("LeftTopWheel", cart, -0.5f, 0, 0);
		engine.rightTopWheel = Wheel("RightTopWheel", cart, 0.5f, 0, 0);
		engine.leftGravityWheel1 = Wheel("LeftGravityWheel1", cart, -0.4f, -0.45f, 0.6f);
		engine.leftGravityWheel2 = Wheel("LeftGravityWheel2", cart, -0.4f, -0.45f, -0.6f);
		engine.rightGravityWheel1 = Wheel("RightGravityWheel1", cart, 0.4f, -0.45f, 0.6f);
		engine.rightGravityWheel2 = Wheel("RightGravityWheel2", cart, 0.4f, -0.45f, -0.6f);
		engine.shifts = new Renderer[3];
		GameObject miner = Shape("Miner", cart, 0, 0.5f, 0);
		Animation animation = miner.AddComponent<Animation>();
		foreach (string clip in new[] { "Down", "Up", "BumpLeft", "BumpRight", "LeanLeft", "LeanRight", "LookLeft", "LookRight", "BumpDown", "GrabHat" })
			animation.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
		engine.miner = miner.transform;

		Obj("CamFollowObj", cart, 0, 0.3f, 0);
		GameObject cam1 = Obj("CartCam1", cart, 0, 1, -2.5f);
		cam1.AddComponent<Camera>();
		FollowCam follow = cam1.AddComponent<FollowCam>();
		follow.distance = 2.45f;
		follow.height = 0.65f;
		follow.heightDamping = 10;
		cam1.AddComponent<MovieScript>().enabled = false;
		cam1.AddComponent<CamZoom>().cams = new Camera[1];
		Obj("CartCam2", cart, 0, 1, -1.5f).AddComponent<Camera>().enabled = false;
		Obj("CartCam3", cart, 0, 3, -4).AddComponent<Camera>().enabled = false;
		CartRadio(cart);
	}

	// A wheel; the top wheels (which only touch in a roll) are off the ground.
	static WheelCollider Wheel(string name, GameObject cart, float x, float y, float z)
	{
		WheelCollider wheel = Obj(name, cart, x, y, z).AddComponent<WheelCollider>();
		wheel.isGrounded = !name.Contains("Top");
		return wheel;
	}

	// The tutorial: the controller that follows the cart (a kinematic body, so the steps' triggers
	// reach it), its message and pointer, and three steps: a gear, a hop and a power-up demo.
	static void Tutorial(GameObject sys, GameObject scene, int number, Transform centreMenu)
	{
		GameObject go = Obj("TutorialController", null, 0, 0.6f, 0);
		go.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(1, 1, 1.6f);
		TutorialController tc = go.AddComponent<TutorialController>();
		tc.messageText = Text("TutorialMessage", sys, 0.3f, 32.5f, 0).transform;
		tc.messageText.localScale = Vector3.zero;
		tc.pointer = Shape("TutorialPointer", sys, 0, GuiY, 0).transform;
		tc.pointer.renderer.enabled = false;
		tc.centerMenuSpawn = centreMenu;
		Vector3 messagePos = new Vector3(0.3f, 32.5f, 0);
		Step(scene, 15, new tutorialInfo { pauseLength = 1.5f, message = "Set the gear lever to go faster", messagePos = messagePos,
			pointerPos = new Vector3(0, GuiY - 0.05f, -0.6f), leverPos = 0.4919f, power = 10, switchDir = "", centerMenu = -1 });
		Step(scene, 50, new tutorialInfo { pauseLength = 1, message = "Hop over to the left track", messagePos = messagePos,
			pointerPos = new Vector3(0, GuiY - 0.45f, 0.75f), leverPos = 0.4919f, power = 10, switchDir = "L", centerMenu = -1 });
		string[] demo = { "The booster speeds you up", "The gold magnet pulls the gold in", "Time stretch slows the world down" };
		int[] powerUp = { 2, 0, 1 };
		Step(scene, 90, new tutorialInfo { pauseLength = 4, message = demo[number - 1], messagePos = messagePos,
			leverPos = 0.5919f, power = 15, switchDir = "", centerMenu = powerUp[number - 1] });
	}

	static void Step(GameObject scene, float z, tutorialInfo info)
	{
		Zone("TutorialStep", scene, z, "TutorialInfoItem").AddComponent<TutorialTrigger>().info = info;
	}

	// ---- the level's prefabs ----

	static GameObject RadioRemotePrefab()
	{
		GameObject radio = new GameObject("RadioRemote");
		RadioRemote remote = radio.AddComponent<RadioRemote>();
		remote.startPosition = new Vector3(-0.3f, GuiY + 0.9f, 0);
		remote.showPosition = GuiY;
		Text("TrackText", radio, 0, 0.2f, 0);
		Text("TrackTime", radio, 0, 0.13f, 0);
		Text("VolumeValue", radio, 0, 0.06f, 0);
		Button("BackOption", radio, 0, -0.1f, 0.15f, 0.1f, 0.2f);
		Button("NextOption", radio, 0, -0.1f, -0.15f, 0.1f, 0.2f);
		Button("MinusOption", radio, 0, -0.25f, 0.15f, 0.1f, 0.2f);
		Button("PlusOption", radio, 0, -0.25f, -0.15f, 0.1f, 0.2f);
		Button("EscapeOption", radio, 0, 0.3f, -0.3f, 0.08f, 0.15f);
		return Engine.Prefab(radio);
	}

	// The exit dialog; it opens where the settings panel does, its buttons nearer the camera.
	static Transform ConfirmExitPrefab()
	{
		GameObject confirm = new GameObject("ConfirmExit");
		Text("ExitText", confirm, -0.5f, 0.1f, 0, "Leave this level?");
		Button("Exit", confirm, -0.5f, -0.1f, 0.15f, 0.1f, 0.2f);
		Button("CancelExit", confirm, -0.5f, -0.1f, -0.15f, 0.1f, 0.2f);
		return Prefab(confirm);
	}

	// The gold magnet: a wide trigger on a kinematic body that follows the cart.
	static Transform MagnetPrefab()
	{
		GameObject magnet = new GameObject("Magnet");
		magnet.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider box = magnet.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(10, 4, 14);
		magnet.AddComponent<GoldMagnet>();
		Obj("MagnetParticles", magnet, 0, 0, 0).AddComponent<ParticleSystem>().enableEmission = false;
		return Prefab(magnet);
	}

	// The results screen, below the GUI where RoundFinisher lowers the camera.
	static Transform RoundFinisherPrefab()
	{
		GameObject screen = Obj("RoundFinisher", null, -0.3f, GuiY - 0.75f, 0);
		RoundFinisher rf = screen.AddComponent<RoundFinisher>();
		rf.startPos = screen.transform.position;
		rf.levelText = Text("LevelText", screen, 0, 0.45f, 0);
		rf.timeText = Text("TimeText", screen, 0, 0.4f, -0.35f);
		rf.collectedText = Texts("Collected", screen, 9, 0, 0.3f, 0.35f, 0.06f);
		rf.inventoryText = Texts("Inventory", screen, 9, 0, 0.3f, 0.05f, 0.06f);
		rf.bonusTimeText = new[] { Text("BonusTimeText", screen, 0, -0.3f, -0.35f) };
		rf.stars = Materials("GoldStar", "SilverStar", "BronzeStar");
		Shape("ColorBar", screen, 0.01f, 0, 0.2f);
		Button("Skip", screen, 0, -0.42f, -0.45f, 0.08f, 0.2f);
		Shape("WinParticles", screen, 0, 0, 0).AddComponent<ParticleSystem>().enableEmission = false;
		return Prefab(screen);
	}
}
