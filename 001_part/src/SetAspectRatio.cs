/*
 * Fits a camera's viewport to a requested aspect ratio by shrinking and centering its normalized
 * rect, leaving bars on the unused sides; Start does nothing, so SetCamera must be called with the
 * ratio.
 */
using UnityEngine;

[System.Serializable]
public class SetAspectRatio : MonoBehaviour
{
	public Camera cam;
	public Camera backgroundCam;

	public virtual void Start ()
	{
	}

	public virtual void SetCamera (float wantedAspectRatio)
	{
		if (GetComponent(typeof(Camera))) cam = (Camera)GetComponent(typeof(Camera));
		if (!cam) cam = Camera.main;
		if (!cam) Debug.LogError("No camera available");
		else
		{
			float screenAspect = (float)Screen.width/Screen.height;
			if (((screenAspect*100)/100) == ((wantedAspectRatio*100)/100))
			{
				cam.rect = new Rect(0, 0, 1, 1);
				if (backgroundCam) Destroy(backgroundCam.gameObject);
			}
			else
			{
				if (screenAspect > wantedAspectRatio)
				{
					// Screen wider than wanted gives bars left and right: screen 16:9 (1.78),
					// wanted 4:3 (1.33) gives inset 1 - 1.33/1.78 = 0.25, so x 0.125 and width
					// 0.75.
					float inset = 1f - wantedAspectRatio/screenAspect;
					cam.rect = new Rect(inset/2, 0, 1f - inset, 1);
				}
				else
				{
					float inset = 1f - screenAspect/wantedAspectRatio;
					cam.rect = new Rect(0, (inset/2), 1, 1f - inset);
				}
			}
		}
	}
}
