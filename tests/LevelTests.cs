// The level's parts (start screen, driving, power-ups, cameras, quick menu, crash and respawn,
// pick-ups), played in a level scene as the host builds it: taps, keys and waits, then what the game
// shows or stores.
using System;
using UnityEngine;
using Xunit;

/// <summary>What the level tests share: the round started as a player starts it, and the game's parts.</summary>
public abstract class CartRunTest : GameTest
{
	protected static GameMain Game { get { return (GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain)); } }
	protected static GameObject Cart { get { return GameObject.Find("MineCart"); } }
	protected static MineCartEngine CartEngine { get { return (MineCartEngine)Cart.GetComponent(typeof(MineCartEngine)); } }
	protected static playerSystemSettings Options { get { return Player.currentPlayer.playerSystemSettings; } }

	/// <summary>Starts the level, taps StartRound and waits until the controls take input.</summary>
	protected void StartRound(string scene = "M1")
	{
		Start(scene);
		Tap("StartRound");
		Host.Wait(3.1f);
	}

	/// <summary>A tap that must land on the object named.</summary>
	protected static void Tap(string name)
	{
		Assert.Equal("", Host.Tap(name));
	}

	/// <summary>Runs frames until the condition holds (at most the given seconds); false if it never did.</summary>
	protected static bool WaitFor(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += Host.FrameTime)
		{
			if (condition())
				return true;
			Engine.Frame(Host.FrameTime);
		}
		return condition();
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name).renderer.enabled;
	}
}

public class LevelTests : CartRunTest
{
	// The level's name, the award times of the normal or pro table and the best time; a key starts the round.
	[Theory]
	[InlineData(0, 0f, "00:12.00", "Fastest Time: no record")]
	[InlineData(1, 9.5f, "00:10.00", "Fastest Time Pro!: 00:09.50 by Ann")]
	public void StartScreenShowsTheLevelAndAKeyStartsTheRound(int physicsLevel, float record, string goldTime, string best)
	{
		Start("M1");
		Host.Wait(0.1f);
		Options.physicsLevel = physicsLevel;
		if (record > 0)
		{
			Settings.WriteFloat("minesLevelTime1Player1", record);
			Settings.WriteString("minesLevelName1Player1", "Ann");
		}
		Host.Wait(0.5f);
		Assert.Equal("MINES 1", Host.TextOf("LevelName"));
		Assert.StartsWith("Award Times:\n   Gold  - " + goldTime, Host.TextOf("AwardTimes"));
		Assert.Equal(best, Host.TextOf("BestTime"));
		Assert.True(GameMain.gamePaused);
		Host.Wait(1);
		Assert.Equal(0, GameMain.mainTimer);

		Host.Key("space");
		Assert.False(GameMain.gamePaused);
		Host.Wait(3);
		Assert.Null(GameObject.Find("StartScreen"));
		Tap("15");
		Host.Wait(1);
		Assert.True(Cart.transform.position.z > 5);
		Assert.True(GameMain.mainTimer > 3);
	}

	// A gear button sets power, limit and lever; the speed stays at the limit and the rail sound
	// follows it; a hop moves the cart a lane over and its count comes back; the throttle axis and
	// the tilt drive and roll the cart.
	[Fact]
	public void GearsHopsThrottleAndTiltDriveTheCart()
	{
		StartRound();
		Tap("7");
		Assert.Equal(7, MineCartEngine.enginePower);
		Assert.Equal(23, MineCartEngine.speedLimit);
		Host.Wait(6);
		Assert.Equal(GameObject.Find("SYSTEM/GuiButtons/lever/7").transform.localPosition.y, GameObject.Find("SYSTEM/GuiButtons/lever/Pointer").transform.localPosition.y);
		Assert.Equal(180, GameObject.Find("GearRoller").transform.localEulerAngles.z, 1);
		Assert.InRange(Cart.rigidbody.velocity.z, 22.5f, 24f);
		AudioSource rails = Cart.audio;
		Assert.Equal("Rails1", rails.clip.name);
		Assert.True(rails.isPlaying);
		Assert.InRange(rails.volume, 23 / 56f - 0.02f, 23 / 56f + 0.1f);

		float x = Cart.transform.position.x;
		Tap("LeftShift");
		Assert.Equal(2, CartEngine.shiftCount);
		Assert.False(Shown("SYSTEM/Shift3"));
		Host.Wait(0.5f);
		Assert.InRange(Cart.transform.position.x, x - 2, x - 0.5f);
		Assert.Equal(3, CartEngine.shiftCount);
		Assert.True(Shown("SYSTEM/Shift3"));

		Host.Axis("Cart_Throttle", -1);
		Assert.Equal(-15, MineCartEngine.enginePower);
		Assert.Equal(12, MineCartEngine.speedLimit);
		Host.Wait(4);
		Assert.InRange(Cart.rigidbody.velocity.z, -13f, -11f);
		Assert.Equal("Rails2", rails.clip.name);

		Host.Tilt(0, 0.8f, 0);
		Host.Wait(0.2f);
		Assert.True(Cart.rigidbody.angularVelocity.z > 0.5f);
	}

