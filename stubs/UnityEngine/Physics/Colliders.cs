// Stand-in for UnityEngine's Collider, BoxCollider, CharacterController, Rigidbody and ControllerColliderHit (the
// Unity engine is not here): no simulation; colliders give world boxes for the raycasts and trigger messages.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
                return null;
            }
        }

        // World axis-aligned box of a local box (center, size) under this collider's transform.
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Vector3 min = Vector3.one * float.PositiveInfinity, max = Vector3.one * float.NegativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                var p = transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
                min = Vector3.Min(min, p); max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        // Enabled and on an active, live GameObject.
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        public override Bounds bounds { get { return WorldBox(center, size); } }
    }

    // A capsule standing on the local y axis, boxed.
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public override Bounds bounds { get { return WorldBox(center, new Vector3(2 * radius, Mathf.Max(height, 2 * radius), 2 * radius)); } }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class ControllerColliderHit
    {
    }
}
