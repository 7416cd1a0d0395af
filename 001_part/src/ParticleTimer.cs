/*
 * Activate, when run as a coroutine, emits particles for time seconds, then stops emission.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class ParticleTimer : MonoBehaviour {
	public float time = 2;
	
	public IEnumerator Activate (){
		transform.particleSystem.enableEmission = true;
		yield return new WaitForSeconds(time);
		transform.particleSystem.enableEmission = false;
	}
}