	// The limit each gear sets, and what the booster keeps: top gear and the throttle go to 95, the
	// middle gears and the slow reverse ones leave the boosted limit, the fast reverse ones cap at 12.
	[Theory]
	[InlineData("15", 15, 56, 95)]
	[InlineData("10", 10, 45, 95)]
	[InlineData("7", 7, 23, 95)]
	[InlineData("3", 3, 12, 95)]
	[InlineData("-3", -3, 12, 95)]
	[InlineData("-7", -7, 12, 95)]
	[InlineData("-10", -10, 12, 12)]
	[InlineData("-15", -15, 12, 12)]
	[InlineData("throttle 0.4", 6, 56, 95)]
	[InlineData("throttle -0.6", -9, 12, 12)]
	public void EachGearSetsItsSpeedLimitWithAndWithoutBooster(string gear, float power, int limit, int boostedLimit)
	{
		StartRound();
		for (int boost = 0; boost < 2; boost++)
		{
			if (boost == 1)
			{
				Host.Key("Cart_Boost");
				Assert.True(Game.booster);
			}
			if (gear.StartsWith("throttle"))
			{
				Host.Axis("Cart_Throttle", float.Parse(gear.Substring(9), System.Globalization.CultureInfo.InvariantCulture));
				Host.Axis("Cart_Throttle", 0);
			}
			else
				Tap(gear);
			Assert.Equal(power, MineCartEngine.enginePower, 3);
			Assert.Equal(boost == 0 ? limit : boostedLimit, MineCartEngine.speedLimit);
			Tap("StopEngine");
			Assert.Equal(0, MineCartEngine.enginePower);
			Assert.Equal(boost == 0 ? limit : boostedLimit, MineCartEngine.speedLimit);
		}
	}

	// Three hops in the air, none more, all three back on the ground; in chase mode the buttons swap.
	[Fact]
	public void ThreeHopsUntilTheWheelsTouchAgainAndChaseModeSwapsThem()
	{
		StartRound();
		Track track = Cart.GetComponent<Track>();
		track.enabled = false;
		foreach (WheelCollider wheel in Cart.GetComponentsInChildren<WheelCollider>())
			wheel.isGrounded = false;
		for (int hop = 1; hop <= 4; hop++)
		{
			Tap("RightShift");
			Host.Wait(0.35f);
			Assert.Equal(Math.Max(3 - hop, 0), CartEngine.shiftCount);
		}
		Assert.False(Shown("SYSTEM/Shift1"));
		track.enabled = true;
		Host.Wait(0.1f);
		Assert.Equal(3, CartEngine.shiftCount);
		Assert.True(Shown("SYSTEM/Shift1") && Shown("SYSTEM/Shift3"));

		GameMain.chaseMode = true;
		float x = Cart.transform.position.x;
		Tap("LeftShift");
		Host.Wait(0.5f);
		Assert.True(Cart.transform.position.x > x + 0.5f);
	}

	// The booster from the centre menu: one fewer, the limit up, the camera zooms; it ends.
	[Fact]
	public void BoosterFromTheCentreMenuRunsAndEnds()
	{
		StartRound();
		Tap("15");
		Tap("CentreMenuButton");
		Host.Wait(0.6f);
		Tap("CentreMenu(Clone)/Booster");
		Assert.Equal(2, Player.currentPlayer.inventory.booster);
		Assert.True(Game.booster);
		Assert.Equal(95, MineCartEngine.speedLimit);
		Host.Wait(4.5f);
		Assert.True(GameObject.Find("CartCam1").camera.fieldOfView > 60);
		Assert.InRange(Cart.rigidbody.velocity.z, 57, 96);
		Assert.Null(GameObject.Find("CentreMenu(Clone)"));
		Host.Wait(0.6f);
		Assert.False(Game.booster);
		Assert.Equal(56, MineCartEngine.speedLimit);
		Assert.Equal(2, Player.currentPlayer.inventory.booster);
	}

