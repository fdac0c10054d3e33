// Stand-in for NGUI's widgets UIWidget, UILabel, UISprite and UIFont (NGUI is not here): they keep their
// state; nothing is drawn. A label measures its text in font-size units as NGUI's relativeSize does.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;

    // Snaps the widget to whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
    public int maxLineCount;

    // Size of the printed text relative to the font size: x the widest line (a full-width glyph is one
    // unit, any other half a unit), y the line count (at most maxLineCount when that is set).
    public Vector2 relativeSize
    {
        get
        {
            string[] lines = (text ?? "").Split('\n');
            int count = maxLineCount > 0 && lines.Length > maxLineCount ? maxLineCount : lines.Length;
            float width = 0f;
            for (int i = 0; i < count; i++)
            {
                float w = 0f;
                foreach (char c in lines[i]) w += c >= '\u1100' ? 1f : 0.5f;
                width = Mathf.Max(width, w);
            }
            return new Vector2(width, count);
        }
    }

    // A label's pixel size is its font size.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (font != null) transform.localScale = new Vector3(font.size, font.size, 1f);
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIFont : MonoBehaviour
{
    public int size = 32;
}
