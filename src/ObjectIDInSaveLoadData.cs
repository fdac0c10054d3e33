// Save ids of room objects: type * 100 + sub type (0 is "no object"). The sub type is what ObjectFactory.CreateRoomObject
// takes: the colour variant in tens (compass, mirror, phone, closet, ventilator and its switch), plus 1 for a ventilator
// that holds the poison gas; a key's colour as is (0 gold, 1 silver, 2 bronze); 0 for the rest.
public static class ObjectIDInSaveLoadData
{
    public static RoomObject.ObjectType ConvertDataIDToType(int id, out int subType)
    {
        subType = id % 100;
        return (RoomObject.ObjectType)(id / 100);
    }

    public static int ConvertTypeToDataID(RoomObject roomObject)
    {
        RoomObject.ObjectType type = roomObject.GetObjectType();
        int sub = 0;
        switch (type)
        {
            case RoomObject.ObjectType.Compass: sub = ((Compass)roomObject).compassType * 10; break;
            case RoomObject.ObjectType.Mirror: sub = ((Mirror)roomObject).mirrorType * 10; break;
            case RoomObject.ObjectType.Phone: sub = ((Phone)roomObject).phoneType * 10; break;
            case RoomObject.ObjectType.Closet: sub = ((Closet)roomObject).closetType * 10; break;
            case RoomObject.ObjectType.Key: sub = ((Key)roomObject).KeyType; break;
            case RoomObject.ObjectType.Ventilator:
                Ventilator ventilator = (Ventilator)roomObject;
                sub = ventilator.ventilatorType * 10 + (ventilator.IsExistGas ? 1 : 0);
                break;
            case RoomObject.ObjectType.VentilatorSwitch: sub = ((VentilatorSwitch)roomObject).ventilatorType * 10; break;
        }
        return (int)type * 100 + sub;
    }
}
