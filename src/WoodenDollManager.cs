/*
 * Keeps the wooden dolls in play and moves them in step with the player's focus room.
 * OnCheckAnnMovement compares the focus room with the one it saw last time and queues a horizontal
 * or vertical step. When the main character is in certain states, it instead sets the doll in the
 * current room to attack. When any doll is assembled, UpdateWoodenDolls replays the queued steps
 * on assembled dolls, calls each doll's OnUpdate and deactivates dead ones. Other methods find,
 * reparent, reset or kill the doll in a given room position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one queued step. MoveDirection is the signed change in position, e.g. +2 when X goes from
/// 1 to 3, and only its sign is used when the step is replayed.
/// </summary>
public class AnnMovementData
{
    private AnnMoveType m_eAnnMoveType;
    private int m_nMoveDirection = 0;
    public AnnMoveType MoveType
    {
        get
        {
            return m_eAnnMoveType;
        }
        set
        {
            m_eAnnMoveType = value;
        }
    }
    public int MoveDirection
    {
        get
        {
            return m_nMoveDirection;
        }
        set
        {
            m_nMoveDirection = value;
        }
    }
}

public class WoodenDollManager
{
    #region protected variable
    private ObjectFactory m_objFactory = null;     /// 오브젝트 팩토리
    /// <summary>
    /// Looks up the GameObject named "ObjectFactory" on first use and caches its component. If none
    /// is found it returns null and searches again on the next access.
    /// </summary>
    protected ObjectFactory WoodenDollFactory
    {
        get
        {
            if(null == m_objFactory)
            {
                GameObject objFactory = GameObject.Find("ObjectFactory");
                if(null != objFactory)
                {
                    m_objFactory = objFactory.GetComponent<ObjectFactory>();
                }
            }
            return m_objFactory;
        }
    }
    #endregion
    #region public variable

    /// <summary>
    /// Taken once, when the manager is constructed.
    /// </summary>
    private GameContext gc = GameContext.GetInstance;
    /// <summary>
    /// Dead dolls are deactivated but stay in this list.
    /// </summary>
    public List<WoodenDoll> m_listWoodenDolls = new List<WoodenDoll>();     /// 월드 상태에 존재하는 소녀 인형 리스트
    #endregion

    #region private variable
    /// <summary>
    /// The previous and current focus rooms as seen by OnCheckAnnMovement, and their difference is
    /// what gets queued.
    /// </summary>
    private Room m_PrevAnnRoom = null;
    private Room m_CurrAnnRoom = null;

    private DollMoveQueue<AnnMovementData> m_queueAnnMovement = new DollMoveQueue<AnnMovementData>(); //페이즈 4

    #endregion

    #region public function
    public WoodenDoll CreateWoodenDoll(Transform transParent, Vector3 vOffset)
    {
        // Returns null when the factory produces nothing. Otherwise the doll is reset, attached to
        // the parent room, marked assembled so updates start running, placed at vOffset inside the
        // parent, and appended to the list.
        GameObject obj = WoodenDollFactory.CreateWoodenDoll(transParent.position);
        if (null != obj)
        {
            WoodenDoll woodenDoll = obj.GetComponent<WoodenDoll>();
            woodenDoll.OnReset();
            woodenDoll.OnAttachToRoom(transParent);
            woodenDoll.isAssembled = true;
            obj.transform.parent = transParent;
            obj.transform.localPosition = vOffset;
            m_listWoodenDolls.Insert(m_listWoodenDolls.Count, obj.GetComponent<WoodenDoll>());
            return woodenDoll;
        }
        return null;
    }

    /// <summary>
    /// Destroys every doll's GameObject and then empties the list. Unity defers the actual
    /// destruction until the end of the frame.
    /// </summary>
    public void DestoryAllWoodenDoll()
    {
        foreach(var v in m_listWoodenDolls)
        {
            GameObject.Destroy(v.gameObject);
        }

        m_listWoodenDolls.Clear();
    }
    
    /// <summary>
    /// False when RoomManager has no room at these coordinates, and otherwise whether a live doll
    /// stands there.
    /// </summary>
    public bool IsRoomHaveDoll(int roomPosX, int roomPosY)
    {
        var rm = RoomManager.GetInstance;

        if (null == rm.GetRoom(roomPosX, roomPosY))
        {
            return false;
        }
        if (null != GetRoomDoll(roomPosX, roomPosY))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first live doll whose current room has these coordinates, skipping dead dolls
    /// and dolls without a room.
    /// </summary>
    public WoodenDoll GetRoomDoll(int nRoomPosX, int nRoomPosY)
    {
        foreach (var v in m_listWoodenDolls)
        {
            if (null != v && v.IsLive() && null != v.CurrRoom && v.CurrRoom.positionX == nRoomPosX && v.CurrRoom.positionY == nRoomPosY)
            {
                return v;
            }
        }
        return null;
    }

    public bool IsDollAttack()
    {
        foreach(var v in m_listWoodenDolls)
        {
            if(null != v && v.IsLive() && v.CurrState == WoodenDollState.WoodenDollState_Attack)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Parents the doll to tranParent so it travels along during a room move, and
    /// SetRoomDollMoveEnd undoes this by detaching it to the scene root. Only the first live match
    /// is touched.
    /// </summary>
    public void SetRoomDollMoveStart(int roomPosX, int roomPosY, Transform tranParent)
    {
        foreach (var v in m_listWoodenDolls)
        {
            if (null != v && v.IsLive() && null != v.CurrRoom && v.CurrRoom.positionX == roomPosX && v.CurrRoom.positionY == roomPosY)
            {
                v.transform.parent = tranParent;
                return;
            }
        }
    }

    public void SetRoomDollMoveEnd(int roomPosX, int roomPosY)
    {
        foreach (var v in m_listWoodenDolls)
        {
            if (null != v && v.IsLive() && null != v.CurrRoom && v.CurrRoom.positionX == roomPosX && v.CurrRoom.positionY == roomPosY)
            {
                v.transform.parent = null;
                return;
            }
        }
    }

    /// <summary>
    /// True whenever the list is non-empty, even if every doll in it is dead, because dead dolls
    /// are not removed.
    /// </summary>
    public bool IsWoodenDollLive()
    {
        if (m_listWoodenDolls.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only the first doll found in the room decides the answer, live or dead, since the loop stops
    /// there.
    /// </summary>
    public bool IsRoomDollDead(int roomPosX, int roomPosY)
    {
        foreach (var v in m_listWoodenDolls)
        {
            if (null != v && null != v.CurrRoom && v.CurrRoom.positionX == roomPosX && v.CurrRoom.positionY == roomPosY)
            {
                if (v.IsDead())
                {
                    return true;
                }
                break;
            }
        }
        return false;
    }

    /// <summary>
    /// Any doll in the room that is in Idle counts, with no liveness check.
    /// </summary>
    public bool IsWoodenDollStartInitialAnimation(int roomPosX, int roomPosY)
    {
        foreach (var v in m_listWoodenDolls)
        {
            if (null != v && null != v.CurrRoom && v.CurrRoom.positionX == roomPosX && v.CurrRoom.positionY == roomPosY)
            {
                if (WoodenDollState.WoodenDollState_Idle == v.CurrState)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
    #region update function
    
    /// <summary>
    /// Queued steps are applied before each doll's OnUpdate, and dead dolls are hidden after it, so
    /// a doll killed during this call disappears in the same call.
    /// </summary>
    public void UpdateWoodenDolls()
    {
        if (m_listWoodenDolls.Count <= 0)
        {
            return;
        }

        if (false == IsAnyDollAssembled())
        {
            return;
        }

        OnProcessAnnMovement();

        /// 업데이트
        foreach (var v in m_listWoodenDolls)
        {
            if (null != v)
            {
                v.OnUpdate();
            }
        }

        _RemoveDeadDoll();
    }
    /// <summary>
    /// Sets both rooms to the current focus room and drops the queued steps, so the next check sees
    /// no move.
    /// </summary>
    public void OnClearAnnMovement()
    {
        var rm = RoomManager.GetInstance;
        m_CurrAnnRoom = rm.GetFocusRoom();
        m_PrevAnnRoom = m_CurrAnnRoom;
        m_queueAnnMovement.Clear();
    }
    public void OnCheckAnnMovement()
    {
        if (gc.stage == null)
            return;

        if (m_listWoodenDolls.Count <= 0)
        {
            return;
        }
        if (false == IsAnyDollAssembled())
        {
            return;
        }
        Room currRoom = RoomManager.GetInstance.GetFocusRoom();
        // While no current room is recorded, as after construction, the call only records the
        // focus room and queues nothing.
        if (null == m_CurrAnnRoom)
        {
            m_PrevAnnRoom = currRoom;
            m_CurrAnnRoom = currRoom;
            return;
        }

        m_PrevAnnRoom = m_CurrAnnRoom;
        m_CurrAnnRoom = currRoom;

        if (gc.stage != null)
        {
	        CharacterState charStat = gc.stage.mainCharacter.GetComponent<Character> ().State;
	        
	        // In these character states no step is queued, and a live doll already in the new
	        // focus room switches to attack instead.
	        if (charStat == CharacterState.Right ||
	            charStat == CharacterState.Left ||
	            charStat == CharacterState.Up ||
	            charStat == CharacterState.Down ||
	            charStat == CharacterState.Rope ||
	            charStat == CharacterState.Lever ||
	            charStat == CharacterState.Iron ||
	            charStat == CharacterState.EnteredDoor)
	        {
	            WoodenDoll woodenDoll = GetRoomDoll (m_CurrAnnRoom.positionX, m_CurrAnnRoom.positionY);
	            if (woodenDoll != null)
	            {
	                woodenDoll.OnChangeState (WoodenDollState.WoodenDollState_Attack);
	            }
	            return;
	        }
        }
        // horizen
        if (m_PrevAnnRoom != null && m_CurrAnnRoom != null)
        {
            // X is tested first, so a change in both coordinates queues only the horizontal step.
            // Example: a move from (1,2) to (3,2) queues Horizen with direction 2, which is
            // replayed as OnMoveRight. An unchanged room queues nothing.
            if (m_PrevAnnRoom.positionX != m_CurrAnnRoom.positionX)
            {
                AnnMovementData movData = new AnnMovementData();
                movData.MoveType = AnnMoveType.AnnMove_Horizen;
                movData.MoveDirection = m_CurrAnnRoom.positionX - m_PrevAnnRoom.positionX;
                m_queueAnnMovement.Push(movData);
            }
            else if (m_PrevAnnRoom.positionY != m_CurrAnnRoom.positionY)
            {
                AnnMovementData movData = new AnnMovementData();
                movData.MoveType = AnnMoveType.AnnMove_Vertical;
                movData.MoveDirection = m_CurrAnnRoom.positionY - m_PrevAnnRoom.positionY;
                m_queueAnnMovement.Push(movData);
            }
        }
    }

    /// <summary>
    /// Takes steps from the queue until Pop gives null.
    /// </summary>
    public void OnProcessAnnMovement()
    {
        if (m_queueAnnMovement.Count <= 0)
        {
            return;
        }
        AnnMovementData movData = m_queueAnnMovement.Pop();
        while (null != movData)
        {
            foreach (var dollObj in m_listWoodenDolls)
            {
                if (null != dollObj && dollObj.isAssembled)
                {
                    Debug.Log("@W currRoom : " + dollObj.CurrRoom + " state : " + dollObj.CurrState + " live : " + dollObj.IsLive());
                    if (null == dollObj.CurrRoom)
                    {
                        dollObj.OnReset();
                    }
                    // A live, active doll already in the focus room attacks, and the method
                    // returns at once. That skips the remaining dolls, drops the step just popped
                    // and leaves any later steps for the next call.
                    if (null != dollObj.CurrRoom && dollObj.CurrRoom.positionX == m_CurrAnnRoom.positionX && dollObj.CurrRoom.positionY == m_CurrAnnRoom.positionY
                        && dollObj.IsLive() && true == dollObj.gameObject.activeSelf)
                    {
                        dollObj.OnChangeState(WoodenDollState.WoodenDollState_Attack);
                        return;
                    }
                    Debug.Log("" + movData.MoveType + " : " + movData.MoveDirection);
                    switch (movData.MoveType)
                    {
                        case AnnMoveType.AnnMove_Horizen:
                            {
                                // A negative direction moves the doll left or down, and a zero or
                                // positive direction moves it right or up.
                                if (movData.MoveDirection < 0)
                                {
                                    dollObj.OnMoveLeft();
                                }
                                else
                                {
                                    dollObj.OnMoveRight();
                                }
                            }
                            break;
                        case AnnMoveType.AnnMove_Vertical:
                            {
                                if (movData.MoveDirection < 0)
                                {
                                    dollObj.OnMoveDown();
                                }
                                else
                                {
                                    dollObj.OnMoveUp();
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            movData = m_queueAnnMovement.Pop();
        }
    }
    #endregion

    /// <summary>
    /// Clears the movement history first, so reset dolls are not moved by steps queued before the
    /// reset.
    /// </summary>
    public void OnResetWoodenDolls()
    {
        OnClearAnnMovement();
        foreach (var v in m_listWoodenDolls)
        {
            if (null != v)
            {
                v.OnReset();
            }
        }
    }
    /// <summary>
    /// Unlike GetRoomDoll, this matches every doll in the room, dead ones included.
    /// </summary>
    public void AttachDollToRoom(int nRoomPosX, int nRoomPosY, Transform transParent)
    {
        foreach (var d in m_listWoodenDolls)
        {
            if (null != d && null != d.CurrRoom && d.CurrRoom.positionX == nRoomPosX && d.CurrRoom.positionY == nRoomPosY)
            {
                d.OnAttachToRoom(transParent);
            }
        }
    }
    public void DetachDollToRoom(int nRoomPosX, int nRoomPosY)
    {
        foreach (var d in m_listWoodenDolls)
        {
            if (null != d && null != d.CurrRoom && d.CurrRoom.positionX == nRoomPosX && d.CurrRoom.positionY == nRoomPosY)
            {
                d.OnDetachToRoom();
            }
        }
    }

    /// <summary>
    /// The doll is only marked Dead here, and UpdateWoodenDolls deactivates it on its next run.
    /// </summary>
    public void OnBombExplosion(int nRoomPosX, int nRoomPosY)
    {
        WoodenDoll doll = GetRoomDoll(nRoomPosX, nRoomPosY);
        if (null != doll)
        {
            doll.OnChangeState(WoodenDollState.WoodenDollState_Dead);
        }
    }
    public void OnRoomSwapByCloset(Room room1, Room room2)
    {
        // Both dolls are found before either is reattached, so the second lookup cannot pick up
        // the first doll in its new room.
        var doll1 = GetRoomDoll(room1.positionX, room1.positionY);
        var doll2 = GetRoomDoll(room2.positionX, room2.positionY);

        if (doll1 != null)
        {
            doll1.OnAttachToRoom(room2.transform);
        }
        if (doll2 != null)
        {
            doll2.OnAttachToRoom(room1.transform);
        }
    }
    #region private function
    /// <summary>
    /// Dolls are deactivated, not destroyed or removed, so the list keeps its length and order.
    /// </summary>
    private void _RemoveDeadDoll()
    {
        foreach(var v in m_listWoodenDolls)
        {
            if(null != v)
            {
                if(WoodenDollState.WoodenDollState_Dead == v.CurrState && true == v.gameObject.activeSelf)
                {
                    v.gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion
    #region others

    /// <summary>
    /// True as soon as one doll reports IsNowMoving, and an empty list gives false.
    /// </summary>
    public bool IsAnyDollMoving()
    {
        bool isAnyMoving = false;
        foreach (var doll in m_listWoodenDolls)
        {
            if (doll.IsNowMoving == true)
            {
                isAnyMoving = true;
                break;
            }
        }

        return isAnyMoving;
    }

    /// <summary>
    /// Used to gate UpdateWoodenDolls and OnCheckAnnMovement, and an empty list gives false.
    /// </summary>
    public bool IsAnyDollAssembled()
    {
        bool isAnyAssebled = false;
        foreach (var doll in m_listWoodenDolls)
        {
            if (doll.isAssembled == true)
            {
                isAnyAssebled = true;
                break;
            }
        }

        return isAnyAssebled;
    }
    #endregion
}
