/*
 * Tripod enemy that starts hidden. Start builds its path and deactivates the object. StartMoving
 * later reactivates it and walks it along the waypoints, attacking whenever the player is within
 * attack distance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EnemyControllerTripod : EnemyController {

	public PathsController TripodPath;

	protected override void Start()
	{
		base.Start();
		InitPath(TripodPath);
		// Stopping coroutines and deactivating leaves the tripod idle and hidden until StartMoving
		// is called.
		StopAllCoroutines();
		this.gameObject.SetActive(false);
	}
	protected override IEnumerator MovingOnPaths(Transform[] waypointsTransform)
    {
        int quantityOfWaypoints = waypointsTransform != null ? waypointsTransform.Length : 0;
        // Starts at index 1, so the first waypoint is never targeted. The loop ends once the index
        // reaches the waypoint count or the tripod dies.
        int indexOfWaypoint = 1;

        if(waypointsTransform == null )Debug.Log("There is no path attached");
        while(waypointsTransform!=null && !m_IsDead && indexOfWaypoint < quantityOfWaypoints)
          {
			// This distance is measured from _StartPosition, not the current position. The index
			// therefore advances only while that start point is within DistanceToChangeDirection
			// of the target waypoint.
			_LenghtToNextWaypoint =  Vector3.Distance(_StartPosition.position, waypointsTransform[indexOfWaypoint].position);

			_WaypointRotation =  Quaternion.LookRotation(waypointsTransform[indexOfWaypoint].position - transform.position, Vector3.up);
			transform.Translate( (waypointsTransform[indexOfWaypoint].position - transform.position).normalized* Time.deltaTime * CurrentSpeed, Space.World);
			transform.rotation = Quaternion.Slerp(transform.rotation, _WaypointRotation, Time.deltaTime * 2.0f);

			if(_LenghtToNextWaypoint <= DistanceToChangeDirection && indexOfWaypoint <= quantityOfWaypoints)
				{
				indexOfWaypoint ++;
				}
			// Attacking sets speed to zero, but the loop keeps running each frame, so Attack
			// repeats while the player stays in range.
			if(DistanceToAttack >= Vector3.Distance(transform.position, Singleton<GameSettings>.Instance.player.transform.position))
				{
				Attack();
				CurrentSpeed = 0;
				}
				
			yield return null;
          }
    }

    public override  void StartMoving()
    {
	this.gameObject.SetActive(true);
	StartCoroutine(MovingOnPaths(_WaypointTransform));
    }

	public void EnableTripod()
	{
		this.gameObject.SetActive(true);
	}
}
