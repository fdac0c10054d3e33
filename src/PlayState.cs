/*
 * Holds plain data records for play-state snapshots. PlayState bundles the player position,
 * per-room wall layouts, counters and the state lists of doors, vents, bombs, phones and wooden
 * dolls, and PlayStatesData wraps an array of them. The constructors store the List and array
 * arguments by reference, so a snapshot shares those collections with whoever built it unless
 * fresh ones are passed.
 */
using System.Collections.Generic;
using UnityEngine;

#region プレイ記録
[System.Serializable]                               // Unityのエディタから編集&セーブが可能になる
public struct PlayState                         // 記録用 構造体
{
    // プレイヤーの座標
    public Vector3 playerPos;
    // 記録開始時点の盤面
    public List<RoomPlayData> roomPlayDataList;       // 保存するデータたち
    // 所持中の風車
    public int wheelNumber;
    // 消費した移動回数
    public int currentMoveCount;
    // 移動回数の上限
    public int totalMoveCount;
    // パズルを配置した数
    public int puzzleCount;
    // 鍵の所持個数。0:青　1:緑　2:赤
    public Vector3Int getKeyState;
    // ドアの開閉数(0:閉　１:開　２:✕)
    public List<int> doorsState;
    // ベントダクトの開閉状態
    public List<bool> ventilatorsState;
    // 爆弾の状態（爆破しているか）
    public List<bool> bombsState;
    // 携帯の状態（取得しているか）
    public List<bool> cellphonesState;
    // 木箱の状態（パーツを取得しているか）
    public List<WoodenDollPartsData> woodenDollPartsDataList;
    // 木箱の状態（木箱を開封しているか）
    public List<WoodenDollData> woodenDollDataList;
    // アイテム使用回数上限数
    public int itemUseEnableCount;

    // 引数用のコンストラクタ
    public PlayState(Vector3 _playerPos,
                     List<RoomPlayData> _roomPlayData,
                     int _wheelNumber,
                     int _currentMoveCount,
                     int _totalMoveCount,
                     int _puzzleCount,
                     Vector3Int _getKeyState,
                     List<int> _doorsState,
                     List<bool> _ventilatorsState,
                     List<bool> _bombsState,
                     List<bool> _cellphonesState,
                     List<WoodenDollPartsData> _woodenDollPartsDataList ,
                     List<WoodenDollData> _woodenDollDataList,
                     int _itemUseEnableCount)

    {
        // A struct constructor must assign every field; the assignment order differs from the
        // parameter order, which has no effect on the result.
        playerPos               = _playerPos;
        roomPlayDataList        = _roomPlayData;
        wheelNumber             = _wheelNumber;
        currentMoveCount        = _currentMoveCount;
        totalMoveCount          = _totalMoveCount;
        puzzleCount             = _puzzleCount;
        // The x, y and z components hold the blue, green and red key counts.
        getKeyState             = _getKeyState;
        // Each entry is 0, 1 or 2 as the field comment describes; which door each index refers to
        // is set by whoever builds the list.
        doorsState              = _doorsState;
        ventilatorsState        = _ventilatorsState;
        bombsState              = _bombsState;
        cellphonesState         = _cellphonesState;
        itemUseEnableCount      = _itemUseEnableCount;
        woodenDollPartsDataList = _woodenDollPartsDataList;
        woodenDollDataList      = _woodenDollDataList;
    }
}

// プレイ記録を配列化した構造体
public struct PlayStatesData
{
    // 記録を配列化
    public PlayState[] data;

    // 引数用のコンストラクタ
    public PlayStatesData(PlayState[] _data) { data = _data; }
}

// 部屋のプレイ記録　int->posX,posY　RoomWallType->roomWallTypes[]
[System.Serializable]                               // Unityのエディタから編集&セーブが可能になる
public struct RoomPlayData
{
    /// <summary>
    /// posX and posY name the stage-grid cell this room occupied when the record was taken.
    /// </summary>
    public int posX, posY;          // 部屋の座標
    /// <summary>
    /// The room's wall types at the time of recording.
    /// </summary>
    public RoomWallType[] roomWallTypes;
    public RoomPlayData(int _posX, int _posY, RoomWallType[] _roomWallTypes)
    {
        posX            = _posX;
        posY            = _posY;
        roomWallTypes   = _roomWallTypes;
    }
}

// 木箱の部品のプレイ記録
[System.Serializable]
public struct WoodenDollPartsData
{
    public bool isActive;       // アクティブ状態
    public Vector3 pos;         // 位置
    /// <summary>
    /// Records which room event the part's parent belonged to when the part was picked up.
    /// </summary>
    public int roomEventID;     // 取得時の親オブジェクトの部屋イベントID
    public WoodenDollPartsData(bool _isActive, Vector3 _pos, int _roomEventID)
    {
        isActive    = _isActive;
        pos         = _pos;
        roomEventID = _roomEventID;
    }
}

// 木箱のプレイ記録
[System.Serializable]
public struct WoodenDollData
{
    public bool isActive;       // アクティブ状態
    /// <summary>
    /// Kept separately from isActive, so a doll can be active whether or not it is assembled.
    /// </summary>
    public bool isAssembled;    // 組み立てているかどうか
    public Vector3 pos;         // 位置
    /// <summary>
    /// The WoodenDollState value captured alongside the position.
    /// </summary>
    public WoodenDollState state;
    public WoodenDollData(bool _isActive, bool _isAssembled, Vector3 _pos, WoodenDollState _state)
    {
        isActive        = _isActive;
        isAssembled     = _isAssembled;
        pos             = _pos;
        state           = _state;
    }
}
#endregion
