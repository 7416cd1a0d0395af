/*
 * Slides a tab of power-up icons out and back along local z, showing each icon only when the
 * current player's or current level's inventory holds that item. Spawn enables the component and
 * starts the slide-out. Update moves the tab, enables the icon colliders once it reaches -0.1, and
 * after waitTimer runs out calls UnSpawn and slides it back to 0. The component disables itself
 * again at rest, and the tab's own collider is off for the whole trip.
 */
using UnityEngine;

[System.Serializable]
public class TabShifter : MonoBehaviour
{
	private Transform myTransform;
	private bool shiftIn = true;
	private PlayerMain playerMain;
	private float waitTimer = 4;

	public Transform magnet;
	public Transform booster;
	public Transform timeStretch;
	public Transform camSwitch;


	public virtual void Start ()
	{
		myTransform = transform;
		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		// Update stays off until Spawn enables the component.
		enabled = false;

		magnet.collider.enabled = false;
		magnet.renderer.enabled = false;
		booster.collider.enabled = false;
		booster.renderer.enabled = false;
		timeStretch.collider.enabled = false;
		timeStretch.renderer.enabled = false;
		camSwitch.collider.enabled = false;
	}


	public virtual void Spawn ()
	{
		enabled = true;
		// The tab's own collider comes back on only when the return slide reaches z 0.
		myTransform.collider.enabled = false;
		shiftIn = true;
		if (playerMain.currentPlayer.inventory.goldmagnet > 0 || playerMain.currentLevel.inventory.goldmagnet > 0) magnet.renderer.enabled = true;
		if (playerMain.currentPlayer.inventory.booster > 0 || playerMain.currentLevel.inventory.booster > 0) booster.renderer.enabled = true;
		if (playerMain.currentPlayer.inventory.timeStretch > 0 || playerMain.currentLevel.inventory.timeStretch > 0) timeStretch.renderer.enabled = true;
		// With autohide the tab goes back after 4 s; without it, it stays until an icon is used.
		if (playerMain.currentPlayer.playerSystemSettings.autohideCenterMenu) waitTimer = 4;
		else waitTimer = Mathf.Infinity;
	}


	public virtual void Update ()
	{
		waitTimer-=Time.deltaTime;
		if (shiftIn)
		{
			var p = myTransform.localPosition;
			// Moves 0.25 units per second toward -0.1, so starting from z 0 the slide-out takes
			// 0.4 s; icons cannot be hit until it stops.
			p.z = myTransform.localPosition.z - 0.25f * Time.deltaTime;
			myTransform.localPosition = p;
			if (myTransform.localPosition.z <= -0.1f)
			{
				shiftIn = false;
				var p2 = myTransform.localPosition;
				p2.z = -0.1f;
				myTransform.localPosition = p2;
				SetColliders();
			}
		}
		else if (waitTimer <= 0)
		{	
			// UnSpawn hides the icons and sets waitTimer to 0, so this branch runs again every
			// frame, moving back at 0.5 units per second until z reaches 0.
			UnSpawn();
			var p3 = myTransform.localPosition;
			p3.z = myTransform.localPosition.z + 0.5f * Time.deltaTime;
			myTransform.localPosition = p3;
			if (myTransform.localPosition.z >= 0)
			{
				enabled = false;		
				var p4 = myTransform.localPosition;
				p4.z = 0f;
				myTransform.localPosition = p4;
				myTransform.collider.enabled = true;
			}
		}
	}


	public virtual void SetColliders ()
	{
		if (playerMain.currentPlayer.inventory.goldmagnet  > 0 || playerMain.currentLevel.inventory.goldmagnet > 0) magnet.collider.enabled = true;
		if (playerMain.currentPlayer.inventory.booster  > 0 || playerMain.currentLevel.inventory.booster > 0) booster.collider.enabled = true;
		if (playerMain.currentPlayer.inventory.timeStretch > 0 || playerMain.currentLevel.inventory.timeStretch > 0) timeStretch.collider.enabled = true;
		// camSwitch's collider is enabled whatever the inventory holds, and its renderer is not
		// touched here.
		camSwitch.collider.enabled = true;
	}
	

	public virtual void UnSpawn ()
	{
		magnet.collider.enabled = false;
		magnet.renderer.enabled = false;
		booster.collider.enabled = false;
		booster.renderer.enabled = false;
		timeStretch.collider.enabled = false;
		timeStretch.renderer.enabled = false;
		camSwitch.collider.enabled = false;
		shiftIn = false;
		waitTimer = 0;
		enabled = true;
	}

}
