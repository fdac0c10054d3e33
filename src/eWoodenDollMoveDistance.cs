// One step of a wooden doll along its axis, added to the grid x (Left, Right) or y (Up, Down).
public enum eWoodenDollMoveDistance
{
    WoodenDollMove_Left = -1,
    WoodenDollMove_Right = 1,
    WoodenDollMove_Up = -1,
    WoodenDollMove_Down = 1,
}
