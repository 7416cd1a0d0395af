using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's state on SYSTEM, beside PlayerMain, Settings, Controller and SoundFX: the shared
/// flags, the round's clock, deaths and respawns, the power-ups, the menu position history and
/// the way back to the main menu.
/// </summary>
[System.Serializable]
public class GameMain : MonoBehaviour
{
	[System.NonSerialized]
	public static bool chaseMode;
	[System.NonSerialized]
	public static bool movieMode;
	[System.NonSerialized]
	public static bool gamePaused;
	/// <summary>
	/// True from a death until the cart is back on the track.
	/// </summary>
	[System.NonSerialized]
	public static bool playerDead;
	/// <summary>
	/// True at the start of a level; any death clears it.
	/// </summary>
	[System.NonSerialized]
	public static bool perfectRound;
	[System.NonSerialized]
	public static bool enableConsole;
	/// <summary>
	/// The demo and purchase flags. Both stay false: nothing in the game sets them.
	/// </summary>
	[System.NonSerialized]
	public static bool demoMode;
	[System.NonSerialized]
	public static bool fullVersion;
	/// <summary>
	/// The suffix of every profile key, "Player1" to "Player4".
	/// </summary>
	[System.NonSerialized]
	public static string currentProfile = "Player1";
	/// <summary>
	/// Where the main menu opens after a level: "LevelSelect", "LoadThemeSelect" or "Tutorial".
	/// </summary>
	[System.NonSerialized]
	public static string returnfromplaying;
	/// <summary>
	/// The number in the level scene's name, for example 3 for M3.
	/// </summary>
	[System.NonSerialized]
	public static int thisLevel;
	/// <summary>
	/// Seconds of the round so far, counted by Update while the round is on.
	/// </summary>
	[System.NonSerialized]
	public static float mainTimer;
	/// <summary>
	/// The two pop-up text slots, see FunkyText.
	/// </summary>
	[System.NonSerialized]
	public static int[] poptextCount = new int[2];

	/// <summary>
	/// The menu positions passed through, the last one being the current menu.
	/// </summary>
	[System.NonSerialized]
	static List<string> guiPositions = new List<string>();

	/// <summary>
	/// True in a level scene, false in the main menu.
	/// </summary>
	public bool activeGameScene;
	/// <summary>
	/// True while a booster runs.
	/// </summary>
	public bool booster;
	/// <summary>
	/// The level's SCENE/00LevelSettings: start point, spawn rotation, checkpoint time and theme.
	/// </summary>
	public LevelSettings currentLevelSettings;
	/// <summary>
	/// True from the level's start until the cart reaches the finish; the clock runs only then
	/// and while the game is not paused.
	/// </summary>
	[System.NonSerialized]
	public bool roundOn;

	public Transform goldMagnet;
	public Transform showInventory;
	/// <summary>
	/// The exit dialog, named ConfirmExit, with the buttons Exit and CancelExit.
	/// </summary>
	public Transform confirmExit;
	public float boosterTime = 5;
	public float goldMagnetTime = 10;
	public float timeStretchTime = 5;

	private PlayerMain playerMain;

	public virtual void Start()
	{
		playerMain = (PlayerMain)GetComponent(typeof(PlayerMain));
		// The history belongs to one scene's menus.
		guiPositions.Clear();
		playerDead = false;
		activeGameScene = Application.loadedLevelName != "MainMenu";
		if(activeGameScene)
		{
			// The level number is the digits the scene's name ends with.
			string levelName = Application.loadedLevelName;
			thisLevel = int.Parse(levelName.Substring(levelName.TrimEnd("0123456789".ToCharArray()).Length));
			currentLevelSettings = (LevelSettings)GameObject.Find("SCENE/00LevelSettings").GetComponent(typeof(LevelSettings));
			mainTimer = 0;
			perfectRound = true;
			roundOn = true;
			// StartScreen unpauses when the player starts the round.
			gamePaused = true;
		}

		// Settings sits before this on SYSTEM and has read its file in its own Start. The stats are
		// read now, before the scene's other scripts start and read the player's settings (the
		// tutorial keeps and zeroes the air control, screen items read the screen ratio).
		if(Settings.ReadString("currentProfile") != String.Empty)
			currentProfile = playerMain.GetCurrentProfile();
		playerMain.ReadPlayerStats();
		SoundFX.soundfxVol = playerMain.currentPlayer.playerSystemSettings.soundfxVolume;
	}

