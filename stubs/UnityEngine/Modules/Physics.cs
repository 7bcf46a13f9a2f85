// Stand-in for Unity's physics module (UnityEngine.Physics, Collider, BoxCollider, CapsuleCollider,
// Rigidbody, RigidbodyConstraints, ForceMode, RaycastHit, Collision); the engine can't be had here.
// Plain geometry: every collider is an axis-aligned box in world space around transform.position
// (rotation and scale ignored). Rigidbodies move by their velocity each fixed step; no gravity and no
// contact solving (the host calls OnCollisionEnter/OnTriggerEnter itself).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // World-space box of this collider; a plain Collider is a unit box around the position.
        internal virtual void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 p = transform.position;
            Vector3 h = new Vector3(0.5f, 0.5f, 0.5f);
            min = p - h;
            max = p + h;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + center;
            Vector3 h = size * 0.5f;
            min = c - h;
            max = c + h;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + center;
            Vector3 h = new Vector3(radius, Mathf.Max(height, 2f * radius) * 0.5f, radius);
            min = c - h;
            max = c + h;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider;

        public Collision(Collider collider) { this.collider = collider; }

        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Live()
        {
            foreach (Collider c in Host.SceneComponents<Collider>())
                if (c.enabled)
                    yield return c;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (direction.magnitude < 1e-6f)
                return false;
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Collider c in Live())
            {
                Vector3 min, max;
                c.GetBox(out min, out max);
                float t;
                Vector3 n;
                if (!RayBox(origin, d, min, max, out t, out n) || t > maxDistance)
                    continue;
                if (found && t >= hitInfo.distance)
                    continue;
                found = true;
                hitInfo.distance = t;
                hitInfo.point = origin + d * t;
                hitInfo.normal = n;
                hitInfo.collider = c;
            }
            return found;
        }

        // Slab test; a ray starting inside the box (entry behind the origin) does not hit it.
        static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
        {
            tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tEnter)
                {
                    tEnter = near;
                    float s = da > 0 ? -1f : 1f;
                    normal = axis == 0 ? new Vector3(s, 0, 0) : axis == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);
                }
                if (far < tExit)
                    tExit = far;
            }
            return tEnter <= tExit && tEnter >= 0f;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Live())
            {
                Vector3 min, max;
                c.GetBox(out min, out max);
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x),
                    Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((closest - position).sqrMagnitude <= radius * radius)
                    result.Add(c);
            }
            return result.ToArray();
        }
    }

    /// <summary>
    /// Unity also has FreezeRotationX/Y/Z (16, 32, 64) and the FreezePosition and FreezeRotation
    /// sums. FreezeAll carries those bits here, but only the three position bits are read.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeAll = 126
    }

    /// <summary>
    /// Unity also has Force, Acceleration and VelocityChange. AddForce ignores the mode, which for
    /// Impulse on a mass of 1 gives the same velocity change as Unity.
    /// </summary>
    public enum ForceMode { Impulse = 1 }

    // Mass 1, no gravity, no drag.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }

        internal override void EngineFixedStep(float dt)
        {
            if (isKinematic)
                return;
            Vector3 step = velocity * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
            if (step != Vector3.zero)
                transform.position += step;
        }
    }
}
