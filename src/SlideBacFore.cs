using UnityEngine;
public class SlideBacFore : MonoBehaviour
{
	public Transform farEnd;
	private Vector3 frometh;
	private Vector3 untoeth;
	private float secondsForOneLength = 20f;
	public float speed;
	// Use this for initialization
	void Start()
	{
		frometh = transform.position;
		untoeth = farEnd.position;
		
	}

	// Update is called once per frame
	void Update()
	{
		// One pass takes 20 seconds; SmoothStep clamps the scaled phase, so speed 2 holds at
		// farEnd half the cycle.
		transform.position = Vector3.Lerp(frometh, untoeth, Mathf.SmoothStep(0f, 1f, Mathf.PingPong(Time.time / secondsForOneLength, 1f)*speed));
	}
}
