using UnityEngine;

// A room's arrow buttons: four move arrows (up, right, down, left) and two rotate arrows (left, right).
public class RoomControlArrow : MonoBehaviour
{
    public GameObject[] ArrowMove = new GameObject[4];
    public GameObject[] ArrowRotate = new GameObject[2];

    public void OffArrowButton()
    {
        ArrowMoveOnOff(false, false, false, false);
        ArrowRotateOnOff(false);
    }

    public void ArrowMoveOnOff(bool up, bool right, bool down, bool left)
    {
        ArrowMove[0].SetActive(up);
        ArrowMove[1].SetActive(right);
        ArrowMove[2].SetActive(down);
        ArrowMove[3].SetActive(left);
    }

    public void ArrowRotateOnOff(bool show)
    {
        foreach (GameObject arrow in ArrowRotate)
            arrow.SetActive(show);
    }

    public bool IsArrowActive(int moveDir)
    {
        return ArrowMove[moveDir].activeSelf;
    }

    // 0 the normal arrows, 1 the remote-control form.
    public void ArrowMoveChangeShape(int formType)
    {
        foreach (GameObject arrow in ArrowMove)
            arrow.GetComponent<RoomUIArrow>().ChangeArrowform(formType);
    }
}
