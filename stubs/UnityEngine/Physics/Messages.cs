// Stand-in for the Unity engine's mouse and trigger messages (the Unity engine is not here): the frame loop calls
// MouseMessages.Process before Update and TriggerMessages.Process after FixedUpdate.
using System.Collections.Generic;

namespace UnityEngine
{
    // OnMouseEnter/Over/Exit/Down/Drag/Up for the collider under Input.mousePosition seen from Camera.main.
    internal static class MouseMessages
    {
        static GameObject s_Hover, s_Down;

        static void Send(GameObject go, string message) { go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver); }

        internal static void Process()
        {
            GameObject hit = null;
            var cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit h,
                    cam.farClipPlane - cam.nearClipPlane, cam.cullingMask & Physics.DefaultRaycastLayers))
                hit = h.collider.gameObject;

            if (Input.GetMouseButtonDown(0)) { s_Down = hit; if (hit != null) Send(hit, "OnMouseDown"); }
            else if (!Input.GetMouseButton(0)) { if (s_Down != null) Send(s_Down, "OnMouseUp"); s_Down = null; }
            else if (s_Down != null) Send(s_Down, "OnMouseDrag");

            if (hit != s_Hover)
            {
                if (s_Hover != null) Send(s_Hover, "OnMouseExit");
                if (hit != null) Send(hit, "OnMouseEnter");
                s_Hover = hit;
            }
            if (hit != null) Send(hit, "OnMouseOver");
        }
    }

    // OnTriggerEnter/Exit(Collider) on both sides when two collider boxes start/stop overlapping, one a trigger and
    // one with a Rigidbody or CharacterController (as Unity needs); a pair also ends when a side is disabled or destroyed.
    internal static class TriggerMessages
    {
        static HashSet<(Collider, Collider)> s_Pairs = new HashSet<(Collider, Collider)>();

        static void Send(Collider to, string message, Collider other)
        {
            if (to != null) to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        static bool Moves(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }

        internal static void Process()
        {
            var all = new List<Collider>(Physics.LiveColliders(Physics.AllLayers));
            var boxes = all.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !(Moves(a) || Moves(b))) continue;
                    if (boxes[i].Intersects(boxes[j]))
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var p in s_Pairs)
                if (!now.Contains(p)) { Send(p.Item1, "OnTriggerExit", p.Item2); Send(p.Item2, "OnTriggerExit", p.Item1); }
            foreach (var p in now)
                if (!s_Pairs.Contains(p)) { Send(p.Item1, "OnTriggerEnter", p.Item2); Send(p.Item2, "OnTriggerEnter", p.Item1); }
            s_Pairs = now;
        }
    }
}
