using UnityEngine;

// A room's background: the plain wall or, in the exit room, the exit's background.
public class RoomMainBG : MonoBehaviour
{
    public GameObject normalBG;
    public GameObject exitBG;

    public void SetExitBG()
    {
        normalBG.SetActive(false);
        exitBG.SetActive(true);
    }
}