	public virtual void Update()
	{
		if(roundOn && !gamePaused)
			mainTimer += Time.deltaTime;
	}

	/// <summary>
	/// Puts a menu position at the end of the history, once (a position passed before moves to the
	/// end); "MainMenu" starts the history afresh. "back" drops the last; with act the open settings
	/// panel then goes to the position now last (the theme select as LoadSelectTheme), or to the
	/// main menu when none is left.
	/// </summary>
	public static void GuiPosition(string position, bool act)
	{
		if(position == "back")
		{
			if(guiPositions.Count > 0)
				guiPositions.RemoveAt(guiPositions.Count - 1);

			if(act)
			{
				MainSettings settingsPannel = (MainSettings)FindObjectOfType(typeof(MainSettings));
				if(guiPositions.Count > 0)
					settingsPannel.menuState = guiPositions[guiPositions.Count - 1];
				else
					settingsPannel.menuState = "MainMenu";
				// Back into the theme select goes the way of the menu's LoadSelectTheme button,
				// which also takes the level select away.
				if(settingsPannel.menuState == "PlayGame")
					settingsPannel.menuState = "LoadSelectTheme";
			}
		}
		else if(position == "MainMenu")
		{
			guiPositions.Clear();
		}
		else
		{
			guiPositions.Remove(position);
			guiPositions.Add(position);
		}
	}

	public IEnumerator Pause(bool pause, float wait)
	{
		yield return new WaitForSeconds(wait);
		gamePaused = pause;
	}

	/// <summary>
	/// Counts one death however often the crash is reported, until the cart is back.
	/// </summary>
	public virtual void PlayerDead()
	{
		if(!playerDead)
		{
			playerDead = true;
			perfectRound = false;
			playerMain.currentLevel.lifes = playerMain.currentLevel.lifes - 1;
			StartCoroutine(Respawn());
		}
	}

	private IEnumerator Respawn()
	{
		MineCartEngine mineCartEngine = (MineCartEngine)GameObject.Find("MineCart").GetComponent(typeof(MineCartEngine));
		((FadeInOut)GameObject.Find("SYSTEM/CamPositioner/Main Camera/ScreenFader").GetComponent(typeof(FadeInOut))).FadeOut(1);
		mineCartEngine.StartCoroutine(mineCartEngine.ResetCart(2));

		// ResetCart puts the cart back only while the player's and the level's lives together are
		// not negative. Otherwise the run is over.
		if(playerMain.currentPlayer.lifes + playerMain.currentLevel.lifes >= 0)
		{
			while(mineCartEngine.crashed)
				yield return null;
			playerDead = false;
		}
		else
		{
			yield return new WaitForSeconds(2);
			StartCoroutine(LoadMain());
		}
	}

	/// <summary>
	/// Takes one of a power-up, the level's before the player's. False when neither holds one.
	/// </summary>
	private bool TakeOne(ref int levelCount, ref int playerCount)
	{
		bool taken = true;
		if(levelCount > 0)
			levelCount--;
		else if(playerCount > 0)
			playerCount--;
		else
			taken = false;
		return taken;
	}

	public virtual void Booster()
	{
		if(TakeOne(ref playerMain.currentLevel.inventory.booster, ref playerMain.currentPlayer.inventory.booster))
			StartCoroutine(RunBooster());
	}

	private IEnumerator RunBooster()
	{
		booster = true;
		MineCartEngine.speedLimit = 95;
		CamZoom camZoom = (CamZoom)GameObject.Find("CartCam1").GetComponent(typeof(CamZoom));
		camZoom.StartCoroutine(camZoom.BoosterCamEffect());
		yield return new WaitForSeconds(boosterTime);
		booster = false;
		MineCartEngine.speedLimit = 56;
	}

