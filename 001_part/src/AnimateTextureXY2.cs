/*
 * Animates a sprite sheet by moving the material's main texture offset over a framesX by framesY
 * grid. After preWait, Update steps one cell per freq seconds, looping, bouncing in ping-pong
 * mode, or hiding the renderer when triggerOnce ends a pass; visibility callbacks pause Update off
 * screen.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class AnimateTextureXY2 : MonoBehaviour
{
	private Transform myTransform;

	public bool pingPong;

	public float preWait;

	public bool triggerOnce;

	public bool playSound;

	public bool running;

	public float framesX;

	public float framesY;

	public float freq;

	private float steprateX;

	private float steprateY;

	private float stepTime;

	private float column;

	private float row;

	private bool bounceDirection;

	public IEnumerator Start()
	{
		myTransform = transform;
		// framesX 4 makes steprateX 0.25, one column's share of the texture width.
		steprateX = 1 / framesX;
		steprateY = 1 / framesY;
		yield return new WaitForSeconds(preWait);
		ImagePos(0f, 0f);
		running = true;
		if (playSound)
		{
			audio.Play();
		}
	}

	public void Update()
	{
		if (!running)
		{
			return;
		}

		stepTime += Time.deltaTime;
		if (stepTime <= freq)
		{
			return;
		}

		if (!bounceDirection)
		{
			column += 1;
			if (!(column < framesX))
			{
				column = 0;
				row += 1;
				if (!(row < framesY))
				{
					if (!pingPong)
					{
						if (triggerOnce)
						{
							running = false;
							StartCoroutine(ExitAnimation());
						}
						else
						{
							row = 0;
						}
					}
					else
					{
						// Restarts from the second-last column so the last cell, just shown, is
						// not repeated going back.
						column = framesX - 2;
						row = framesY - 1;
						bounceDirection = true;
					}
				}
			}
		}
		else
		{
			column -= 1;
			if (!(column >= 0))
			{
				column = framesX - 1;
				row -= 1;
				if (!(row >= 0))
				{
					if (triggerOnce)
					{
						running = false;
						StartCoroutine(ExitAnimation());
					}
					else
					{
						// Resumes forward at the second cell so the first is not shown twice.
						column = 1;
						row = 0;
						bounceDirection = false;
					}
				}
			}
		}

		if (running)
		{
			ImagePos(column, row);
			// Subtracting keeps leftover time so frames hold the freq schedule; still at most one
			// cell per Update.
			stepTime -= freq;
		}
	}

	public IEnumerator SetRun(bool enableRun, float pause, bool setTriggerOnce, bool reset)
	{
		if (reset)
		{
			Reset();
		}

		yield return new WaitForSeconds(pause);
		myTransform.renderer.enabled = true;
		triggerOnce = setTriggerOnce;
		running = enableRun;
		// OnBecameVisible turns Update back on only for a running sheet, so a start here does.
		if (running)
		{
			enabled = true;
		}
	}

	public void Reset()
	{
		bounceDirection = false;
		running = false;
		column = 0;
		row = 0;
	}

	public void ImagePos(float x, float y)
	{
		// Rows count from the top: framesY 2 puts row 0 at offset y 0.5 and row 1 at 0.
		myTransform.renderer.material.mainTextureOffset = new Vector2(steprateX * x, steprateY * (framesY - 1 - y));
	}

	public void OnBecameVisible()
	{
		if (running)
		{
			enabled = true;
		}
	}

	public void OnBecameInvisible()
	{
		enabled = false;
	}

	public IEnumerator ExitAnimation()
	{
		yield return new WaitForSeconds(0.1f);
		myTransform.renderer.enabled = false;
	}
}
