/*
 * Scrolls the main texture of this object's material along X or Y by adding speed times frame time
 * each frame. Start disables it, and the visibility callbacks switch it on and off, so it only
 * runs while the renderer is visible.
 */
using UnityEngine;

[System.Serializable]
public class AnimateScrollBackground: MonoBehaviour
{
	public float scrollSpeed;

	public bool scrollX;
	private float offset;

	private Transform myTransform;
	
	public AnimateScrollBackground()
	{
	}
	
	public virtual void Start()
	{
		myTransform = transform;
		enabled = false;
	}

	public virtual void Update()
	{
		if( scrollX )
		{
			offset += scrollSpeed * Time.deltaTime;
			myTransform.renderer.material.SetTextureOffset( "_MainTex", new Vector2( offset, 0 ) );
		}
		else
		{
			offset += scrollSpeed * Time.deltaTime;
			myTransform.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0, offset ) );
		}
	
		// Only a drop below -1 wraps, so a negative speed stays bounded, while a positive speed
		// keeps growing.
		if( offset < -1 )
		{
			offset += 1;
		}
	}

	public virtual void OnBecameVisible()
	{
		enabled = true;
	}

	public virtual void OnBecameInvisible()
	{
		enabled = false;
	}
}
