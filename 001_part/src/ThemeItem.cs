/*
 * Shows one theme's locked or unlocked state every frame from the current player's theme level,
 * switching the label, the collider and the material; theme 0 is marked unlocked once and stops
 * updating.
 */
using UnityEngine;

[System.Serializable]
public class ThemeItem : MonoBehaviour
{
	public int myTheme;
	private PlayerMain playerMain;
	public int themePrice = 500;

	public TextMesh themeText;
	public TextMesh stateText;
	public Material[] stateDisplay;

	public Transform[] awards;

	public virtual void Start ()
	{		
		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));	
		// The inspector price is replaced: theme 3 costs 300 gold.
		themePrice = myTheme*100;

		if (myTheme == 0)
		{
			stateText.text = "Unlocked";
			enabled = false;
			return;
		}			
	}


	public virtual void Update ()
	{
		// Themes above the player's level are locked, so their collider cannot be hit.
		if (playerMain.currentPlayer.theme < myTheme)
		{
			stateText.text = "Locked";
			transform.collider.enabled = false;
			transform.renderer.material = stateDisplay[0];
		}		
		if (playerMain.currentPlayer.theme >= myTheme)
		{
			stateText.text = "Unlocked";	
			transform.collider.enabled = true;
			transform.renderer.material = stateDisplay[2];
		}		
	}
}
