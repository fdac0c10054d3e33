/*
 * Checks whether a magnet effect used from a room would move anything, then applies it by reaching
 * up to two grid cells out in each of the four directions. PreOccurEffect only queries
 * CheckAvailableMove and returns true if any direction passes. OccurEffect starts the effect on
 * the given room, then calls MoveRoomObject with MoveType.MAGNET and falls back to Vibrate
 * whenever a move returns false. Both methods read the shared stage grid from GameContext and
 * resolve cell values to rooms through RoomManager. In each direction the adjacent room is tried
 * first, and the room two cells away is used only when the adjacent cell is empty.
 */
using UnityEngine;

/// <summary>
/// プレイヤーが磁石アイテム時に使用し、付近のリビングダンボールをプレイヤーに引き付けるための機能を持つクラス。
/// 磁石アイテムによる移動はVibrateではなく違う動きでリビングダンボールが移動する。
/// </summary>
public class MagneticField
{
    /// <summary>
    /// 移動がなされるか判定メソッド
    /// </summary>
    /// <param name="effectRoom">現在所属している部屋のクラス</param>
    /// <returns>移動がなされるかどうかの論理値</returns>
    public bool PreOccurEffect(Room effectRoom)
    {
        // 以下の1.~4.に部屋の移動先にRoomObject(主にリビングダンボール)が存在するか
        // また、移動がなされる場合はtrueが格納される。
        bool isMove = false;

        // RoomManager is indexed by the room ID stored in a grid cell to get that cell's Room
        // object.
        RoomManager roomManager = RoomManager.GetInstance;

        // In stage.rooms a cell value of 0 means no room, so each lookup below tests roomID != 0
        // before indexing roomManager.
        int roomID = 0;

        GameContext gameContext = GameContext.GetInstance;

        // 1.移動対象の部屋に所属する壁以外の移動不可能なイベントがなく、かつ、移動先の移動先が移動可能なイベントの場合はisMoveをtrueにする。
        // 右側に部屋があれば実行（部屋は右、上、左、下、の順で「その部屋-1」「その部屋-2」「何もしない」）
        if (effectRoom.positionX < gameContext.stage.Width - 1 && effectRoom.positionX != gameContext.stage.Width - 2)
        {
            // The enclosing condition admits only positionX <= Width - 3, so both x+1 and x+2 lie
            // inside the grid; with Width 5, positionX 0 to 2 run this block while 3 and 4 skip
            // it.
            roomID = gameContext.stage.rooms[effectRoom.positionX + 1, effectRoom.positionY];

            if (roomID != 0)
            {
                if (roomManager[roomID].CheckAvailableMove(RoomMoveDirection.RIGHT))
                {
                    // isMove is only ever set to true, never reset, so the result is the OR of all
                    // four directions and the remaining checks still run after a hit.
                    isMove = true;
                }                
            }
            else
            {
                // Reached only when the adjacent cell is empty; the room two cells away is checked
                // for the direction opposite to the adjacent check.
                roomID = gameContext.stage.rooms[effectRoom.positionX + 2, effectRoom.positionY];

                if (roomID != 0 && roomManager[roomID].CheckAvailableMove(RoomMoveDirection.LEFT))
                {
                    isMove = true;
                }             
            }              
        }
        // 2.最左以外 同様
        if (effectRoom.positionX > 0 && effectRoom.positionX != 1)
        {
            // Here positionX >= 2 (positionX 1 is skipped), so x-2 stays at or above 0.
            roomID = gameContext.stage.rooms[effectRoom.positionX - 1, effectRoom.positionY];

            if (roomID != 0)
            {
                if (roomManager[roomID].CheckAvailableMove(RoomMoveDirection.LEFT))
                {
                    isMove = true;
                }               
            }
            else
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX - 2, effectRoom.positionY];

                if (roomID != 0 && roomManager[roomID].CheckAvailableMove(RoomMoveDirection.RIGHT))
                {
                    isMove = true;
                }
            }
        }
        // 3.最下段以外 同様
        if (effectRoom.positionY < gameContext.stage.Height - 1 && effectRoom.positionY != gameContext.stage.Height - 2)
        {
            // Same pattern on Y: positionY <= Height - 3, with the adjacent room checked for UP
            // and the one beyond it for DOWN.
            roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY + 1];

            if (roomID != 0)
            {
                if (roomManager[roomID].CheckAvailableMove(RoomMoveDirection.UP))
                {
                    isMove = true;
                }
            }
            else
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY + 2];

                if (roomID != 0 && roomManager[roomID].CheckAvailableMove(RoomMoveDirection.DOWN))
                {
                    isMove = true;
                }
            }
        }
        // 4.最上段以外 同様
        if (effectRoom.positionY > 0 && effectRoom.positionY != 1)
        {
            // Here positionY >= 2; the adjacent room is checked for DOWN and the farther one for
            // UP.
            roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY - 1];

            if (roomID != 0)
            {
                if (roomManager[roomID].CheckAvailableMove(RoomMoveDirection.DOWN))
                {
                    isMove = true;
                }
            }
            else
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY - 2];

                if (roomID != 0 && roomManager[roomID].CheckAvailableMove(RoomMoveDirection.UP))
                {
                    isMove = true;
                }
            }
        }

        // False when no room within two cells in any direction passed its check, which includes
        // grids too small for any block to run.
        return isMove;
    }
    
    /// <summary>
    /// 移動効果処理
    /// </summary>
    /// <param name="effectRoom">現在所属している部屋クラス</param>
    public void OccurEffect(Room effectRoom)
    {
        #region 磁石エフェクト開始
        // マニピュレータをアクティブに
        effectRoom.OccurMagneticField();
        #endregion

        #region 効果処理
        // This method does not consult PreOccurEffect. The directions below run in the fixed order
        // +X, -X, +Y, -Y, and each one reads stage.rooms when its turn comes.
        RoomManager roomManager = RoomManager.GetInstance;

        // Reused by every direction; it holds only the room being acted on at that moment.
        Room effectedRoom = null;

        int roomID = 0;

        GameContext gameContext = GameContext.GetInstance;

        // 1.右側に部屋があれば実行（部屋は右、上、左、下、の順で「その部屋-1」「その部屋-2」「何もしない」）
        if (effectRoom.positionX < gameContext.stage.Width - 1)
        {
            // With exactly one cell to the right there is no second cell, so the adjacent room, if
            // any, only vibrates and no move is attempted. PreOccurEffect skips this case
            // entirely, for example with Width 5 and positionX 3.
            if (effectRoom.positionX == gameContext.stage.Width - 2)
            {
                // 移動しなかった際、揺れさせる
                roomID = gameContext.stage.rooms[effectRoom.positionX + 1, effectRoom.positionY];

                if (roomID != 0)
                {
                    effectedRoom = roomManager[roomID];

                    effectedRoom.Vibrate(RoomMoveDirection.RIGHT);                   
                }
            }
            else
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX + 1, effectRoom.positionY];

                if (roomID != 0)
                {
                    // MoveRoomObject returns false when the move does not happen, and only then is
                    // the room vibrated in the same direction.
                    effectedRoom = roomManager[roomID];
                    // 移動試行 移動しなかったら揺らす
                    if (!effectedRoom.MoveRoomObject(RoomMoveDirection.RIGHT, Room.MoveType.MAGNET))
                    {
                        effectedRoom.Vibrate(RoomMoveDirection.RIGHT);
                    }
                }
                else
                {
                    // The adjacent cell is empty, so the room two cells away is moved LEFT and
                    // vibrates LEFT if it cannot move; if that cell is also 0, nothing happens on
                    // this side.
                    roomID = gameContext.stage.rooms[effectRoom.positionX + 2, effectRoom.positionY];

                    if (roomID != 0)
                    {
                        effectedRoom = roomManager[roomID];

                        if (!effectedRoom.MoveRoomObject(RoomMoveDirection.LEFT, Room.MoveType.MAGNET))
                        {
                            effectedRoom.Vibrate(RoomMoveDirection.LEFT);
                        }
                    }
                }
            }
        }
        // 2.最左以外 同様
        if (effectRoom.positionX > 0)
        {
            // positionX == 1 mirrors the Width - 2 case: the room at x 0, if any, can only vibrate
            // LEFT.
            if (effectRoom.positionX == 1)
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX - 1, effectRoom.positionY];

                if (roomID != 0)
                {
                    effectedRoom = roomManager[roomID];

                    effectedRoom.Vibrate(RoomMoveDirection.LEFT);                   
                }
            }
            else
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX - 1, effectRoom.positionY];

                if (roomID != 0)
                {
                    effectedRoom = roomManager[roomID];

                    if (!effectedRoom.MoveRoomObject(RoomMoveDirection.LEFT, Room.MoveType.MAGNET))
                    {
                        effectedRoom.Vibrate(RoomMoveDirection.LEFT);
                    }                    
                }
                else
                {
                    // The room two cells to the left is moved RIGHT, opposite to the adjacent
                    // case.
                    roomID = gameContext.stage.rooms[effectRoom.positionX - 2, effectRoom.positionY];

                    if (roomID != 0)
                    {
                        effectedRoom = roomManager[roomID];

                        if (!effectedRoom.MoveRoomObject(RoomMoveDirection.RIGHT, Room.MoveType.MAGNET))
                        {
                            effectedRoom.Vibrate(RoomMoveDirection.RIGHT);
                        }
                    }
                }
            }
        }
        // 3.最下段以外 同様
        if (effectRoom.positionY < gameContext.stage.Height - 1)
        {
            // Height - 2 is the +Y edge case: the room at y+1 only vibrates UP.
            if (effectRoom.positionY == gameContext.stage.Height - 2)
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY + 1];

                if (roomID != 0)
                {
                    effectedRoom = roomManager[roomID];

                    effectedRoom.Vibrate(RoomMoveDirection.UP);                   
                }
            }
            else
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY + 1];

                if (roomID != 0)
                {
                    effectedRoom = roomManager[roomID];

                    if (!effectedRoom.MoveRoomObject(RoomMoveDirection.UP, Room.MoveType.MAGNET))
                    {
                        effectedRoom.Vibrate(RoomMoveDirection.UP);
                    }                    
                }
                else
                {
                    // The room at y+2 is moved DOWN and vibrates DOWN on failure.
                    roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY + 2];

                    if (roomID != 0)
                    {
                        effectedRoom = roomManager[roomID];

                        if (!effectedRoom.MoveRoomObject(RoomMoveDirection.DOWN, Room.MoveType.MAGNET))
                        {
                            effectedRoom.Vibrate(RoomMoveDirection.DOWN);
                        }
                    }
                }
            }             
        }
        // 4.最上段以外 同様
        if (effectRoom.positionY > 0)
        {
            // positionY == 1: the room at y 0 only vibrates DOWN.
            if (effectRoom.positionY == 1)
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY - 1];

                if (roomID != 0)
                {
                    effectedRoom = roomManager[roomID];

                    effectedRoom.Vibrate(RoomMoveDirection.DOWN);                    
                }
            }
            else
            {
                roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY - 1];

                if (roomID != 0)
                {
                    effectedRoom = roomManager[roomID];

                    if (!effectedRoom.MoveRoomObject(RoomMoveDirection.DOWN, Room.MoveType.MAGNET))
                    {
                        effectedRoom.Vibrate(RoomMoveDirection.DOWN);
                    }                       
                }
                else
                {
                    // The room at y-2 is moved UP and vibrates UP on failure.
                    roomID = gameContext.stage.rooms[effectRoom.positionX, effectRoom.positionY - 2];

                    if (roomID != 0)
                    {
                        effectedRoom = roomManager[roomID];

                        if (!effectedRoom.MoveRoomObject(RoomMoveDirection.UP, Room.MoveType.MAGNET))
                        {
                            effectedRoom.Vibrate(RoomMoveDirection.UP);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
