/*
 * Runs an activation panel: each frame while input is enabled, the hit object's name picks a
 * coroutine to start or end activation. Starting blocks input and hides the OK control; ending
 * waits one second, then destroys the panel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Activator : MonoBehaviour
{
	public TextMesh actText;
	public Transform okActivate;
	public Transform cancelActivate;
	public Transform okButton;
	
	public bool inputEnabled = true;
	
	
	// Use this for initialization
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (inputEnabled)
		{
			GameObject obj = Interface.ObjectFromHit();
			if (obj)
			{
				if (obj.name == "ActivateAppButton")
					StartCoroutine(StartActivation());
					
				else if (obj.name == "CancelActivation")
					StartCoroutine(EndActivation());
				
				else if (obj.name == "ActivatedOKbutton")
					StartCoroutine(EndActivation());
			}
		}
	}
	
	public IEnumerator StartActivation()
	{
		// Stops Update reacting to later hits, so activation cannot start twice.
		inputEnabled = false;
		okActivate.renderer.enabled = false;
		okActivate.collider.enabled = false;
		actText.text = "Trying....";
		
		yield return new WaitForSeconds(2);
		
		
	}
	
	public IEnumerator EndActivation()
	{
		yield return new WaitForSeconds(1);
		
		// Removes the whole GameObject, not only this component.
		Destroy(gameObject);
	}
	
	public void ActivateOnly()
	{
		Vector3 position = cancelActivate.localPosition;
		position.y = 2;
		cancelActivate.localPosition = position;
	}
}
