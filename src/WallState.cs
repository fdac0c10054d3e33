/*
 * Lets the player destroy a Gold room wall by tapping it. While a wall is armed, it raycasts each
 * frame from the mouse against its own layer. It tints child 2 red while pressed over the wall and
 * white otherwise. On release over the wall, it asks the parent Room to destroy it.
 */
using UnityEngine;

/// <summary>
/// 방 벽의 상태를 관리하는 정보
/// </summary>
public class WallState : MonoBehaviour
{
    public RoomWallType wallType;
    public bool activeTouching;// 터치 여부
    private bool touching;

    private int myLayer;// ffix: 캐스팅 최적화
    private Transform myTransform;

    /// <summary>
    /// Only Gold walls take the new value, and walls of any other type keep whatever activeTouching
    /// already holds.
    /// </summary>
    public void SetActiveTouching(bool value)
    {
        if (wallType == RoomWallType.Gold)
            activeTouching = value;
    }

    private void Awake()
    {
        myLayer = gameObject.layer;
        myTransform = transform;
    }

    private void Update()
    {
        if (GameContext.GetInstance.stage == null)
        {
            return;
        }

        if (!activeTouching)
        {
            return;
        }

        // Polls mouse input in Update, so every press and release is seen in the frame it occurs.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Input.GetMouseButtonUp(0))
        {
            // The ray is limited to 200 units and to this wall's layer. The hit must also be this
            // object, since it could be another collider on the same layer.
            if (Physics.Raycast(ray, out hit, 200, 1 << myLayer) && hit.collider.gameObject == gameObject)
            {
                Room room = transform.root.GetComponent<Room>();
                room.DestroyWall(gameObject);
                // After one wall goes, every WallState in the room, this one included, is disarmed
                // until SetActiveTouching(true) is called again.
                GameContext.GetInstance.stage.mainCharacter.iapRemover = false;

                WallState[] wallStates = room.GetComponentsInChildren<WallState>();

                foreach (var item in wallStates)
                {
                    item.SetActiveTouching(false);
                }
                return;
            }
            myTransform.GetChild(2).GetComponent<Renderer>().material.SetColor("_Color", Color.white);
            touching = false;
        }
        else if (Input.GetMouseButton(0))
        {
            if (Physics.Raycast(ray, out hit, 200, 1 << myLayer))
            {
                if (hit.collider.gameObject == gameObject)
                {
                    // The touching flag keeps the red tint from being set again on every frame the
                    // button is held.
                    if (!touching)
                    {
                        transform.GetChild(2).GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                        touching = true;
                    }
                }
                else
                {
                    transform.GetChild(2).GetComponent<Renderer>().material.SetColor("_Color", Color.white);
                    touching = false;
                }
            }
            else
            {
                myTransform.GetChild(2).GetComponent<Renderer>().material.SetColor("_Color", Color.white);
                touching = false;
            }
        }
    }
}
