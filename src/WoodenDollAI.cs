using VELBEVEX.ADV;
using VELBEVEX.UI;
using UnityEngine;

/// <summary>
/// Values are declared in order from 0, so inserting a member shifts every later number.
/// </summary>
public enum eWoodenDollMoveType      //木偶娃娃移动功能类型
{
    MoveStop = 0 ,         //静止不动
    MoveForward,           //前进新的相邻房间
    MoveStartPartrol,      //开始巡逻
    MoveStartTail,         //开始跟随
    MoveOntailStep,
    MoveAttackCurrent,          //索命一击 
    MoveRegretToLast,      //悔棋返回上一个房间
    MoveForwardMore,       //前进走动多步
    MoveBackMove,          //后退走动多步
    MoveBackMovePart1,     //后退走动第一部分
    MoveBackMovePart2,     //后退走动第二部分
    MoveMovingBehind,      //向后走动
    MoveAttackBehind,      //回身攻击
    MoveCutGrassMin,       //移动到草少的房间
    MoveAttackCurrentCut,  //割草之后的索命
    MoveForwardAnim        //新增的走路攻击
};
/// <summary>
/// One queued doll move: its kind, how many steps, and the room to move into.
/// </summary>
public class WoodenDollMoveEntry    //移动条目
{
    private eWoodenDollMoveType m_eMoveType;   //移动类型
    /// <summary>
    /// Unlike the other fields this has no modifier and is private by C# default.
    /// </summary>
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
