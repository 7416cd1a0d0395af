/*
 * Tints this object's material red when a collider with a different name enters its trigger, green
 * when the names match, and white again after one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DirectionCheck: MonoBehaviour
{

	public virtual IEnumerator OnTriggerEnter( Collider hit )
	{
		if( hit.name != transform.name )
		{
			renderer.material.color= Color.red;
		}
		else
		{
			renderer.material.color= Color.green;
		}
		yield return new WaitForSeconds( 1 );
		renderer.material.color= Color.white;
	}
}
