// One stage's tutorial events as EventManager reads them from Data/event (LevelIndex = theme * 100 + stage).
// The parser grows events as it reads, so the array always ends with one empty slot.
public class Room2LevelEvent
{
    public int levelIndex;
    public RoomsEvent[] events = new RoomsEvent[1];
}
