/*
 * When a collider tagged MineCart enters, this hands its camera settings to FollowCam on CartCam1.
 * It then turns its own collider off until restoretime plus two seconds pass, so one cart passage
 * fires it once.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class MovieCamTrigger : MonoBehaviour {
	public int camstate = 0;
	public Vector3 camposition;
	public Vector3 eulerRot = new Vector3(0,0,0);
	public float restoretime;
	public float newHeight = -1;
	public float newDist = -1;
	public int newHeightDamp = -1;
	
	public IEnumerator OnTriggerEnter (Collider hit){
	   if(hit.tag == "MineCart"){
	   	  (GameObject.Find("CartCam1").GetComponent(typeof(FollowCam)) as FollowCam).SetCam(camstate,restoretime,camposition,eulerRot,newHeight,newDist,newHeightDamp);
		  transform.collider.enabled = false;
		  yield return new WaitForSeconds(restoretime + 2);
		  transform.collider.enabled = true;
	   }		
	}
}
