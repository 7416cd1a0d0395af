/*
 * Once Activate enables it, keeps this object at a fixed offset from the object named MineCart
 * each frame, and turns its collider off while the player is dead.
 */
using UnityEngine;

[System.Serializable]
public class CleanUpFollower: MonoBehaviour
{
	private Transform myTransform;
	private Transform followTransform;
	public Vector3 distance;

	public virtual void Start()
	{
		myTransform = transform;
		followTransform = GameObject.Find("MineCart").transform;
		enabled = false;	
	}
	
	public virtual void Update()
	{
		myTransform.position = followTransform.position + distance;
		transform.collider.enabled = !GameMain.playerDead;
	}

	public virtual void Activate()
	{
		enabled = true;
	}
}
