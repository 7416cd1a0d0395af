using UnityEngine;
using System.Collections;

/// <summary>
/// The game's sound effects, on SYSTEM: clip n of soundList is played on this object's
/// AudioSource at the effects volume times the volume asked for.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class SoundFX : MonoBehaviour
{
	[System.NonSerialized]
	static SoundFX _ThisSoundFX;

	/// <summary>
	/// The effects volume: the player's soundfxVolume, and the sound fx slider while it moves.
	/// </summary>
	[System.NonSerialized]
	public static float soundfxVol = 1;

	public AudioClip[] soundList;

	public virtual void Awake()
	{
		// The static calls go through this reference.
		_ThisSoundFX = this;
	}

	/// <summary>
	/// Plays clip n once, over any effect already playing.
	/// </summary>
	public static void play(int n, float volume)
	{
		_ThisSoundFX.audio.PlayOneShot(_ThisSoundFX.soundList[n], soundfxVol * volume);
	}

	/// <summary>
	/// Plays clip n once after delay seconds; stopPlaying first cuts the effects still sounding.
	/// </summary>
	public static void SoundPlay(int n, float volume, float delay, bool stopPlaying)
	{
		_ThisSoundFX.StartCoroutine(_ThisSoundFX.PlayAfter(n, volume, delay, stopPlaying));
	}

	private IEnumerator PlayAfter(int n, float volume, float delay, bool stopPlaying)
	{
		yield return new WaitForSeconds(delay);
		if(stopPlaying)
			audio.Stop();
		play(n, volume);
	}
}
