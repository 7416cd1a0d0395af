using UnityEngine;
using System.Collections;

/// <summary>
/// Drives one scripted tutorial run: each TutorialInfoItem trigger the cart touches starts a
/// Tutorial step, and Update runs the slow-down, hold and speed-up of time plus the grow and shrink
/// of the hint text.
/// </summary>
public class TutorialController : MonoBehaviour {
	
	private Transform myTransform;
	private Transform mineCart;
	private PlayerMain playerMain;
	private Transform lever;
	private bool pause = false;
	private bool grow = false;
	private bool shrink = false;
	private float size = 0;
	private string switchDir;
	private bool crashed = false;
	public float pauseTime;
	public bool unPause = false;
	public bool wait = false;
	public bool pro = false;
	private int savedAirControl;
	
	public Transform messageText;
	public Transform pointer;
	public MineCartEngine mineCartEngine;
	public Controller controller;
	
	public Transform centerMenuSpawn;
	
	public IEnumerator Start () {
		
		myTransform = transform;
		
		//retrieve some object componets to utilize
		mineCart = GameObject.Find("MineCart").transform;
		mineCartEngine = (MineCartEngine)mineCart.GetComponent(typeof(MineCartEngine));
		lever = GameObject.Find("Pointer").transform;
		controller = (Controller)GameObject.Find("SYSTEM").GetComponent(typeof(Controller));
		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		
		// The player's airControl is saved here and zeroed for the run; CrashTutorial, EndTutorial
		// and the Finish trigger put the saved value back.
		savedAirControl = playerMain.currentPlayer.playerSystemSettings.airControl;
		playerMain.currentPlayer.playerSystemSettings.airControl = 0;
		
		// A second in, after MineCartEngine's Start has set its own physics level, the tutorial's
		// pro setting is applied.
		yield return new WaitForSeconds(1);
		
		//set the physics level for pro or normal play
		if(pro) playerMain.currentPlayer.playerSystemSettings.physicsLevel = 1;
		else playerMain.currentPlayer.playerSystemSettings.physicsLevel = 0;
		mineCartEngine.SetPhysicsLevel();
		
		yield return new WaitForSeconds(3);
		
		//keep the player's input disabled and start the cart
		Controller.inputEnabled = false;
		// Input stays off for the whole run, so the cart moves only by the power each trigger
		// sets.
		MineCartEngine.enginePower = 5;
		GameMain.returnfromplaying = "Tutorial";
	}
	
	public void OnTriggerEnter (Collider hit) {
		//if it hits a tutorial trigger
		if(hit.tag == "TutorialInfoItem") {
			tutorialInfo info = ((TutorialTrigger)hit.transform.GetComponent(typeof(TutorialTrigger))).info;
			
			StartCoroutine(Tutorial(info.pauseLength,info.message,info.messagePos,
				info.pointerPos,info.pointerRot,info.leverPos,info.power,info.switchDir,
				info.centerMenu,info.sideMenu));
			
			// The trigger is destroyed after use so the same step cannot fire twice.
			Destroy(hit.gameObject);
		}
		if(hit.tag == "Finish") {
			Destroy(hit.gameObject);
			// Update stops, so it does not change the time set here before the menu loads.
			enabled = false;
			playerMain.currentPlayer.playerSystemSettings.airControl = savedAirControl;
			Time.timeScale = 1;
			Time.fixedDeltaTime = .02f;
			GameMain.returnfromplaying = "Tutorial";
			Application.LoadLevel("MainMenu");
		}
	}
	
