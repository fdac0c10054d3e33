using UnityEngine;

// The map tool's overlay of the background over the whole grid, shown while a room's goal cell is picked. The
// background is 6 by 4 cells; a cell is 1/6 of the texture wide and 190/1024 high, from 66/256 up.
public class MapGoal : MonoBehaviour
{
    public bool Active
    {
        set { gameObject.SetActive(value); }
    }

    public void SetTextureScale(int width, int height)
    {
        GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(width / 6f, height * 190f / 1024f));
    }

    public void SetTextureOffset(int x, int y)
    {
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(x / 6f, y * 190f / 1024f + 66f / 256f));
    }
}
