/*
 * Spins the object about the rotation axis at a speed that eases toward targetSpeed, pausing while
 * the game is paused. Start disables it, TrapStart enables it and plays any clip, and TrapStop
 * reverses both. Volume is read once from the player settings on "SYSTEM".
 */
using UnityEngine;

[System.Serializable]
public class Glog_RotateNormal : MonoBehaviour {
	private Transform myTransform;
	public Vector3 rotation;
	
	public float speed;
	public float targetSpeed;
	
	private float vol = 1;

	public virtual void Start () {
		myTransform = transform;
		vol = ((PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain))).currentPlayer.playerSystemSettings.soundfxVolume;
		this.enabled = false;
	}
	
	public virtual void Update () {
		if(!GameMain.gamePaused){
			myTransform.Rotate(this.rotation * this.speed * Time.deltaTime);
			
			// Speed moves 2 units per second toward targetSpeed, so going from 0 to 10 takes about
			// five seconds.
			if(this.speed<this.targetSpeed)
				this.speed += 2*Time.deltaTime;
			else if(this.speed>this.targetSpeed)
				this.speed -= 2*Time.deltaTime;
			
			if(this.audio.clip){
				this.audio.pitch = Time.timeScale;
				this.audio.volume = vol;
			}
		}
	}
	
	public virtual void TrapStart () {
		this.enabled = true;
		if(this.audio.clip)
			this.audio.Play();
	}
	
	public virtual void TrapStop () {
		this.enabled = false;
		if(this.audio.clip)
			this.audio.Stop();
	}
}
