// Stand-in for the Unity engine (UnityEngine): colliders (Collider, Box/Sphere/Capsule/MeshCollider, CharacterController).
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get => material; set => material = value; }

        /// <summary>The Rigidbody on this object or the nearest parent, as in Unity.</summary>
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>World-space box: the collider's local box (LocalBox) through the transform.</summary>
        public Bounds bounds
        {
            get
            {
                LocalBox(out Vector3 c, out Vector3 s);
                Vector3 e = s * 0.5f;
                Transform t = transform;
                var b = new Bounds(t.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
                return b;
            }
        }

        /// <summary>Centre and size in the collider's local space; a unit box unless a subclass knows better.</summary>
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

        /// <summary>Enabled and on an active object: takes part in triggers and raycasts.</summary>
        internal bool IsLive => this && enabled && gameObject.activeInHierarchy;

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return IsLive && Physics.RayHit(this, ray, maxDistance, out hitInfo);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (radius * 2f); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = radius * 2f, h = Math.Max(height, d);
            s = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            if (sharedMesh != null && sharedMesh.bounds.size != Vector3.zero) { c = sharedMesh.bounds.center; s = sharedMesh.bounds.size; }
            else { c = Vector3.zero; s = Vector3.one; }
        }
    }

    /// <summary>Move(motion) moves the transform by the motion. Only the ground blocks it: a live non-trigger
    /// collider (not a CharacterController, not in this object's own hierarchy) under the controller's
    /// footprint whose top lies between the controller's new bottom (less skinWidth) and its centre stops a
    /// downward or level move on that top (a controller sunk into a floor up to its centre is lifted onto
    /// it), and sets CollisionFlags.Below and isGrounded. No sideways or upward blocking.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public float minMoveDistance { get; set; }
        public bool detectCollisions { get; set; } = true;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = radius * 2f;
            s = new Vector3(d, Math.Max(height, d), d);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            Transform t = transform;
            Vector3 before = t.position;
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogError("CharacterController.Move called on inactive controller");
                return CollisionFlags.None;
            }
            CollisionFlags flags = CollisionFlags.None;
            Vector3 delta = motion;
            if (motion.y <= 0f)
            {
                Bounds b = bounds;
                float bottom = b.min.y, target = bottom + motion.y;
                Vector3 lo = b.min + new Vector3(motion.x, 0f, motion.z), hi = b.max + new Vector3(motion.x, 0f, motion.z);
                float top = float.NegativeInfinity;
                foreach (var c in Physics.Live())
                {
                    if (c.isTrigger || c is CharacterController || c.transform.IsChildOf(t) || t.IsChildOf(c.transform)) continue;
                    Bounds cb = c.bounds;
                    Vector3 cl = cb.min, ch = cb.max;
                    if (cl.x >= hi.x || ch.x <= lo.x || cl.z >= hi.z || ch.z <= lo.z) continue;
                    if (ch.y > b.center.y || ch.y < target - skinWidth) continue;
                    if (ch.y > top) top = ch.y;
                }
                if (top > float.NegativeInfinity)
                {
                    delta.y = Math.Max(target, top) - bottom;
                    flags |= CollisionFlags.Below;
                }
            }
            if (delta.sqrMagnitude >= minMoveDistance * minMoveDistance) t.position = before + delta;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            float dt = Time.deltaTime;
            velocity = dt > 0f ? (t.position - before) / dt : Vector3.zero;
            collisionFlags = flags;
            return flags;
        }

        public bool SimpleMove(Vector3 speed)
        {
            Vector3 v = new Vector3(speed.x, 0f, speed.z) + Physics.gravity * Time.deltaTime;
            Move(v * Time.deltaTime);
            return isGrounded;
        }
    }
}
