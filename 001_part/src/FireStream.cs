/*
 * Toggles a child particle emitter and its sound in a cycle. Update counts down, advances step
 * with wrap-around and runs ApplyStep. ApplyStep turns emission and audio on for positive pattern
 * entries and off otherwise, then after 0.4 s sets the collider to match the emission. TrapStart
 * and TrapStop enable and disable the cycle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FireStream: MonoBehaviour
{
	private ParticleSystem particle;

	private float timer;
	public int step;
	public float[] pattern ;

	public virtual void Start()
	{
		particle = (ParticleSystem)GetComponentInChildren(typeof(ParticleSystem));
		enabled = false;
	}

	public virtual void Update()
	{
		if( !GameMain.gamePaused )
		{
			timer -= Time.deltaTime;
			audio.pitch = Time.timeScale;
			if( timer < 0 )
			{
				step++;
				if( step == pattern.Length )
				{
					step = 0;
				}
				StartCoroutine(ApplyStep());
			}
		}
	}

	public virtual IEnumerator ApplyStep()
	{
		// Every interval uses the magnitude of pattern[0], so only the sign of later entries
		// matters. With step starting at 0 and pattern {2, -1}, it gives 2 s off, then 2 s on,
		// alternating.
		timer = Mathf.Abs(pattern[0]);
		
		if( pattern[step] > 0 )
		{
			particle.enableEmission = true;
			audio.Play();
		}
		else
		{
			particle.enableEmission = false;
			audio.Stop();
		}

		yield return new WaitForSeconds( 0.4f );
		collider.enabled = particle.enableEmission;
	}

	public virtual void TrapStart()
	{
		particle = (ParticleSystem)GetComponentInChildren(typeof(ParticleSystem));
		enabled = true;
	}
	

	public virtual IEnumerator TrapStop()
	{
		enabled = false;
		yield return new WaitForSeconds( 1 );
		particle = null;

	}
}
