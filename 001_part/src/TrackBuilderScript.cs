/*
 * Also runs in edit mode. When forwards is set to a track kind, Update instantiates that prefab,
 * places its Bdir child onto this object's Adir child, and disables this component. Setting
 * backwards only logs the value and resets it.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
[ExecuteInEditMode]
public class TrackBuilderScript : MonoBehaviour {

	public trackType	forwards;
	public trackType	backwards;
	
	public nextRails Adir;
	public nextRails Bdir;
	
	public Transform[] tracks;
	
	IEnumerator Start () {

		yield return new WaitForSeconds(0.2f);
		if(!Application.isPlaying)
			print("EditMode");
		else
			print("RunTime");
	}
	
	public void Update()
	{
		if(forwards != trackType.choose)
			BuildNext(forwards);
		if(backwards != trackType.choose)
			BuildLast(backwards);
		
	}
	
	public void BuildNext(object trackType)
	{
		print("BuildNext");
		print(trackType);
		
		//single tracks
		Transform trackobj = (Transform)Instantiate(tracks[(int)forwards], transform.position, transform.rotation);
		// forwards indexes tracks, so choose maps to index 0 and straight to index 1. Resetting it
		// to choose stops the next Update from building again.
		forwards = global::trackType.choose;
		
		Transform EndPos = trackobj.Find("Bdir");
		EndPos.parent = null;
		// With the new track parented under its own Bdir, moving Bdir onto Adir carries the whole
		// track with it. The lines that follow restore Bdir as a child of the track.
		trackobj.parent = EndPos;
		
		EndPos.position = transform.Find("Adir").position;
		EndPos.rotation = transform.Find("Adir").rotation;	
		trackobj.parent = null;
		EndPos.parent = trackobj;
		
		
		enabled = false;
	}
	
	public void BuildLast(object trackType)
	{		
		print("BuildLast");
		print(trackType);
		backwards = global::trackType.choose;
	}
}

[System.Serializable]
public enum trackType {
	choose,
	straight,
	straight5,
	straight10,
	turn45,
	turn45Long,
	turn90,
	turn90Big};

[System.Serializable]
public class nextRails {
	public Vector3 pos;
	public Vector3 rot;
}
