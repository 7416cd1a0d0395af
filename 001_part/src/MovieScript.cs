using UnityEngine;
[System.Serializable]
public class MovieScript : MonoBehaviour {
	
    /// <summary>
    /// Starting at 0, an enabled script cancels the movie cam after about two frames.
    /// </summary>
    public float movieCamTimer = 0;
		
	public void Update () {
		// Cancel fires only once the timer drops below zero.
		if(movieCamTimer >= 0) movieCamTimer -= Time.deltaTime;
		else {
			// Resets so a later re-enable without MovieCam waits a second.
			movieCamTimer = 1;
			CancelMovieCam();
		}	
	}	
	
	public void MovieCam (float timer){
		movieCamTimer = timer;//this will start the movie cam and keep it count down time by time - to 0 when its 0 it will cancel the movie cam
		GameMain.movieMode = true;
		enabled = true;//this is for making the script active so when its done it can become inactive again to not waste performance
	}	
	
	public void CancelMovieCam (){
		(GetComponent(typeof(FollowCam)) as FollowCam).RestoreCam();
		GameMain.movieMode = false;
		enabled = false;
	}
}
