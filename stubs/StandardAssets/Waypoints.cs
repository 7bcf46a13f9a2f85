// Stand-ins for Unity Standard Assets' UnityStandardAssets.Utility.WaypointCircuit (a loop of waypoint
// transforms) and WaypointProgressTracker (keeps a `target` transform on the next waypoint of a circuit for
// a steering script to follow). The target stands on the current waypoint and moves on to the following
// one, cyclically, once this transform comes within `reachDistance` of it; Reset starts again from the
// first waypoint. The circuit may be assigned late (after Start), so it is only read in Update and Reset.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class WaypointCircuit : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class WaypointProgressTracker : MonoBehaviour
    {
        public WaypointCircuit circuit;
        public Transform target;
        public float reachDistance = 2f;

        int index;

        void Awake()
        {
            if (target == null)
                target = new GameObject(name + " Waypoint Target").transform;
        }

        void Update()
        {
            if (!PlaceTarget())
                return;
            if (Vector3.Distance(transform.position, target.position) <= reachDistance)
            {
                index = (index + 1) % circuit.waypoints.Length;
                PlaceTarget();
            }
        }

        public void Reset()
        {
            index = 0;
            PlaceTarget();
        }

        // Puts the target on the current waypoint; false when there is no circuit to follow.
        bool PlaceTarget()
        {
            if (circuit == null || circuit.waypoints == null || circuit.waypoints.Length == 0 || target == null)
                return false;
            index %= circuit.waypoints.Length;
            target.position = circuit.waypoints[index].position;
            return true;
        }
    }
}
