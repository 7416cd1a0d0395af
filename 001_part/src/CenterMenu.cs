/*
 * Shows a center menu of power-up buttons that grows from zero to full size, can shrink away
 * again, and then removes itself. Update grows the scale by 3 per second up to 1.3 and only then
 * turns on the button colliders. After UnSpawn it shrinks the menu at the same rate. When the
 * scale drops below 0.05, it re-enables the recallCMB collider after 0.4 seconds and destroys the
 * menu object.
 */
using UnityEngine;
using System.Collections;
	
[System.Serializable]
public class CenterMenu : MonoBehaviour
{
	private Transform myTransform;
	private PlayerMain playerMain;
	private bool spawn;
	private bool unSpawn;
	private float scale;
	public Transform booster;
	public Transform magnet;
	public Transform timeStretch;
	public Transform camswitch;
	public GameObject recallCMB;
	public CenterMenu()
	{
		spawn = true;
	}

	/// <summary>
	/// The scale field starts at 0, so the menu begins invisible. An item's icon is shown when
	/// either the player or the level inventory holds at least one.
	/// </summary>
	public virtual IEnumerator  Start()
	{
		myTransform = transform;
		transform.localScale = new Vector3(scale, scale, scale);
		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		
		if (playerMain.currentPlayer.inventory.goldmagnet > 0 || playerMain.currentLevel.inventory.goldmagnet > 0)
			magnet.renderer.enabled = true;
		if (playerMain.currentPlayer.inventory.booster > 0 || playerMain.currentLevel.inventory.booster > 0)
			booster.renderer.enabled = true;
		if (playerMain.currentPlayer.inventory.timeStretch > 0 || playerMain.currentLevel.inventory.timeStretch > 0)
			timeStretch.renderer.enabled = true;

		// Auto Hide Center Menu Button
		if ( playerMain.currentPlayer.playerSystemSettings.autohideCenterMenu )
		{
			// Wait four seconds
			yield return new WaitForSeconds(4);

			// Close Menu down
			UnSpawn();
		}
	}

	public virtual void Update()
	{
		if (spawn == true)
		{
			scale += (3 * Time.deltaTime);
			myTransform.localScale = new Vector3(scale, scale, scale);

			// At 3 per second, growing from 0 to 1.3 takes about 0.43 seconds.
			if (scale > 1.3f)
			{
				scale = 1.3f;
				myTransform.localScale = new Vector3(scale, scale, scale);
				SetColliders();
				spawn = false;
			}
		}
		else if (unSpawn == true)
		{
			scale -= (3 * Time.deltaTime);
			myTransform.localScale = new Vector3(scale, scale, scale);

			if (scale < 0.05f)
			{
				unSpawn = false;
				StartCoroutine_Auto(HoldSecBeforeEnablingCenterButton());
			}
		}
	}

	public virtual void SetColliders()
	{
		if (playerMain.currentPlayer.inventory.goldmagnet > 0 || playerMain.currentLevel.inventory.goldmagnet > 0)
			magnet.collider.enabled = true;
		if (playerMain.currentPlayer.inventory.booster > 0 || playerMain.currentLevel.inventory.booster > 0)
			booster.collider.enabled = true;
		if (playerMain.currentPlayer.inventory.timeStretch > 0 || playerMain.currentLevel.inventory.timeStretch > 0)
			timeStretch.collider.enabled = true;
		camswitch.collider.enabled = true;
	}

	/// <summary>
	/// Colliders go off at once, before the shrink starts, so no button responds while closing.
	/// </summary>
	public virtual void UnSpawn()
	{
		magnet.collider.enabled = false;
		booster.collider.enabled = false;
		timeStretch.collider.enabled = false;
		camswitch.collider.enabled = false;
		unSpawn = true;
	}

	public virtual IEnumerator  HoldSecBeforeEnablingCenterButton()
	{
		yield return new WaitForSeconds(0.4f);
		if (recallCMB) recallCMB.collider.enabled = true;
		Destroy(gameObject);
	}

	public virtual void Main()
	{
	}

}
