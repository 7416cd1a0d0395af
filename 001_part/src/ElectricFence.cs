/*
 * Switches a fence between live and off. FenceOn enables the collider, plays the sound at the
 * player's effects volume, and starts each linked texture animation along with its renderer.
 * FenceOff reverses each step and stops the sound. Start applies the on flag after 1.1 s.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ElectricFence: MonoBehaviour
{
	public bool on;
	public AnimateTextureXY2[] renderAnimation ;
	
	public ElectricFence()
	{
		on = true;
	}
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds( 1.1f );
		
		if( on )
		{
			FenceOn();
		}
		else
		{
			FenceOff();
		}
	}
	
	public virtual void FenceOn()
	{
		transform.collider.enabled = true;
		
		// The volume is read from the SYSTEM object's current player on every switch, so a changed
		// setting applies.
		var fxVolume = ((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.soundfxVolume;
		audio.volume = fxVolume;
		audio.Play();
	
		var i = 0;
		
		for( i = 0; i < renderAnimation.Length; ++i )
		{
			renderAnimation[i].running = true;
			renderAnimation[i].enabled = true;
			renderAnimation[i].transform.renderer.enabled = true;
		}
	}
	
	public virtual void FenceOff()
	{
		transform.collider.enabled = false;
		
		var fxVolume = ((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.soundfxVolume;
		audio.volume = fxVolume;
		audio.Stop();
	
		var i = 0;
		
		for( i = 0; i < renderAnimation.Length; ++i )
		{
			renderAnimation[i].running = false;
			renderAnimation[i].enabled = false;
			renderAnimation[i].transform.renderer.enabled = false;
		}
	}
}
