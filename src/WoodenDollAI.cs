/*
 * Holds one planned move for the wooden doll: its type, a distance and the room it leads to, as
 * plain get/set properties with no checks.
 */
using UnityEngine;

public class WoodenDollMoveEntry    //移动条目
{
    private eWoodenDollMoveType m_eMoveType;   //移动类型
    int m_nMoveDistance;           //距离
    private Room m_NextRoom;
    public eWoodenDollMoveType MoveType                //移动类型
    {
        get { return this.m_eMoveType; }
        set { this.m_eMoveType = value; }
    }
    public int MoveDistance       //移动距离
    {
        get { return m_nMoveDistance; }
        set { m_nMoveDistance = value; }
    }
    public Room NextRoom        //将要移动到的房间
    {
        set { m_NextRoom = value; }
        get { return m_NextRoom; }
    }
}
