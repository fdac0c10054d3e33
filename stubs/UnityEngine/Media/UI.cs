// Stand-in for UnityEngine.UI's Graphic, Image and Text (the Unity engine is not here): nothing is drawn,
// the components keep their colour, sprite and text.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
