/*
 * Shows an inventory popup by sliding the main camera down and back, and fills its text meshes
 * with item counts. Outside the MainMenu scene, Start pauses the game and disables Controller
 * input. It then sets the camera moving down at 2 units per second and writes nine counts. Update
 * runs a small state machine: PoppingUp clamps the camera at local y -0.7 and switches to Showing,
 * while PoppingDown clamps it at 0, restores the game's pause and input or the MineShop2 menu's
 * input, and destroys the popup.
 */
using UnityEngine;

[System.Serializable]

public class ShowInventory : MonoBehaviour {

	public PlayerMain playerMain;
	public Vector3 moveSpeed;
	public Vector3 popPos;
	public string state;
	public Transform cam;

	public bool ingame = true;
	public TextMesh[] invText;

	public virtual void  Start (){

		if(Application.loadedLevelName == "MainMenu") 
			ingame = false;
		else{
			Controller.inputEnabled = false;
			transform.position = popPos;
			GameMain.gamePaused = true;
		}
		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		cam = GameObject.Find("Main Camera").transform;
		state = "PoppingUp";
		moveSpeed = new Vector3(0,-2,0);
		SoundFX.play(17,1);
		// Each count adds the player's stored amount to the current level's amount, so 3 player
		// lifes and 1 level life show "X 4".
		invText[0].text = "X "+(playerMain.currentPlayer.lifes +playerMain.currentLevel.lifes);
		invText[1].text = "X "+playerMain.currentPlayer.gold;
		invText[2].text = "X "+(playerMain.currentPlayer.inventory.pickaxe +playerMain.currentLevel.inventory.pickaxe);
		invText[3].text = "X "+(playerMain.currentPlayer.inventory.dynamite+playerMain.currentLevel.inventory.dynamite);
		invText[4].text = "X "+(playerMain.currentPlayer.inventory.booster+playerMain.currentLevel.inventory.booster);
		invText[5].text = "X "+(playerMain.currentPlayer.inventory.goldmagnet+playerMain.currentLevel.inventory.goldmagnet);
		invText[6].text = "X "+(playerMain.currentPlayer.inventory.timeStretch+playerMain.currentLevel.inventory.timeStretch);
		invText[7].text = "X "+(playerMain.currentPlayer.inventory.levelhint+playerMain.currentLevel.inventory.levelhint);
		invText[8].text = "X "+(playerMain.currentPlayer.inventory.radio+playerMain.currentLevel.inventory.radio);
	}

	public virtual void  Update (){
		cam.Translate(moveSpeed * Time.deltaTime);
		if(state == "PoppingUp"){
			// This fires once y drops below -0.7. Starting from 0 at -2 per second, that takes
			// about 0.35 s, and any overshoot is clamped back.
			if (!(cam.localPosition.y >= -0.7f)) {
				Vector3 shownPos = cam.localPosition;
				shownPos.y = -0.7f;
				cam.localPosition = shownPos;
				moveSpeed = Vector3.zero;
				if(ingame)
					Controller.inputEnabled = true;
				state = "Showing";
			}
		}
		else if (state == "PoppingDown") {
			if (!(cam.localPosition.y <= 0)) {
				moveSpeed = Vector3.zero;
				Vector3 hiddenPos = cam.localPosition;
				hiddenPos.y = 0;
				cam.localPosition = hiddenPos;
				if(ingame){
					GameMain.gamePaused = false;
					Controller.inputEnabled = true;
				}
				else{
					MineShop2 menu =  (MineShop2) GameObject.Find("MineShop2").GetComponent(typeof(MineShop2));
					menu.inputEnabled = true;
				}

				Destroy(gameObject);
			}
		}
	}
}
