/*
 * Lets the user set a map size of 1 to 6 rooms wide and 1 to 4 rooms high with four on-screen
 * buttons, showing it as "W X H" and moving the background walls to frame that size. Start reads
 * the walls' resting offsets from group1 once, and SetBGSize then places the up, down, left and
 * right walls of five groups outward from those offsets by half a room per unit of height or
 * width.
 */
using UnityEngine;

public class MapSizeButton : MonoBehaviour
{
    public GameObject BackGroundObj;
    public MapTool mapTool;
    public int width = 1;
    public int height = 1;

    /// <summary>
    /// Upper limits checked by the "Up" buttons in OnGUI; both lower limits are 1.
    /// </summary>
    private readonly int maxWidth = 6;
    private readonly int maxHeight = 4;

    private float bgSideY;
    private float bgSideX;
    private GUIText mapSizeText;

    // Use this for initialization
    void Start ()
    {
        // Start must capture both offsets before SetBGSize runs, because SetBGSize overwrites
        // group1's wall positions and a later read would add the room growth twice.
        mapSizeText = this.transform.GetComponent<GUIText>();
        Transform groupTransform = BackGroundObj.transform.Find("group1");
        Transform upWallTranform = groupTransform.Find("BGWall_Up");
        bgSideY = upWallTranform.localPosition.y;
        Transform leftWallTranform = groupTransform.Find("BGWall_Left");
        // The side walls are offset along local z, not x, so the horizontal base is read from z
        // and SetBGSize writes width changes to z.
        bgSideX = leftWallTranform.localPosition.z;
        SetBGSize();
    }
	
	// Update is called once per frame
	void Update ()
    {
 	}

    void OnGUI()
    {
        // Each button changes its count by one within its limits and redraws only when the count
        // actually changes; the left pair controls width and the right pair controls height.
        if (GUI.Button(new Rect(Screen.width / 2f - 70, Screen.height - 110, 30, 30), "Up"))
        {
            if (width < maxWidth)
            {
                width++;
                SetBGSize();
            }
        }
        if (GUI.Button(new Rect(Screen.width / 2f - 70, Screen.height - 75, 30, 30), "Dw"))
        {
            if (width > 1)
            {
                width--;
                SetBGSize();
            }
        }
        if (GUI.Button(new Rect(Screen.width / 2f + 40, Screen.height - 110, 30, 30), "Up"))
        {
            if (height < maxHeight)
            {
                height++;
                SetBGSize();
            }
        }
        if (GUI.Button(new Rect(Screen.width / 2f + 40, Screen.height - 75, 30, 30), "Dw"))
        {
            if (height > 1)
            {
                height--;
                SetBGSize();
            }
        }
    }

    private void SetBGSize()
    {
        mapSizeText.text = width + " X " + height;

        // Walls sit at base offset plus half a room per unit, e.g. height 3 puts the up wall at
        // bgSideY + 1.5 * ROOMHEIGHT and the down wall at its negative.
        float posYBase = Room.ROOMHEIGHT / 2.0f;
        float posXBase = Room.ROOMWIDTH / 2.0f;

        // Groups "group1" to "group5" must all exist with all four walls, or Find returns null and
        // the position write throws.
        for (int i = 1; i <= 5; i++)
        {
            Transform groupTransform = BackGroundObj.transform.Find("group" + i);
            groupTransform.Find("BGWall_Up").localPosition = new Vector3(0, bgSideY + (posYBase * height), 0);
            groupTransform.Find("BGWall_Down").localPosition = new Vector3(0, -bgSideY - (posYBase * height), 0);

            groupTransform.Find("BGWall_Right").localPosition = new Vector3(0, 0, -bgSideX - (posXBase * width));
            groupTransform.Find("BGWall_Left").localPosition = new Vector3(0, 0, (bgSideX + (posXBase * width)));
        }
    }
}
