// Stand-in for Unity's Animator and navigation module (UnityEngine.Animator, NavMeshAgent, NavMesh,
// NavMeshHit); the engine can't be had here. The Animator only keeps its parameters (no clips play);
// the agent walks in a straight line toward its destination (no navmesh, every point is on it).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> triggers = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
        public void SetTrigger(string name) { triggers[name] = true; }

        // Host-facing: true once SetTrigger(name) was called.
        public bool GetTrigger(string name) { return triggers.ContainsKey(name); }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        // Every point counts as on the mesh: the nearest mesh point is the source itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasTarget;

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set { target = value; hasTarget = true; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public float remainingDistance
        {
            get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; }
        }

        // Walks straight toward the destination at `speed`, turning to face the way it goes.
        internal override void EngineUpdate(float dt)
        {
            if (!enabled || !hasTarget)
                return;
            Vector3 pos = transform.position;
            Vector3 to = target - pos;
            float dist = to.magnitude;
            if (dist < 1e-5f)
                return;
            float step = speed * dt;
            transform.position = step >= dist ? target : pos + to * (step / dist);
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (step > 0f && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
