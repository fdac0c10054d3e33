/*
 * Sets the color of the UILabel on the same object once, in Awake, from a preset or from
 * customColor, then destroys itself so later changes to its fields have no effect.
 */
using UnityEngine;

public class ColoredFont : MonoBehaviour {

    public Color customColor = new Color(1, 1, 1);
    public FONTCOLOR colorState;
    public float fontSizeX = 10;
    public float fontSizeY = 10;

    Vector3 fontSize = new Vector3(1, 1, 1);

    void Awake()
    {
        UILabel label = GetComponent<UILabel>();

        switch (colorState)
        {
            case FONTCOLOR.WHITE:
                label.color = new Color(1, 1, 1, 1);
                break;
            case FONTCOLOR.YELLOW:
                label.color = new Color(195f/255f, 155f/255f, 104f/255f, 1f);
                break;
            case FONTCOLOR.GREEN:
                label.color = new Color(48f/255f, 59f/255f, 59f/255f, 1);
                break;
            case FONTCOLOR.RED:
                label.color = new Color(32f/255f, 2f/255f, 0f/255f, 1);
                break;
            case FONTCOLOR.RANKING_MAIN:
                label.color = new Color(239/255f, 226/255f, 197/255f, 1);
                break;
            case FONTCOLOR.CUSTOM:
                label.color = customColor;                
                break;
        }

        // DestroyImmediate removes this component at once, so the label keeps the color and no
        // later callbacks of this script run.
        DestroyImmediate(this);
    }

    /// <summary>
    /// Unity saves enum fields by numeric value, so reordering these entries changes colorState on
    /// existing objects.
    /// </summary>
    public enum FONTCOLOR
    {
        WHITE,
        RED,
        GREEN,
        YELLOW,
        RANKING_MAIN,
        CUSTOM
    }
}
