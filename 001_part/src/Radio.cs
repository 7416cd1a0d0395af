using UnityEngine;
using System.Collections;

/// <summary>
/// The cart's radio, on MineCart/CartRadio: plays the songs one after the other while it is on
/// (enabled). Its volume is the player's musicVolume.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class Radio : MonoBehaviour
{
	public AudioClip[] songs;
	/// <summary>
	/// The song on, whose name the radio remote shows.
	/// </summary>
	public AudioClip clip;
	/// <summary>
	/// Seconds the song on has played.
	/// </summary>
	public float songTime;

	private int songNumber = -1;
	private PlayerMain playerMain;

	public virtual IEnumerator Start()
	{
		playerMain = (PlayerMain)GameObject.Find("SYSTEM").GetComponent(typeof(PlayerMain));
		// The scene's Starts run in no fixed order: the wait lets GameMain's Start read the player's
		// stats before the volume is taken. Update stays off until then.
		enabled = false;
		yield return new WaitForSeconds(0.5f);
		audio.volume = playerMain.currentPlayer.playerSystemSettings.musicVolume;
		NewSong(0);
		StartRadio();
	}

	public virtual void Update()
	{
		// A finished song moves on to the next.
		if(audio.isPlaying)
			songTime += Time.deltaTime;
		else
			NewSong(0);
	}

	/// <summary>
	/// Plays the next song (0), or the one before (-1, the remote's back button), wrapping at
	/// either end.
	/// </summary>
	public virtual void NewSong(int direction)
	{
		songNumber += direction < 0 ? -1 : 1;
		if(songNumber >= songs.Length)
			songNumber = 0;
		if(songNumber < 0)
			songNumber = songs.Length - 1;

		clip = songs[songNumber];
		audio.clip = clip;
		songTime = 0;
		audio.Play();
	}

	public virtual void StartRadio()
	{
		enabled = true;
		if(!audio.isPlaying)
			audio.Play();
	}

	public virtual void StopRadio()
	{
		audio.Stop();
		enabled = false;
	}

	/// <summary>
	/// Sets the radio's volume and keeps it as the player's musicVolume.
	/// </summary>
	public virtual void SetVolume(float volume)
	{
		audio.volume = volume;
		playerMain.currentPlayer.playerSystemSettings.musicVolume = volume;
	}
}
