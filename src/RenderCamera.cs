using UnityEngine;

// The camera of a theme's background ("Camera(<theme>-<n>)"); it renders into image, which the rooms show slices of.
public class RenderCamera : MonoBehaviour
{
    public Texture image;
}
