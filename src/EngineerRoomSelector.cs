/*
 * Moves a selection marker over the stage's grid of rooms and reports which room it sits on. Each
 * move method steps one cell, clamps to the map size from the stage, and ends in OnMove, which
 * stores the cell and places the object at that room's world position. Update shows the sprite
 * only while a gamepad is connected, a stage exists, and play has started and is not paused.
 * OnShow also requires that OnSetUseRoomSelector(true) was called. OnReset clears that flag and
 * returns the marker to cell (0,0).
 */
using UnityEngine;

public class EngineerRoomSelector : MonoBehaviour 
{
    private int  m_nRoomPosX;
    private int m_nRoomPosY;

    private bool m_bIsUseRoomSelector;
    private GameObject m_spriteObject;

    void Awake()
    {
        m_spriteObject = transform.Find("RoomSelectorSprite").gameObject;
    }

    void Update()
    {
        if (GameContext.GetInstance.IsGamePadConnected == false)
        {
            OnShow(false);
            return;
        }

        if (GameContext.GetInstance.stage == null)
        {
            OnShow(false);
            return;
        }

        if (GameContext.GetInstance.isGameStart == false || GameContext.GetInstance.IsPause)
        {
            OnShow(false);
            return;
        }

        OnShow(true);
    }


    /// <summary>
    /// Looks the room up by the stored cell, so the result follows the last OnMove or OnReset.
    /// </summary>
    public Room GetFocusedRoom()
    {
        return RoomManager.GetInstance.GetRoom(m_nRoomPosX, m_nRoomPosY);
    }

    public bool IsFocusedRoom(Room room)
    {
        if (room == null) return false;

        return room.positionX == m_nRoomPosX && room.positionY == m_nRoomPosY;
    }

    public void OnReset()
    {
        m_nRoomPosX = 0;
        m_nRoomPosY = 0;

        m_bIsUseRoomSelector = false;

        OnShow(false);
    }

    public void OnMoveLeft()
    {
        m_nRoomPosX -= 1;

        if (m_nRoomPosX < 0)
        {
            m_nRoomPosX = 0;   
        }

        OnMove(m_nRoomPosX, m_nRoomPosY);
    }

    public void OnMoveRight()
    {
        int nMapWidth = GameContext.GetInstance.stage.GetMapWidth();

        m_nRoomPosX += 1;

        if (m_nRoomPosX > nMapWidth - 1)
        {
            m_nRoomPosX = nMapWidth - 1;
        }

        OnMove(m_nRoomPosX, m_nRoomPosY);
    }

    public void OnMoveUp()
    {
        int nMapHeight = GameContext.GetInstance.stage.GetMapHeight();

        // Y grows upward: OnMoveUp adds 1 and is capped at height-1, while OnMoveDown subtracts 1
        // and stops at 0.
        m_nRoomPosY += 1;

        if (m_nRoomPosY > nMapHeight - 1)
        {
            m_nRoomPosY = nMapHeight - 1;
        }
        print("OnMoveUp : " + m_nRoomPosY);
        print("nMapHeight ; " + nMapHeight);
        OnMove(m_nRoomPosX, m_nRoomPosY);
    }

    public void OnMoveDown()
    {
        m_nRoomPosY -= 1;

        if (m_nRoomPosY < 0)
        {
            m_nRoomPosY = 0;
        }

        OnMove(m_nRoomPosX, m_nRoomPosY);
    }

    /// <summary>
    /// No bounds check here; the step methods clamp before calling. Example: cell (2,1) puts the
    /// marker at startPosition + (2*ROOMWIDTH, 1*ROOMHEIGHT, -10).
    /// </summary>
    public void OnMove(int nRoomPosX, int nRoomPosY)
    {
        m_nRoomPosX = nRoomPosX;
        m_nRoomPosY = nRoomPosY;

        Vector3 nextRoomPos = GameContext.GetInstance.stage.startPosition + new Vector3(m_nRoomPosX * Room.ROOMWIDTH, m_nRoomPosY * Room.ROOMHEIGHT, -10.0f);
        gameObject.transform.position = nextRoomPos;
    }

    public void OnSetUseRoomSelector(bool bIsUse)
    {
        m_bIsUseRoomSelector = bIsUse;
    }

    public void OnShow(bool bIsShow)
    {
        m_spriteObject.SetActive(bIsShow && m_bIsUseRoomSelector);
    }
}
