/*
 * Returns the waypoints of a chosen or random path object as the Transforms from
 * GetComponentsInChildren. That array puts the path object's own Transform first, followed by its
 * descendants.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathsController : MonoBehaviour
{

    public List<GameObject> WalkingPath;
    Transform[] Waypoints;

    public Transform[] ReadWalkingPath(int pathIndex)
    {
        if (WalkingPath == null)
        {
            Debug.Log("There is no WalkingPath attached");
        }
        Waypoints = WalkingPath[pathIndex].GetComponentsInChildren<Transform>();
        return Waypoints;
    }

    public Transform[] ReadRandomWalkingPath()
    {
        if (WalkingPath == null)
        {
            Debug.Log("There is no WalkingPath attached");
        }
        // Range with ints excludes Count, so the chosen index is always within the list.
        Waypoints = WalkingPath[UnityEngine.Random.Range(0, WalkingPath.Count)].GetComponentsInChildren<Transform>();
        return Waypoints;
    }
}
