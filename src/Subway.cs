/*
 * A subway station. Up to two stations register in a static array as they are placed, and
 * TakeInSubway teleports a passenger to a destination on the same row that lies between them.
 */
using UnityEngine;

public class Subway : RoomObject
{
    private static int subwayCount = 0;
    private static Subway[] subway = new Subway[2];

    private int id;

    public bool TakeInSubway(Character passenger, Room destination)
    {
        if( passenger == null || destination == null)
        {
            return false;
        }

        if( subway[0] == null || subway[1] == null )
        {
            return false;
        }

        if( myRoom.id == destination.id || myRoom.positionY != destination.positionY )
            return false;

        RoomManager ch = RoomManager.GetInstance;

        // Stations may be registered in either order, so the span runs from whichever station has
        // the smaller x: with stations at x 1 and 4, destinations at x 1 to 4 are accepted and x 5
        // is refused.
        if( ch[subway[0].GetMyRoomID()].positionX < ch[subway[1].GetMyRoomID()].positionX )
        {
            if( destination.positionX < ch[subway[0].GetMyRoomID()].positionX ||
                destination.positionX > ch[subway[1].GetMyRoomID()].positionX )
                return false;
        }
        else
        {
            if( destination.positionX < ch[subway[1].GetMyRoomID()].positionX ||
                destination.positionX > ch[subway[0].GetMyRoomID()].positionX )
                return false;
        }

        passenger.Teleport(destination.transform.position);
        return true;
    }

    public override void SetRoom(Room room)
    {
        base.SetRoom(room);

        // Ids follow registration order, so the array holds only two stations.
        id = subwayCount;
        subway[id] = this;
        subwayCount++;
    }

    protected override void Awake () {
		base.Awake ();
		objcectType = ObjectType.Subway;
	}

	protected void OnDestroy () {
		subwayCount--;
		subway[id] = null;
	}
}
