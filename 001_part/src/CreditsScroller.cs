/*
 * Scrolls a credits object upward, speeding up by itself. A touch drags it instead and resets the
 * speed. The object wraps back near the start whenever it passes end or drops below -0.6.
 */
using UnityEngine;

[System.Serializable]
public class CreditsScroller : MonoBehaviour {
	
	public float end = 0;
	private float speed = 0;
	
	public virtual void RunCredits () 
	{
		transform.localPosition = new Vector3(transform.localPosition.x, -0.6f, transform.localPosition.z);
		enabled = true;
	}
	
	public virtual void Update () 
	{
		if(Input.touchCount == 0)
		{
			// Speed grows by 0.02 per second until it reaches 0.07, which takes about 3.5 seconds.
			transform.Translate(new Vector3(0, speed) * Time.deltaTime);
			if(speed < 0.07f)
			speed += 0.02f * Time.deltaTime;
		}
		
		else
		{
			// Drag distance is scaled by 0.15 and by frame time.
			transform.Translate(new Vector3(0, Input.GetTouch(0).deltaPosition.y, 0) * 0.15f * Time.deltaTime);
			speed = 0;
		}
		
		if(this.transform.localPosition.y >= end || this.transform.localPosition.y < -0.6f)
		{
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, -0.5f, this.transform.localPosition.z);
		}
	}
	
	public virtual void EndCredits () 
	{
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, 0, this.transform.localPosition.z);
		enabled = false;
	}
	
	virtual public void Main () { }
}
