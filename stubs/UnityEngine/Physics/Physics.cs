// Stand-in for UnityEngine's Physics, RaycastHit and LayerMask (the Unity engine is not here): ray/box slab tests
// and sphere/box tests against the world boxes of enabled colliders on active GameObjects; triggers are hit too.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// Unity's RaycastHit.transform gives the Transform of the hit collider's Rigidbody when
        /// there is one, and otherwise the collider's; this stub always gives the collider's
        /// Transform.
        /// </summary>
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = -1;

        internal static IEnumerable<Collider> LiveColliders(int layerMask)
        {
            foreach (var go in GameObject.AllLive)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.GetComponents<Collider>()) if (c.enabled) yield return c;
            }
        }

        // Slab test; a box that holds the ray's origin is not hit, as in Unity.
        static bool HitBox(Ray ray, Bounds b, float maxDistance, out float t, out Vector3 normal)
        {
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
            normal = Vector3.zero; t = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                // The normal is always that of the box face the ray enters, whatever the
                // collider's shape, while Unity gives the surface normal of the collider's own
                // shape, such as a sphere's normal for a SphereCollider.
                if (t1 > tNear) { tNear = t1; normal = Vector3.zero; normal[i] = d[i] > 0 ? -1 : 1; }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return false;
            }
            t = tNear;
            return tNear >= 0 && tNear <= maxDistance;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in LiveColliders(layerMask))
                if (HitBox(ray, c.bounds, maxDistance, out float t, out Vector3 n))
                    hits.Add(new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = c });
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (var h in RaycastAll(ray, maxDistance, layerMask))
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            return found;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (var c in LiveColliders(layerMask))
            {
                var b = c.bounds;
                if ((Vector3.Max(b.min, Vector3.Min(position, b.max)) - position).sqrMagnitude <= radius * radius) return true;
            }
            return false;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }

        // A name not yet known becomes the next user layer (8 up), as if set in the project's tag manager.
        public static int NameToLayer(string layerName)
        {
            if (layerName == "") return -1;
            int i = s_Names.IndexOf(layerName);
            if (i < 0) { s_Names.Add(layerName); i = s_Names.Count - 1; }
            return i;
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Count ? s_Names[layer] : ""; }
    }
}
