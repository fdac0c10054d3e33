using UnityEngine;

// The glow plane under a room object: its renderers show while the object is highlighted.
public class HighlightPlane : MonoBehaviour
{
    public void SetGlowHighlight(bool show)
    {
        foreach (Renderer plane in GetComponentsInChildren<Renderer>(true))
            plane.enabled = show;
    }
}
