// Stand-in for the Unity engine (UnityEngine): Physics queries (raycasts against collider bounds) and trigger dispatch.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// These are fixed values even for a MeshCollider hit, where Unity reports the UV and index
        /// of the triangle that was hit.
        /// </summary>
        public Vector2 textureCoord => Vector2.zero;
        public int triangleIndex => -1;
        public Collider collider => m_Collider;
        public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : m_Collider != null ? m_Collider.transform : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        // ---- raycasts: against each live collider's world bounds; a ray starting inside a box misses it ----
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Nearest(new Ray(origin, direction), maxDistance, layerMask, q, out _);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Nearest(new Ray(origin, direction), maxDistance, layerMask, q, out hitInfo);
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Nearest(ray, maxDistance, layerMask, q, out _);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Nearest(ray, maxDistance, layerMask, q, out hitInfo);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = AllHits(ray, maxDistance, layerMask, q);
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => RaycastAll(new Ray(origin, direction), maxDistance, layerMask, q);

        /// <summary>Colliders whose bounds come within radius of position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var r = new List<Collider>();
            // This tests the collider's world box, not its shape. A sphere or capsule is returned
            // when its box corner is within radius, where Unity would leave it out.
            foreach (var c in Live())
                if (Accepts(c, layerMask, q) && c.bounds.SqrDistance(position) <= radius * radius) r.Add(c);
            return r.ToArray();
        }

        // Colliders that are enabled, not destroyed and on an active object.
        internal static List<Collider> Live()
        {
            var r = new List<Collider>();
            foreach (var o in Engine.LiveObjectsOfType(typeof(Collider)))
                if (o is Collider c && c.enabled) r.Add(c);
            return r;
        }

        static bool Accepts(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
            if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) return false;
            return true;
        }

        static List<RaycastHit> AllHits(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude == 0f) return hits;
            foreach (var c in Live())
                if (Accepts(c, layerMask, q) && RayHit(c, ray, maxDistance, out var h)) hits.Add(h);
            // Hits come back sorted nearest first. Unity's RaycastAll promises no order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool Nearest(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q, out RaycastHit hit)
        {
            var hits = AllHits(ray, maxDistance, layerMask, q);
            hit = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        // Slab test against the collider's world bounds; the normal is the face the ray enters by.
        internal static bool RayHit(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            // The ray is tested against the axis-aligned world box, so the box corners of a
            // sphere, capsule or rotated box count as hits and the normal is always a box axis.
            // Unity tests the exact shape and gives the surface normal.
            Bounds b = c.bounds;
            Vector3 lo = b.min, hi = b.max, o = ray.origin, d = ray.direction;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0f || tmin > maxDistance) return false; // starts inside, behind, or too far
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            hit = new RaycastHit { m_Collider = c, distance = tmin, point = ray.GetPoint(tmin), normal = n };
            return true;
        }

        // ---- triggers ----
        // Pairs overlapping at the last step, with the colliders in a fixed order (lower instance id first).
        static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        /// <summary>Called by the frame loop once per frame (after FixedUpdate). For each pair of live
        /// colliders on different objects whose world bounds overlap, where at least one is a trigger and
        /// one side has a Rigidbody (on it or a parent) or an enabled CharacterController: OnTriggerEnter
        /// when the overlap starts, OnTriggerStay while it lasts, OnTriggerExit when it ends or a side goes
        /// (disabled, inactive, destroyed). Each side's object, and its rigidbody's object, gets the message
        /// with the other collider.</summary>
        internal static void StepTriggers()
        {
            var live = Live();
            var boxes = new Bounds[live.Count];
            var moving = new bool[live.Count];
            var bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                boxes[i] = live[i].bounds;
                bodies[i] = live[i].attachedRigidbody;
                moving[i] = bodies[i] != null || Drives(live[i]);
            }
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!moving[i] && !moving[j]) continue;
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    // Overlap is judged on world boxes, so two colliders whose boxes overlap fire
                    // trigger messages even when their shapes don't touch, unlike Unity.
                    if (!Overlap(boxes[i], boxes[j])) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var nowSet = new HashSet<(Collider, Collider)>(now);
            var ended = new List<(Collider, Collider)>();
            foreach (var p in s_Touching) if (!nowSet.Contains(p)) ended.Add(p);
            var stays = new List<(Collider, Collider)>();
            var enters = new List<(Collider, Collider)>();
            foreach (var p in now) (s_Touching.Contains(p) ? stays : enters).Add(p);
            s_Touching.Clear();
            foreach (var p in now) s_Touching.Add(p);

            foreach (var (a, b) in enters) Both("OnTriggerEnter", a, b);
            foreach (var (a, b) in stays) Both("OnTriggerStay", a, b);
            foreach (var (a, b) in ended) Both("OnTriggerExit", a, b);
        }

        static bool Drives(Collider c)
        {
            var cc = c as CharacterController ?? c.GetComponent<CharacterController>();
            return cc != null && cc.enabled;
        }

        // Strict overlap: boxes that only touch faces don't count.
        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
        }

        static void Both(string message, Collider a, Collider b)
        {
            Deliver(message, a, b);
            Deliver(message, b, a);
        }

        static void Deliver(string message, Collider self, Collider other)
        {
            if (!self) return;
            GameObject go = self.gameObject;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (!self) return;
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, go))
                rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
