/*
 * ExecuteSwitch turns every listed fence on or off according to toOn, and flips toOn when flipflop
 * is set. It also inverts toOn on each other switch and disables its own collider for three
 * seconds before it can fire again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ElectricFenceTrigger: MonoBehaviour
{
	public ElectricFence[] fences ;
	public ElectricFenceTrigger[] otherSwitches ;
	public bool toOn;
	public bool flipflop;

	public virtual IEnumerator ExecuteSwitch()
	{
		int i = 0;
		if( toOn )
		{
			for( ; i < fences.Length; i++ )
			{
				fences[i].FenceOn();
			}
			if( flipflop )
			{
				toOn = !toOn;
			}
		}
		else
		{
			for( ; i < fences.Length; i++ )
			{
				fences[i].FenceOff();
			}
			if( flipflop )
			{
				toOn = !toOn;
			}
		}
		i = 0;
		for( ; i < otherSwitches.Length; i++ )
		{
			otherSwitches[i].toOn = !otherSwitches[i].toOn;
		}
		transform.collider.enabled = false;
		

		yield return new WaitForSeconds( 3 );
		transform.collider.enabled = true;
	}
}
