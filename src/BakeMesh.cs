/*
 * On start, snapshots the attached skinned renderer's current pose into bakedMesh; does nothing
 * without that renderer.
 */
using UnityEngine;

public class BakeMesh : MonoBehaviour {

    public Mesh bakedMesh;

    void Start () {
        SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer != null)
        {
            skinnedMeshRenderer.BakeMesh(bakedMesh);
        }
    }
}
