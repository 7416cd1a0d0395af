/*
 * Fades a renderer, and an optional joined renderer, between clear and opaque over a given
 * duration. FadeIn and FadeOut set the fields and enable the component, Update steps alpha each
 * frame, and the component then disables itself.
 */
using UnityEngine;

[System.Serializable]
public class FadeInOut : MonoBehaviour 
{
	public float speed = 0;
	public float alpha = 0;
	public bool fadeIn = true;
	public Transform joined;
	
	virtual public void Start () 
	{
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, 0, this.transform.localPosition.z);
	}
	
	virtual public void Update () 
	{
		// The current alpha is applied before it is stepped, so the first frame shows the starting
		// value.
		SetAlpha(renderer, alpha);
		
		if(joined){SetAlpha(joined.renderer, alpha);}
		
		if(fadeIn)
		{
			// speed is 1 / duration, so duration 2 lowers alpha by 0.5 per second. It stops below
			// 0.1, after about 1.8 seconds, and hides the renderer.
			alpha -= Time.deltaTime * speed;
			if(alpha < 0.1f)
			{
				SetAlpha(renderer, 0);
				if(joined){SetAlpha(joined.renderer, 0);}
				renderer.enabled = false;
				enabled = false;
			}
		}
		
		else
		{
			alpha += Time.deltaTime * speed;
			// A fade to opaque snaps to 1 above 0.9 and leaves the renderer visible.
			if(alpha > 0.9f)
			{
				SetAlpha(renderer, 1);
				if(joined){SetAlpha(joined.renderer, 1);}
				enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Sets a 0.5 or 0 overlay directly, without changing the alpha field or whether the component
	/// is enabled.
	/// </summary>
	public virtual void Half (bool on) 
	{
		if(on)
		{
			renderer.enabled = true;
			SetAlpha(renderer, 0.5f);
		}
		
		else
		{
			renderer.enabled = false;
			SetAlpha(renderer, 0);
		}
	}
	
	public virtual void FadeIn (float duration) 
	{
		transform.renderer.enabled = true;
		speed = 1 / duration;
		alpha = 1;
		fadeIn = true;
		enabled = true;
	}

	public virtual void FadeOut (float duration) 
	{
		renderer.enabled = true;
		speed = 1 / duration;
		alpha = 0;
		fadeIn = false;
		enabled = true;
	}
	
	private static void SetAlpha (Renderer target, float value)
	{
		Color color = target.material.color;
		color.a = value;
		target.material.color = color;
	}
	
	virtual public void Main () { }
}
