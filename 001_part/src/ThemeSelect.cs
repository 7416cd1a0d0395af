/*
 * Builds a strip of theme items, moves it left and right one step at a time, and reacts to taps
 * while the main camera sits at z -4. Tapping the next theme when the player's level state is
 * "unlockable" opens an unlock dialog; the "unlocklevel" button spends gold, raises the player's
 * theme and saves. Tapping any other theme stores it as the last played theme and hands off to the
 * level select menu. stepPos is the strip's target z; ShiftLevels changes it, Update glides there,
 * and SetBackGround shows the matching background.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ThemeSelect : MonoBehaviour
{
	private GameObject obj;	
	private Transform instance;
	private Transform cam;
	private PlayerMain playerMain;
	private Vector3 moveThemeDir;

	public bool enableInput = true;

	public int selectedTheme = 0;
	public Transform unlocker;
	public Vector3 unlockerPos;
	public int price;

	public float stepPos = 0;

	public Transform[] themeItems;
	public Transform[] levelSelect;

	public float spacing;
	public FadeInOut fader;
	public Transform[] showBackground;


	public virtual void Start ()
	{
		float zOffset=0;
		int itemIndex=0;

		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));			
		cam = GameObject.Find("Main Camera").transform;

		for (int i=0 ; i < themeItems.Length ; i++)
		{
			// Items are spaced by spacing along -z from z -4, offset 0.5 in x, in the order of
			// themeItems.
			Transform t = (Transform)Instantiate(themeItems[itemIndex], transform.localPosition + new Vector3(0.5f, 0, -4+zOffset), Quaternion.Euler(0, 0, 0));
			t.parent = transform;
			t.name = themeItems[itemIndex].name;
			itemIndex++;
			zOffset-=spacing;
		}

		var p = transform.localPosition;
		// Moves the strip so the last played theme is in view, and sets stepPos to match so later
		// shifts start from there.
		p.z = transform.localPosition.z + (playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme * spacing);
		transform.localPosition = p;
		
		stepPos = playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme * spacing;
		StartCoroutine(SetBackGround());
	}


	public virtual void Update ()
	{
		if (cam.localPosition.z == -4)
		{
			// enableInput works as an edge trigger: only the first frame of a press is handled,
			// and it re-arms once no touch, mouse button or camera button is down.
			if (Input.touchCount > 0 || Input.GetMouseButton(0) || Input.GetButtonDown("Cart_Camera")) 
			{							
				obj = Interface.ObjectFromHit();
				if (enableInput && obj)
				{	
					enableInput = false;

					if (obj.GetComponent(typeof(ButtonTouchAnimation))) ((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine(((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble());

					if (obj.GetComponent(typeof(ThemeItem)))
					{
						selectedTheme = ((ThemeItem)obj.GetComponent(typeof(ThemeItem))).myTheme;
						// Only the theme one above the player's level can be unlocked, and only
						// while levelstate is "unlockable".
						if (playerMain.currentPlayer.theme+1 == selectedTheme)
						{
							if (playerMain.currentPlayer.levelstate == "unlockable")
							{
							print("Start Unlocking Stuff");
							instance = (Transform)Instantiate(unlocker, unlockerPos, transform.rotation);
							instance.eulerAngles = Vector3.zero;
							
							price = ((ThemeItem)obj.GetComponent(typeof(ThemeItem))).themePrice;
							
							(instance.GetComponentInChildren(typeof(TextMesh)) as TextMesh).text = "Unlock theme "+selectedTheme+" ?\ncost "+price+" gold";
							}
						}
						else
						{
						string sName = obj.name;						
						// Theme items are named with a T and a number, so "T3" parses to 3.
						sName = sName.Replace("T", string.Empty);
						int themeNumber = (int)UnityScript.Lang.UnityBuiltins.parseFloat(sName);
							
						enabled = false;
						StartCoroutine(LoadLevelSelect(themeNumber));
						}
					}
															
					else if (obj.name == "unlocklevel")
					{
						if (playerMain.currentPlayer.gold >= price)
						{
						print("UNLOCK");
						(instance.GetComponentInChildren(typeof(TextMesh)) as TextMesh).text = "Unlocked Level "+selectedTheme;
						// The gold is spent and the theme raised only when the player has enough;
						// either way the unlock button and cancel button are then removed and the
						// OK button is revealed.
						playerMain.currentPlayer.gold -= price; //subtract gold from balance !
						playerMain.currentPlayer.theme = selectedTheme; //raise player theme one step !						
						SoundFX.play(10, 1);
						// Setting levelstate to "locked" stops the unlock dialog from opening
						// again until something else sets it back to "unlockable".
						playerMain.currentPlayer.levelstate = "locked"; //lock the locking thing
						playerMain.WritePlayerStats(); //update new player stats !
						}
						else
						{
						(instance.GetComponentInChildren(typeof(TextMesh)) as TextMesh).text = "Sorry!\nYou only have\n"+playerMain.currentPlayer.gold+" gold";
						SoundFX.play(21, 1);
						Destroy(obj);
						}
					
						Destroy(obj);
						Destroy(GameObject.Find("cancelunlock"));		
						var okButton = GameObject.Find("unlockOKbutton");	
						okButton.transform.collider.enabled = true;
						okButton.transform.renderer.enabled = true;						
					}

					else if (obj.name == "cancelunlock") Destroy(instance.gameObject);
					else if (obj.name == "unlockOKbutton") Destroy(instance.gameObject);

					else if (obj.name == "NextThemeButton") ShiftLevels("Left");
					else if (obj.name == "LastThemeButton") ShiftLevels("Right");									
				}				
			}
			else enableInput = true;
		}
		
		if (moveThemeDir != Vector3.zero) 
		{
			// Moves 1 unit per second; the checks below snap to stepPos once within 0.05 of it and
			// stop the movement.
			transform.Translate(moveThemeDir*Time.deltaTime);		
			if (moveThemeDir == new Vector3(0, 0, 1))
			{
				if (transform.localPosition.z > (-0.05f + stepPos ))
				{
					var p = transform.localPosition; 
					p.z = stepPos;
					transform.localPosition = p;
					moveThemeDir = Vector3.zero;
				}
			}

			if (moveThemeDir == new Vector3(0, 0, -1))
			{
				if (transform.localPosition.z < (0.05f + stepPos))
				{
					var p2 = transform.localPosition; 
					p2.z = stepPos;
					transform.localPosition = p2;
					moveThemeDir = Vector3.zero;
				}
			}
		}
	}

	
	
	public virtual IEnumerator LoadLevelSelect (int number)
	{
		// Stores number - 1, the same step index Start multiplies by spacing, so "T3" restores
		// step 2.
		playerMain.currentPlayer.playerSystemSettings.lastPlayedTheme = number-1;
		playerMain.WritePlayerStats();
		// Waits 0.4 s, switches the settings panel to level select, then waits 1.5 s before
		// destroying the parent.
		yield return new WaitForSeconds(0.4f);
		MainSettings mainsettings = (MainSettings)GameObject.Find("SettingsPannel").GetComponent(typeof(MainSettings));
		mainsettings.menuState = "LoadSelectLevel";
		yield return new WaitForSeconds(1.5f);
		Destroy(transform.parent.gameObject);
	}


	public virtual void ShiftLevels (string direction)
	{
		switch (direction)
		{
			case "Left" :
				// With 4 items and spacing 2, stepPos ranges from 0 to 6, so Left stops at the
				// last item and Right at the first.
				if (stepPos < ((themeItems.Length-1)*spacing))
				{				
					moveThemeDir = new Vector3(0, 0, 1);
					stepPos += spacing;
					StartCoroutine(SetBackGround());
				}
				break;
			case "Right" :
				if (stepPos > 0)
				{					
					moveThemeDir = new Vector3(0, 0, -1);
					stepPos -= spacing;
					StartCoroutine(SetBackGround());
				}
				break;				
		}
	}


	public virtual IEnumerator SetBackGround ()
	{
		// Fades out over 0.5 s, swaps backgrounds while the screen is dark, then fades back in.
		fader.FadeOut(0.5f);
		yield return new WaitForSeconds(0.5f);		
		showBackground[0].renderer.enabled = false;
		showBackground[1].renderer.enabled = false;
		showBackground[2].renderer.enabled = false;
		showBackground[3].renderer.enabled = false;
		// stepPos / spacing is the current step index, so stepPos 4 with spacing 2 shows
		// background 2.
		showBackground[(int)(stepPos/spacing)].renderer.enabled = true;
		fader.FadeIn(0.5f);		
	}


	public virtual IEnumerator UnloadThemeSelect ()
	{
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}

}
