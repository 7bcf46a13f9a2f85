/*
 * Moves a boat along the WaypointCircuit tagged WayCircle. While move is set, it eases its
 * rotation toward the tracker's target and steps forward 0.2 units each frame.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class BoatController : MonoBehaviour {

	WaypointProgressTracker tracker;
	public bool move;
	public int targetLevel;

	void Start () 
	{
		tracker = GetComponent<WaypointProgressTracker> ();
		tracker.circuit = GameObject.FindGameObjectWithTag ("WayCircle").GetComponent<WaypointCircuit>();
	}

	void Update () 
	{
		if (move) {
			Quaternion _target = Quaternion.LookRotation (tracker.target.position - transform.position);
			transform.rotation = Quaternion.Lerp (transform.rotation, _target, Time.deltaTime * 5.0f);
			transform.Translate (Vector3.forward / 5);
		}
	}

	public void StartMove()
	{
		move = true;

		// Each call toggles targetLevel between 0 and 1, then restarts the tracker.
		if (targetLevel == 0) 
		{
			targetLevel = 1;
		} 
		else 
		{
			targetLevel = 0;
		}
		print (targetLevel);
		tracker.Reset ();
	}
}
