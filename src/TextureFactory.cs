/*
 * Holds four theme arrays of map background textures that survive scene loads, and returns one
 * texture by theme number and image index.
 */
using UnityEngine;

public class TextureFactory : MonoBehaviour {

    public Texture[] MapBackGroundImage_Theam1;
    public Texture[] MapBackGroundImage_Theam2;
    public Texture[] MapBackGroundImage_Theam3;
    public Texture[] MapBackGroundImage_Theam4;
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public Texture GetMapBackGroundImage(int themaLevel, int mapImageNumber)
    {
        Texture[] images = null;
        switch (themaLevel)
        {
            case 1 : images = MapBackGroundImage_Theam1; break;
            case 2 : images = MapBackGroundImage_Theam2; break;
            case 3 : images = MapBackGroundImage_Theam3; break;
            case 4: images = MapBackGroundImage_Theam4; break;
            // Theme numbers outside 1 to 4 use theme 1, and an out-of-range image number throws.
            default: images = MapBackGroundImage_Theam1; break;
        }
        return images[mapImageNumber];
    }
}
