/*
 * Shows a level's intro card and starts the round when the player taps its start button or presses
 * a key. Start, a coroutine, places the card and caches the player, game and camera components.
 * After half a second it fills three text meshes with the level title, the award times for the
 * current theme, and the fastest time, which it first reloads from Settings for the current level
 * and profile. Update polls touch, mouse and keys each frame and calls StartRound, which fades the
 * screen, unpauses the game, releases the mine cart and destroys this card; the locked flag stops
 * repeated input during that fade from starting it twice.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartScreen : MonoBehaviour
{
	public string[] text;
	
	/// <summary>
	/// Slot 0 takes the title, slot 1 the award times and slot 2 the fastest time, so Start needs
	/// at least three entries.
	/// </summary>
	public TextMesh[] textDisplay;
	public Transform showPicture;
	
	private PlayerMain playerMain;
	private GameMain gameMain;
	
	private GameObject obj;
	/// <summary>
	/// Set while StartRound runs, so the calls Update makes on every frame that a key is held or
	/// the button is touched do nothing until the fade has finished.
	/// </summary>
	private bool locked = false;

	/// <summary>
	/// Overwritten in Start with the camera on the "Main Camera" object, so a value assigned in the
	/// Inspector does not survive.
	/// </summary>
	public Camera cam;
	
	public IEnumerator Start()
	{
		float graphicRange = 32.53121f;
		
		Vector3 localPosition = transform.localPosition;
		localPosition.y = graphicRange;
		transform.localPosition = localPosition;
		
		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		gameMain = (GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain));
		
		// Done before the first yield, so the camera is already set when Update first raycasts
		// with it.
		cam = (Camera)GameObject.Find("Main Camera").GetComponent(typeof(Camera));
		
		yield return new WaitForSeconds(0.5f);
		
		// Theme values 0 to 3 pick the mines, industrial, temple and bonus tables below. Any other
		// value leaves the three texts as they were, apart from the tutorial case.
		int currentTheme = ((LevelSettings)GameObject.Find("SCENE/00LevelSettings").GetComponent(typeof(LevelSettings))).thisTheme;
		
		// The tutorial starts the round by itself half a second later, with no input. Execution
		// then continues past this block, but no theme branch below matches -10 or less, so the
		// texts stay as set here.
		if(currentTheme<=-10)
		{
			textDisplay[0].text = "TUTORIAL";
			
			textDisplay[1].text = string.Empty;
			textDisplay[2].text = string.Empty;
			
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(StartRound());
		}
		
		// A physicsLevel of 0 shows the standard award times and any other value shows the Pro
		// tables. The best times are read from the same Settings keys in both branches.
		if(playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0)
		{
			if(currentTheme == 0)
			{
				//load fastest time for current level
				if(Settings.ReadFloat("minesLevelTime"+GameMain.thisLevel+GameMain.currentProfile)!=0)
				{
					// A stored value of 0 counts as no saved time, so the in-memory record is
					// kept. Only the mines theme also reloads the record holder's name; the other
					// themes keep the name already in memory.
					playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime = Settings.ReadFloat("minesLevelTime"+GameMain.thisLevel+GameMain.currentProfile);
					playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelName = Settings.ReadString("minesLevelName"+GameMain.thisLevel+GameMain.currentProfile);
				}
				
				textDisplay[0].text = "MINES "+GameMain.thisLevel;
				textDisplay[1].text = "Award Times:\n   Gold  - "+SecondsToDisplayTime(playerMain.minesBonusTimes[GameMain.thisLevel].goldTime) + " \n   Silver - "+SecondsToDisplayTime(playerMain.minesBonusTimes[GameMain.thisLevel].silverTime) + " \n   Bronze - "+ SecondsToDisplayTime(playerMain.minesBonusTimes[GameMain.thisLevel].bronzeTime);
				// The first else pairs with the inner physics-level check and the second with the
				// record check. A levelTime of 99999 or more is shown as no record.
				if(playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime < 99999) if(playerMain.currentPlayer.playerSystemSettings.physicsLevel == 0) textDisplay[2].text = "Fastest Time: " + SecondsToDisplayTime(playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime) + " by " + playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelName;
				else textDisplay[2].text = "Fastest Time PRO!: " + SecondsToDisplayTime(playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime) + " by " + playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelName;
				else textDisplay[2].text = "Fastest Time: no record";
			}
			else if(currentTheme == 1)
			{
				//load fastest time for current level
				if(Settings.ReadFloat("indusLevelTime"+GameMain.thisLevel+GameMain.currentProfile)!=0)
				playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime = Settings.ReadFloat("indusLevelTime"+GameMain.thisLevel+GameMain.currentProfile);
				
				textDisplay[0].text = "INDUSTRIAL "+GameMain.thisLevel;
				textDisplay[1].text = "Award Times:\n   Gold  - "+SecondsToDisplayTime(playerMain.indusBonusTimes[GameMain.thisLevel].goldTime) + " \n   Silver - "+SecondsToDisplayTime(playerMain.indusBonusTimes[GameMain.thisLevel].silverTime) + " \n   Bronze - "+ SecondsToDisplayTime(playerMain.indusBonusTimes[GameMain.thisLevel].bronzeTime);
				if(playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime < 99999) textDisplay[2].text = "Fastest Time: " + SecondsToDisplayTime(playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime) + " by " + playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelName;
				else textDisplay[2].text = "Fastest Time: no record";
			}
			else if(currentTheme == 2)
			{
				//load fastest time for current level
				if(Settings.ReadFloat("templeLevelTime"+GameMain.thisLevel+GameMain.currentProfile)!=0)
				playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime = Settings.ReadFloat("templeLevelTime"+GameMain.thisLevel+GameMain.currentProfile);
				
				textDisplay[0].text = "TEMPLE "+GameMain.thisLevel;
				textDisplay[1].text = "Award Times:\n   Gold  - "+SecondsToDisplayTime(playerMain.templeBonusTimes[GameMain.thisLevel].goldTime) + " \n   Silver - "+SecondsToDisplayTime(playerMain.templeBonusTimes[GameMain.thisLevel].silverTime) + " \n   Bronze - "+ SecondsToDisplayTime(playerMain.templeBonusTimes[GameMain.thisLevel].bronzeTime);
				if(playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime < 99999) textDisplay[2].text = "Fastest Time: " + SecondsToDisplayTime(playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime) + " by " + playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelName;
				else textDisplay[2].text = "Fastest Time: no records";
			}
			else if(currentTheme == 3)
			{
				//load fastest time for current level
				if(Settings.ReadFloat("bonusLevelTime"+GameMain.thisLevel+GameMain.currentProfile)!=0)
				playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime = Settings.ReadFloat("bonusLevelTime"+GameMain.thisLevel+GameMain.currentProfile);
				
				textDisplay[0].text = "BONUS "+GameMain.thisLevel;
				textDisplay[1].text = "Award Times:\n   Gold  - "+SecondsToDisplayTime(playerMain.bonusBonusTimes[GameMain.thisLevel].goldTime) + " \n   Silver - "+SecondsToDisplayTime(playerMain.bonusBonusTimes[GameMain.thisLevel].silverTime) + " \n   Bronze - "+ SecondsToDisplayTime(playerMain.bonusBonusTimes[GameMain.thisLevel].bronzeTime);
				if(playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime < 99999) textDisplay[2].text = "Fastest Time: " + SecondsToDisplayTime(playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime) + " by " + playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelName;
				else textDisplay[2].text = "Fastest Time: no records";
			}
		}
        else
        {
            // Mirrors the branch above, but takes award times from the Pro arrays and labels the
            // fastest time as Pro.
            if(currentTheme == 0)
			{
				//load fastest time for current level
				if(Settings.ReadFloat("minesLevelTime"+GameMain.thisLevel+GameMain.currentProfile)!=0)
				{
					playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime = Settings.ReadFloat("minesLevelTime"+GameMain.thisLevel+GameMain.currentProfile);
					playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelName = Settings.ReadString("minesLevelName"+GameMain.thisLevel+GameMain.currentProfile);
				}
				
				textDisplay[0].text = "MINES "+GameMain.thisLevel;
				textDisplay[1].text = "Award Times:\n   Gold  - "+SecondsToDisplayTime(playerMain.minesBonusTimesPro[GameMain.thisLevel].goldTime) + " \n   Silver - "+SecondsToDisplayTime(playerMain.minesBonusTimesPro[GameMain.thisLevel].silverTime) + " \n   Bronze - "+ SecondsToDisplayTime(playerMain.minesBonusTimesPro[GameMain.thisLevel].bronzeTime);
				if(playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime < 99999) textDisplay[2].text = "Fastest Time Pro!: " + SecondsToDisplayTime(playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelTime) + " by " + playerMain.minesPlayerLevelTimes[GameMain.thisLevel].levelName;
				else textDisplay[2].text = "Fastest Time Pro!: no record";
			}
			else if(currentTheme == 1)
			{
				//load fastest time for current level
				if(Settings.ReadFloat("indusLevelTime"+GameMain.thisLevel+GameMain.currentProfile)!=0)
				playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime = Settings.ReadFloat("indusLevelTime"+GameMain.thisLevel+GameMain.currentProfile);
				
				textDisplay[0].text = "INDUSTRIAL "+GameMain.thisLevel;
				textDisplay[1].text = "Award Times:\n   Gold  - "+SecondsToDisplayTime(playerMain.indusBonusTimesPro[GameMain.thisLevel].goldTime) + " \n   Silver - "+SecondsToDisplayTime(playerMain.indusBonusTimesPro[GameMain.thisLevel].silverTime) + " \n   Bronze - "+ SecondsToDisplayTime(playerMain.indusBonusTimesPro[GameMain.thisLevel].bronzeTime);
				if(playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime < 99999) textDisplay[2].text = "Fastest Time Pro!: " + SecondsToDisplayTime(playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelTime) + " by " + playerMain.indusPlayerLevelTimes[GameMain.thisLevel].levelName;
				else textDisplay[2].text = "Fastest Time Pro!: no record";
			}
			else if(currentTheme == 2)
			{
				//load fastest time for current level
				if(Settings.ReadFloat("templeLevelTime"+GameMain.thisLevel+GameMain.currentProfile)!=0)
				playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime = Settings.ReadFloat("templeLevelTime"+GameMain.thisLevel+GameMain.currentProfile);
				
				textDisplay[0].text = "TEMPLE "+GameMain.thisLevel;
				textDisplay[1].text = "Award Times:\n   Gold  - "+SecondsToDisplayTime(playerMain.templeBonusTimesPro[GameMain.thisLevel].goldTime) + " \n   Silver - "+SecondsToDisplayTime(playerMain.templeBonusTimesPro[GameMain.thisLevel].silverTime) + " \n   Bronze - "+ SecondsToDisplayTime(playerMain.templeBonusTimesPro[GameMain.thisLevel].bronzeTime);
				if(playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime < 99999) textDisplay[2].text = "Fastest Time Pro!: " + SecondsToDisplayTime(playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelTime) + " by " + playerMain.templePlayerLevelTimes[GameMain.thisLevel].levelName;
				else textDisplay[2].text = "Fastest Time Pro!: no records";
			}
			else if(currentTheme == 3)
			{
				//load fastest time for current level
				if(Settings.ReadFloat("bonusLevelTime"+GameMain.thisLevel+GameMain.currentProfile)!=0)
				playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime = Settings.ReadFloat("bonusLevelTime"+GameMain.thisLevel+GameMain.currentProfile);
				
				textDisplay[0].text = "BONUS "+GameMain.thisLevel;
				textDisplay[1].text = "Award Times:\n   Gold  - "+SecondsToDisplayTime(playerMain.bonusBonusTimesPro[GameMain.thisLevel].goldTime) + " \n   Silver - "+SecondsToDisplayTime(playerMain.bonusBonusTimesPro[GameMain.thisLevel].silverTime) + " \n   Bronze - "+ SecondsToDisplayTime(playerMain.bonusBonusTimesPro[GameMain.thisLevel].bronzeTime);
				if(playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime < 99999) textDisplay[2].text = "Fastest Time Pro!: " + SecondsToDisplayTime(playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelTime) + " by " + playerMain.bonusPlayerLevelTimes[GameMain.thisLevel].levelName;
				else textDisplay[2].text = "Fastest Time Pro!: no records";
			}
        }
        
		yield break;
	}

	public void Update()
	{
		// HitDetect returns the zero vector when nothing is pressed, so a touch exactly at the
		// screen origin is treated as no input.
		Vector2 position = HitDetect();
		if(position!=new Vector2(0f,0f))
		{
			GameObject obj = ObjectFromPosition(position);
			// Only a collider on an object named exactly "StartRound" counts. A tap or click that
			// misses it does nothing, and the key check below is skipped for that frame.
			if(obj && obj.name == "StartRound")
			{
				((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).StartCoroutine( ((ButtonTouchAnimation)obj.GetComponent(typeof(ButtonTouchAnimation))).Wobble() );
				StartCoroutine(StartRound());
			}
		}
		else
		{
			// Input.anyKey is also true for mouse buttons. The animation plays on the first
			// ButtonTouchAnimation found on this object or its children.
			if(Input.anyKey)
			{
				((ButtonTouchAnimation)GetComponentInChildren(typeof(ButtonTouchAnimation))).StartCoroutine( ((ButtonTouchAnimation)GetComponentInChildren(typeof(ButtonTouchAnimation))).Wobble() );
				StartCoroutine(StartRound());
			}
		}
	}
	
	public IEnumerator StartRound()
	{
		// StartRound is called on every frame that input is held, so this check makes all calls
		// after the first return at once until the fade is over.
		if(!locked)
		{
			locked = true;
			
			((FadeInOut)GameObject.Find("SYSTEM/CamPositioner/Main Camera/ScreenFader").GetComponent(typeof(FadeInOut))).FadeOut(1);
			GameMain.gamePaused = false;
			MineCartEngine cart = (MineCartEngine)GameObject.Find("MineCart").GetComponent(typeof(MineCartEngine));
			// Turning off kinematic mode hands the cart's motion to the physics engine before the
			// cart's shift starts.
			cart.transform.rigidbody.isKinematic = false;
			cart.StartShift();
			// The fade-out was given a duration of 1, so the fade-in starts only after the screen
			// has gone fully dark.
			yield return new WaitForSeconds(1);
			((FadeInOut)GameObject.Find("SYSTEM/CamPositioner/Main Camera/ScreenFader").GetComponent(typeof(FadeInOut))).FadeIn(1);
		
			locked = false;
			// The card removes itself once the round is running, so Update stops polling input and
			// no further round can be started from it.
			Destroy (gameObject);
		}
		yield break;
	}
	
	/// <summary>
	/// Formats seconds as minutes, seconds and hundredths, for example 125.678 rounds to 125.68,
	/// giving 2 minutes, 5 seconds and a fraction of 0.68, shown as "02:05.68".
	/// </summary>
	public string SecondsToDisplayTime(float timeInSeconds)
	{
		// Rounded to hundredths first, so a fraction of .995 or more carries into the seconds.
		timeInSeconds = Mathf.Round(timeInSeconds * 100) / 100;
		int minutes = Mathf.FloorToInt(timeInSeconds/60f);
		int seconds = Mathf.FloorToInt(timeInSeconds - minutes * 60f);
		// What remains after whole minutes and seconds are removed is below 1, so the ".00" format
		// prints only its two decimal digits.
		float fraction = timeInSeconds - minutes * 60 - seconds;
		
		// The "00" format pads to at least two digits and does not cut longer values, so 100
		// minutes or more print with three digits.
		return string.Format("{0:00}:{1:00}{2:.00}", minutes, seconds, fraction);
	}
	
	public GameObject ObjectFromPosition(Vector2 position)
	{
		GameObject ret = null;
		RaycastHit hit = new RaycastHit();
	
		// The screen point is cast from the cached camera, so this only works once Start has set
		// cam.
		Ray ray = cam.ScreenPointToRay(new Vector3(position.x, position.y, 0));
		
		// Returns the object of the first collider the ray hits, or null when it hits nothing,
		// which the check in Update handles.
		if (Physics.Raycast(ray, out hit)) {
			ret = hit.collider.gameObject;
		}
		
		return ret;
	}
	
	public Vector2 HitDetect()
	{
		Vector2 position = new Vector2(0f,0f);
		// Only the first touch is read, and a touch wins over the mouse when both are present.
		if(Input.touchCount > 0) 
		{
			position = Input.GetTouch(0).position;
		}
		else if(Input.GetMouseButton(0))
		{
			position = Input.mousePosition;
		}
		return position;
	}
}
