/*
 * Puts a random mesh from face on this object's MeshFilter at start.
 */
using UnityEngine;
[System.Serializable]
public class MinerFace : MonoBehaviour {
	public Mesh[] face;
	
	public void Start(){
		(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = face[Random.Range(0,face.Length)];	
	}
}
