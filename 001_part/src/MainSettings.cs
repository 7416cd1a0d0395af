/*
 * Runs the menu and settings screens. Each frame, Update turns a touch, a mouse click or the
 * controller pointer into a raycast from the main camera, and the name of the object hit either
 * drives a settings slider or writes a request into menuState. The second half of Update takes
 * that request once, resets it to "Hold", and starts coroutines such as SetMenu, which clears
 * menuReady, fades out, moves the camera, fades in and sets menuReady again. Start chooses the
 * mode: level 1 is the main menu, and any other scene with ingame set is an in-game settings panel
 * that destroys itself when the player goes back. Text entry uses one on-screen keyboard, opened
 * by ShowKeyboard and read in OnGUI either as a profile name or as a console command.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MainSettings : MonoBehaviour{
	/// <summary>
	/// Camera velocity in units per second, applied in Update and scaled by frame time; the zero
	/// default keeps the camera still.
	/// </summary>
	public Vector3 moveDirection = new Vector3 (0,0,0);

	public bool unlocked = true;

	/// <summary>
	/// Horizontal texture coordinate of the latest slider hit, passed to the slider as its input.
	/// </summary>
	private float posX;

	private Camera cam;
	private Camera cam1;
	private Camera cam2;
	private Camera cam3;

	private PlayerMain playerMain;

	private Vector2 hit;
	private Ray ray;
	private GameObject obj;
	private RaycastHit hitInfo;
	/// <summary>
	/// Last slider touched, so that selectedOption is looked up again only when a different slider
	/// is hit.
	/// </summary>
	private GameObject lastObject;

	/// <summary>
	/// One keyboard is shared by name entry and console. It stays null until ShowKeyboard first
	/// opens it, and OnGUI reads its text whenever askName or getCheat is set.
	/// </summary>
	private TouchScreenKeyboard keyboard;
	private string userNameCurrent = "";

	/// <summary>
	/// Last quality value stored, so qualityDetails is written only when the slider value changes.
	/// </summary>
	private float lastVal;

	private bool getCheat;
	private string consoleAction;
	/// <summary>
	/// Set while a keyboard entry is open, so that ShowKeyboard opens nothing new until OnGUI
	/// finishes that entry.
	/// </summary>
	private bool consoleBusy;
	/// <summary>
	/// Found the first time axis input arrives, then moved by that input.
	/// </summary>
	private Transform guiPointer;
	
	/// <summary>
	/// Cleared by Start in level 1. It decides whether settings are applied to live cart objects
	/// and how the return to the main menu behaves.
	/// </summary>
	public bool ingame = true;
	
	/// <summary>
	/// Which setting the last touched slider controls, and that slider's exported value;
	/// UpdateSettings reads both.
	/// </summary>
	public optionType selectedOption;
	public float returnVal;

	/// <summary>
	/// Start fills indices 0–2 in the main menu and 0–8 in game, so the serialized array needs at
	/// least that many slots.
	/// </summary>
	public ScreenRatioItem[] screenRatioItem;

	public Transform themeSelect;
	/// <summary>
	/// Indexed by the current player's lastPlayedTheme in LoadLevelSelect.
	/// </summary>
	public Transform[] levelSelect;
	
	/// <summary>
	/// Requests are written here by button hits, Start and OnGUI, and taken once by Update, which
	/// sets "Hold".
	/// </summary>
	public string menuState;
	
	public bool askName = false;
	
	/// <summary>
	/// Input gate, cleared during SetMenu transitions, ExitGame and the buy-game wait.
	/// </summary>
	public bool menuReady = true;

	public FadeInOut fader;

	/// <summary>
	/// Dialog prefab spawned by AskDeleteProfile; its DeleteProfileOK and DeleteProfileCancel
	/// buttons are handled in Update.
	/// </summary>
	public Transform confirm;

	/// <summary>
	/// Runs as a coroutine so the return routes can wait before positioning the GUI.
	/// GameMain.returnfromplaying is cleared as soon as it is read, so the same route is not taken
	/// again on a later load.
	/// </summary>
	public IEnumerator Start(){	

		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		cam = (Camera)GameObject.Find("Main Camera").GetComponent(typeof(Camera));
		fader = (FadeInOut)GameObject.Find("SYSTEM/CamPositioner/Main Camera/ScreenFader").GetComponent(typeof(FadeInOut));
			
		// Level 1 is treated as the main menu; any other scene runs the in-game branch only if
		// ingame is still set.
		if(Application.loadedLevel == 1){
			ingame = false;

			screenRatioItem[0] = (ScreenRatioItem)GameObject.Find("MainMenuBackground").GetComponent(typeof(ScreenRatioItem));
			screenRatioItem[1] = (ScreenRatioItem)GameObject.Find("MainMenuBackgroundGradient").GetComponent(typeof(ScreenRatioItem));
			screenRatioItem[2] = (ScreenRatioItem)GameObject.Find("Gui_MainMenuMiner").GetComponent(typeof(ScreenRatioItem));

			// Returning to level select: the camera is raised to y 1.1, the menu backgrounds are
			// hidden, an interstitial ad is shown unless the full version is owned, and Update
			// then runs the LoadSelectLevel transition.
			if(GameMain.returnfromplaying == "LevelSelect"){
				GameMain.returnfromplaying = null;
				var camPos = cam.transform.localPosition; camPos.y = 1.1F; cam.transform.localPosition = camPos;
				GameObject.Find("MainMenuBackground").transform.renderer.enabled = false;
				GameObject.Find("MainMenuBackgroundGradient").transform.renderer.enabled = false;
				if (!GameMain.fullVersion)
					HZInterstitialAd.show("");
				menuState = "LoadSelectLevel";
				// Update runs during this wait and takes menuState before the GUI is positioned.
				yield return new WaitForSeconds(0.1F);
				GameMain.GuiPosition("PlayGame", false);
				GameMain.GuiPosition("LoadSelectLevel", false);
			}else if(GameMain.returnfromplaying == "LoadThemeSelect"){
				GameMain.returnfromplaying = null;
				var camPos = cam.transform.localPosition; camPos.y = 1.1F; cam.transform.localPosition = camPos;
					
				GameObject.Find("MainMenuBackground").transform.renderer.enabled = false;
				GameObject.Find("MainMenuBackgroundGradient").transform.renderer.enabled = false;
				menuState = "LoadSelectTheme";
				yield return new WaitForSeconds(0.1F);
				GameMain.GuiPosition("PlayGame", false);
			}else if(GameMain.returnfromplaying == "Tutorial"){
				GameMain.returnfromplaying = null;
				yield return new WaitForSeconds(0.3F);
				fader.FadeIn(1);
				cam.transform.localPosition = new Vector3 (0,0,4);
				GameMain.GuiPosition("PlayGame", false);
			}else{
				// A plain start only fades in at the default camera position.
				fader.FadeIn(1);
			}		
		}else{
			if(ingame){
				// The three cart cameras are cached so UpdateSettings can change their view
				// distance and switch which one is active.
				cam1 = (Camera)GameObject.Find("CartCam1").GetComponent(typeof(Camera));
				cam2 = (Camera)GameObject.Find("CartCam2").GetComponent(typeof(Camera));
				cam3 = (Camera)GameObject.Find("CartCam3").GetComponent(typeof(Camera));
				// Makes the first Update move the view to the first settings page.
				menuState = "Settings1";
				
				screenRatioItem[0] = (ScreenRatioItem)GameObject.Find("SYSTEM/LeftSide_Aspect").GetComponent(typeof(ScreenRatioItem));
				screenRatioItem[1] = (ScreenRatioItem)GameObject.Find("SYSTEM/RightSide_Aspect").GetComponent(typeof(ScreenRatioItem));
				screenRatioItem[2] = (ScreenRatioItem)GameObject.Find("SYSTEM/CallInventory").GetComponent(typeof(ScreenRatioItem));
				screenRatioItem[3] = (ScreenRatioItem)GameObject.Find("SYSTEM/GuiButtons/arrowkeys").GetComponent(typeof(ScreenRatioItem));
				screenRatioItem[4] = (ScreenRatioItem)GameObject.Find("SYSTEM/GuiButtons/lever").GetComponent(typeof(ScreenRatioItem));
				screenRatioItem[5] = (ScreenRatioItem)GameObject.Find("SYSTEM/QuickMenu").GetComponent(typeof(ScreenRatioItem));
				screenRatioItem[6] = (ScreenRatioItem)GameObject.Find("MainMenuBackground").GetComponent(typeof(ScreenRatioItem));
				screenRatioItem[7] = (ScreenRatioItem)GameObject.Find("MainMenuBackgroundGradient").GetComponent(typeof(ScreenRatioItem));
				screenRatioItem[8] = (ScreenRatioItem)GameObject.Find("SYSTEM/TimersAndTabButtons").GetComponent(typeof(ScreenRatioItem));
			}		
		}	
	}

	/// <summary>
	/// Camera drift comes first, then input handling while menuReady is set. The menuState dispatch
	/// below runs every frame, whether or not menuReady is set.
	/// </summary>
	public void Update () {
		cam.transform.Translate(moveDirection* Time.deltaTime);
		
		if(menuReady){

			if(Input.GetButton("Cart_Camera")){
				hit = HitDetect();
			}else{
				hit = HitDetect();
			}
			
			ray = cam.ScreenPointToRay(hit);		
			if (Physics.Raycast (ray, out hitInfo)){
				obj = hitInfo.collider.gameObject;
				if (obj){

					// textureCoord is filled only for MeshCollider hits, so the touch area needs
					// one; its x value gives the touch position along the slider.
					if(obj.name == "Gui_sliderTouchArea"){
						posX = hitInfo.textureCoord.x;
						
						if(obj != lastObject){
							lastObject = obj;
							// Looked up only when a new slider is hit, so dragging along one
							// slider keeps the same option.
							selectedOption = (optionType)((Gui_interface_slider)obj.transform.parent.GetComponent(typeof(Gui_interface_slider))).optionType; 
						}
						
						((Gui_interface_slider)obj.transform.parent.GetComponent(typeof(Gui_interface_slider))).inputValue = posX;
						// The slider turns inputValue into exportValue, which is read back right
						// away and applied by UpdateSettings every frame the slider is touched.
						returnVal = ((Gui_interface_slider)obj.transform.parent.GetComponent(typeof(Gui_interface_slider))).exportValue;
						UpdateSettings();
					}			

					// Most buttons only set menuState and play the wobble animation; the
					// transition itself starts in the dispatch below, in the same frame.
					if(obj.name == "PlayGame"){
						menuState = "PlayGame";
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());

					}else if(obj.name == "MineShop"){
						menuState = "MineShop";
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());

					}else if(obj.name == "ExitGame"){
						StartCoroutine(ExitGame());
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
					
					}else if(obj.name == "Tutorial"){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						menuState = "Tutorial";
					
					}else if(obj.name == "MainMenu"){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						menuState = "MainMenu";
						
					}else if(obj.name == "Settings1"){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						menuState = "Settings1";
						
					}else if(obj.name == "Settings2"){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						menuState = "Settings2";


					}else if(obj.name == "LoadSelectTheme"){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						menuState = "LoadSelectTheme";

					}else if(obj.name == "Profiles"){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						menuState = "Profiles";
					
					}else if(obj.name == "Credits"){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						menuState = "Credits";

					}else if(obj.name.StartsWith("ProfileButton") == true){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						string profileNumber = obj.name.Replace("ProfileButton", "");

						GameObject.Find("ProfilesMenu/ProfileButton1/ActiveProfile1").renderer.enabled = false;
						GameObject.Find("ProfilesMenu/ProfileButton2/ActiveProfile2").renderer.enabled = false;
						GameObject.Find("ProfilesMenu/ProfileButton3/ActiveProfile3").renderer.enabled = false;
						GameObject.Find("ProfilesMenu/ProfileButton4/ActiveProfile4").renderer.enabled = false;
					
						GameObject.Find("ProfilesMenu/ProfileButton" + profileNumber + "/ActiveProfile" + profileNumber).renderer.enabled = true;

						playerMain.StartCoroutine(playerMain.SetProfile(profileNumber));
						menuState = "ProfileSettings";
						GameMain.GuiPosition("ProfileSettings", true);

					}else if(obj.name == "DeleteProfile"){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						AskDeleteProfile();
					}else if(obj.name == "DeleteProfileOK"){
						// The confirm dialog is the parent of its buttons, so destroying the
						// parent closes it after the delete, or after a cancel.
						playerMain.DeleteProfile();
						Destroy(obj.transform.parent.gameObject);
					}else if(obj.name == "DeleteProfileCancel"){
						Destroy(obj.transform.parent.gameObject);

					}else if(obj.name == "SetProfileName"){
						menuState = "SetProfileName";

					}else if(obj.name == "DifficultyOk"){
						Destroy(obj.transform.parent.gameObject);
						((ProfilesInventory)GameObject.Find("ProfilesMenu/ProfilesSettingsMenu/ProfilesInventory").GetComponent(typeof(ProfilesInventory))).ShowInv();
					
					}else if(obj.name.StartsWith("Tutorial") == true){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						string tutorialNumber = obj.name.Replace("TutorialButton", "");
						Application.LoadLevel("Tutorial" + tutorialNumber);

					}else if(obj.name == "Buy Game"){
						((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());
						menuState = "BuyGame";
					}
				}
			}
			
			// Once per press, like the GetButtonDown half of this test.
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Cart_GoldMagnet"))
				GameMain.GuiPosition("back", true);

			// GetKey stays true while the key is held, but consoleBusy makes ShowKeyboard open
			// only one keyboard. Clearing askName makes OnGUI read the entry as a command.
			if(Input.GetKey(KeyCode.Menu) && GameMain.enableConsole){
			   getCheat = true;
			   askName = false;
			   ShowKeyboard();
			}

			// At full deflection the pointer moves one local unit per second. The Horizontal axis
			// drives local y, and the Vertical axis drives local x with its sign flipped.
			if(Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0){
				if(!guiPointer){
				guiPointer = GameObject.Find("GuiPointer").transform;
				// On a 1000×500 screen this starting point is (0.1, 0.2, 0.15), because the z
				// value passes through unchanged.
				guiPointer.localPosition = Camera.main.ScreenToViewportPoint(new Vector3 (100, 100, 0.15f));
				}else{
					Vector3 pointerPos = guiPointer.localPosition;
					pointerPos.y += Input.GetAxis("Horizontal")* Time.deltaTime;
					pointerPos.x -= Input.GetAxis("Vertical")* Time.deltaTime;
					guiPointer.localPosition = pointerPos;
				}
			}
		}

		// Each branch sets "Hold" first, so a request starts its coroutines only once.
		if(menuState == "MainMenu"){
			menuState = "Hold";
			playerMain.WritePlayerStats();
			GameMain.GuiPosition("MainMenu", true);
			// In game, the panel returns without the menu background, and UnloadSettingPannel
			// resumes play and destroys this object two seconds later.
			if(ingame){
				StartCoroutine(SetMenu(new Vector3 (0,0,0), 0.5f, false));
				StartCoroutine(UnloadSettingPannel());
			}else{
				StartCoroutine(SetMenu(new Vector3 (0,0,0), 0.5f, true));
			}

			// In the main menu, any theme or level select still present is removed once the screen
			// has faded.
			if(!ingame){
				if(GameObject.Find("ThemeSelect(Clone)"))
					StartCoroutine(UnloadThemeSelect());

				if(GameObject.FindGameObjectsWithTag("LevelSelect") != null)
					StartCoroutine(UnloadLevelSelect());
			}
			
		}else if(menuState == "Settings1"){
			menuState = "Hold";
			StartCoroutine(SetMenu(new Vector3 (0,0,-1), 0.5f, true));
			GameMain.GuiPosition("Settings1", true);
			
		}else if(menuState == "Settings2"){
			menuState = "Hold";
			StartCoroutine(SetMenu(new Vector3 (0,0,-2), 0.5f, true));
			GameMain.GuiPosition("Settings2", true);
			
		}else if(menuState == "PlayGame"){
			menuState = "Hold";
			// SetMenu waits 0.5 s, then fades out over 1 s. At 1.5 s the screen is dark and the
			// camera moves, which is when SpawnThemeSelect creates the theme select.
			StartCoroutine(SetMenu(new Vector3(0,0,-4), 1, true));
			StartCoroutine(SpawnThemeSelect());
			GameMain.GuiPosition("PlayGame", true);
			
		}else if(menuState == "LoadSelectTheme"){
			menuState = "Hold";
			StartCoroutine(SetMenu(new Vector3 (0,0,-4), 1, true));
			// Both coroutines wait 1.5 s, so the level select is swapped for the theme select
			// while the screen is dark.
			StartCoroutine(UnloadLevelSelect());
			StartCoroutine(SpawnThemeSelect());
			
		}else if(menuState == "LoadSelectLevel"){
			menuState = "Hold";
			StartCoroutine(SetMenu(new Vector3 (0,0,-4), 1, true));
			StartCoroutine(LoadLevelSelect());
			GameMain.GuiPosition("LoadSelectLevel", true);
			
		}else if(menuState == "LoadScene"){
			menuState = "Hold";
			// The only transition that moves the camera up to y 1.
			StartCoroutine(SetMenu(new Vector3 (0,1,-4), 0.5f, false));
			StartCoroutine(LoadScene());
			
		}else if(menuState == "MineShop"){
			menuState = "Hold";
			StartCoroutine(SetMenu(new Vector3 (0,0,-6), 0.5f, false));
			((MineShop2)GameObject.Find("MineShop2").GetComponent(typeof(MineShop2))).StartCoroutine(((MineShop2)GameObject.Find("MineShop2").GetComponent(typeof(MineShop2))).StartShop());
			GameMain.GuiPosition("MineShop", true);
			
		}else if(menuState == "Profiles"){
			menuState = "Hold";
			StartCoroutine(SetMenu(new Vector3(0,0,2), 0.5f, true));
			playerMain.GetProfilesNames();
			GameMain.GuiPosition("Profiles", true);
			
		}else if(menuState == "BuyGame"){
			// menuReady is cleared here without SetMenu; LoadMyUrl restores it after three
			// seconds.
			menuReady = false; 
			menuState = "Hold";
			StartCoroutine(LoadMyUrl());

		}else if(menuState == "Credits"){
			menuState = "Hold";
			((CreditsScroller)GameObject.Find("Credits/CreditsScroller").GetComponent(typeof(CreditsScroller))).RunCredits();
			StartCoroutine(SetMenu(new Vector3(0,0,6), 0.5f, true));
			GameMain.GuiPosition("Credits", true);
			
		}else if(menuState == "ProfileSettings"){
			menuState = "Hold";
			// Profile settings sit at y -1 below the profiles view at z 2.
			StartCoroutine(SetMenu(new Vector3(0,-1,2), 0.5f, true));
			
		}else if(menuState == "SetProfileName"){
			menuState = "Hold";
			// askName is set and getCheat cleared before the keyboard opens, so OnGUI treats the
			// text as a profile name.
			askName= true;
			getCheat = false;
			ShowKeyboard();

		}else if(menuState == "Tutorial"){
			menuState = "Hold";
			StartCoroutine(SetMenu(new Vector3(0,0,4), 0.5f, true));
			GameMain.GuiPosition("Tutorial", true);
		}

		// Clears the hit object so no reference to it is kept between frames.
		obj = null;	
	}

	/// <summary>
	/// Example with fadetime 0.5: input turns off at 0 s, the fade out starts at 0.5 s, and the
	/// camera moves and the fade in starts at 1.0 s. Input comes back at 1.1 s, while the fade in
	/// is still running.
	/// </summary>
	public IEnumerator SetMenu(Vector3 menupos, float fadetime, bool background){
		menuReady = false;
		yield return new WaitForSeconds(0.5F);
		if(string.IsNullOrEmpty(GameMain.returnfromplaying))
			fader.FadeOut(fadetime);
		else
			fader.FadeOut(fadetime);
		yield return new WaitForSeconds(fadetime);
		if(background){
			GameObject.Find("MainMenuBackground").transform.renderer.enabled = true;
			GameObject.Find("MainMenuBackgroundGradient").transform.renderer.enabled = true;
		}else{
			GameObject.Find("MainMenuBackground").transform.renderer.enabled = false;
			GameObject.Find("MainMenuBackgroundGradient").transform.renderer.enabled = false;
		}
		// Only the y and z of menupos are used; the camera keeps its current x.
		cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, menupos.y, menupos.z);
		fader.FadeIn(fadetime);
		yield return new WaitForSeconds(0.1F);
		menuReady = true;
	}

	public IEnumerator LoadMyUrl()
	{
		Application.OpenURL("market://details?id=com.TeltaRen.MineCartAdventures");
		// Input stays off for three seconds, so the button cannot open the store page again in the
		// meantime.
		yield return new WaitForSeconds(3);
		menuReady = true;
	}
	
	public IEnumerator SpawnThemeSelect(){
		// Instantiate adds "(Clone)" to the name, which is the name checked here and in Update.
		if(!GameObject.Find("ThemeSelect(Clone)")){
			yield return new WaitForSeconds(1.5F);
			Instantiate (themeSelect, new Vector3 (0, 0, -4), transform.rotation);
			((Camera)GameObject.Find("LevelSelectCamera").GetComponent(typeof(Camera))).enabled = true;
		}	
	}
	
	public IEnumerator UnloadThemeSelect(){
		// The 1.5 s wait matches the point in the transition when the screen is dark.
		yield return new WaitForSeconds(1.5F);
		((Camera)GameObject.Find("LevelSelectCamera").GetComponent(typeof(Camera))).enabled = false;
		Destroy(GameObject.Find("ThemeSelect(Clone)").gameObject);

	}
	
	public IEnumerator LoadLevelSelect(){
		yield return new WaitForSeconds(1.5F);
		// lastPlayedTheme must be a valid index into levelSelect.
		Instantiate (levelSelect[playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme] , new Vector3(0, 0, -4), Quaternion.Euler(0, 0, 0));
		((Camera)GameObject.Find("LevelSelectCamera").GetComponent(typeof(Camera))).enabled = true;
	}
	
	public IEnumerator UnloadLevelSelect(){
		yield return new WaitForSeconds(1.5F);
		((Camera)GameObject.Find("LevelSelectCamera").GetComponent(typeof(Camera))).enabled = false;
		// FindWithTag returns a single object, so one tagged level select is destroyed per call.
		Destroy(GameObject.FindWithTag("LevelSelect"));
		if(GameObject.Find("Unlocker(Clone)"))
			Destroy(GameObject.Find("Unlocker(Clone)"));
	}
	
	public IEnumerator LoadScene(){
		// Only turns the level select camera off once the screen has faded.
		yield return new WaitForSeconds(1.5F);
		((Camera)GameObject.Find("LevelSelectCamera").GetComponent(typeof(Camera))).enabled = false;
	}
	
	public IEnumerator UnloadSettingPannel(){
		if(ingame){
			yield return new WaitForSeconds(2F);
			// Control and play resume before the panel's GameObject is destroyed; OnDestroy then
			// closes any open keyboard.
			Controller.inputEnabled = true;
			((GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain))).StartCoroutine(((GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain))).Pause(false,1));
			Destroy(gameObject);
		}	
	}

	public void AskDeleteProfile(){
		// Spawned at a fixed world position with this object's rotation.
		Instantiate (confirm, new Vector3(-0.2F, -1, 2), transform.rotation);
	}	
	
	public void OnDestroy () {
		// Closes the shared keyboard when this object goes away, so no entry stays open after the
		// panel is gone.
		if(keyboard != null)
			keyboard.active = false;
	}

	/// <summary>
	/// Polls the shared keyboard on every GUI event. The mode depends on which flag the caller set
	/// before ShowKeyboard.
	/// </summary>
	public void OnGUI(){
		if(askName){
			GUI.SetNextControlName ("input");
			GUI.FocusControl ("input");
			userNameCurrent = keyboard.text;
			// Names are cut to 20 characters, so a 25-character entry keeps its first 20.
			if(userNameCurrent.Length > 20)
				userNameCurrent = userNameCurrent.Substring(0,20);
			
			// When entry is done, the name is stored on the current player, the keyboard closes,
			// the view returns to Profiles, and consoleBusy is released so a keyboard can open
			// again.
			if(keyboard.done == true){
				askName = false;
				
				// One fixed entry is stored as the name Tester and turns on the console, which the
				// Menu key check in Update requires.
				if(userNameCurrent == "t_tester_2014"){
					userNameCurrent = "Tester";
					GameMain.enableConsole = true;
					SoundFX.play(14,1);
				}
				
				playerMain.currentPlayer.name = userNameCurrent;
				if(keyboard != null)
					keyboard.active = false;
				menuState = "Profiles";
				consoleBusy = false;
			}
		}
		
		if(getCheat && GameMain.enableConsole){
			GUI.SetNextControlName ("console");
			GUI.FocusControl ("console");
			consoleAction = keyboard.text;
			
			if(keyboard.done == true){
				getCheat = false;

				// Commands must match exactly; unknown text still closes the keyboard below.
				if(consoleAction == "levelunlock"){
					playerMain.currentPlayer.levelstate = "unlockable";
					SoundFX.play(2,1);
				}else if(consoleAction == "lifes"){
					playerMain.currentPlayer.lifes += 10;
					SoundFX.play(2,1);
				}else if(consoleAction == "gold"){
					playerMain.currentPlayer.gold += 1000;
					SoundFX.play(2,1);
				}else if(consoleAction == "items"){
					playerMain.currentPlayer.lifes += 10;
					playerMain.currentPlayer.inventory.pickaxe = 100;
					playerMain.currentPlayer.inventory.dynamite = 100;
					playerMain.currentPlayer.inventory.timeStretch = 100;
					playerMain.currentPlayer.inventory.levelhint = 100;
					playerMain.currentPlayer.inventory.booster = 100;
					playerMain.currentPlayer.inventory.goldmagnet = 100;
					SoundFX.play(2,1);
				}else if(consoleAction == "last"){
					playerMain.currentPlayer.theme = 4;
					SoundFX.play(2,1);
				}else if(consoleAction == "320"){
					// Each of these fixed sizes switches to full screen.
					Screen.SetResolution(320, 160, true);
				}else if(consoleAction == "512"){
					Screen.SetResolution(512, 380, true);
				}else if(consoleAction == "1024"){
					Screen.SetResolution(1024, 768, true);
				}else if(consoleAction == "screens"){
					// Lists the available resolutions as "width x height", one per line, shown for
					// five seconds.
					string screensAv = null;
					Resolution[] resolutions = Screen.resolutions;
					for (int i = 0; i < resolutions.Length; i++) { 
						screensAv += resolutions[i].width + "x"+ resolutions[i].height + "\n";
					}
					StartCoroutine(UserInfo(screensAv, 5));

				}else if(consoleAction.StartsWith("screen")){
					int num;
					Resolution[] resolutions = Screen.resolutions;
					// An entry without a listed resolution's number changes nothing.
					if(int.TryParse(consoleAction.Replace("screen", ""), out num) && num >= 0 && num < resolutions.Length)
						Screen.SetResolution(resolutions[num].width, resolutions[num].height, true);
				}else if(consoleAction == "exit"){
					SoundFX.play(2,1);
					// The console stays off until the name entry turns it on again.
					GameMain.enableConsole = false;
				}

				
				if(keyboard != null)
					keyboard.active = false;
				// Resetting the command and consoleBusy lets the next Menu press open a new
				// keyboard.
				consoleAction = null;
				consoleBusy = false;
			}
		}
	}
	
	public void ShowKeyboard(){
		// Opens with empty text, autocorrection off, single line and not secure; while an entry is
		// open, calls have no effect.
		if(!consoleBusy){
			consoleBusy = true;
			TouchScreenKeyboard.hideInput = false;
			keyboard = TouchScreenKeyboard.Open ("", TouchScreenKeyboardType.Default, false, false, false, true); 
		}
	}

	/// <summary>
	/// Called every frame a slider is touched. Integer settings are cut by the cast, so 1.7 becomes
	/// 1.
	/// </summary>
	public void UpdateSettings(){
		if(selectedOption == optionType.SoundFx){
			SoundFX.soundfxVol = returnVal;
			playerMain.currentPlayer.playerSystemSettings.soundfxVolume = returnVal;
			// Plays this object's sound as a preview at the new volume only when it is not already
			// playing, so dragging does not restart it each frame.
			if(!audio.isPlaying){
				audio.volume = returnVal;
				audio.Play();
			}
		}else if(selectedOption == optionType.MusicVol){
			((Radio) GameObject.Find("MineCart/CartRadio").GetComponent(typeof(Radio))).SetVolume(returnVal);
		}else if(selectedOption == optionType.CamViewDist){
			// The stored distance is cut to an int, but the cart cameras get the full float.
			playerMain.currentPlayer.playerSystemSettings.camViewDistance = (int)returnVal;
			if(ingame){
				cam1.farClipPlane = returnVal;
				cam2.farClipPlane = returnVal;
				cam3.farClipPlane = returnVal;
			}
		}else if(selectedOption == optionType.PrefCam){
			playerMain.currentPlayer.playerSystemSettings.preferedCamPos = (int)returnVal;
			if(ingame){
				// Values 0, 1 and 2 turn on exactly one cart camera; any other value is stored
				// without changing the cameras.
				if(playerMain.currentPlayer.playerSystemSettings.preferedCamPos == 0){
					cam1.enabled = true; cam2.enabled = false; cam3.enabled = false;
				}else if(playerMain.currentPlayer.playerSystemSettings.preferedCamPos == 1){
					cam1.enabled = false; cam2.enabled = true; cam3.enabled = false;
				}else if(playerMain.currentPlayer.playerSystemSettings.preferedCamPos == 2){
					cam1.enabled = false; cam2.enabled = false; cam3.enabled = true;
				}
			}
		}else if(selectedOption == optionType.qualityDetail){
			// Skips the write while the slider value is unchanged.
			if(returnVal != lastVal){
				lastVal = returnVal;
				playerMain.currentPlayer.playerSystemSettings.qualityDetails = (int)returnVal;
			}
		}else if(selectedOption == optionType.AirControl){
			playerMain.currentPlayer.playerSystemSettings.airControl = (int)returnVal;
		}else if(selectedOption == optionType.buttonsSize){
			playerMain.currentPlayer.playerSystemSettings.buttonsSize = returnVal;
			if(ingame)
				GameObject.Find("SYSTEM/GuiButtons/arrowkeys").transform.localScale = new Vector3(returnVal,returnVal,returnVal);
		}else if(selectedOption == optionType.leverSize){
			playerMain.currentPlayer.playerSystemSettings.leverSize = returnVal;
			if(ingame)
				GameObject.Find("SYSTEM/GuiButtons/lever").transform.localScale = new Vector3(returnVal,returnVal,returnVal);
		}else if(selectedOption == optionType.screenRatio){
			playerMain.currentPlayer.playerSystemSettings.screenRatio = (int)returnVal;
			// Stored as an int, then applied to every registered screen ratio item.
			SetAspectRatio((int)returnVal);
		}else if(selectedOption == optionType.physicsLevel){
			playerMain.currentPlayer.playerSystemSettings.physicsLevel = (int)returnVal;
			if(ingame)
				((MineCartEngine)GameObject.Find("MineCart").GetComponent(typeof(MineCartEngine))).SetPhysicsLevel();
		}else if(selectedOption == optionType.detailSetting){
			// Only stored here; the change applies on the next level load.
			playerMain.currentPlayer.playerSystemSettings.detailSetting = (int)returnVal;
			print("detail setting changes will be aplyed next level load");
		}
	}
	
	public void SetAspectRatio(int aspectNumber){
		for(int i = 0; i < screenRatioItem.Length; i++){
			// Each item gets the main camera along with the chosen ratio number.
			screenRatioItem[i].SetMyAspectRatio(aspectNumber, cam);
		}
	}
	
	public IEnumerator UserInfo(string message, float time){
		// Shows the message, then clears the text after the given time.
		var infoText = ((TextMesh)GameObject.Find("SYSTEM/CamPositioner/Main Camera/UserMessageDisplay").GetComponent(typeof(TextMesh))).guiText;
		infoText.text = message;
		yield return new WaitForSeconds(time);
		infoText.text = "";			
	}
	
	public Vector2 HitDetect(){
		// Returns (0,0) when there is no touch, click or pointer press.
		Vector2 hit = new Vector2();
		// Touch wins over mouse, and mouse over the controller pointer. The pointer branch fires
		// only on the frame the button goes down, once axis input has placed the pointer.
		if(Input.touchCount > 0){
			hit = Input.GetTouch (0).position;
		}else if(Input.GetMouseButton(0)){
			hit = Input.mousePosition;
		}else if(Input.GetButtonDown("Cart_Camera") && guiPointer){
			// The pointer's world position is projected to screen pixels, and the depth is
			// dropped.
			hit = new Vector2 (Camera.main.WorldToScreenPoint(guiPointer.position).x, Camera.main.WorldToScreenPoint(guiPointer.position).y);
		}
		return hit;
	}
	
	public IEnumerator ExitGame(){
		// Input is blocked during the half second before quitting.
		menuReady = false;
		yield return new WaitForSeconds(0.5F);
		Application.Quit();
	}
}
