// Stand-in for the Unity engine: rigid bodies and axis-aligned boxes, with only the members that
// the scripts in src/, the example and the tests call. Queries and Simulate work on the live boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>
        /// Changes the velocity at once: Force and Acceleration act over one Time.deltaTime, Force
        /// and Impulse are divided by mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
            {
                force /= mass;
            }
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                // Unity instead scales Force and Acceleration by the fixed time step and applies
                // all modes at the next physics step.
                force *= Time.deltaTime;
            }
            velocity += force;
        }

        public void MovePosition(Vector3 position)
        {
            this.position = position;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// The material plays no part in Simulate here, unlike Unity, where its friction and
        /// bounciness shape contacts.
        /// </summary>
        public PhysicMaterial sharedMaterial;

        /// <summary>
        /// The getter returns the shared material itself, unlike Unity, where reading material
        /// gives this collider its own copy of a shared material.
        /// </summary>
        public PhysicMaterial material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }

        internal abstract Vector3 min { get; }
        internal abstract Vector3 max { get; }

        /// <summary>
        /// The rigid body on this object or the nearest parent.
        /// </summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 low = min, high = max;
            return new Vector3(Math.Clamp(position.x, low.x, high.x), Math.Clamp(position.y, low.y, high.y),
                Math.Clamp(position.z, low.z, high.z));
        }
    }

    /// <summary>
    /// An axis-aligned box around the object's position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Rotation and scale are ignored, unlike Unity, where the box turns and scales with the
        /// transform.
        /// </summary>
        internal override Vector3 min => transform.position + center - size / 2;
        internal override Vector3 max => transform.position + center + size / 2;
    }

    public class PhysicMaterial : Object
    {
    }

    public class Collision
    {
        private readonly Vector3 normal;

        /// <summary>
        /// The normal points out of the other collider, toward the object that gets the message.
        /// </summary>
        public Collision(Collider collider, Vector3 normal)
        {
            this.collider = collider;
            this.normal = normal;
        }

        public Collider collider { get; }

        public ContactPoint GetContact(int index)
        {
            // The index is ignored and the single contact carries only a normal, unlike Unity,
            // which gives the contact at that index with its point.
            return new ContactPoint { normal = normal };
        }
    }

    public struct ContactPoint
    {
        public Vector3 normal { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        private const float touchTolerance = 1e-3f;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
        }

        /// <summary>
        /// The nearest hit on any layer, however far.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = RaycastAll(origin, direction, float.PositiveInfinity, ~0).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider;
        }

        /// <summary>
        /// A ray that starts inside a box doesn't hit it.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            foreach (Collider box in Colliders(layerMask))
            {
                Vector3 low = box.min, high = box.max;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int side = 0;
                bool miss = d == Vector3.zero;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (d[axis] == 0)
                    {
                        miss |= origin[axis] < low[axis] || origin[axis] > high[axis];
                        continue;
                    }
                    float near = ((d[axis] > 0 ? low : high)[axis] - origin[axis]) / d[axis];
                    float far = ((d[axis] > 0 ? high : low)[axis] - origin[axis]) / d[axis];
                    if (near > enter)
                    {
                        enter = near;
                        side = axis;
                    }
                    exit = Math.Min(exit, far);
                }
                if (!miss && enter >= 0 && enter <= exit && enter <= maxDistance)
                {
                    Vector3 normal = Vector3.zero;
                    normal[side] = -Math.Sign(d[side]);
                    hits.Add(new RaycastHit { collider = box, normal = normal, point = origin + d * enter, distance = enter });
                }
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        /// <summary>
        /// Moves each rigid body by gravity and velocity, pushes it out of the solid boxes without
        /// a rigid body along the shallowest axis (its speed into a box is lost), then sends the
        /// collision and trigger messages to both objects of each touching pair with a rigid body.
        /// </summary>
        public static void Simulate(float step)
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            Collider[] solids = colliders.Where(c => !c.isTrigger && !c.attachedRigidbody).ToArray();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.useGravity)
                {
                    body.velocity += gravity * step;
                }
                body.position += body.velocity * step;
                foreach (Collider own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                {
                    foreach (Collider solid in solids)
                    {
                        if (Overlap(own, solid, 0, out int axis, out float depth, out float sign))
                        {
                            Vector3 position = body.position;
                            position[axis] += sign * depth;
                            body.position = position;
                            Vector3 velocity = body.velocity;
                            velocity[axis] = velocity[axis] * sign < 0 ? 0 : velocity[axis];
                            body.velocity = velocity;
                        }
                    }
                }
            }

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a || !b || a.attachedRigidbody == b.attachedRigidbody
                        || !Overlap(a, b, -touchTolerance, out int axis, out _, out float sign))
                    {
                        continue;
                    }
                    string phase = touching.Contains((a, b)) ? "Stay" : "Enter";
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTrigger" + phase, b);
                        b.gameObject.SendMessage("OnTrigger" + phase, a);
                    }
                    else
                    {
                        Vector3 normal = Vector3.zero;
                        normal[axis] = sign;
                        a.gameObject.SendMessage("OnCollision" + phase, new Collision(b, normal));
                        b.gameObject.SendMessage("OnCollision" + phase, new Collision(a, -normal));
                    }
                }
            }
            // Pairs that stop touching just drop out of the set, so no Exit message is sent,
            // unlike Unity, which sends OnCollisionExit and OnTriggerExit.
            touching = now;
        }

        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);
        }

        /// <summary>
        /// True when the boxes overlap by more than minDepth on every axis; the shallowest axis,
        /// its depth and the sign that moves a out of b along it.
        /// </summary>
        private static bool Overlap(Collider a, Collider b, float minDepth, out int axis, out float depth, out float sign)
        {
            axis = 0;
            depth = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float overlap = Math.Min(a.max[i], b.max[i]) - Math.Max(a.min[i], b.min[i]);
                if (overlap < depth)
                {
                    depth = overlap;
                    axis = i;
                }
            }
            sign = a.min[axis] + a.max[axis] > b.min[axis] + b.max[axis] ? 1 : -1;
            return depth > minDepth;
        }
    }
}
