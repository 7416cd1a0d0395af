/*
 * Declares a MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Trace : MonoBehaviour {
	
}
