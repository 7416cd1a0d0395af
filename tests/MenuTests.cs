// The main menu, played through the host as a player does, and the
// rules it rests on: the menu history's way back, the sliders' snapping and bounds, a new
// profile's starting stats, the name cut and the test console.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest, IDisposable
{
	readonly TextWriter console = Console.Out;
	// What the game prints (its prints, the engine's notes and the scripts' exceptions).
	protected readonly StringWriter output = new StringWriter();

	public MenuTests()
	{
		Console.SetOut(output);
	}

	void IDisposable.Dispose()
	{
		Console.SetOut(console);
		Dispose();
	}

	protected static Vector3 CamAt
	{
		get { return GameObject.Find("SYSTEM/CamPositioner/Main Camera").transform.localPosition; }
	}

	protected string SettingsFile
	{
		get { return Path.Combine(folder, "settings.cbs"); }
	}

	// The main menu, started and settled.
	protected void StartMenu()
	{
		Start();
		Host.Wait(1);
	}

	// A menu button, then the time the camera takes to get to its menu.
	static void Go(string button)
	{
		Assert.Equal("", Host.Tap(button));
		Host.Wait(1.2f);
	}

	static T Part<T>(string name) where T : Component
	{
		return (T)Host.Find(name).GetComponent(typeof(T));
	}

	// The finger held a moment on a slider, at x across it.
	static void Slide(string slider, float x)
	{
		Assert.Equal("", Host.Hold(slider + "/Gui_sliderTouchArea", 0.1f, x));
	}

	// A button moves the camera to its menu behind a fade, the button wobbling; escape goes
	// back to the main menu, which saves the player.
	[Theory]
	[InlineData("Settings1", 0, -1)]
	[InlineData("PlayGame", 0, -4)]
	[InlineData("MineShop", 0, -6)]
	[InlineData("Profiles", 0, 2)]
	[InlineData("Tutorial", 0, 4)]
	[InlineData("Credits", 0, 6)]
	public void MenuButtonOpensItsMenuAndEscapeGoesBack(string button, float y, float z)
	{
		StartMenu();
		Assert.Equal("", Host.Tap(button));
		Assert.True(Part<ButtonTouchAnimation>(button).enabled);
		Host.Wait(0.8f);
		Assert.False(Part<FadeInOut>("ScreenFader").fadeIn);
		Assert.Equal(0, CamAt.z);
		Host.Wait(1);
		Assert.Equal(new Vector3(0, y, z), CamAt);
		File.Delete(SettingsFile);
		Host.Key("escape");
		Host.Wait(1.2f);
		Assert.Equal(Vector3.zero, CamAt);
		Assert.True(File.Exists(SettingsFile));
		Assert.DoesNotContain("Exception", output.ToString());
	}

	// Back (escape or the pad's button) goes to the menu the player came from, and to the main
	// menu when none is left; a visit to the main menu starts the way back afresh.
	[Fact]
	public void BackGoesToTheMenuBeforeAndEndsAtTheMainMenu()
	{
		StartMenu();
		Go("Settings1");
		Go("MainMenu");
		Go("Profiles");
		Host.Key("Cart_GoldMagnet");
		Host.Wait(1.2f);
		Assert.Equal(Vector3.zero, CamAt);
		Host.Key("escape");
		Host.Wait(1.2f);
		Assert.Equal(Vector3.zero, CamAt);

		Go("Settings1");
		Go("Settings2");
		Go("Settings1");
		Host.Key("escape");
		Host.Wait(1.2f);
		Assert.Equal(-2, CamAt.z);
		Host.Key("escape");
		Host.Wait(1.2f);
		Assert.Equal(Vector3.zero, CamAt);
	}

	// Leaving a level (as the quick menu's Exit does) opens the main menu at the
	// level select with an interstitial asked for (this is never the full version); back goes to
	// the theme select, then to the main menu.
	[Fact]
	public void AfterALevelAnInterstitialShowsAndBackGoesToTheThemes()
	{
		Start("M1");
		Host.Wait(0.5f);
		GameMain game = (GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain));
		game.StartCoroutine(game.LoadMain());
		Host.Wait(1.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("[ads] interstitial", output.ToString());
		Assert.False(GameMain.fullVersion);
		Host.Wait(2.5f);
		Assert.NotNull(GameObject.FindWithTag("LevelSelect"));
		Host.Key("escape");
		Host.Wait(2);
		Assert.Null(GameObject.FindWithTag("LevelSelect"));
		Assert.NotNull(GameObject.Find("ThemeSelect(Clone)"));
		Host.Key("escape");
		Host.Wait(2);
		Assert.Equal(Vector3.zero, CamAt);
		Assert.Null(GameObject.Find("ThemeSelect(Clone)"));
	}

	// A touch across a slider sets its option: the slider shows it, the player's settings
	// hold it (the music slider through the radio), and the main menu saves it.
	[Fact]
	public void SlidersSetThePlayersSettingsWhichAreSaved()
	{
		StartMenu();
		Go("Settings1");
		Slide("SoundFx", 0.3f);
		Slide("MusicVolume", 0.77f);
		Slide("CameraDistance", 0.3f);
		Slide("PreferredCamera", 1);
		Assert.Equal("SoundFx 0.3", Host.TextOf("SoundFx/Value"));
		Assert.Equal(0.3f, SoundFX.soundfxVol);
		Assert.Equal("CameraDistance 400", Host.TextOf("CameraDistance/Value"));
		Assert.Equal(0.8f, Host.Find("MineCart/CartRadio").GetComponent<AudioSource>().volume, 4);
		Go("Settings2");
		Slide("LeverSize", 0.3f);
		Slide("Difficulty", 0.9f);
		Slide("ScreenRatio", 0.4f);
		Assert.Equal("Difficulty 1", Host.TextOf("Difficulty/Value"));
		Go("MainMenu");

		StartMenu();
		playerSystemSettings s = Player.currentPlayer.playerSystemSettings;
		Assert.Equal(new[] { 0.3f, 0.8f, 0.8f }, new[] { s.soundfxVolume, s.musicVolume, s.leverSize }, new FloatNear());
		Assert.Equal(new[] { 400, 2, 1, 2 }, new[] { s.camViewDistance, s.preferedCamPos, s.physicsLevel, s.screenRatio });
		// The sliders show the stored values as they were set.
		Assert.Equal("CameraDistance 400", Host.TextOf("CameraDistance/Value"));
		Assert.Equal("LeverSize 0.8", Host.TextOf("LeverSize/Value"));
		Assert.Equal(0.8f, Host.Find("MineCart/CartRadio").GetComponent<AudioSource>().volume, 4);
	}

	// In a level the settings panel (the quick menu's CallPannel) drives the three cart cameras
	// and the radio; back closes it.
	[Fact]
	public void InGameSettingsDriveTheCartCamerasAndTheRadio()
	{
		Start("M1");
		Host.Wait(1);
		((Controller)GameObject.Find("SYSTEM").GetComponent(typeof(Controller))).CallPannel();
		Host.Wait(2);
		Slide("CameraDistance", 0.3f);
		Slide("PreferredCamera", 1);
		Slide("MusicVolume", 0.3f);
		Camera[] cams = { Part<Camera>("CartCam1"), Part<Camera>("CartCam2"), Part<Camera>("CartCam3") };
		Assert.Equal(new[] { 400f, 400f, 400f }, new[] { cams[0].farClipPlane, cams[1].farClipPlane, cams[2].farClipPlane });
		Assert.Equal(new[] { false, false, true }, new[] { cams[0].enabled, cams[1].enabled, cams[2].enabled });
		Assert.Equal(0.3f, Player.currentPlayer.playerSystemSettings.musicVolume, 5);
		Assert.Equal(0.3f, Host.Find("MineCart/CartRadio").GetComponent<AudioSource>().volume, 5);
		Host.Key("escape");
		Host.Wait(2.5f);
		Assert.Null(GameObject.Find("SettingsPannel(Clone)"));
		Assert.DoesNotContain("Exception", output.ToString());
	}

	// A slider snaps to its steps; a stored value beyond its ends shows as the end.
	[Fact]
	public void SliderSnapsToItsStepsAndKeepsToItsEnds()
	{
		StartMenu();
		Go("Settings1");
		Slide("SoundFx", 0.437f);
		Assert.Equal(0.4f, Player.currentPlayer.playerSystemSettings.soundfxVolume, 5);
		Slide("SoundFx", 0.46f);
		Assert.Equal(0.5f, Player.currentPlayer.playerSystemSettings.soundfxVolume, 5);
		Slide("Quality", 0.93f);
		Assert.Equal(5, Player.currentPlayer.playerSystemSettings.qualityDetails);

		Settings.WriteNumber("camviewdistancePlayer1", 5000);
		Settings.WriteNumber("aircontrolPlayer1", -30);
		Settings.Save();
		StartMenu();
		Assert.Equal("CameraDistance 1000", Host.TextOf("CameraDistance/Value"));
		Assert.Equal("AirControl 0", Host.TextOf("AirControl/Value"));
	}

	// A profile button saves the profile left, loads the chosen one (a new one with the
	// starting stats), marks it and shows it; the buttons show the stored names.
	[Fact]
	public void ProfileButtonsSwitchProfiles()
	{
		StartMenu();
		Player.currentPlayer.gold = 1234;
		Go("Profiles");
		Go("ProfileButton2");
		Host.Wait(1);
		Assert.Equal("Player2", GameMain.currentProfile);
		Assert.Equal(500, Player.currentPlayer.gold);
		Assert.True(Host.Find("ActiveProfile2").renderer.enabled);
		Assert.False(Host.Find("ActiveProfile1").renderer.enabled);
		Assert.Equal("PLAYER 2 PROFILE", Host.TextOf("InvText9"));
		Assert.Equal("X 500", Host.TextOf("InvText1"));
		Assert.Equal("Level: Mines Level 2", Host.TextOf("InvText11"));
		Assert.Equal("Difficulty: Easy", Host.TextOf("InvText12"));

		Go("Profiles");
		Assert.Equal("PLAYER 2", Host.TextOf("ProfileButton2/Player2"));
		Go("ProfileButton1");
		Host.Wait(1);
		Assert.Equal(1234, Player.currentPlayer.gold);
		Assert.Equal("X 1234", Host.TextOf("InvText1"));
	}

	// A new profile starts with the starting stats, and a deleted one is reset to them; Cancel
	// keeps the profile.
	[Fact]
	public void NewAndDeletedProfilesHaveTheStartingStats()
	{
		StartMenu();
		Go("Profiles");
		Go("ProfileButton3");
		Host.Wait(1);
		AssertStartingStats(Player.currentPlayer);

		Player.currentPlayer.gold = 9;
		Player.currentPlayer.inventory.booster = 0;
		Assert.Equal("", Host.Tap("DeleteProfile"));
		Host.Wait(0.2f);
		Assert.Equal("", Host.Tap("DeleteProfileCancel"));
		Assert.Equal(9, Player.currentPlayer.gold);
		Assert.Null(GameObject.Find("ConfirmDelete(Clone)"));

		Assert.Equal("", Host.Tap("DeleteProfile"));
		Host.Wait(0.2f);
		Assert.Equal("", Host.Tap("DeleteProfileOK"));
		Host.Wait(1);
		AssertStartingStats(Player.currentPlayer);
		Assert.Equal("", Host.Tap("DifficultyOk"));
		Assert.Equal("X 500", Host.TextOf("InvText1"));
		Assert.Equal(99999, Player.minesPlayerLevelTimes[2].levelTime);
	}

	static void AssertStartingStats(playerStats p)
	{
		Assert.Equal(new[] { 10, 500, 2, 0, 5, 10, 3, 2, 10, 0, 0 }, new[] { p.lifes, p.gold, p.level, p.theme,
			p.inventory.dynamite, p.inventory.pickaxe, p.inventory.booster, p.inventory.goldmagnet,
			p.inventory.levelhint, p.inventory.radio, p.inventory.timeStretch });
		Assert.Equal("locked", p.levelstate);
	}

	// SetProfileName: the typed name, cut to 20 characters, is the player's, saved with the main
	// menu and shown on the button (upper case, 8 characters).
	[Fact]
	public void SetProfileNameKeepsTwentyCharacters()
	{
		StartMenu();
		Go("Profiles");
		Go("ProfileButton1");
		Assert.Equal("", Host.Tap("SetProfileName"));
		Assert.Equal("", Host.Type("Explorer Joe the Great Miner"));
		Assert.Equal("Explorer Joe the Gre", Player.currentPlayer.name);
		Host.Wait(1.2f);
		Assert.Equal(new Vector3(0, 0, 2), CamAt);
		Go("MainMenu");
		Go("Profiles");
		Assert.Equal("EXPLORER", Host.TextOf("ProfileButton1/Player1"));
		Assert.False(GameMain.enableConsole);
	}

	// The name t_tester_2014 turns the test console on; the menu key then takes its commands,
	// and exit turns it off.
	[Fact]
	public void TestConsoleTakesItsCommands()
	{
		StartMenu();
		Go("Profiles");
		Go("ProfileButton1");
		Host.Tap("SetProfileName");
		Host.Type("t_tester_2014");
		Assert.True(GameMain.enableConsole);
		Assert.Equal("Tester", Player.currentPlayer.name);
		Host.Wait(1.2f);
		foreach (string command in new[] { "gold", "lifes", "items", "levelunlock", "last", "512", "screens" })
		{
			Host.Key("menu");
			Assert.Equal("", Host.Type(command));
		}
		playerStats p = Player.currentPlayer;
		Assert.Equal(new[] { 1500, 30, 100, 100, 100, 100, 100, 100, 4 }, new[] { p.gold, p.lifes, p.inventory.pickaxe,
			p.inventory.dynamite, p.inventory.timeStretch, p.inventory.levelhint, p.inventory.booster, p.inventory.goldmagnet, p.theme });
		Assert.Equal("unlockable", p.levelstate);
		Assert.Equal(512, Screen.width);
		Resolution r = Screen.resolutions[0];
		Assert.Equal(r.width + "x" + r.height + "\n", Host.TextOf("UserMessageDisplay"));
		Host.Wait(5.1f);
		Assert.Equal("", Host.TextOf("UserMessageDisplay"));

		Host.Key("menu");
		Host.Type("screen0");
		Host.Key("menu");
		Host.Type("exit");
		Assert.False(GameMain.enableConsole);
		Host.Key("menu");
		Host.Type("gold");
		Assert.Equal(1500, p.gold);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	// The credits scroll up by themselves, a finger drags them, past the end they wrap.
	[Fact]
	public void CreditsScrollDragAndWrap()
	{
		StartMenu();
		Go("Credits");
		Transform credits = Host.Find("CreditsScroller").transform;
		float y = credits.localPosition.y;
		Host.Wait(2);
		Assert.True(credits.localPosition.y > y);
		y = credits.localPosition.y;
		Host.Drag("CreditsText", 0, 100, 0.2f);
		Assert.True(credits.localPosition.y > y + 0.2f);
		Host.Drag("CreditsText", 0, 1000, 0.02f);
		Assert.Equal(-0.5f, credits.localPosition.y, 2);
		Host.Drag("CreditsText", 0, -100, 0.02f);
		Assert.Equal(-0.5f, credits.localPosition.y, 2);
	}

	// Buy Game opens the store address once (taps are ignored for 3 s); ExitGame quits.
	[Fact]
	public void BuyGameOpensTheStoreAndExitGameQuits()
	{
		StartMenu();
		Host.Tap("Buy Game");
		Host.Wait(1);
		Host.Tap("Buy Game");
		Assert.Single(Application.openedURLs);
		Assert.StartsWith("market://details?id=", Application.openedURLs[0]);
		Host.Wait(3);
		Host.Tap("ExitGame");
		Assert.False(Application.quitRequested);
		Host.Wait(0.5f);
		Assert.True(Application.quitRequested);
		Assert.Single(Application.openedURLs);
	}

	// A tutorial button loads its tutorial.
	[Fact]
	public void TutorialButtonLoadsItsTutorial()
	{
		StartMenu();
		Go("Tutorial");
		Assert.Equal("", Host.Tap("TutorialButton3"));
		Assert.Equal("Tutorial3", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("SCENE/00LevelSettings"));
	}

	// The ad service starts with the main menu, and only with both switches on.
	[Theory]
	[InlineData(true, true, true)]
	[InlineData(true, false, false)]
	[InlineData(false, true, false)]
	public void AdsStartOnlyWithBothSwitchesOn(bool adsEnabled, bool heyZap, bool started)
	{
		StartMenu();
		Assert.Contains("[ads] start", output.ToString());
		output.GetStringBuilder().Clear();
		AdsStart ads = new GameObject("Ads").AddComponent<AdsStart>();
		ads.adsEnabled = adsEnabled;
		ads.heyZap = heyZap;
		Host.Wait(0.1f);
		Assert.Equal(started, output.ToString().Contains("[ads] start"));
	}

	// Floats equal to a few decimals (a value read back from its text).
	class FloatNear : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-5f; }
		public int GetHashCode(float f) { return 0; }
	}
}
