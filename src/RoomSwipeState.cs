// Swipe directions; a value is also the index of the matching arrow in RoomControlArrow.ArrowMove (up, right, down, left).
public enum RoomSwipeState
{
    UP = 0,
    RIGHT = 1,
    DOWN = 2,
    LEFT = 3,
}
