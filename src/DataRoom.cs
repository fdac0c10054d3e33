using System;
using System.Collections.Generic;

// One room of a map: its start and goal cells, walls (up, right, down, left as RoomWallType numbers), objects,
// wooden doll and doll parts, chain lock, event id and the x of an in-app phone.
public class DataRoom
{
    public enum ROOM_ATTRIBUTE
    {
        DEFAULT = 0,
        BETIED = 1,
    }

    private POINT startPoint = POINT.zero;
    private POINT goalPoint = POINT.zero;
    private int[] wall = new int[4];
    private List<DataObject> generalObject = new List<DataObject>();
    private List<int> dollParts = new List<int>();
    private ROOM_ATTRIBUTE attribute = ROOM_ATTRIBUTE.DEFAULT;
    private int eventRoomID = 0;
    private float iapPhonePosition = 0f;

    public bool WoodenDoll { get; set; }

    // Doll parts numbered 1..6 (head, body, arms, legs); never null.
    public int[] PartsnumbersOfDoll { get { return dollParts.ToArray(); } }

    // The body part carries the doll frame, which needs a dormant doll to revive.
    public bool HasDollBody { get { return dollParts.Contains(2); } }

    // Clears what RoomTool rebuilds from its scene objects; the cells, event id and phone x stay.
    public void Release()
    {
        Array.Clear(wall, 0, 4);
        generalObject.Clear();
        dollParts.Clear();
        WoodenDoll = false;
        attribute = ROOM_ATTRIBUTE.DEFAULT;
    }

    public void ClearGeneralObjectList()
    {
        generalObject.Clear();
    }

    public void SetGeneralObject(int id, float positionX)
    {
        generalObject.Add(new DataObject(id, positionX));
    }

    public List<DataObject> GetGeneralObject()
    {
        return generalObject;
    }

    public void SetArrondWalls(int up, int right, int down, int left)
    {
        wall[0] = up;
        wall[1] = right;
        wall[2] = down;
        wall[3] = left;
    }

    // A copy, so an editor that changes it does not change the room.
    public int[] GetWall()
    {
        return (int[])wall.Clone();
    }

    public void AddPartsOfDoll(int part)
    {
        dollParts.Add(part);
    }

    public void SetStartPoint(POINT point) { startPoint = point; }
    public POINT GetStartPoint() { return startPoint; }
    public void SetGoalPoint(POINT point) { goalPoint = point; }
    public POINT GetGoalPoint() { return goalPoint; }
    public void SetAttribute(ROOM_ATTRIBUTE attr) { attribute = attr; }
    public ROOM_ATTRIBUTE GetAttribute() { return attribute; }
    public void SetEventRoomID(int id) { eventRoomID = id; }
    public int GetEventRoomID() { return eventRoomID; }
    public void SetIAP_PhonePostion(float x) { iapPhonePosition = x; }
    public float GetIAP_PhonePostion() { return iapPhonePosition; }
}
