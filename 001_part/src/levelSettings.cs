using UnityEngine;

[System.Serializable]
public class levelSettings
{
	/// <summary>
	/// Spawn position and rotation are kept together so a respawn sets both.
	/// </summary>
	public Vector3 playerStartPoint;
	public Quaternion playerSpawnRotation;
	
	public float checkpointTime;
}
