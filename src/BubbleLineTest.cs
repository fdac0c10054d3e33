using UnityEngine;

// The map test's talk-bubble check: shows the line typed into MapTestHandle for this actor ("Lamp" or "Anne"; a
// typed "\n" breaks the line) and stretches the nine-slice pieces (down_/mid_/up_ by _l/_mid/_r) around it.
public class BubbleLineTest : MonoBehaviour
{
    public string actor = "Lamp";
    public UIFont koreanFont;
    public UIFont englishFont;

    private const float Slice = 13.3333f;
    private const float RightX = 26.66666f;
    private const float TopY = 26.666668f;

    public void ResizeBubble()
    {
        MapTestHandle handle = FindObjectOfType<MapTestHandle>();
        UILabel label = GetComponentInChildren<UILabel>();
        label.text = (actor == "Lamp" ? handle.stringToLamp : handle.stringToAnne).Replace("\\n", "\n");
        label.maxLineCount = Mathf.Min(label.text.Split('\n').Length, 4);

        float width = label.relativeSize.x / 3f;
        float height = label.maxLineCount * 0.25f;
        foreach (Transform piece in GetComponentsInChildren<Transform>())
        {
            string n = piece.name;
            if (!n.StartsWith("down_") && !n.StartsWith("mid_") && !n.StartsWith("up_"))
                continue;
            piece.localScale = new Vector3(n.EndsWith("_mid") ? width : 1f, 1f, n.StartsWith("mid_") ? height : 1f);
            Vector3 p = piece.localPosition;
            if (n.EndsWith("_r"))
                p.x = RightX + Slice * (width - 1f);
            if (n.StartsWith("up_"))
                p.y = TopY + Slice * (height - 1f);
            piece.localPosition = p;
        }
    }

    public void SetKoreanFont()
    {
        GetComponentInChildren<UILabel>().font = koreanFont;
    }

    public void SetEnglishFont()
    {
        GetComponentInChildren<UILabel>().font = englishFont;
    }
}
