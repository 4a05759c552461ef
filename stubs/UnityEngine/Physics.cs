// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// Colliders and ray casts: rays are tested against the world-space boxes of enabled colliders on active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Ray hits are tested against each enabled collider's world-space axis-aligned box, not its
    /// true shape as in Unity, so a rotated box is also hit in the corners of its enclosing box;
    /// RaycastAll sorts hits by distance and Raycast takes the first.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Bounds b = bounds;
            // A ray that starts inside the box hits at distance 0 here, whereas Unity's ray casts
            // miss colliders that contain the origin.
            if (!Physics.Slab(ray, b, out float d) || d > maxDistance) return false;
            // The normal is never set and stays zero, unlike Unity, which gives the surface
            // normal.
            hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>Axis-aligned box around the rotated, scaled local box.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 e = size * 0.5f;
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public float distance { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static string LayerToName(int layer) => layer == 0 ? "Default" : layer == 5 ? "UI" : "";
        public static int NameToLayer(string name) => name == "Default" ? 0 : name == "UI" ? 5 : -1;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(ray, maxDistance, layerMask).Length > 0;

        /// <summary>Distance along the ray to the box (0 when the origin is inside), or false when it misses.</summary>
        internal static bool Slab(Ray ray, Bounds b, out float distance)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, mn = b.min, mx = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < mn[i] || o[i] > mx[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tMin = Math.Max(tMin, t1); tMax = Math.Min(tMax, t2);
                if (tMin > tMax) { distance = 0; return false; }
            }
            distance = tMin;
            return true;
        }
    }
}
