using UnityEngine;

// The map tool's whole background picture: two backgrounds per theme, images[(theme - 1) * 2 + bgID].
public class MapBG : MonoBehaviour
{
    public Texture[] images = new Texture[16];
    public int bgID = 0;
    private int theme = 1;

    public void SetTheme(int theme)
    {
        this.theme = theme;
        SelectBG(bgID);
    }

    public void SelectBG(int id)
    {
        bgID = id;
        GetComponent<Renderer>().material.mainTexture = GetImage();
    }

    public Texture GetImage()
    {
        return images[(theme - 1) * 2 + bgID];
    }
}
