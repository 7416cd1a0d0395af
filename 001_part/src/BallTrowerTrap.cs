/*
 * Launches copies of a ball prefab on a countdown. Start leaves it disabled until TrapStart. While
 * the game is unpaused, Update ticks the timer, resets it from NewRange and calls Shoot. Shoot
 * spawns the ball, activates its RollingStones component, pushes it and plays the attached sound.
 * Shoot can also be called directly, gated by shootEnabled.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class BallTrowerTrap: MonoBehaviour
{
	public Vector2  powerRange;
	public Vector3  trowDirection= new Vector3(0,1,0);
	public bool     localDir;
	public Vector3  trowOffset= Vector3.zero;

	public Transform ball;
	
	public bool randomRangeTimer;
	public float timer;
	public Vector2 timerRange;

	public bool shootEnabled= true;

	private Transform instance;


	public virtual void Start()
	{
		enabled = false;
	}

	public virtual void Update()
	{
		if( !GameMain.gamePaused )
		{
			timer -= Time.deltaTime;
			if( timer <= 0 )
			{
				timer = NewRange();
				Shoot();
			}
		}
	}

	public virtual void Shoot()
	{
		if( shootEnabled )
		{
			if( localDir )
			{
				instance = (Transform)Instantiate(ball, transform.position + trowOffset, transform.rotation);
				((RollingStones)instance.GetComponent(typeof(RollingStones))).Activate();
				// The push is scaled by 1 / timeScale, so a timeScale of 0.5 doubles it. Local
				// mode uses the spawned ball's forward axis and ignores trowDirection. The sound's
				// pitch follows timeScale.
				instance.rigidbody.AddRelativeForce( Vector3.forward * @Random.Range( powerRange.x, powerRange.y ) * (1 / Time.timeScale) );
				audio.pitch = Time.timeScale;
				audio.Play();
			}
			else
			{
				instance = (Transform)Instantiate(ball, transform.position + trowOffset, transform.rotation);
				((RollingStones)instance.GetComponent(typeof(RollingStones))).Activate();
				instance.rigidbody.AddForce( trowDirection * @Random.Range( powerRange.x, powerRange.y ) * (1 / Time.timeScale) );
				audio.pitch = Time.timeScale;
				audio.Play();
			}
			instance = null;
		}
	}
	
	public virtual float NewRange()
	{
		// The delay is timerRange.x unless randomRangeTimer is set.
		return ! randomRangeTimer ? timerRange.x : @Random.Range( timerRange.x, timerRange.y );
	}
	
	public virtual void TrapStart()
	{
		enabled = true;
	}

	public virtual void TrapStop()
	{
		enabled = false;
	}
}