	public virtual void StartGoldMagnet()
	{
		if(TakeOne(ref playerMain.currentLevel.inventory.goldmagnet, ref playerMain.currentPlayer.inventory.goldmagnet))
			StartCoroutine(RunGoldMagnet());
	}

	private IEnumerator RunGoldMagnet()
	{
		// The magnet follows the cart by itself and collects the gold it touches.
		Transform mineCart = GameObject.Find("MineCart").transform;
		Transform magnet = (Transform)Instantiate(goldMagnet, mineCart.position, mineCart.rotation);
		yield return new WaitForSeconds(goldMagnetTime);
		GoldMagnet magnetScript = (GoldMagnet)magnet.GetComponent(typeof(GoldMagnet));
		magnetScript.StartCoroutine(magnetScript.EndMagnet());
	}

	public virtual void TimeStretch()
	{
		if(TakeOne(ref playerMain.currentLevel.inventory.timeStretch, ref playerMain.currentPlayer.inventory.timeStretch))
			StartCoroutine(RunTimeStretch());
	}

	private IEnumerator RunTimeStretch()
	{
		Time.timeScale = 0.5f;
		// The wait is in game time, so it lasts twice as long on the clock.
		yield return new WaitForSeconds(timeStretchTime);
		Time.timeScale = 1;
	}

	/// <summary>
	/// Opens the inventory panel, or sends an open one back down.
	/// </summary>
	public virtual void PopInventory()
	{
		if(!GameObject.Find("ShowInventory(Clone)"))
		{
			// The panel moves itself to its popPos in a level.
			Instantiate(showInventory, transform.position, transform.rotation);
		}
		else
		{
			ShowInventory inventoryPanel = (ShowInventory)GameObject.Find("ShowInventory(Clone)").GetComponent(typeof(ShowInventory));
			SoundFX.play(18, 1);
			inventoryPanel.state = "PoppingDown";
			inventoryPanel.moveSpeed = new Vector3(0, 1.5f, 0);
		}
	}

	/// <summary>
	/// Dims the screen by half and shows the exit dialog. The caller turns input off; it comes
	/// back once the dialog is up, so Exit and CancelExit can be tapped.
	/// </summary>
	public IEnumerator AskExit()
	{
		((FadeInOut)GameObject.Find("SYSTEM/CamPositioner/Main Camera/ScreenFader").GetComponent(typeof(FadeInOut))).Half(true);
		// The dialog opens where the settings panel does.
		Instantiate(confirmExit, new Vector3(0.29f, 32.395f, 0f), Quaternion.Euler(0, 0, 0));
		yield return new WaitForSeconds(0.5f);
		Controller.inputEnabled = true;
	}

	/// <summary>
	/// Fades out and loads the main menu, which opens at the level select unless a return target
	/// is already set.
	/// </summary>
	public IEnumerator LoadMain()
	{
		Time.timeScale = 1;
		((FadeInOut)GameObject.Find("SYSTEM/CamPositioner/Main Camera/ScreenFader").GetComponent(typeof(FadeInOut))).FadeOut(1);
		yield return new WaitForSeconds(1);
		gamePaused = false;
		if(string.IsNullOrEmpty(returnfromplaying))
			returnfromplaying = "LevelSelect";
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Formats seconds as StartScreen does: 125.37 gives "02:05.37".
	/// </summary>
	public string SecondsToDisplayTime(float timeInSeconds)
	{
		// Rounded to hundredths first, so a fraction of .995 or more carries into the seconds.
		timeInSeconds = Mathf.Round(timeInSeconds * 100) / 100;
		int minutes = Mathf.FloorToInt(timeInSeconds/60f);
		int seconds = Mathf.FloorToInt(timeInSeconds - minutes * 60f);
		float fraction = timeInSeconds - minutes * 60 - seconds;

		return string.Format("{0:00}:{1:00}{2:.00}", minutes, seconds, fraction);
	}
}
