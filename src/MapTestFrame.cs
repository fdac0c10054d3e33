/*
 * Animates the four frame walls from a wide resting spread inward to fit a map of the given room
 * size, then starts the game. SetFrameSize snaps the walls back to their spread positions at once.
 * It then starts a coroutine that waits waitTime, tweens every wall over 4.5 seconds, waits the
 * same 4.5 seconds, and sets GameContext.isGameStart to true. Awake also resets the walls, but it
 * sets isGameStart true at once.
 */
using System.Collections;
using UnityEngine;

public class MapTestFrame : MonoBehaviour
{
	public Transform BGWalls;

    /// <summary>
    /// Resting distances from the centre for the side walls (x) and the top and bottom walls (y)
    /// before they are tweened in.
    /// </summary>
    private readonly float stretchFrameWidth = 91f;
    private readonly float stretchFrameHeight = 72f;


    public void SetFrameSize(int width, int height, float waitTime)
    {
        // Resetting first makes each tween start from the spread position, not from wherever a
        // previous size left the walls.
        ResetFramePosition();
        StartCoroutine(SetFrame(width, height, waitTime));
    }

    IEnumerator SetFrame(int width, int height, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Transform LeftArrow = BGWalls.Find("BGWall_L");
        Transform RightArrow = BGWalls.Find("BGWall_R");
        Transform UpArrow = BGWalls.Find("BGWall_U");
        Transform DownArrow = BGWalls.Find("BGWall_D");

        // Targets are a fixed margin of 18 (sides) or 12 (top and bottom) plus half the map's
        // span; width / 2f is float division, so width 3 puts the left wall at -18 - 1.5 *
        // ROOMWIDTH instead of rounding down to one room.
        iTween.MoveTo(LeftArrow.gameObject,
                      iTween.Hash("position", new Vector3(-18f - (Room.ROOMWIDTH * (width / 2f)), 0, 0),
                                  "time", 4.5f, "islocal", true));
        iTween.MoveTo(RightArrow.gameObject,
                      iTween.Hash("position", new Vector3( 18f + (Room.ROOMWIDTH * (width / 2f)), 0, 0),
                                  "time", 4.5f, "islocal", true));
        iTween.MoveTo(UpArrow.gameObject,
                      iTween.Hash("position", new Vector3(0, 12f + (Room.ROOMHEIGHT * (height / 2f)), 0),
                                  "time", 4.5f, "islocal", true));
        iTween.MoveTo(DownArrow.gameObject,
                      iTween.Hash("position", new Vector3(0, -12f - (Room.ROOMHEIGHT * (height / 2f)), 0),
                                  "time", 4.5f, "islocal", true));

        // This wait equals the tween time, so the game starts only when the walls have reached
        // their final positions.
        yield return new WaitForSeconds(4.5f);

        GameContext.GetInstance.isGameStart = true;
    }

    private void ResetFramePosition()
    {
        Transform[] arrowTransform = {
            BGWalls.Find("BGWall_L"), BGWalls.Find("BGWall_R"), BGWalls.Find("BGWall_U"), BGWalls.Find("BGWall_D")
        };

        arrowTransform[0].localPosition = new Vector3(-stretchFrameWidth, 0, 0);
        arrowTransform[1].localPosition = new Vector3(stretchFrameWidth, 0, 0);
        arrowTransform[2].localPosition = new Vector3(0, stretchFrameHeight, 0);
        arrowTransform[3].localPosition = new Vector3(0, -stretchFrameHeight, 0);
    }

    void Awake()
    {
        ResetFramePosition();

        GameContext.GetInstance.isGameStart = true;
    }
}