	/// <summary>
	/// A step with pauseLength above zero leaves the track switch to Update once time has come back
	/// to full speed; with zero it switches at once. A pointerPos of zero skips the pointer, and a
	/// centerMenu of -1 skips the power-up demo.
	/// </summary>
	public IEnumerator Tutorial(float pauseLength,string message, Vector3 messagePos,
		Vector3 pointerPos,Vector3 pointerRot,float leverPos, int power, string sDir, int centerMenu, int sideMenu) {
		
		//the direction of the switch to make if there is a change of direction
		switchDir = sDir;
		
		//make the engine reflect the new power of the tutorial
		MineCartEngine.enginePower = power;
		//move the lever to the new position
		lever.localPosition = new Vector3(lever.localPosition.x,leverPos,lever.localPosition.z);
		
		//make a change in the speed limit if reversing or going forward
		if(power<0)	MineCartEngine.speedLimit = 12;
		else MineCartEngine.speedLimit = 56;
		
		//if there is a pause after the tutorial is executed
		//then start that process if not then switch the tracks
		if(pauseLength > 0) {
			pause = true;
			pauseTime = pauseLength;
		}
		else SwitchDir(switchDir);
		
		
		//if there is a message to display to the user
		if(!string.IsNullOrEmpty(message)) {
			size = 0;
			grow = true;
			//set the text of the word and set its position
			((TextMesh)messageText.GetComponent(typeof(TextMesh))).text = message;
			messageText.localPosition = messagePos;
			
			// The text is always turned to 90 degrees about Y whatever its position.
			Quaternion quatMessageRot = messageText.localRotation;
			quatMessageRot.eulerAngles = new Vector3(0,90,0);
			messageText.localRotation = quatMessageRot;
		}
		
		//if we want to point with the pointer as well
		if(pointerPos != Vector3.zero) {
			//set the pointers position, rotation
			pointer.localPosition = pointerPos;
			Quaternion quatPointerRot = pointer.localRotation;
			quatPointerRot.eulerAngles = pointerRot;
			pointer.localRotation = quatPointerRot;
			
			//flash the pointer
			for(int i = 0;i<5;i++)
			{
				pointer.renderer.enabled = false;
				yield return new WaitForSeconds(.2f);
				pointer.renderer.enabled = true;
				yield return new WaitForSeconds(.2f);	
			}
		}
		
		//if there is a center console powerup button instruction
		if(centerMenu != -1) {
			//spawn the item and wait until it has exausted then destroy
			Transform spawned = (Transform) Instantiate(centerMenuSpawn, new Vector3(0.37f, 32.39f, 0), Quaternion.Euler(0, 0, 0));
			// The button stays up 4 s before it is removed and the power-up for index 0, 1 or 2
			// fires; any other value only shows the button.
			yield return new WaitForSeconds(4);
			((CenterMenu)spawned.GetComponent(typeof(CenterMenu))).UnSpawn();
			
			//activate the powerup
			if(centerMenu == 0) ((GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain))).StartGoldMagnet();
			else if (centerMenu == 1) ((GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain))).TimeStretch();
			else if (centerMenu == 2)((GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain))).Booster();
		}
	}
	
	public void Update () {
		
		myTransform.position = mineCart.position;
		
		// Fixed steps follow the time scale so physics keeps 50 steps per game second, for example
		// 0.002 s at timeScale 0.1.
		Time.fixedDeltaTime = Time.timeScale / 50;
		
		//if pause is enabled then slow time to a stop then signal to wait
		if(pause) {
			// At 3 per real-scaled second time drops from 1 to 0.1 in well under a second.
			Time.timeScale-=3*Time.deltaTime;
			if(Time.timeScale <= .1f) {
				// Time is put back to 1 and the game is flagged paused, so the hold is counted in
				// full-speed seconds.
				Time.timeScale = 1;
				GameMain.gamePaused = true;
				pause = false;
				wait = true;	
			}
		}
		//if we tell the program to wait then start the pause time, if the pause time expires signal to slowly restart time
		else if(wait) {
			pauseTime-=Time.deltaTime;
			if(pauseTime <= 0) {
				// Time restarts from 0.1 and climbs by 2 per second, about half a second back to
				// full speed.
				Time.timeScale = .1f;
				wait = false;
				unPause = true;
				GameMain.gamePaused = false;
			}
		}
		//if we are signaled to unpause
		else if(unPause) {
			Time.timeScale+=2*Time.deltaTime;
			pointer.renderer.enabled = false;
			// Setting shrink on every frame here has no effect while grow is still running,
			// because grow is checked first.
			shrink = true;
			//when the game is unpaused change the direction of the tracks and prepare player for
			//return to control
			if(Time.timeScale >= 1) {
				Time.timeScale = 1;
				unPause = false;
				SwitchDir(switchDir);
			}
		}
		
		//grow the message onscreen
		if(grow) {
			size += 4*Time.deltaTime;
			messageText.localScale = new Vector3(size,size,size);
			if(size >= 1) {
				grow = false;
				// The scale grows by 4 per second, so it reaches full size in about 0.25 s.
				messageText.localScale = new Vector3(1,1,1);	
			}
		}
		//shrink the message onscreen
		else if (shrink) {
			size -= 4*Time.deltaTime;
			messageText.localScale = new Vector3(size,size,size);
			if(size <= .1f) {
				shrink = false;
				messageText.localScale = new Vector3(0,0,0);	
			}
		}
		
		//if the player crashes tell the game that they died
		if(GameMain.playerDead && !crashed) {
			crashed = true;
			StartCoroutine(CrashTutorial());	
		}
		
		//if the player wants to leave the tutorial
		if (Input.GetKey("escape")) {
			// Disabling the component stops Update, so escape cannot start EndTutorial again and
			// the pause cycle stops.
			enabled = false;
			StartCoroutine(EndTutorial());
		}
	}
	
	//if the player has crashed then return them to the main menu and reset
	//their airControl
	public IEnumerator CrashTutorial() {
		//show a useful message
		StartCoroutine(Tutorial(0,"OoPs!!, Sorry about that",new Vector3(0.3f,32.5f,0),Vector3.zero,Vector3.zero,.1919f,0,string.Empty,-1,0));
		playerMain.currentPlayer.playerSystemSettings.airControl = savedAirControl;
		
		// Time and the fixed step are reset before loading, since Update no longer keeps them in
		// step after the scene changes.
		yield return new WaitForSeconds(2);
		Time.timeScale = 1;
		Time.fixedDeltaTime = .02f;
		Application.LoadLevel("MainMenu");
	}
	
	//same as above except for the message and a shorter wait
	public IEnumerator EndTutorial() {
		StartCoroutine(Tutorial(0,"End of this tutorial.",new Vector3(0.3f,32.5f,0),Vector3.zero,Vector3.zero,.1919f,0,string.Empty,-1,0));
		playerMain.currentPlayer.playerSystemSettings.airControl = savedAirControl;
		
		yield return new WaitForSeconds(0.5f);
		Time.timeScale = 1;
		Time.fixedDeltaTime = .02f;
		Application.LoadLevel("MainMenu");
	}
	
	//switch the tracks in the given direction
	public void SwitchDir(string switchDir) {
		if(switchDir == "L") mineCartEngine.LeftShift();
		else if (switchDir == "R") mineCartEngine.RightShift();
		// This clears only the parameter; the switchDir field keeps its value.
		switchDir = null;
	}
}
