//////////////////////////////////////////////////
//// Button Sinus Kurve (-2PI bis +2PI)
//////////////////////////////////////////////////

using UnityEngine;
using System.Collections;
//// <summary>  Make a Button Bounce Bigger once and send and than rests on botttom of scene (minus Y side)
//// </summary>

[System.Serializable]
public class ButtonTouchAnimation : MonoBehaviour
{
	public Vector3 sizeScale;
	public Vector3 sizeScaleCash;
	public float sizeFactor;
	public float patternSinLength;
	public float patternCircleDegree;
	public float wobbleSpeed;
	public float wait;
	public int soundNr;
	private bool available;
	public ButtonTouchAnimation()
	{
		sizeFactor = 1;
		patternSinLength = 4;
		patternCircleDegree = 2;
		wobbleSpeed = 5;
		wait = 0.5f;
		soundNr = 16;
		available = true;
	}

	//// Pattern
	// Simple Sinus Kurve (-2PI bis +2PI)
	//// Run animation after activation
	public virtual void Update()
	{
		// Scale follows sizeFactor each frame while the component is enabled; Wobble enables it
		// and turns it off again after the wait.
		transform.localScale = sizeScale * sizeFactor;
		// Simple Sinus Kurve (-2PI bis +2PI)
		sizeFactor += (patternSinLength * Mathf.Sin(patternCircleDegree)) * Time.deltaTime; 
		patternCircleDegree += (wobbleSpeed * Time.deltaTime);
	}

	//// Wobble routine
	// Make Button Bigger than back to earth
	public virtual IEnumerator  Wobble()
	{
		// The available flag stops a second touch from restarting the wobble until the first one
		// has finished.
		if (available == true)
		{
			available = false;
			enabled = true;
			SoundFX.play(soundNr, 1);
			// Copy current scale to sizeScale
			sizeScale = transform.localScale;
			sizeScaleCash = sizeScale;
			// Hold wobbling for the wait time
			yield return new WaitForSeconds(wait);
			// Stop wobbling
			enabled = false;
			// The saved scale is restored and the phase reset so the next wobble starts from the
			// same size and curve.
			transform.localScale = sizeScaleCash;
			sizeFactor = 1;
			patternCircleDegree = 2;
			available = true;
		}
	}

	public virtual void Main()
	{
	}

}
