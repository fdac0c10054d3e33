/*
 * Declares the game's shared enums and two small value structs with no logic of their own. Several
 * enums depend on fixed numbers: item and costume codes line up across HeroCostume, IAPGoods and
 * IAPItem, and some members are aliases sharing another member's value.
 */
using UnityEngine;

/// <summary>
/// Numbering starts at 1, so default(ZoomState), which is 0, matches no named member.
/// </summary>
public enum ZoomState
{
    NoZoom = 1,
    HalfZoom = 2,
    FullZoom = 3,
    In = 4,
    Out = 5,
}

/// <summary>
/// Members take implicit values from 0 in declaration order, so inserting one shifts every later
/// value and breaks any stored integers.
/// </summary>
public enum CharacterState
{
    Idle,
    Move,
    Ladder,
    CallPutUp,
    CallTeleport,
    CallPutDown,
    ClosetEnter,
    ClosetFX,
    ClosetLeave,
    ExplodeBomb,
    DoorOpen,
    DoorMove,
    DoorUnLock,
    Ventilation,
    Magnetic,
    Exit,
    Die,
    Clear,
	Dead,
    Browse,
    UseLamp,
    Stop,
    LadderMiss,
    FeelAha,
    UseInAppItem,
    CompassJump,
    UseCostumeTeleportStart,
    UseCostumeTeleport,
    UseCostumeTeleportEnd,
    Stand,
    StandWait,
    Normal,
    Right,
    Left,
    Up,
    Down,
    Rope,
    Lever,
    Iron,
    EnteredDoor,
};

public enum eWoodenDollMoveType
{
    WoodenDollMove_Horizen = 0,
    WoodenDollMove_Vertical,
}

public enum AnnMoveType
{
    AnnMove_UnKnown = 0,
    AnnMove_Teleport,
    AnnMove_RoomMove,       
    AnnMove_Horizen,
    AnnMove_Vertical,
    
}

public enum WoodenDollState
{    
    WoodenDollState_UnKnown = 0,
    WoodenDollState_Idle,
    WoodenDollState_Attack,
    WoodenDollState_Faint,
    WoodenDollState_Sleep,
    WoodenDollState_Awake,
    WoodenDollState_Move,
    WoodenDollState_Dead,
}

/// <summary>
/// Codes from ENGINEER to SPECIALAGENT equal the matching Costume_ values in IAPGoods, e.g.
/// (IAPGoods)HeroCostume.THIEF is Costume_THIEF (20003).
/// </summary>
public enum HeroCostume
{
    DEFAULT = 20000,
    ENGINEER = 20001,
    HIGHSCHOOLGIRL = 20002,
    THIEF = 20003,
    ANGEL = 20004,
    MILITARYGIRL = 20005,
    SCIENTIST = 20006,
    MARINE = 20007,
    SPECIALAGENT = 20008,
    PATIENT = 20009,
    MASK = 20010,
    PSYCHOPARTNER = 20011,
    TRAVELER = 20012,
    PORTER = 20013,
}

/// <summary>
/// Codes are grouped by range: 10000s items, 20000s costumes, 30000s keys, 40000s themes, 50000s
/// stamina, 80000s and 81000s packages.
/// </summary>
public enum IAPGoods
{
    NONE = 0,
    //item
    Item_RemoteGear = 10001,    
    Item_Phone = 10002,
    Item_Masterkey = 10003,
    Item_Bless = 10004,
    Item_Bomb = 10005,
    Item_Magnetic = 10006,
    Item_Compass = 10007,
    Item_Remover = 10008,
    //costume
    Costume_ENGINEER = 20001,
    Costume_HIGHSCHOOLGIRL = 20002,
    Costume_THIEF = 20003,
    Costume_ANGEL = 20004,
    Costume_MILITARYGIRL = 20005,
    Costume_SCIENTIST = 20006,
    Costume_MARINE = 20007,
    Costume_SPECIALAGENT = 20008,
    //key
    KeyCharging = 30001,
    KeyExpention = 30002,
    //theme
    ThemeOpen = 40001,
    //stamina
    Extramove = 50001,
    InfiniteMove = 50002,
    //package
    Package_IapItem1 = 80001,
    Package_IapItem2 = 80002,
    Package_IapItem3 = 80003,
    Package_IapItem4 = 80004,
    Package_Costume1 = 81001,
    Package_Costume2 = 81002,
    Package_Costume3 = 81003,
    Package_Costume4 = 81004,
};

/// <summary>
/// Values 10001 to 10008 equal the Item_ codes in IAPGoods; NoItem is 10000 rather than 0, so
/// default(IAPItem) is not NoItem.
/// </summary>
public enum IAPItem
{
    NoItem = 10000,
    RemoteGear = 10001,
    Phone = 10002,
    Masterkey = 10003,
    Bless = 10004,
    Bomb = 10005,
    Magnetic = 10006,
    Compass = 10007,
    Remover = 10008,
};

public struct SildeData
{
    public int roomNumber;  // 슬라이드가 들어갈 방 번호
    public string slideDirection; // roomMovesData의 방향과 동일
    public int waitFrame; // 대기 프레임    
}

public struct StageInfo
{
    public int Width;
    public int Height;
}

/// <summary>
/// For the first four members, (value + 2) % 4 gives the opposite side: RIGHT (1) yields LEFT (3).
/// </summary>
public enum RoomMoveDirection
{
    UP = 0,
    RIGHT,
    DOWN,
    LEFT,
    BACK,
    FRONT
}

public enum LanguageState
{
    Default = 0,
    Korean,
    English,
    Russian,
    Chinese_Sim,
    Chinese_Tra,
    French,
    German,
    Japanese,
    Spanish,
    Portuguese,
    English_US_Auger = Default,   // not chosen yet
}

public enum PanningEdge
{
    Non = 0,
    Left = 1,
    Right = 2,
    Up = 3,
    Down = 4
}

public enum RoomWallType
{
    None = 0,
    Gold = 1,
    Crack = 2,
    Collapse = 3,
    Door = 4,
    DoorGold = 5,
    DoorSilver = 6,
    DoorBronze = 7,
    /// <summary>
    /// Normal shares the value 0 with None, so the two cannot be told apart once stored or
    /// compared.
    /// </summary>
    Normal = None,   // an open side
}
