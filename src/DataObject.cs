// One object placed in a map's room: its save id (see ObjectIDInSaveLoadData) and its x offset from the room centre.
public class DataObject
{
    public int ID;
    public float PositionX;

    public DataObject(int id, float positionX)
    {
        ID = id;
        PositionX = positionX;
    }
}
