// Stand-in for UnityEngine's Camera (the Unity engine is not here): no drawing; one perspective/orthographic
// projection from the transform's position and rotation over the full Screen (y up from the bottom).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
        public bool orthographic;
        public int cullingMask = -1;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The first enabled camera on an active GameObject tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.AllLive)
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                        foreach (var c in go.GetComponents<Camera>()) if (c.enabled) return c;
                return null;
            }
        }

        // Half width and height of the view at distance z in front of the camera.
        Vector2 Half(float z)
        {
            float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var h = Half(l.z);
            return new Vector3(0.5f + l.x / (2 * h.x), 0.5f + l.y / (2 * h.y), l.z);
        }

        Vector3 ViewportToWorld(Vector3 v)
        {
            var h = Half(v.z);
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * h.x, (v.y - 0.5f) * 2 * h.y, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorld(ScreenToViewportPoint(position)); }

        // From the near plane: along forward when orthographic, away from the eye when perspective.
        public Ray ScreenPointToRay(Vector3 position)
        {
            var v = ScreenToViewportPoint(position);
            v.z = nearClipPlane;
            var o = ViewportToWorld(v);
            return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
        }
    }
}
