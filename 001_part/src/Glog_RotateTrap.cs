/*
 * Spins the object about Y once re-enabled after Start, raising speed by 200 each second up to
 * targetSpeed and never lowering it.
 */
using UnityEngine;

[System.Serializable]
public class Glog_RotateTrap : MonoBehaviour {
	private Transform myTransform;
	public float speed;
	public float targetSpeed;

	public virtual void Start () {
		myTransform = transform;
		this.enabled = false;
	}
	
	public virtual void Update () {
		myTransform.Rotate(new Vector3(0,this.speed*Time.deltaTime,0));
		if(this.speed<this.targetSpeed)
			this.speed += 200*Time.deltaTime;
	}
}