	// The gold magnet from the tab takes the level's one first; it follows the cart, pulls the gold
	// in and goes after its time.
	[Fact]
	public void GoldMagnetFromTheTabTakesTheLevelsOneFirst()
	{
		StartRound();
		Player.currentLevel.inventory.goldmagnet = 1;
		Tap("TabShifter");
		Host.Wait(0.6f);
		Tap("TabShifter/GoldMagnet");
		float started = Time.time;
		Assert.Equal(0, Player.currentLevel.inventory.goldmagnet);
		Assert.Equal(2, Player.currentPlayer.inventory.goldmagnet);
		Tap("10");
		// Ahead of the cart: all nine nuggets up to z 60 are in by z 54.
		Assert.True(WaitFor(() => Cart.transform.position.z > 54, 8));
		Assert.Equal(9, Player.currentLevel.gold);
		Assert.Equal(Cart.transform.position.z, GameObject.Find("Magnet(Clone)").transform.position.z, 1);
		Assert.True(WaitFor(() => GameObject.Find("Magnet(Clone)") == null, 8));
		Assert.InRange(Time.time - started, 10.3f, 10.5f);
	}

	// Without auto-hide the tab stays out until an icon is used, each time it is opened.
	[Fact]
	public void WithoutAutoHideTheTabStaysOut()
	{
		StartRound();
		Options.autohideCenterMenu = false;
		for (int i = 0; i < 2; i++)
		{
			Tap("TabShifter");
			Host.Wait(5);
			Assert.Equal(-0.1f, Host.Find("TabShifter").transform.localPosition.z, 3);
			Tap("TabShifter/SwitchCam");
			Host.Wait(0.5f);
		}
	}

