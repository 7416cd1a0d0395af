/*
 * Half a second after start, reads the detail setting from PlayerMain on the object named SYSTEM.
 * When that value is at or below myDetail, it destroys this object if deleteObject is set.
 * SetDetail applies the same test on demand.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SetDetails : MonoBehaviour {

	public bool deleteThis;
	public bool deleteObject = true;
	public int myDetail = 3;
	
	IEnumerator Start () {

		yield return new WaitForSeconds(0.5f);
		PlayerMain pmain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		int detail = pmain.currentPlayer.playerSystemSettings.detailSetting;
		
		if(detail <= myDetail)
		{
			if(deleteObject == true)
				Destroy(this.gameObject);
			if(deleteThis == true)
				Destroy(this);
		}
		if(deleteThis == true)
			Destroy(this);
	}
	
	
	public void SetDetail(int detail)
	{ 
		if(detail <= myDetail)
		{
			if(deleteObject == true)
				Destroy(this.gameObject);
			if(deleteThis == true)
				Destroy(this);
		}
		
		if(deleteThis == true)
			Destroy(this);
	}
}
