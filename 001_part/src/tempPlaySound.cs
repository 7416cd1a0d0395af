/*
 * Plays the attached AudioSource once, hold seconds after the object starts.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]

public class tempPlaySound : MonoBehaviour
{
    public float hold;

    public IEnumerator Start()
    {
        yield return new WaitForSeconds(hold);
        audio.Play();
    }
}
