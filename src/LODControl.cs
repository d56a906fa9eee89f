/*
 * Each frame swaps the SkinnedMeshRenderer's mesh according to the distance to the GameSettings
 * player, picking the first distanceRange threshold that the distance falls under.
 */
using UnityEngine;

public class LODControl : MonoBehaviour 
{
	public float[] distanceRange;
	public Mesh[] lodMeshes;

	private GameObject player;

	// Use this for initialization
	void Start () 
	{
		this.player = Singleton<GameSettings>.Instance.player;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (player != null)
		{
            var distance = Vector3.Distance(player.transform.position, transform.position);
			// With ranges {10, 30}, a distance of 15 gives level 1, while 40 leaves -1, which
			// clears the mesh.
			var currentLOD = -1;
			for (int i = 0; i < distanceRange.Length; ++i)
			{
				if (distance < distanceRange[i])
				{
					currentLOD = i;
					break;
				}
			}

			ReplaceLODMesh(currentLOD);
		}
	}

	void ReplaceLODMesh(int level)
	{
		SkinnedMeshRenderer meshRenderer = this.gameObject.GetComponent<SkinnedMeshRenderer>();

		if (level != -1 && lodMeshes[level] != null)
		{
			// Assigns only on change; lodMeshes must be at least as long as distanceRange.
			if (meshRenderer.sharedMesh != lodMeshes[level])
			{
				meshRenderer.sharedMesh = lodMeshes[level];    
			}
		}
		else
		{
			meshRenderer.sharedMesh = null;
		}
	}
}
