/*
 * Runs Start as a coroutine that destroys its own game object once time seconds have passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class KillTimer : MonoBehaviour
{
    public float time;

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
