using System.Collections.Generic;
using UnityEngine;

// The registry of the stage's rooms: every Room registers in Awake and gets an id from 1; grid cells hold these ids
// (Stage.rooms, 0 = empty). Also keeps the focus room, the one the hero is in.
public sealed class RoomManager
{
    public static RoomManager GetInstance { get { return Singleton<RoomManager>.GetInstance; } }

    public Dictionary<int, Room> _pool = new Dictionary<int, Room>();
    private int lastId = 0;
    private Room focusRoom;

    private RoomManager()
    {
    }

    // null for 0 (an empty cell) or an unknown id.
    public Room this[int id]
    {
        get
        {
            Room room;
            _pool.TryGetValue(id, out room);
            return room;
        }
    }

    public int Register(Room room)
    {
        _pool.Add(++lastId, room);
        return lastId;
    }

    public int GetRoomCount()
    {
        return _pool.Count;
    }

    public Room GetFocusRoom()
    {
        return focusRoom;
    }

    // The room that had the focus loses it.
    public void SetfocusRoom(Room room)
    {
        if (focusRoom != null && focusRoom != room)
            focusRoom.OffFocus();
        focusRoom = room;
    }

    public Room GetEventRoom(int eventId)
    {
        foreach (Room room in _pool.Values)
        {
            if (room.eventID == eventId)
                return room;
        }
        return null;
    }

    public Room GetExitRoom()
    {
        foreach (Room room in _pool.Values)
        {
            if (room.GetRoomObject(RoomObject.ObjectType.Exit) != null)
                return room;
        }
        return null;
    }

    // The room at grid cell (x, y); null for an empty cell or one off the grid.
    public Room GetRoom(int x, int y)
    {
        Stage stage = GameContext.GetInstance.stage;
        if (stage == null || x < 0 || y < 0 || x >= stage.Width || y >= stage.Height)
            return null;
        return this[stage.rooms[x, y]];
    }

    public bool isExistRoom(int x, int y)
    {
        return GetRoom(x, y) != null;
    }

    // The two rooms trade grid cells (a closet's swap).
    public void SwapRoomPosition(int id1, int id2)
    {
        Room room1 = this[id1];
        Room room2 = this[id2];
        int x = room1.positionX;
        int y = room1.positionY;
        room1.SetRoomPosition(room2.positionX, room2.positionY);
        room2.SetRoomPosition(x, y);
    }

    // Destroys every room with what hangs under it and empties the registry; ids start from 1 again.
    public void ClearRoom()
    {
        foreach (Room room in _pool.Values)
        {
            if (room != null)
                Object.Destroy(room.transform.root.gameObject);
        }
        _pool.Clear();
        lastId = 0;
        focusRoom = null;
    }

    public void SetRoomsBarreirWall(bool forceBarrier)
    {
        foreach (Room room in _pool.Values)
            room.SetBarrierWall(forceBarrier);
    }

    // 0 normal arrows, 1 remote-control arrows, on every room.
    public void SetRoomArrowChanage(int type)
    {
        foreach (Room room in _pool.Values)
            room.SetArrowType(type);
    }
}
