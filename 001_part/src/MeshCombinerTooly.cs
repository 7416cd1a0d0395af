/*
 * Merges the meshes of every MeshFilter on this object and its children into one new mesh on this
 * object, optionally after waiting allowDetail seconds. The merged mesh uses the shared material
 * of the second filter found. Source objects are destroyed or deactivated, this transform is reset
 * to the parent's origin, and the component then removes itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent (typeof (MeshRenderer))]
[RequireComponent (typeof (MeshFilter))]
public class MeshCombinerTooly : MonoBehaviour
{

    private bool deleteMergedMeshes = true;
    public int allowDetail = 1;

    IEnumerator Start()
    {
        // With allowDetail at 0 or below, the merge starts on the first frame with no wait.
        if (allowDetail > 0)
            yield return new WaitForSeconds(allowDetail);

        int i = 0;
        Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
        // GetComponentsInChildren includes this object's own MeshFilter, so a single result means
        // there are no child parts to merge.
        if(filters.Length == 1)
        {
            print("No combine objects found");
            yield break;
        }

        foreach (MeshFilter f in filters)
        {
            filters[i] = f;
            ++i;
        }
        // The material comes from index 1, the first child part, because index 0 is this object;
        // this needs at least two filters, which the check above ensures.
        Material oldMat = filters[1].transform.renderer.sharedMaterial;

        CombineInstance[] combine = new CombineInstance[filters.Length];

        // Parts are baked in the parent's space, where the reset below puts this object's origin.
        Matrix4x4 toParent = transform.parent ? transform.parent.worldToLocalMatrix : Matrix4x4.identity;
        int M = 0;
        while (M < filters.Length)
        {
            combine[M].mesh = ((MeshFilter)filters[M].GetComponent(typeof(MeshFilter))).sharedMesh;
            combine[M].transform = toParent * filters[M].transform.localToWorldMatrix;
            if (deleteMergedMeshes)
            {
                // Index 0 is only deactivated, not destroyed, since destroying it would also
                // destroy this object; it is activated again after the loop.
                if(M == 0)
                    filters[M].gameObject.active = false;
                else
                    Destroy(filters[M].gameObject);
            }
            else
                filters[M].gameObject.active = false;
            M++;
        }
        ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = new Mesh();
        ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.CombineMeshes(combine);
        // This object was deactivated as index 0 inside the loop, so it is switched back on here.
        gameObject.active = true;

        //reset
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        Quaternion quat = transform.localRotation;
        quat.eulerAngles = Vector3.zero;
        transform.localRotation = quat;

        // Assigning renderer.material gives this renderer its own instance of the saved shared
        // material.
        transform.renderer.material = oldMat;

        // Only the component is destroyed, so the merged mesh stays and the merge cannot run
        // again.
        Destroy(this);
    }
}