	// The time stretcher from the pad slows time for a while; with none held no power-up runs,
	// whichever way it is asked for, and the centre menu does not offer it.
	[Fact]
	public void TimeStretchFromThePadAndNothingWithoutOne()
	{
		StartRound();
		Player.currentPlayer.inventory.timeStretch = 1;
		Host.Key("Cart_TimeStretcher");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(0, Player.currentPlayer.inventory.timeStretch);
		Host.Wait(9.5f);
		Assert.Equal(0.5f, Time.timeScale);
		Host.Wait(0.6f);
		Assert.Equal(1, Time.timeScale);

		Player.currentPlayer.inventory.booster = 0;
		Player.currentPlayer.inventory.goldmagnet = 0;
		Host.Key("Cart_TimeStretcher");
		Host.Key("Cart_Boost");
		Host.Key("Cart_GoldMagnet");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Game.booster);
		Assert.Equal(56, MineCartEngine.speedLimit);
		Assert.Null(GameObject.Find("Magnet(Clone)"));
		Tap("CentreMenuButton");
		Host.Wait(0.6f);
		foreach (string item in new[] { "Booster", "GoldMagnet", "TimeStretcher" })
		{
			GameObject icon = GameObject.Find("CentreMenu(Clone)/" + item);
			Assert.False(icon.renderer.enabled || icon.collider.enabled);
		}
		Assert.True(GameObject.Find("CentreMenu(Clone)/SwitchCam").collider.enabled);
	}

	static string CartCamera()
	{
		string on = "";
		foreach (string name in new[] { "CartCam1", "CartCam2", "CartCam3" })
			if (GameObject.Find(name).camera.enabled)
				on += name;
		return on;
	}

	// The centre menu, the pad and the tab cycle the three cart cameras; the choice is the
	// player's and the cart comes back with it after a respawn.
	[Fact]
	public void SwitchCamCyclesTheCartCamerasAndKeepsTheChoice()
	{
		StartRound();
		Assert.Equal("CartCam1", CartCamera());
		Tap("CentreMenuButton");
		Host.Wait(0.6f);
		Tap("CentreMenu(Clone)/SwitchCam");
		Assert.Equal("CartCam2", CartCamera());
		Host.Key("Cart_Camera");
		Assert.Equal("CartCam3", CartCamera());
		Tap("TabShifter");
		Host.Wait(0.6f);
		Tap("TabShifter/SwitchCam");
		Assert.Equal("CartCam1", CartCamera());
		Host.Key("Cart_Camera");
		Assert.Equal(1, Options.preferedCamPos);

		Tap("CallQuickMenu");
		Host.Wait(1);
		Tap("Retry");
		Assert.Equal("CartCam1", CartCamera());
		Host.Wait(2.5f);
		Assert.Equal("CartCam2", CartCamera());
	}

	// A movie trigger on the track takes the camera to its place for a while, then gives it back.
	[Fact]
	public void MovieTriggerTakesTheCameraAndGivesItBack()
	{
		StartRound();
		Tap("15");
		FollowCam cam = (FollowCam)GameObject.Find("CartCam1").GetComponent(typeof(FollowCam));
		Assert.True(WaitFor(() => GameMain.movieMode, 10));
		Assert.InRange(Cart.transform.position.z, 139, 142);
		Assert.Equal(3, cam.camState);
		Assert.Equal(new Vector3(6, 3, 150), cam.transform.position);
		Host.Wait(1.9f);
		Assert.True(GameMain.movieMode);
		Host.Wait(0.2f);
		Assert.False(GameMain.movieMode);
		Assert.Equal(0, cam.camState);
		Assert.True(cam.transform.position.z > 180);
	}

	// The quick menu pauses; ExitGame asks, CancelExit goes back to the game, Exit to the level
	// select of the main menu.
	[Fact]
	public void QuickMenuPausesAndExitAsksFirst()
	{
		StartRound();
		Tap("7");
		Tap("CallQuickMenu");
		Host.Wait(1);
		Assert.True(GameMain.gamePaused);
		Assert.True(Cart.rigidbody.isKinematic);
		float timer = GameMain.mainTimer, z = Cart.transform.position.z;
		Tap("ExitGame");
		Host.Wait(0.6f);
		Assert.Equal("Leave this level?", Host.TextOf("ExitText"));
		Assert.Equal(0.5f, GameObject.Find("ScreenFader").renderer.material.color.a);
		Assert.Equal(timer, GameMain.mainTimer);
		Assert.Equal(z, Cart.transform.position.z);
		Tap("CancelExit");
		Assert.Null(GameObject.Find("ConfirmExit(Clone)"));
		Assert.False(GameObject.Find("ScreenFader").renderer.enabled);
		Host.Wait(1);
		Assert.False(GameMain.gamePaused);
		Assert.True(GameMain.mainTimer > timer);
		Host.Wait(0.5f);
		Assert.True(Cart.transform.position.z > z + 5);

		Tap("CallQuickMenu");
		Host.Wait(1);
		Tap("ExitGame");
		Host.Wait(0.6f);
		Tap("Exit");
		Host.Wait(1.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Wait(2);
		Assert.NotNull(GameObject.Find("LevelSelect0(Clone)"));
	}

	// The quick menu's settings panel, radio remote and the inventory open over the paused game and
	// close back to it.
	[Fact]
	public void SettingsRadioAndInventoryOpenOverThePausedGame()
	{
		StartRound();
		Tap("CallQuickMenu");
		Host.Wait(1);
		Tap("CallPannel");
		Host.Wait(1.2f);
		Assert.Equal(-1, GameObject.Find("Main Camera").transform.localPosition.z);
		// The panel reads the slider before the slider takes the touch: the second tap sets it.
		Tap("SoundFx/Gui_sliderTouchArea");
		Tap("SoundFx/Gui_sliderTouchArea");
		Assert.Equal(0.5f, Options.soundfxVolume, 2);
		Assert.Equal(0.5f, SoundFX.soundfxVol, 2);
		Tap("MainMenu");
		Host.Wait(3.1f);
		Assert.Null(GameObject.Find("SettingsPannel(Clone)"));
		Assert.Equal(0, GameObject.Find("Main Camera").transform.localPosition.z);
		Assert.False(GameMain.gamePaused);
		Assert.True(Controller.inputEnabled);

		Tap("CallQuickMenu");
		Host.Wait(1);
		Tap("CallRadio");
		Host.Wait(2);
		Assert.Equal("Rail Blues ", Host.TextOf("TrackText"));
		Assert.Equal("10", Host.TextOf("VolumeValue"));
		Assert.Equal("", Host.Hold("NextOption", 0.2f));
		Assert.Equal("Deep Shaft ", Host.TextOf("TrackText"));
		Assert.Equal("", Host.Hold("MinusOption", 0.2f));
		Assert.Equal("9", Host.TextOf("VolumeValue"));
		Assert.Equal(0.9f, Options.musicVolume, 3);
		Assert.True(GameMain.gamePaused);
		Assert.Equal("", Host.Hold("EscapeOption", 0.2f));
		Host.Wait(2);
		Assert.Null(GameObject.Find("RadioRemote(Clone)"));
		Assert.False(GameMain.gamePaused);

		Tap("CallInventory");
		Host.Wait(1);
		Assert.Equal("X 3", Host.TextOf("ItemCount4"));
		Assert.Equal("X 500", Host.TextOf("ItemCount1"));
		Assert.True(GameMain.gamePaused);
		Tap("ShowInventory(Clone)/CallInventory");
		Host.Wait(1);
		Assert.Null(GameObject.Find("ShowInventory(Clone)"));
		Assert.False(GameMain.gamePaused);
		Assert.Equal(0, GameObject.Find("Main Camera").transform.localPosition.y);
	}

	// Something solid across the track at z.
	static GameObject Block(string tag, float z)
	{
		GameObject block = new GameObject("Block");
		block.tag = tag;
		block.transform.position = new Vector3(0, 0.6f, z);
		block.AddComponent<BoxCollider>().size = new Vector3(8, 3, 1);
		return block;
	}

	// The cart's body hitting a block kills (a Stopper does not): a life goes, the screen fades,
	// the cart comes back at its start point with the timer at the checkpoint time.
	[Fact]
	public void CrashCostsALifeAndRespawnsAtTheStartPoint()
	{
		StartRound();
		LevelSettings level = (LevelSettings)GameObject.Find("SCENE/00LevelSettings").GetComponent(typeof(LevelSettings));
		level.checkpointTime = 2.5f;
		Vector3 start = level.playerStartPoint;
		Block("Stopper", 15);
		GameObject block = Block("Untagged", 30);
		Tap("7");
		Assert.True(WaitFor(() => GameMain.playerDead, 5));
		Assert.InRange(Cart.transform.position.z, 28, 30);
		Assert.Equal(-1, Player.currentLevel.lifes);
		Assert.False(GameMain.perfectRound);
		Assert.True(GameObject.Find("ScreenFader").renderer.enabled);
		Assert.False(Controller.inputEnabled);
		UnityEngine.Object.Destroy(block);
		Host.Wait(2.1f);
		Assert.Equal(start.z, Cart.transform.position.z, 2);
		Assert.Equal(start.y + 0.6f, Cart.transform.position.y, 2);
		Assert.Equal(0, Cart.rigidbody.velocity.z);
		Assert.False(GameMain.playerDead);
		Host.Wait(0.4f);
		Assert.True(Controller.inputEnabled);
		Assert.InRange(GameMain.mainTimer, 2.5f, 2.7f);
		Assert.Equal(-1, Player.currentLevel.lifes);
		Tap("7");
		Host.Wait(2);
		Assert.True(Cart.transform.position.z > 10);
	}

	// A respawn needs the player's and the level's lives together not below zero; else the run ends
	// in the main menu.
	[Theory]
	[InlineData(0, 1, false)]
	[InlineData(1, 1, true)]
	public void ARespawnNeedsALifeLeft(int lives, int deaths, bool respawned)
	{
		StartRound();
		Player.currentPlayer.lifes = lives;
		for (int death = 1; death <= deaths; death++)
		{
			Host.Wait(0.5f);
			Tap("CallQuickMenu");
			Host.Wait(1);
			Tap("Retry");
			Assert.Equal(-death, Player.currentLevel.lifes);
			Host.Wait(2.5f);
		}
		Host.Wait(1.5f);
		Assert.Equal(respawned ? "M1" : "MainMenu", Application.loadedLevelName);
		if (respawned)
			Assert.True(Controller.inputEnabled && !CartEngine.crashed);
	}

	// Each nugget the cart runs over is one gold, the pile 10 to 99 with its amount popping up,
	// the crate pops its message, plays its sound and spills three more nuggets ahead.
	[Fact]
	public void NuggetsPileAndCrateAddToTheLevelsGold()
	{
		StartRound();
		Tap("7");
		Assert.True(WaitFor(() => Player.currentLevel.gold == 1, 3));
		Assert.True(GameObject.Find("GoldBurst").particleSystem.enableEmission);
		Assert.True(WaitFor(() => Cart.transform.position.z > 62, 3));
		Assert.Equal(9, Player.currentLevel.gold);
		Assert.Null(GameObject.Find("GoldNugget"));

		Assert.True(WaitFor(() => Player.currentLevel.gold > 9, 1));
		int pile = Player.currentLevel.gold - 9;
		Assert.InRange(pile, 10, 99);
		Host.Wait(0.1f);
		Assert.Equal(pile + " Gold", Host.TextOf("PopTextDisplay"));

		AudioSource crate = GameObject.Find("PickUpCrate").audio;
		Assert.True(WaitFor(() => Cart.transform.position.z > 90, 1));
		Assert.False(GameObject.Find("PickUpCrate").collider.enabled);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Gold").Length);
		Host.Wait(0.6f);
		Assert.Equal("BonusSound", crate.clip.name);
		Assert.True(crate.isPlaying);
		Assert.Equal(9 + pile + 3, Player.currentLevel.gold);
		Assert.True(WaitFor(() => Host.TextOf("PopTextDisplay") != pile + " Gold", 2));
		Assert.Contains(Host.TextOf("PopTextDisplay"), new[] { "Bonus gold!", "Lucky find!" });
	}
}
