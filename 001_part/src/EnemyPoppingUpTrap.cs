/*
 * Moves this object vertically through a list of heights. While idle, a timer counts down; then
 * the next step, or a random one, is chosen. The object eases toward pattern[step] and snaps to it
 * once within 0.1. If fireHeights marks that step, it fires a sibling BallTrowerTrap, whose own
 * shots Start switches off.
 */
using UnityEngine;

[System.Serializable]
public class EnemyPoppingUpTrap: MonoBehaviour
{
	private float timer;
	public Vector2 timerRange;
	public float[] pattern ;
	/// <summary>
	/// This is indexed by step, so it needs at least as many entries as pattern.
	/// </summary>
	public bool[] fireHeights ;

	public bool randomPos;

	private bool move;
	private BallTrowerTrap ballTrower;
	public float speed;
	private int step;

	public virtual void Start()
	{
		enabled = false;
		
		if( GetComponent(typeof(BallTrowerTrap)) )
		{
			ballTrower = (BallTrowerTrap)GetComponent(typeof(BallTrowerTrap));
			ballTrower.shootEnabled = false;
		}
	}

	public virtual void Update()
	{
		if( !GameMain.gamePaused )
		{
			if( move )
			{
				var newPos= transform.localPosition; 
				newPos.y = Mathf.Lerp( transform.localPosition.y, pattern[step], speed * Time.deltaTime );
				transform.localPosition = newPos;
				if( Mathf.Abs( transform.localPosition.y - pattern[step] ) < 0.1f )
				{
					var newPos2= transform.localPosition;
					newPos2.y = pattern[step];
					transform.localPosition = newPos2;

					if( fireHeights[step] && ballTrower )
					{
						ballTrower.shootEnabled = true;
						ballTrower.Shoot();
						ballTrower.shootEnabled = false;
					}
					
					move = false;
				}
			}
			else
			{
				timer -= Time.deltaTime;
			}
			if( timer < 0 )
			{
				// In sequence mode the step wraps to 0 after the last index. With 3 heights and
				// the timer starting at 0, the order is 1, 2, 0, 1.
				step++;
				if( randomPos )
				{
					step = UnityEngine.Random.Range(0, pattern.Length);
				}
				else if( step == pattern.Length )
				{
					step = 0;
				}

				timer = UnityEngine.Random.Range(timerRange.x, timerRange.y);
				move = true;
			}
		}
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
