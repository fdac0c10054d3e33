using UnityEngine;

// A grid cell or a texture cell: whole x and y.
public struct POINT
{
    public int x;
    public int y;

    public static POINT zero { get { return new POINT(0, 0); } }

    public POINT(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static explicit operator POINT(Vector2 v)
    {
        return new POINT((int)v.x, (int)v.y);
    }
}
