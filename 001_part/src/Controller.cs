/*
 * Turns touch, mouse, button, axis and accelerometer input into mine-cart commands and menu
 * actions each frame. Start finds the cart engine, cameras, quick menu and gear lever by scene
 * name or path. It then waits, applies the saved camera view, and only after that sets the static
 * inputEnabled flag that gates most of Update. Each touch is raycast from the main camera and
 * handled by the name of the object it hits. Throttle, shift and power-up controls write
 * MineCartEngine's static enginePower and speedLimit or call GameMain. Panels opened from here
 * clear inputEnabled, and a separate branch of Update still handles a few menu buttons while the
 * game is paused.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class Controller : MonoBehaviour
{
	//These objects are variable inputs
	private GameMain gameMain;
	private MineCartEngine mineCartEngine;
	private PlayerMain playerMain;
	private GearRoller gear;
	
	private Array gears = new Array(new object[] { -1, 0, 1, 2, 3, 4 });
	
	//float real values to cap gear change
	private float hitCap;
	
	//hit detection
	private Ray ray;
	private GameObject obj;
	private Vector2 hit;

	//enable input
	[System.NonSerialized]
	public static bool inputEnabled;

	/// <summary>
	/// cam is only used to turn screen points into rays; cam1, cam2 and cam3 are the cart views
	/// that SwitchCam switches on and off.
	/// </summary>
	private Camera cam;
	private Camera cam1;
	private Camera cam2;
	private Camera cam3;
	public GameObject settingsPannel;
	public GameObject centreMenu;
	/// <summary>
	/// When true, opening the settings panel or the radio remote also sets GameMain.gamePaused.
	/// </summary>
	public bool pauseOnPannel = false;
	public GameObject radioRemote;
	/// <summary>
	/// Added to the accelerometer x before it is passed to Roll, so a device held flat still leans
	/// the cart by this amount.
	/// </summary>
	public float forwardPitch = 0.5f;

	private GuiQuickMenu quickMenu;
	
	/// <summary>
	/// Runs as a coroutine so the lookups happen at once and the camera and input are switched on
	/// after delays. Each Find assumes the named object exists in the scene.
	/// </summary>
	public virtual IEnumerator Start () 
	{
		gameMain = GetComponent(typeof(GameMain)) as GameMain;
		mineCartEngine = GameObject.Find("MineCart").GetComponent(typeof(MineCartEngine)) as MineCartEngine;
		playerMain = GetComponent(typeof(PlayerMain)) as PlayerMain;
		cam = GameObject.Find("Main Camera").GetComponent(typeof(Camera)) as Camera;
		cam1 = GameObject.Find("CartCam1").GetComponent(typeof(Camera)) as Camera;
		cam2 = GameObject.Find("CartCam2").GetComponent(typeof(Camera)) as Camera;
		cam3 = GameObject.Find("CartCam3").GetComponent(typeof(Camera)) as Camera;
		quickMenu = GameObject.Find("SYSTEM/QuickMenu").GetComponent(typeof(GuiQuickMenu)) as GuiQuickMenu;
		gear = GameObject.Find("SYSTEM/GuiButtons/lever/GearRoller").GetComponent(typeof(GearRoller)) as GearRoller;
		
		yield return new WaitForSeconds (2);
		// start = true applies the stored preferedCamPos without advancing it. SwitchCam does
		// nothing here if the quick menu is not ready yet.
		SwitchCam(0, true);
		yield return new WaitForSeconds (1);
		// Until this point Update skips every block guarded by inputEnabled, which is about three
		// seconds after the scene starts.
		inputEnabled = true;
	}
	
	public virtual void Update () 
	{									
		if(inputEnabled)
		{
            // Walks every current touch, so several buttons can be pressed in the same frame.
            int touch = 0;
            while (touch < Input.touchCount)
            {
			
                hit = HitDetect(touch);
                // Vector2.zero means no input, so a touch at exactly pixel (0,0) is also ignored.
                if(hit != Vector2.zero)
                {	
					
				obj = ObjectFromPosition(hit);
				
				if(obj)
					{		
                        // In chase mode the left and right shift buttons are swapped.
                        if(obj.name == "LeftShift")
                        {
                            if(GameMain.chaseMode == false)
                            mineCartEngine.LeftShift();
                            else
                            mineCartEngine.RightShift();
                        }	
                        else if(obj.name == "RightShift")
                        {    
                            if(GameMain.chaseMode == false)
                            mineCartEngine.RightShift();
                            else
                            mineCartEngine.LeftShift();
                        }
						
                        else if(obj.name == "15")
                        {
                            // Top gear moves the lever to index 5 at the touched button's local
                            // height. The booster raises the limit from 56 to 95.
                            MineCartEngine.enginePower = 15;
                            gear.Gear(5, obj.transform.localPosition.y);
							if(gameMain.booster == false)
                            MineCartEngine.speedLimit = 56;
							else
							MineCartEngine.speedLimit = 95;
                        }
						
                        else if(obj.name == "10")
                        {
                            MineCartEngine.enginePower = 10;
                            gear.Gear(4, obj.transform.localPosition.y);
							// The limit is set only without the booster. With the booster on, the
							// earlier limit stays, for example 95 after a press on "15".
							if(gameMain.booster == false)
                            MineCartEngine.speedLimit = 45;
                        }
						
                        else if(obj.name == "7")
                        {
                            MineCartEngine.enginePower = 7;
                            gear.Gear(3, obj.transform.localPosition.y);
							if(gameMain.booster == false)
                            MineCartEngine.speedLimit = 23;
                        }
						
                        else if(obj.name == "3")						
                        {
                            MineCartEngine.enginePower = 3;
                            gear.Gear(2, obj.transform.localPosition.y);
							if(gameMain.booster == false)
                            MineCartEngine.speedLimit = 12;
                        }
						
                        else if(obj.name == "-3")
                        {
                            MineCartEngine.enginePower = -3;
                            // All reverse powers share lever index 0. "-3" and "-7" keep the
                            // earlier limit while boosted, but "-10" and "-15" always set 12.
                            gear.Gear(0, obj.transform.localPosition.y);
							if(gameMain.booster == false)
                            MineCartEngine.speedLimit = 12;
                        }
						
                        else if(obj.name == "-7")
                        {
                            MineCartEngine.enginePower = -7;
                            gear.Gear(0, obj.transform.localPosition.y);
							if(gameMain.booster == false)
                            MineCartEngine.speedLimit = 12;
                        }
						
                        else if(obj.name == "-10")
                        {
                            MineCartEngine.enginePower = -10;
                            gear.Gear(0, obj.transform.localPosition.y);
                            MineCartEngine.speedLimit = 12;
                        }
						
                        else if(obj.name == "-15")
                        {
                            MineCartEngine.enginePower = -15;
                            gear.Gear(0, obj.transform.localPosition.y);
                            MineCartEngine.speedLimit = 12;
                        }
						
                        else if(obj.name == "StopEngine")
                        {
                            // Stopping sets power to zero and the lever to index 1, but leaves
                            // speedLimit as it was.
                            MineCartEngine.enginePower = 0;
                            gear.Gear(1, obj.transform.localPosition.y);   
                        }
						
						else if(obj.name == "CentreMenuButton")
                        {
							// The button's collider is disabled so it cannot open a second menu.
							// The clone is given the button through recallCMB so it can hand it
							// back.
							obj.transform.collider.enabled = false;
							GameObject clone = (GameObject) Instantiate(centreMenu, new Vector3(0.370f, 32.3900f, 0), Quaternion.Euler(0, 0, 0));
							(clone.transform.GetComponent(typeof(CenterMenu)) as CenterMenu).recallCMB = obj;
                        }
						
						//PRESSING ON BOOSTER
						else if(obj.name == "Booster")
						{
							// Whichever menu holds the pressed button, a CenterMenu or a
							// TabShifter parent, is closed before the power-up starts. The same
							// pattern is used for GoldMagnet, TimeStretcher and SwitchCam.
							if(obj.transform.parent.GetComponent(typeof(CenterMenu)))
							(obj.transform.parent.GetComponent(typeof(CenterMenu)) as CenterMenu).UnSpawn();
							else if(obj.transform.parent.GetComponent(typeof(TabShifter)))
							(obj.transform.parent.GetComponent(typeof(TabShifter)) as TabShifter).UnSpawn();
							
							gameMain.Booster();
						}
						//PRESSING ON GoldMagnet
						else if(obj.name == "GoldMagnet")
						{
							if(obj.transform.parent.GetComponent(typeof(CenterMenu)))
							(obj.transform.parent.GetComponent(typeof(CenterMenu)) as CenterMenu).UnSpawn();
							else if(obj.transform.parent.GetComponent(typeof(TabShifter)))
							(obj.transform.parent.GetComponent(typeof(TabShifter)) as TabShifter).UnSpawn();
							
							gameMain.StartGoldMagnet();
						}
						
						//PRESSING ON TimeStretcher
						else if(obj.name == "TimeStretcher")
						{
							if(obj.transform.parent.GetComponent(typeof(CenterMenu)))
							(obj.transform.parent.GetComponent(typeof(CenterMenu)) as CenterMenu).UnSpawn();
							else if(obj.transform.parent.GetComponent(typeof(TabShifter)))
							(obj.transform.parent.GetComponent(typeof(TabShifter)) as TabShifter).UnSpawn();
							
							gameMain.TimeStretch();
						}
						
						//PRESSING ON RETRY
						else if(obj.name == "Retry" && GuiQuickMenu.quickMenuReady)
						{
							// Retry first runs the quick menu coroutine, then calls PlayerDead on
							// the cart engine.
							CallQuickMenu();
							mineCartEngine.PlayerDead();
						}
						
						//PRESSING ON EXIT
						else if(obj.name == "ExitGame" && GuiQuickMenu.quickMenuReady)
						{
							// Opens the confirm dialog only if one is not already in the scene.
							// Input stays off while GameMain.AskExit runs.
							if(!GameObject.Find("ConfirmExit(Clone)"))
							{
								inputEnabled = false;
								gameMain.StartCoroutine(gameMain.AskExit());
							}
						}
						//PRESSING ON EXIT
						else if(obj.name == "Exit" && GuiQuickMenu.quickMenuReady)
						{
							inputEnabled = false;
							gameMain.StartCoroutine(gameMain.LoadMain());
						}

						//PRESSED ON CANCEL EXIT GAME
						else if(obj.name == "CancelExit" && GuiQuickMenu.quickMenuReady)
						{
							if(GameObject.Find("ConfirmExit(Clone)"))
							{
								// Cancelling removes the dialog, turns off the half-dark screen
								// fader, then calls the quick menu again.
								Destroy(GameObject.Find("ConfirmExit(Clone)"));
								
								(GameObject.Find("SYSTEM/CamPositioner/Main Camera/ScreenFader")
									.GetComponent(typeof(FadeInOut)) as FadeInOut).Half(false);
									
								CallQuickMenu();
							}
						}
						
						//PRESSED ON SWITCH CAM
						else if(obj.name == "SwitchCam" && GuiQuickMenu.quickMenuReady)
						{
							// Passing 0 with start = false moves to the next view in the cycle.
							SwitchCam(0, false);
							if(obj.transform.parent.GetComponent(typeof(CenterMenu)))
							(obj.transform.parent.GetComponent(typeof(CenterMenu)) as CenterMenu).UnSpawn();
							else if(obj.transform.parent.GetComponent(typeof(TabShifter)))
							(obj.transform.parent.GetComponent(typeof(TabShifter)) as TabShifter).UnSpawn();
						}
						
						//PRESSED ON CALLPANNEL
						else if(obj.name == "CallPannel" && GuiQuickMenu.quickMenuReady)
							CallPannel();
						
						//PRESSED ON QUICKMENU
						else if(obj.name == "CallQuickMenu")
							CallQuickMenu();
						
						//PRESSED ON INVENTORY
						else if(obj.name == "CallInventory")
						{
							gameMain.PopInventory();
						}
						
						else if(obj.name == "TabShifter")
						{
							(obj.GetComponent(typeof(TabShifter)) as TabShifter).Spawn();
						}
						
						//PRESSED ON RADIO REMOTE SHOW
						else if(obj.name == "CallRadio" && GuiQuickMenu.quickMenuReady)
							if(GameObject.Find("RadioRemote(Clone)"))
								print ("pannel already active");
							else
								CallRadio();
							
			
					}
                }
            	touch++;
        	}
						
			//android keyboard testing (mobile development)
            if (Input.GetButtonDown("Cart_Shift_Left"))
			{
                //LEFT
				if(GameMain.chaseMode == false)
                mineCartEngine.LeftShift();
                else
                mineCartEngine.RightShift();
        	}
			
            else if (Input.GetButtonDown("Cart_Shift_Right"))
			{
                //RIGHT
				if(GameMain.chaseMode == false)
                mineCartEngine.RightShift();
                else
                mineCartEngine.LeftShift();
			}
			
			// Tilt steering is used only outside chase and movie modes.
			if(GameMain.chaseMode == false && GameMain.movieMode == false)
			{
	            // If the accelerometer reports a small or zero vector, the Horizontal and Vertical
	            // axes steer instead. For example, a reading of (0.2, -0.8) has sqrMagnitude 0.68,
	            // so tilt is used.
	            if(Input.acceleration.sqrMagnitude > 0.5f)
	            {
	                Vector3 tilt = Input.acceleration;
	                // With that reading and forwardPitch 0.5, an airborne cart rolls by (0.7, 0,
	                // -0.8). A grounded cart scales the y part by 1.3, giving (0.7, 0, -1.04).
	                if(MineCartEngine.grounded == false)
	                mineCartEngine.Roll(new Vector3(tilt.x + forwardPitch, 0, tilt.y));
	                
	                else
	                mineCartEngine.Roll(new Vector3(tilt.x + forwardPitch, 0, 1.3f * tilt.y));
	            }
				
	            else
	            mineCartEngine.Roll(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
			}
			
			// The throttle axis is scaled to ±15 power. An axis of 0.4 gives 6, and -0.5 gives
			// -7.5 with the forward limit of 56, or 95 when boosted. An axis of -0.6 gives -9 with
			// a limit of 12.
			if(Input.GetAxis("Cart_Throttle") != 0)
			{
				MineCartEngine.enginePower = 15 * Input.GetAxis("Cart_Throttle");
				
				if(Input.GetAxis("Cart_Throttle") >= -0.5f)
             	{
					if(gameMain.booster == false)
					MineCartEngine.speedLimit = 56;
					
					else
					MineCartEngine.speedLimit = 95;
				}
				
				else
				MineCartEngine.speedLimit = 12;
			}
			
			// Button power-ups are ignored while paused. Any open centre menu is closed first, as
			// with the touch buttons.
			if(Input.GetButtonDown("Cart_Boost") && !GameMain.gamePaused)
			{
				if(GameObject.Find("CentreMenu(Clone)"))
				(GameObject.Find("CentreMenu(Clone)").GetComponent(typeof(CenterMenu)) as CenterMenu).UnSpawn();				
				
				gameMain.Booster();
			}
			
			//TIME STRETCHER
			if(Input.GetButtonDown("Cart_TimeStretcher") && !GameMain.gamePaused)
			{
				if(GameObject.Find("CentreMenu(Clone)"))
				(GameObject.Find("CentreMenu(Clone)").GetComponent(typeof(CenterMenu)) as CenterMenu).UnSpawn();
				
				gameMain.TimeStretch();
			}
			
			//GOLD MAGNET
			if(Input.GetButtonDown("Cart_GoldMagnet") && !GameMain.gamePaused)
			{
				if(GameObject.Find("CentreMenu(Clone)"))
				(GameObject.Find("CentreMenu(Clone)").GetComponent(typeof(CenterMenu)) as CenterMenu).UnSpawn();
				
				gameMain.StartGoldMagnet();
			}
			
			//USER CAMERA
			if(Input.GetButtonUp("Cart_Camera") && !GameMain.gamePaused)
			{
				if(GameObject.Find("CentreMenu(Clone)"))
				(GameObject.Find("CentreMenu(Clone)").GetComponent(typeof(CenterMenu)) as CenterMenu).UnSpawn();
				
				SwitchCam(0, false);
			}
			
			//ESCAPE QUIT
			if (Input.GetKeyDown("escape") || Input.GetButtonUp("Game_StartButton")) 
			{
				
				// Once per press of escape, however long it is held.
				if(GameObject.Find("ConfirmExit(Clone)"))
				{
					Destroy(GameObject.Find("ConfirmExit(Clone)"));
					
					(GameObject.Find("ScreenFader").GetComponent(typeof(FadeInOut)) as FadeInOut).Half(false);
				}
				
				// Escape or the start button removes any confirm dialog and resets the fader, then
				// always calls the quick menu.
				CallQuickMenu();
			}
		}
		
		//if game received the RADIO REMOTE call, button may touch may press
		//while game is paused
		if(GameMain.gamePaused && Input.GetButtonDown("Cart_Camera"))
		{
			// This branch is not gated by inputEnabled, so Retry, exit, radio and panel buttons
			// still work while a panel has paused the game. It reads the pressed object from
			// Interface.ObjectFromHit rather than from a touch.
			obj = Interface.ObjectFromHit();
			
			if(obj)
			{
				if(obj.name == "Retry" && GuiQuickMenu.quickMenuReady)
				{
					CallQuickMenu();
					mineCartEngine.PlayerDead();
				}
				
					
				//PRESSING ON EXIT
				else if(obj.name == "ExitGame" && GuiQuickMenu.quickMenuReady)
				{
					if(!GameObject.Find("ConfirmExit(Clone)"))
					{
						inputEnabled = false;
						gameMain.StartCoroutine(gameMain.AskExit());
					}
				}
				//PRESSING ON EXIT
				else if(obj.name == "Exit" && GuiQuickMenu.quickMenuReady)
				{
					inputEnabled = false;
					gameMain.StartCoroutine(gameMain.LoadMain());
				}

				//PRESSED ON CANCEL EXIT GAME
				else if(obj.name == "CancelExit" && GuiQuickMenu.quickMenuReady)
				{
					if(GameObject.Find("ConfirmExit(Clone)"))
					{
						Destroy(GameObject.Find("ConfirmExit(Clone)"));
						
						(GameObject.Find("SYSTEM/CamPositioner/Main Camera/ScreenFader")
							.GetComponent(typeof(FadeInOut)) as FadeInOut).Half(false);
							
						CallQuickMenu();
					}
				}
				
				//PRESSED ON RADIO REMOTE SHOW
				else if(obj.name == "CallRadio" && GuiQuickMenu.quickMenuReady)
					if(GameObject.Find("RadioRemote(Clone)"))
						print ("pannel already active");
					else
						CallRadio();
				
				//PRESSED ON CALLPANNEL
				else if(obj.name == "CallPannel" && GuiQuickMenu.quickMenuReady)
					CallPannel();
			}
		}	
	}

	//Call and restore QUICK MENU POPUP
	public virtual void CallQuickMenu() 
	{
		// Every quick-menu call from this class goes through the quickMenuReady check; otherwise
		// the call does nothing.
		if(GuiQuickMenu.quickMenuReady)
		quickMenu.StartCoroutine(quickMenu.CallQuickMenu());
	}
	/// <summary>
	/// Turns off input, spawns the settings panel at a fixed position and may pause the game. If
	/// the quick menu is open, its coroutine is run once more. Update's main block stays skipped
	/// until inputEnabled is set true again.
	/// </summary>
	public virtual void CallPannel() 
	{
		
		if(GuiQuickMenu.quickMenuReady)
		{
			inputEnabled = false;
			
			//display
			Instantiate(settingsPannel,new Vector3(0.29f, 32.395f, 0f), new Quaternion(0,0,0,0));
		
			if(pauseOnPannel)
			GameMain.gamePaused = true;
		
			if(quickMenu.activated)
			quickMenu.StartCoroutine(quickMenu.CallQuickMenu());
		}
	}
	
	//CALL RADIO REMOTE
	public virtual void CallRadio() 
	{
		// Works like CallPannel, but spawns the radio remote at this object's position.
		if(GuiQuickMenu.quickMenuReady)
		{
			inputEnabled = false;
			
			//display
			Instantiate(radioRemote,transform.position, new Quaternion(0,0,0,0));
		
			if(pauseOnPannel)
			GameMain.gamePaused = true;
		
			if(quickMenu.activated)
			quickMenu.StartCoroutine(quickMenu.CallQuickMenu());
		}
	}

	/// <summary>
	/// number 0 advances preferedCamPos, and any other value sets it directly. With start = true
	/// the stored value is only applied. Example: 2 becomes 3 and wraps to 0, which enables cam1.
	/// </summary>
	public virtual void SwitchCam(int number, bool start)
	{
		if(GuiQuickMenu.quickMenuReady)
		{
			if(!start)
			{
				//IF ZERO, remain FIXED and auto switch to next
				//view (TOP, SIDE, BEHIND)
				if(number == 0)
				playerMain.currentPlayer.playerSystemSettings.preferedCamPos++;
				
				//SAME AS USER PRESSING VIEW 1, VIEW 2, VIEW 3 VIEW 4 (build release)
				else
				playerMain.currentPlayer.playerSystemSettings.preferedCamPos = number;
				
				// Only views 0 to 2 exist, so anything above 2 returns to 0.
				if(playerMain.currentPlayer.playerSystemSettings.preferedCamPos > 2)
				playerMain.currentPlayer.playerSystemSettings.preferedCamPos = 0;
			}
			
			// In chase mode the preference is still stored, but no camera is switched and the
			// quick menu is left alone.
			if(GameMain.chaseMode == false)
			{
	            if(playerMain.currentPlayer.playerSystemSettings.preferedCamPos == 0)
				{
		            cam1.enabled = true;
		            cam2.enabled = false;
					cam3.enabled = false;
				}
				
	            else if(playerMain.currentPlayer.playerSystemSettings.preferedCamPos == 1)
				{
		            cam1.enabled = false;
		            cam2.enabled = true;
					cam3.enabled = false;
				}

	            else if(playerMain.currentPlayer.playerSystemSettings.preferedCamPos == 2)
				{
		            cam1.enabled = false;
		            cam2.enabled = false;
					cam3.enabled = true;
				}
				
				// Runs the quick-menu coroutine again if the menu is open.
				if(quickMenu.activated)		
				quickMenu.StartCoroutine(quickMenu.CallQuickMenu());
			}
		}
	}
	
	//GENERIC HIT DETECT
	//OBJECT
	public virtual GameObject ObjectFromPosition(Vector2 position)
	{
		//return gameobject object
		GameObject result = null;
		
		//hit data struct
		RaycastHit hit = new RaycastHit();
		
		//cast
		Ray ray = cam.ScreenPointToRay(position);
		
		// Returns the first collider hit by a ray from the main camera, or null if nothing is hit.
		if(Physics.Raycast(ray, out hit))
		//return the hit gameobject
		result = hit.collider.gameObject;
		
		return result;	
	}
	
	//POSITION
	public virtual Vector2 HitDetect()
	{
		//return zero vector as default, ignore if no touch/click
		Vector2 result = Vector2.zero;
		
		//if touch detection
		if(Input.touchCount > 0)
		{
			// Uses only the first touch, falling back to the mouse while its left button is held.
			result = Input.GetTouch(0).position;
		}
		//else if mouse detection for testing
		else if (Input.GetMouseButton(0))
		{
			result = Input.mousePosition;
		}
		return result;
	}
	
	//HOW TO INVOKE
	//multiple touch enabled version
	public virtual Vector2 HitDetect(int touch)
	{
		//return zero vector as default, ignore if no touch/click
		Vector2 result = Vector2.zero;
		
		//if touch detection
		if(Input.touchCount > touch)
		{
			// Reads the touch with the given index. The mouse is used only when no touch has that
			// index, and Update's loop always passes an index below touchCount.
			result = Input.GetTouch(touch).position;
		}
		//else if mouse detection for testing
		else if (Input.GetMouseButton(0))
		{
			result = Input.mousePosition;
		}
		return result;
	}	
	
	public virtual void Main () { }
}
