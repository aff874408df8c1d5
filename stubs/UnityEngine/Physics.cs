// Stand-in for Unity's physics types. Nothing is simulated: the host's part delivers what physics would
// detect (a trigger entered, a collision) with GameObject.SendMessage. Raycasts test the enabled box and
// sphere colliders of the scene; a ray that starts inside a collider does not hit it, as in Unity.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public float mass = 1f;
        public CollisionDetectionMode collisionDetectionMode;

        /// <summary>
        /// Unity applies a force at the next physics step; this stub changes velocity at once.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f;
            velocity += force * dt / (mode == ForceMode.Force || mode == ForceMode.Impulse ? mass : 1f);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>Distance along the ray to this collider, or infinity.</summary>
        internal virtual float Cast(Vector3 origin, Vector3 direction) => float.PositiveInfinity;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        internal override float Cast(Vector3 origin, Vector3 direction)
        {
            Quaternion toLocal = Quaternion.Inverse(transform.rotation);
            Vector3 o = toLocal * (origin - transform.TransformPoint(center)), d = toLocal * direction;
            Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z, da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float h = Math.Abs(axis == 0 ? half.x : axis == 1 ? half.y : half.z);
                if (Math.Abs(da) < 1e-8f)
                {
                    if (Math.Abs(oa) > h) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (-h - oa) / da, t2 = (h - oa) / da;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > 0 && near <= far ? near : float.PositiveInfinity;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override float Cast(Vector3 origin, Vector3 direction)
        {
            Vector3 s = transform.lossyScale, toOrigin = origin - transform.TransformPoint(center);
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            float b = Vector3.Dot(toOrigin, direction), c = toOrigin.sqrMagnitude - r * r;
            if (c <= 0 || b > 0 || b * b - c < 0) return float.PositiveInfinity;
            return -b - (float)Math.Sqrt(b * b - c);
        }
    }

    /// <summary>
    /// Unity raycasts hit mesh colliders; this class keeps the base Cast, so Raycast never reports
    /// it.
    /// </summary>
    public class MeshCollider : Collider { }

    public class CharacterController : Collider
    {
        public float height = 2f;

        /// <summary>Moves by motion; a downward move stops on the collider below the controller's foot.</summary>
        public void Move(Vector3 motion)
        {
            // Unity's Move collides in every direction and returns collision flags. This stub
            // stops only downward motion, at the floor found by a ray from the controller's
            // position less half its height, and returns nothing.
            if (motion.y < 0)
            {
                float toFloor = Physics.Cast(transform.position, Vector3.down) - height / 2;
                if (toFloor < -motion.y) motion.y = -Math.Max(toFloor, 0);
            }
            transform.position += motion;
        }
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;

        public Collision(GameObject gameObject, params ContactPoint[] contacts)
        {
            this.gameObject = gameObject;
            this.contacts = contacts;
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public bool enablePreprocessing = true;
    }

    public class FixedJoint : Joint { }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Cast(origin, direction) <= maxDistance;

        internal static float Cast(Vector3 origin, Vector3 direction)
        {
            float nearest = float.PositiveInfinity;
            foreach (Collider c in Host.FindAll<Collider>())
                if (c.enabled) nearest = Math.Min(nearest, c.Cast(origin, direction.normalized));
            return nearest;
        }
    }
}
