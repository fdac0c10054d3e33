using System.Collections;
using UnityEngine;

// One event of a stage: EventManager calls the handler named by eventName every frame until the event is
// cleared. Once the handler's condition holds, the event has started and its actions run in order, each
// Room2Action call repeated frame by frame until it reports isAction; after the last one the event is cleared.
public class RoomsEvent
{
    public int eventIndex;
    public string eventName;
    public int prevEventNum = -1;       // an event that must be cleared first (-1: none)
    public int prevActionNum = -1;      // onDialogFinished: the action of prevEventNum whose dialog must end
    public int targetRoomID = -1;       // the room's event id (-1: any room)
    public POINT goalPos = new POINT(-1, -1);   // a grid cell (-1: any)
    public string objType;              // onObjectUse: the object the hero uses
    public IAPItem iapItemType = IAPItem.NoItem;    // onItemUse: the item (NoItem: any)
    public int iapItemUseOrder;
    public int eventPartsNum;           // onDollCombine: the doll parts needed
    public Room2Action[] actions = new Room2Action[1];
    public bool isEvent, eventStart, isEventClear, isAfterDialog;

    public void onAnneMoved()
    {
        if (eventStart || AtTarget(RoomManager.GetInstance.GetFocusRoom()))
            RunActions();
    }

    public void OnObjectUse(string objectType)
    {
        if (eventStart || (objectType != null && objectType == objType && AtTarget(RoomManager.GetInstance.GetFocusRoom())))
            RunActions();
    }

    // The (target) room has moved onto goalPos; without goalPos, it is moving.
    public void OnRoomMoved()
    {
        bool met = false;
        foreach (Room room in RoomManager.GetInstance._pool.Values)
        {
            if (targetRoomID >= 0 && room.eventID != targetRoomID)
                continue;
            met |= goalPos.x >= 0 ? AtTarget(room) && !room.isMove : room.isMove || room.isRotate;
        }
        if (eventStart || met)
            RunActions();
    }

    // EventManager sets isEvent when the lamp button is tapped.
    public void OnLampUse()
    {
        RunActions();
    }

    public IEnumerator OnDollCombine(int partCount)
    {
        if (eventStart || partCount < eventPartsNum)
            yield break;
        while (!RunActions())
            yield return null;
    }

    public void OnDollDead()
    {
        if (eventStart || GameObject.Find("Gear").GetComponent<EventManager>().IsWoodenDollDead)
            RunActions();
    }

    // Called once the talk bubble's dialog has ended; the dialog must be the one shown by the given action.
    public void OnDialogFinished(Room2LevelEvent level, int prevEvent, int prevAction)
    {
        if (eventStart || prevEvent < 0 || prevAction < 0 || level.events[prevEvent].actions[prevAction].isAction)
            RunActions();
    }

    // A room other than the hero's moves (pulled by a magnet or a mirror).
    public void OnRoomMoveSelf()
    {
        RoomManager manager = RoomManager.GetInstance;
        bool met = false;
        foreach (Room room in manager._pool.Values)
            met |= room != manager.GetFocusRoom() && (room.isMove || room.isRotate) && (targetRoomID < 0 || room.eventID == targetRoomID);
        if (eventStart || met)
            RunActions();
    }

    public void onItemUse(IAPItem item, int count)
    {
        if (eventStart || iapItemType == IAPItem.NoItem || item == iapItemType)
            RunActions();
    }

    bool AtTarget(Room room)
    {
        return room != null
            && (targetRoomID < 0 || room.eventID == targetRoomID)
            && (goalPos.x < 0 || (room.positionX == goalPos.x && room.positionY == goalPos.y));
    }

    // Runs the actions not yet done, stopping at the first that is still in progress; true once all are done.
    bool RunActions()
    {
        eventStart = true;
        for (int i = 0; i < actions.Length - 1; i++)
        {
            Room2Action action = actions[i];
            if (action.isAction)
                continue;
            switch (action.name)
            {
                case "ShowDialog": action.ShowDialog(action.actor, action.scriptIndex, action.time); break;
                case "ShowAnimation": action.ShowAnimation(action.actor, action.aniType, action.loopState); break;
                case "TargetFinger": action.TargetFinger(action.objType); break;
                case "RemoveFinger": action.RemoveFinger(); break;
                case "HideDialog": action.HideDialog(); break;
                case "ObjectGlow": action.ObjectGlow(action.objType); break;
                case "HideObjectGlow": action.HideObjectGlow(action.objType); action.isAction = true; break;
                case "HideLampGlow": action.HideLampGlow(action.objType); action.isAction = true; break;
                default: action.isAction = true; break;
            }
            if (!action.isAction)
                return false;
        }
        isEvent = true;
        isEventClear = true;
        return true;
    }
}
