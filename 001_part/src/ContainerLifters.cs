/*
 * Runs a crane-like cycle from TrapStart until TrapStop. The object eases toward a randomly chosen
 * target, then its Hook child lowers to that target's low height and rises again, after which a
 * new random target is picked. travelling and hookPulling select the phase and hookDown the hook's
 * direction. Nothing moves while the game is paused.
 */
using UnityEngine;

[System.Serializable]
public class ContainerLifters: MonoBehaviour
{
	private Transform myTransform;
	private Transform hook;
	public int selectedTarget;
	public bool travelling;
	public bool hookPulling;
	public Vector3[] targets;
	/// <summary>
	/// Hook heights are indexed like targets: y is the lowered height and x the raised one.
	/// </summary>
	public Vector2[] hookHeigt;
	public float containerHeight;
	public bool hookDown;
	public float speed;

	public virtual void Start()
	{
		myTransform = transform;
		// Looks up the child named Hook by a path built from this object's name.
		hook = GameObject.Find(transform.name + "/Hook").transform;
		enabled = false;
	}

	public virtual void Update()
	{
		if( !GameMain.gamePaused )
		{
			if( travelling )
			{
				myTransform.localPosition = Vector3.Lerp( myTransform.localPosition, targets[selectedTarget], speed * Time.deltaTime );
				// After each arrival speed is 0, so every trip starts slowly and ramps up by 0.2
				// per second until it reaches 0.5.
				if( speed < 0.5f )
				{
					speed += 0.2f * Time.deltaTime;
				}
				if( Vector3.Distance( myTransform.localPosition, targets[selectedTarget] ) < 1 )
				{
					travelling = false;
					hookPulling = true;
					hookDown = true;
					speed = 0;
				}
			}
			else if( hookPulling )
			{
				if( hookDown )
				{
					var newPos = hook.localPosition;
					newPos.y = Mathf.Lerp( hook.localPosition.y, hookHeigt[selectedTarget].y, 2 * Time.deltaTime );
					hook.localPosition = newPos;
					if( Mathf.Abs( hook.localPosition.y - hookHeigt[selectedTarget].y ) < 0.1f )
					{
						hookDown = false;
					}
				}
				else
				{
					var newPos2 = hook.localPosition;
					newPos2.y = Mathf.Lerp( hook.localPosition.y, hookHeigt[selectedTarget].x, 2 * Time.deltaTime );
					hook.localPosition = newPos2;
					if( Mathf.Abs( hook.localPosition.y - hookHeigt[selectedTarget].x ) < 0.1f )
					{
						selectedTarget = UnityEngine.Random.Range(0, targets.Length);
						hookPulling = false;
						travelling = true;
					}
				}
			}
		}
	}
	
	
	public virtual void TrapStart()
	{
		selectedTarget = UnityEngine.Random.Range(0, targets.Length);
		enabled = true;
		travelling = true;
	}


	public virtual void TrapStop()
	{
		enabled = false;
	}
}
