/*
 * Runs one movable, rotatable room tile on the stage grid. The room records its grid cell in the
 * shared GameContext stage.rooms array, where a cell holds the room's id when occupied and 0 when
 * empty, and it builds and swaps its four wall objects through the ObjectFactory. A move runs
 * PreMove, then MoveRoom, which updates the grid at once and starts an iTween whose onstart and
 * oncomplete callbacks, StartMove and EndMove, notify the stage. A rotation runs RotateStep, whose
 * tween callbacks StartRotate and EndRotate rewrite the wall arrays. After each arrival
 * CheckRoomFit compares the cell with goalPoint and, once every pooled room fits, tells the stage;
 * Update redraws the arrows each frame from the character state and the map costume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Room : MonoBehaviour
{
    /// <summary>
    /// World-space width of one grid cell. A room's resting x is stage.startPosition.x plus its
    /// column times this, so column 2 rests 34 units right of the start.
    /// </summary>
    public static readonly float ROOMWIDTH = 17f;

    /// <summary>
    /// World-space height of one grid cell, with y growing upward; row 3 rests 57 units above
    /// stage.startPosition.y.
    /// </summary>
    public static readonly float ROOMHEIGHT = 19f;
    public static bool isSwap = false;
    /// <summary>
    /// Shared by every room. ArrangeStartMove adds one and ArrangeEndMove takes one away, so it
    /// counts opening-slide tweens still running; when it falls back to 0 the character is
    /// unparented.
    /// </summary>
    private static int arrangeRoomCount = 0;
    public GameHint gameHint = new GameHint();
    /// <summary>
    /// While false, Update returns at once and the arrows stay as SetEnableArrows left them.
    /// RotateStep clears it for a focused room's rotation and sets it again at the end.
    /// </summary>
    private bool m_bIsEnableArrow = true;

    /// <summary>
    /// Chooses the ease and sound that MoveRoom uses. Only MAGNET changes them (easeInOutCirc and
    /// the magnet sound); every other value uses easeOutExpo and the plain move sound.
    /// </summary>
    public enum MoveType
    {
        NORMAL = 0,
        MAGNET = 1,
        MIRROR = 2,
        REMOTECONTROL = 3
    }

    // Wall slots as GetWallType takes them: 0 up, 1 right, 2 down, 3 left (SetWallType).
    public static class WallIndex { public const int Top = 0, Right = 1, Bottom = 2, Left = 3; }
    /// <summary>
    /// Same slot order as the wall and wallObject arrays.
    /// </summary>
    public enum eWallType { Room_Up = 0, Room_Right = 1, Room_Down = 2, Room_Left = 3 }
    public static class eWallStatusType { public const RoomWallType Type_Empty = RoomWallType.None; }

    /// <summary>
    /// Grid cell this room must occupy to count as in place. SetBgImage(Texture, POINT, POINT) sets
    /// it and CheckRoomFit compares it with positionX and positionY.
    /// </summary>
    public POINT goalPoint = POINT.zero;

    /// <summary>
    /// Set by WallAndObjectHidden. While it is false, SetActiveArrow turns every arrow off, and the
    /// walls and chain lock stay inactive.
    /// </summary>
    private bool helpView = true;

    public RoomControlArrow roomArrow;
    public GameObject leftBarrierlWall;
    public GameObject rightBarrierWall;
    public GameObject upBarrierWall;
    public GameObject downBarrierWall;
    public MeshRenderer backGroundMeshRender;
    public MeshRenderer exitBGMeshRender;

    /// <summary>
    /// Arrow flags written by SetShowRoomMoveArrow, _UpdateMovableFlags and SetActiveArrow, and
    /// read by ShowRoomMoveArrow. The four direction flags only reach the UI while IsShowMoveArrow
    /// is true.
    /// </summary>
    private bool IsShowMoveArrow = false;
    private bool IsShowArrowUp = false;
    private bool IsShowArrowDown = false;
    private bool IsShowArrowLeft = false;
    private bool IsShowArrowRight = false;

    /// <summary>
    /// Logical type of each side, indexed 0 up, 1 right, 2 down, 3 left. SetWall, RemoveWalls,
    /// StartRotate and the damage methods keep it in step with wallObject.
    /// </summary>
    private RoomWallType[] wall = new RoomWallType[4];

    /// <summary>
    /// Spawned wall GameObject for each side, in the same index order as wall. A slot is null where
    /// the factory made no object or the wall was destroyed.
    /// </summary>
    private GameObject[] wallObject = new GameObject[4];

    /// <summary>
    /// Holds at most one object per type. SetRoomObejct and SetExitDoor use Dictionary.Add, which
    /// throws ArgumentException when that type is already stored.
    /// </summary>
    private Dictionary<RoomObject.ObjectType, GameObject> roomObjects =
        new Dictionary<RoomObject.ObjectType, GameObject>();

    /// <summary>
    /// Grid column and row. x grows to the right and y grows upward, since UP adds one to positionY
    /// in MoveRoom.
    /// </summary>
    public int positionX;
    public int positionY;

    /// <summary>
    /// True while this room is the RoomManager focus room: FocusThisRoom sets it and OffFocus
    /// clears it. Only a focused room carries the character through PreMove and RotateStep.
    /// </summary>
    public bool onFocus;

    /// <summary>
    /// Set when a move starts and cleared at the top of EndMove. ShowEngineerArrow keeps costume
    /// arrows hidden while it is true.
    /// </summary>
    public bool isMove = false;

    /// <summary>
    /// Set by Rotate and RotateStep; RotateStep clears it once the room has settled.
    /// </summary>
    public bool isRotate = false;

    /// <summary>
    /// Last direction passed to MoveRoom. Its name string goes to the tween callbacks, and the
    /// value goes to Mirror.MoveLinkMirrorRoom.
    /// </summary>
    public RoomMoveDirection moveDirection = RoomMoveDirection.UP;

    /// <summary>
    /// Horizontal offset from the room centre at which SetIAPPhone places the phone object.
    /// </summary>
    public float iapPhoneX;

    /// <summary>
    /// Set by MoveRoomEvent and cleared near the end of EndMove. Under the ENGINEER costume a
    /// linked mirror room is moved only while it is set.
    /// </summary>
    public bool isInitialRoom = false;

    /// <summary>
    /// Seconds per frame at 30 frames per second. InitRoomPosition and BackPosition multiply it by
    /// a frame count, so a waitFrame of 15 gives a delay of about 0.5 s.
    /// </summary>
    private readonly float frameSecond = 0.03333f;

    /// <summary>
    /// Off-screen distance for the opening slide. A room starts at x ±85 or y ±60, and
    /// BackArrangeRoom sends it back there.
    /// </summary>
    private Vector2 createRoomPostion = new Vector2(85f, 60f);

    private ObjectFactory _objectFactory;

    private FXFactory _fxFactory;

    /// <summary>
    /// Id returned by RoomManager.Register in Awake and written into stage.rooms cells.
    /// SetBarrierWall treats a cell of 0 as empty, so the id only marks a cell as taken when it is
    /// nonzero.
    /// </summary>
    private int _id;

    /// <summary>
    /// Result of the last CheckRoomFit. The all-rooms check reads it on every pooled room.
    /// </summary>
    private bool isGoalPosition = false;

    private Transform myTransform;

    /// <summary>
    /// Set when a Mirror object is added. It toggles its halo with focus and is told to move its
    /// linked room after this room moves.
    /// </summary>
    private Mirror myMirror;

    public int id
    {
        get { return _id; }
    }

    /// <summary>
    /// Serialized, so it can come from the scene or prefab. SetEventID only overwrites it while it
    /// is still 0.
    /// </summary>
    [SerializeField] private int eventid;

    public int eventID
    {
        get { return eventid; }
    }

    /// <summary>
    /// Decides whether the rotate arrow may show. OnCheckIsEnableRotate sets it from the presence
    /// of a Compass child, StartMove clears it for the trip, and EndMove recomputes it.
    /// </summary>
    public bool isPossibleRotation = false;

    /// <summary>
    /// While isWallColorChange is true, LateUpdate calls RoomWallColorChange(wallColorState) every
    /// frame. State 1 raises the wall material blend and state -1 lowers it, and each step clears
    /// the flag when it reaches its limit.
    /// </summary>
    public bool isWallColorChange = false;
    private int wallColorState = 0;
    public bool IsGaolPositioon => isGoalPosition;

    /// <summary>
    /// Disabling switches the arrow buttons off at once. Enabling calls Update directly, so the
    /// arrows are redrawn in the same frame instead of the next one.
    /// </summary>
    public void SetEnableArrows(bool bIsEnable)
    {
        m_bIsEnableArrow = bIsEnable;
        if (m_bIsEnableArrow == false)
        {
            this.roomArrow.OffArrowButton();
        }
        else
        {
            Update();
        }
    }

    /// <summary>
    /// Only clears the grid cell; positionX and positionY keep their old values.
    /// </summary>
    public void EmptyCurrentRoomPosition()
    {
        var gc = GameContext.GetInstance;
        gc.stage.rooms[positionX, positionY] = 0;
        // 현재 자리에서는 룸을 사용하지 않음.
    }

    /// <summary>
    /// Places the room at once, with no tween, and claims the new cell. The previous cell is not
    /// cleared here; EmptyCurrentRoomPosition does that.
    /// </summary>
    public void SetRoomPosition(int x, int y)
    {
        var gc = GameContext.GetInstance;
        gc.stage.rooms[x, y] = _id;
        this.positionX = x;
        this.positionY = y;
        // The current z goes into the offset and is added to startPosition.z. For example,
        // startPosition (-40, -30, 0) and cell (1, 2) give (-23, 8, z).
        this.myTransform.position = gc.stage.startPosition +
                                    new Vector3(this.positionX * ROOMWIDTH, this.positionY * ROOMHEIGHT,
                                        this.myTransform.position.z);
    }

    /// <summary>
    /// Starts the opening slide. It claims the target cell at once, puts the room off screen on the
    /// side named by dir (U below, R left, D above, L right), and schedules ArrangeRoom after
    /// waitFrame frames.
    /// </summary>
    public void InitRoomPosition(int x, int y, string dir, int waitFrame, bool lastRoom = false)
    {
        var gc = GameContext.GetInstance;

        gc.stage.rooms[x, y] = _id;

        this.positionX = x;
        this.positionY = y;

        // Distance along the slide axis from the off-screen start to the resting coordinate. For U
        // with startPosition.y at -30 and row 2, it is -30 + 38 + 60 = 68.
        var d = 0f;
        switch (dir)
        {
            case "U":
                myTransform.position = new Vector3(gc.stage.startPosition.x + positionX * ROOMWIDTH,
                    -createRoomPostion.y, gc.stage.startPosition.z);
                d = gc.stage.startPosition.y + this.positionY * ROOMHEIGHT + createRoomPostion.y;
                break;

            case "R":
                myTransform.position = new Vector3(-createRoomPostion.x,
                    gc.stage.startPosition.y + positionY * ROOMHEIGHT,
                    gc.stage.startPosition.z);
                d = gc.stage.startPosition.x + this.positionX * ROOMWIDTH + createRoomPostion.x;
                break;

            case "D":
                myTransform.position = new Vector3(gc.stage.startPosition.x + positionX * ROOMWIDTH,
                    createRoomPostion.y, gc.stage.startPosition.z);
                d = createRoomPostion.y - gc.stage.startPosition.y - this.positionY * ROOMHEIGHT;
                break;

            case "L":
                myTransform.position = new Vector3(createRoomPostion.x,
                    gc.stage.startPosition.y + positionY * ROOMHEIGHT,
                    gc.stage.startPosition.z);
                d = createRoomPostion.x - gc.stage.startPosition.x - this.positionX * ROOMWIDTH;
                break;
        }

        d *= 20f;

        // The delay is the frame count turned into seconds. lastRoom is passed on so that only
        // that room schedules OnAllRoomInPositionBegin.
        StartCoroutine(ArrangeRoom(dir, frameSecond * waitFrame, d, lastRoom));
    }

    /// <summary>
    /// Reverses the opening slide, sending the room off screen on the dir side. waitTime is a frame
    /// count, not seconds, because it is multiplied by frameSecond.
    /// </summary>
    public void BackPosition(string dir, float waitTime)
    {
        StartCoroutine(BackArrangeRoom(dir, frameSecond * waitTime, 1f));
    }

    /// <summary>
    /// Marks whether the room sits on goalPoint: a fit desaturates both backgrounds, and anything
    /// else restores saturation 1. onlyShowEffect stops after that marking and skips the sound,
    /// while notShowEffect skips the fit effect. Without onlyShowEffect the method then checks
    /// every pooled room. When all of them fit, it plays the completion sound and haptic, calls
    /// stage.OnRoomFit, and reruns each room with onlyShowEffect so every room shows its effect
    /// again.
    /// </summary>
    public void CheckRoomFit(bool onlyShowEffect = false, bool notShowEffect = false)
    {
        var rm = RoomManager.GetInstance;
        var gc = GameContext.GetInstance;

        if (goalPoint.x == positionX && goalPoint.y == positionY)
        {
            isGoalPosition = true;

            if (!notShowEffect)
            {
                Instantiate(fxFactory.RoomEffects[4],
                    new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z - 5), Quaternion.identity);
            }

            if (!onlyShowEffect)
            {
                gc.Audio.PlaySound("snd_ROOM_fit");
            }

            backGroundMeshRender.material.SetFloat("_saturation", 0f);
            exitBGMeshRender.material.SetFloat("_saturation", 0f);
        }
        else
        {
            isGoalPosition = false;
            backGroundMeshRender.material.SetFloat("_saturation", 1f);
            exitBGMeshRender.material.SetFloat("_saturation", 1f);
        }

        // The recursive calls at the end pass true here, which keeps them from repeating the
        // all-rooms check and the completion steps.
        if (onlyShowEffect)
            return;
        
        // Returns at the first pooled room that is not in place, so the completion steps only run
        // when every pooled room reports isGoalPosition.
        foreach (var i in rm._pool.Values)
        {
            if (!i.isGoalPosition)
                return;
        }

        print("All Rooms in place");

        gc.Audio.PlaySound("snd_ROOM_fitAll");
        gc.gcWorker.TriggerHaptic(HapticTypes.Success);
        gc.stage.OnRoomFit();

        foreach (var i in rm._pool.Values)
        {
            i.CheckRoomFit(true);
        }
    }

    /// <summary>
    /// Only records the four types, in up, right, down, left order. Start spawns the wall objects
    /// from these values, so they must be set before Start runs to appear there.
    /// </summary>
    public void SetWallType(RoomWallType up, RoomWallType right, RoomWallType down, RoomWallType left)
    {
        wall[0] = up;
        wall[1] = right;
        wall[2] = down;
        wall[3] = left;
    }

    /// <summary>
    /// A type of 0 means no part. Otherwise the factory index is type - 1. Type 2 also builds
    /// factory part 6, which becomes the shared stage.dollBody and the parent of the new part;
    /// other parts hang under the room's root. Each part is then given this room's event id and
    /// cell.
    /// </summary>
    public void SetWoodenDollParts(int type)
    {
        if (type == 0)
            return;

        var parts = objectFactory.CreateWoodenDollParts(myTransform.position, type - 1);
        if (type == 2)
        {
            var gc = GameContext.GetInstance;
            gc.stage.dollBody = objectFactory.CreateWoodenDollParts(myTransform.position, 6);
            gc.stage.dollBody.transform.parent = myTransform.root;
            parts.transform.parent = gc.stage.dollBody.transform;
        }
        else
            parts.transform.parent = myTransform.root;

        parts.GetComponent<WoodenDollParts>().Init(eventID, positionX, positionY);
    }

    /// <summary>
    /// Returns null when there is no stage. Otherwise the stage builds the doll under this room, 8
    /// units below its centre.
    /// </summary>
    public WoodenDoll SetWoodenDollComplete()
    {
        var gc = GameContext.GetInstance;
        if (gc.stage != null)
        {
            return gc.stage.CreateWoodenDoll(myTransform, new Vector3(0, -8, 0));
        }

        return null;
    }

    /// <summary>
    /// Crops one tile out of a shared background atlas. Each tile is 2/12 of the texture wide and
    /// (190/256)/4 high, and 66/256 is added to the vertical offset. Offsets count in tiles: offset
    /// (3, 1) gives a UV offset of about (0.5, 0.443). The same crop goes to the exit background.
    /// </summary>
    public void SetBgImage(Texture image, float offset_x, float offset_y)
    {
        backGroundMeshRender.material.mainTexture = image;
        var imgHeight = 190f / 256f;
        backGroundMeshRender.material.SetTextureScale("_MainTex", new Vector2(2f / 12f, imgHeight / 4f));
        var scale = backGroundMeshRender.material.GetTextureScale("_MainTex");
        backGroundMeshRender.material.SetTextureOffset("_MainTex",
            new Vector2(scale.x * offset_x, scale.y * offset_y + 66f / 256f));

        // Only rooms off their goal are forced back to full saturation; a room that fits keeps
        // what CheckRoomFit set.
        if ((goalPoint.x != positionX) || (goalPoint.y != positionY))
        {
            backGroundMeshRender.material.SetFloat("_saturation", 1f);
        }

        exitBGMeshRender.material.mainTexture = image;
        exitBGMeshRender.material.SetTextureScale("_MainTex", new Vector2(2f / 12f, imgHeight / 4f));
        exitBGMeshRender.material.SetTextureOffset("_MainTex",
            new Vector2(scale.x * offset_x, scale.y * offset_y + 66f / 256f));

        if ((goalPoint.x != positionX) || (goalPoint.y != positionY))
        {
            exitBGMeshRender.material.SetFloat("_saturation", 1f);
        }
    }

    /// <summary>
    /// Records the goal cell, then uses the map's standard point plus the goal cell as the tile
    /// offset. Each room therefore shows the picture piece of its goal cell wherever it currently
    /// sits.
    /// </summary>
    public void SetBgImage(Texture image, POINT mapStandardPoint, POINT mapGaolPoint)
    {
        goalPoint = mapGaolPoint;
        SetBgImage(image, mapStandardPoint.x + mapGaolPoint.x, mapStandardPoint.y + mapGaolPoint.y);
    }

    /// <summary>
    /// Stores the exit object under the Exit type and switches the main background child to its
    /// exit look. A second call throws from Dictionary.Add.
    /// </summary>
    public void SetExitDoor()
    {
        var exitObj = objectFactory.CreateRoomObject(RoomObject.ObjectType.Exit, myTransform.position, 0, false);
        exitObj.transform.parent = myTransform.root;
        this.roomObjects.Add(RoomObject.ObjectType.Exit, exitObj);
        myTransform.GetComponentInChildren<RoomMainBG>().SetExitBG();
    }

    /// <summary>
    /// A non-null chain lock freezes the room. CheckAvailableMove and StartRotate refuse, Update
    /// skips all arrow handling, and Vibrate plays the lock's shake animation.
    /// </summary>
    GameObject chainLock = null;

    public void SetChainLock()
    {
        chainLock = objectFactory.CreateRoomChainLock(this.myTransform);
    }

    /// <summary>
    /// Shows the barrier on each side that faces the grid edge or an empty cell, and hides it where
    /// a neighbouring room sits; forceBarrier shows all four. A room at x 0 always shows its left
    /// barrier, because the positionX &gt; 0 test fails before the array is read.
    /// </summary>
    public void SetBarrierWall(bool forceBarrier = false)
    {
        // An exception is logged together with a game snapshot instead of being thrown, so
        // barriers after the failing side keep their previous state.
        try
        {
            var gc = GameContext.GetInstance;

            if (((positionX + 1 < gc.stage.Width) && (gc.stage.rooms[positionX + 1, positionY] != 0)) && !forceBarrier)
            {
                rightBarrierWall.SetActive(false);
            }
            else
            {
                rightBarrierWall.SetActive(true);
            }

            if (((positionX > 0) && (gc.stage.rooms[positionX - 1, positionY] != 0)) && !forceBarrier)
            {
                leftBarrierlWall.SetActive(false);
            }
            else
            {
                leftBarrierlWall.SetActive(true);
            }

            if (((positionY + 1 < gc.stage.Height) && (gc.stage.rooms[positionX, positionY + 1] != 0)) && !forceBarrier)
            {
                upBarrierWall.SetActive(false);
            }
            else
            {
                upBarrierWall.SetActive(true);
            }

            if (((positionY > 0) && (gc.stage.rooms[positionX, positionY - 1] != 0)) && !forceBarrier)
            {
                downBarrierWall.SetActive(false);
            }
            else
            {
                downBarrierWall.SetActive(true);
            }
        }
        catch (Exception e)
        {
            Debug.unityLogger.LogError("[Exception]", e.Message);
            print("[StackTrace] " + e.StackTrace);
            GameContext.GetInstance.gcWorker.PrintGameSnapshotInfo();
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Compares all four slots, even after a difference is found. The array passed in needs at
    /// least four entries.
    /// </summary>
    public bool IsAnyWallTypeChanged(RoomWallType[] _wallType)
    {
        var isChanged = false;
        for (var i = 0; i < 4; i++)
        {
            if (wall[i] != _wallType[i])
            {
                isChanged = true;
            }
        }
        
        return isChanged;
    }

    /// <summary>
    /// Destroys every spawned wall except the four door types, which keep both their object and
    /// their type. Each removed side becomes None.
    /// </summary>
    public void RemoveWalls()
    {
        for (int i = 0; i < 4; i++)
        {
            if (wallObject[i] != null &&
                wall[i] != RoomWallType.Door &&
                wall[i] != RoomWallType.DoorBronze && 
                wall[i] != RoomWallType.DoorGold &&
                wall[i] != RoomWallType.DoorSilver)
            {
                Destroy(wallObject[i]);
                wallObject[i] = null;
                wall[i] = RoomWallType.None;
            }
        }
    }
    /// <summary>
    /// Spawns a wall for every side whose new type is not a door and parents it under the root's
    /// Main child. Door sides are left alone, so after RemoveWalls this rebuilds the room while
    /// existing doors stay. A side whose factory call returns null keeps its previous type in wall.
    /// </summary>
    public void SetWall(RoomWallType[] _wallType)
    {
        for (int i = 0; i < 4; i++)
        {
            if (_wallType[i] != RoomWallType.Door &&
                _wallType[i] != RoomWallType.DoorBronze && 
                _wallType[i] != RoomWallType.DoorGold &&
                _wallType[i] != RoomWallType.DoorSilver)
            {
                wallObject[i] = objectFactory.CreateRoomWall(i, _wallType[i], myTransform.position);

                if (wallObject[i] != null)
                {
                    wallObject[i].transform.parent = myTransform.root.Find("Main");
                    wall[i] = _wallType[i];
                }
            }
        }
    }
    /// <summary>
    /// Uses the wall index order (0 up, 1 right, 2 down, 3 left) and may return null.
    /// </summary>
    public GameObject GetWall(int wallDir)
    {
        return this.wallObject[wallDir];
    }

    /// <summary>
    /// Spawns dust at the middle of the chosen edge, 10 units lower in z. The effect index for each
    /// side (2 up, 0 right, 3 down, 1 left) matches the arrival effects in EndMove and
    /// ArrangeEndMove.
    /// </summary>
    public void ShowDustEffectOnWall(int wallDir)
    {
        switch (wallDir)
        {
            case 0:
                Instantiate(fxFactory.RoomEffects[2], new Vector3(myTransform.position.x, myTransform.position.y + ROOMHEIGHT / 2, myTransform.position.z - 10),
                    Quaternion.identity);
                break;
            case 1:
                Instantiate(fxFactory.RoomEffects[0], new Vector3(myTransform.position.x + ROOMWIDTH / 2, myTransform.position.y, myTransform.position.z - 10),
                    Quaternion.identity);
                break;
            case 2:
                Instantiate(fxFactory.RoomEffects[3], new Vector3(myTransform.position.x, myTransform.position.y - ROOMHEIGHT / 2, myTransform.position.z - 10),
                    Quaternion.identity);
                break;
            case 3:
                Instantiate(fxFactory.RoomEffects[1], new Vector3(myTransform.position.x - ROOMWIDTH / 2, myTransform.position.y, myTransform.position.z - 10),
                    Quaternion.identity);
                break;
        }
    }

    /// <summary>
    /// When bIsShow is true, the direction flags are recomputed by _UpdateMovableFlags right after
    /// being assigned, so what shows follows which neighbouring cells are free. When it is false,
    /// all four flags are cleared.
    /// </summary>
    public void SetShowRoomMoveArrow(bool bIsShow, bool bIsShowUp, bool bIsShowDown, bool bIsShowLeft, bool bIsShowRight)
    {
        IsShowMoveArrow = bIsShow;
        if (IsShowMoveArrow == false)
        {
            this.IsShowArrowUp = false;
            this.IsShowArrowDown = false;
            this.IsShowArrowLeft = false;
            this.IsShowArrowRight = false;
        }
        else
        {
            this.IsShowArrowUp = bIsShowUp;
            this.IsShowArrowDown = bIsShowDown;
            this.IsShowArrowLeft = bIsShowLeft;
            this.IsShowArrowRight = bIsShowRight;

            this._UpdateMovableFlags();
        }
    }

    /// <summary>
    /// Pushes the flags to the arrow UI. Under ENGINEER the plain move arrows are turned off and
    /// the costume arrows go through ShowEngineerArrow, which keeps them hidden on the focused
    /// room. Under SCIENTIST all move arrows are turned off.
    /// </summary>
    public void ShowRoomMoveArrow()
    {
        if (this.IsShowMoveArrow)
        {
            roomArrow.ArrowMoveOnOff(this.IsShowArrowUp, this.IsShowArrowRight, this.IsShowArrowDown,
                this.IsShowArrowLeft);

            var gc = GameContext.GetInstance;

            if (gc.stage != null)
            {
                switch (gc.stage.GetMapCostume())
                {
                    case HeroCostume.ENGINEER:
                        this.roomArrow.ArrowMoveOnOff(false, false, false, false);
                        this.ShowEngineerArrow(true);
                        break;
                    case HeroCostume.SCIENTIST:
                        this.roomArrow.ArrowMoveOnOff(false, false, false, false);
                        break;
                }
            }
        }
        else
        {
            this.roomArrow.ArrowMoveOnOff(false, false, false, false);
        }
    }

    public void ShowRoomRotateArrow(bool bIsShow)
    {
        roomArrow.ArrowRotateOnOff(bIsShow);
    }

    public bool IsMoveArrowActive(int moveDir)
    {
        return roomArrow.IsArrowActive(moveDir);
    }

    public void SetArrowType(int setType)
    {
        roomArrow.ArrowMoveChangeShape(setType);
    }

    /// <summary>
    /// Null data and ID 0 both mean there is no object. The save-data ID is turned into an object
    /// type and a variant number, and the object is placed PositionX units across from the room
    /// centre. Then type-specific hooks run: a Compass enables rotation, a Mirror is linked back to
    /// this room, and a bomb is attached. Every object then gets SetRoom and is stored under its
    /// type.
    /// </summary>
    public void SetRoomObejct(DataObject setObject)
    {
        if (setObject == null)
        {
            return;
        }

        if (setObject.ID == 0)
        {
            return;
        }

        GameObject pObject = null;
        var objPos = myTransform.position + new Vector3(setObject.PositionX, 0, 0);
        var number = 0;
        var eventType = ObjectIDInSaveLoadData.ConvertDataIDToType(setObject.ID, out number);
        pObject = objectFactory.CreateRoomObject(eventType, objPos, number, false);

        switch (eventType)
        {
            case RoomObject.ObjectType.Compass:
                {
                    isPossibleRotation = true;
                }
                break;
            case RoomObject.ObjectType.Mirror:
                {
                    myMirror = pObject.GetComponent<Mirror>();
                    myMirror.SetRoom(this);
                }
                break;
            case RoomObject.ObjectType.MapItem_Bomb:
                pObject.GetComponent<MapItem_Bomb>().OnAttachRoom(this);
                break;
        }
        
        pObject.GetComponent<RoomObject>().SetRoom(this);
        this.roomObjects.Add(eventType, pObject);
    }

    /// <summary>
    /// Returns null when no object of that type is stored.
    /// </summary>
    public GameObject GetRoomObject(RoomObject.ObjectType findObectType)
    {
        GameObject getObject = null;

        this.roomObjects.TryGetValue(findObectType, out getObject);

        return getObject;
    }

    /// <summary>
    /// Copies the values into a new array in dictionary order, so editing the array does not change
    /// the room's objects.
    /// </summary>
    public GameObject[] GetRoomObjects()
    {
        var roomObjects = new GameObject[this.roomObjects.Count];
        var i = 0;
        foreach (var obj in this.roomObjects.Values)
        {
            roomObjects[i++] = obj;
        }

        return roomObjects;
    }

    public RoomWallType GetWallType(int direction)
    {
        return this.wall[direction];
    }

    /// <summary>
    /// The first nonzero id wins and later calls only log. Passing 0 leaves the id open for another
    /// call.
    /// </summary>
    public void SetEventID(int eid)
    {
        if (this.eventid == 0)
        {
            this.eventid = eid;
        }
        else
        {
            Debug.Log("Second Call : event id setting");
        }
    }

    public bool IsExistChainLock()
    {
        if (chainLock != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts Rotate. It first walks a focused character back to the centre and then lets this
    /// room's Compass rotate the rooms.
    /// </summary>
    public void EventeRotateRooms(int rotateDir)
    {
        StartCoroutine(Rotate(rotateDir));
    }

    /// <summary>
    /// Starts RotateStep. myRoom says whether the character rides with this room while it moves out
    /// and back in z.
    /// </summary>
    public void RotateRoom(int rotateDir, bool myRoom)
    {
        var gc = GameContext.GetInstance;
        var character = gc.stage.mainCharacter;

        StartCoroutine(RotateStep(rotateDir, myRoom));
    }

    /// <summary>
    /// Runs as the onstart callback of RotateStep's spin tween, with dir "1" or "-1". It turns the
    /// logical walls a quarter step, rebuilds each moved wall object on its new side with the hot
    /// wall material, and sets the hot blend of every wall to 1 so RoomWallColorChange can fade it.
    /// A chained room returns before anything changes. It also sets gc.EventOnOff, pauses the
    /// character's tweens until EndRotate, and spawns the rotate effect.
    /// </summary>
    public void StartRotate(string dir)
    {
        if (chainLock != null)
            return;

        // Both arrays are copied before any slot is overwritten, because each slot is read after
        // another slot has already been rewritten.
        var beforeWallType = wall[0];
        var beforeWallType2 = wall[1];
        var beforeWallType3 = wall[2];
        var beforeWallType4 = wall[3];

        var roomObject = wallObject[0];
        var leftRoomObject = wallObject[1];
        var downRoomObject = wallObject[2];
        var rightRoomObject = wallObject[3];

        var gc = GameContext.GetInstance;
        var character = gc.stage.mainCharacter;

        gc.EventOnOff = true;
        iTween.Pause(character.gameObject);

        if (onFocus)
        {
            character.PlayAnimationCompassStand();
        }

        var effectObject = Instantiate(fxFactory.RoomEffects[6],
            new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z + 2),
            Quaternion.identity);

        // "1" turns the walls clockwise: up goes to right, right to down, down to left and left to
        // up. For example, (Door, None, Crack, None) becomes (None, Door, None, Crack).
        if (dir == "1")
        {
            wall[0] = beforeWallType4;
            wall[1] = beforeWallType;
            wall[2] = beforeWallType2;
            wall[3] = beforeWallType3;

            // Slot 0 is nulled here, before the block for the old left wall, which may refill it
            // with the wall moved to the top.
            if (roomObject != null)
            {
                Destroy(roomObject);
                wallObject[1] = objectFactory.CreateRoomWall(1, wall[1], myTransform.position);
                wallObject[1].transform.parent = myTransform.root.Find("Main");
                var exceptDoorsRenderers = wallObject[1].GetComponentsInChildren<Renderer>();
                foreach (var r in exceptDoorsRenderers)
                {
                    if (r.name.StartsWith("wall_"))
                    {
                        r.material = fxFactory.RoomWalls[1];
                    }
                }

                wallObject[0] = null;
            }

            if (leftRoomObject != null)
            {
                Destroy(leftRoomObject);
                wallObject[2] = objectFactory.CreateRoomWall(2, wall[2], myTransform.position);
                wallObject[2].transform.parent = myTransform.root.Find("Main");
                var exceptDoorsRenderers = wallObject[2].GetComponentsInChildren<Renderer>();
                foreach (var r in exceptDoorsRenderers)
                {
                    if (r.name.StartsWith("wall_"))
                    {
                        r.material = fxFactory.RoomWalls[1];
                    }
                }
            }

            if (downRoomObject != null)
            {
                Destroy(downRoomObject);
                wallObject[3] = objectFactory.CreateRoomWall(3, wall[3], myTransform.position);
                wallObject[3].transform.parent = myTransform.root.Find("Main");
                var exceptDoorsRenderers = wallObject[3].GetComponentsInChildren<Renderer>();
                foreach (var r in exceptDoorsRenderers)
                {
                    if (r.name.StartsWith("wall_"))
                    {
                        r.material = fxFactory.RoomWalls[1];
                    }
                }
            }

            if (rightRoomObject != null)
            {
                Destroy(rightRoomObject);
                wallObject[0] = objectFactory.CreateRoomWall(0, wall[0], myTransform.position);
                wallObject[0].transform.parent = myTransform.root.Find("Main");
                var exceptDoorsRenderers = wallObject[0].GetComponentsInChildren<Renderer>();
                foreach (var r in exceptDoorsRenderers)
                {
                    if (r.name.StartsWith("wall_"))
                    {
                        r.material = fxFactory.RoomWalls[1];
                    }
                }
            }
        }
        else if (dir == "-1")
        {
            // "-1" turns the walls counter-clockwise: right goes to up, down to right, left to
            // down and up to left. The effect texture is mirrored horizontally to match.
            wall[0] = beforeWallType2;
            wall[1] = beforeWallType3;
            wall[2] = beforeWallType4;
            wall[3] = beforeWallType;

            effectObject.GetComponentInChildren<Renderer>().material.SetTextureScale("_MainTex",
                new Vector2(-1, 1));

            if (roomObject != null)
            {
                Destroy(roomObject);
                wallObject[3] = objectFactory.CreateRoomWall(3, wall[3], myTransform.position);
                wallObject[3].transform.parent = myTransform.root.Find("Main");
                var exceptDoorsRenderers = wallObject[3].GetComponentsInChildren<Renderer>();
                foreach (var r in exceptDoorsRenderers)
                {
                    if (r.name.StartsWith("wall_"))
                    {
                        r.material = fxFactory.RoomWalls[1];
                    }
                }

                wallObject[0] = null;
            }

            if (leftRoomObject != null)
            {
                Destroy(leftRoomObject);
                wallObject[0] = objectFactory.CreateRoomWall(0, wall[0], myTransform.position);
                wallObject[0].transform.parent = myTransform.root.Find("Main");
                var exceptDoorsRenderers = wallObject[0].GetComponentsInChildren<Renderer>();
                foreach (var r in exceptDoorsRenderers)
                {
                    if (r.name.StartsWith("wall_"))
                    {
                        r.material = fxFactory.RoomWalls[1];
                    }
                }
            }

            if (downRoomObject != null)
            {
                Destroy(downRoomObject);
                wallObject[1] = objectFactory.CreateRoomWall(1, wall[1], myTransform.position);
                wallObject[1].transform.parent = myTransform.root.Find("Main");
                var exceptDoorsRenderers = wallObject[1].GetComponentsInChildren<Renderer>();
                foreach (var r in exceptDoorsRenderers)
                {
                    if (r.name.StartsWith("wall_"))
                    {
                        r.material = fxFactory.RoomWalls[1];
                    }
                }
            }

            if (rightRoomObject != null)
            {
                Destroy(rightRoomObject);
                wallObject[2] = objectFactory.CreateRoomWall(2, wall[2], myTransform.position);
                wallObject[2].transform.parent = myTransform.root.Find("Main");
                var exceptDoorsRenderers = wallObject[2].GetComponentsInChildren<Renderer>();
                foreach (var r in exceptDoorsRenderers)
                {
                    if (r.name.StartsWith("wall_"))
                    {
                        r.material = fxFactory.RoomWalls[1];
                    }
                }
            }
        }

        // After the swap every wall_hot renderer starts at full blend. RotateStep's later
        // wallColorState of -1 fades it back down.
        foreach (var wo in wallObject) 
        {
            if (wo != null)
            {
                var doorsRenderers = wo.GetComponentsInChildren<Renderer>();
                foreach (var r in doorsRenderers)
                {
                    if (r.name.StartsWith("wall_hot"))
                    {
                        r.material.SetFloat("_blend", 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs as the oncomplete callback of the spin tween. It resumes the character's tweens, which
    /// StartRotate paused, only when this room has focus; exceptions are logged rather than thrown.
    /// </summary>
    public void EndRotate()
    {
        try
        {
            if (onFocus)
            {
                var gc = GameContext.GetInstance;
                var character = gc.stage.mainCharacter;
                iTween.Resume(character.gameObject);
            }
        }
        catch (Exception e)
        {
            Debug.unityLogger.LogError("[Exception]", e.Message);
            Debug.Log("[StackTrace] " + e.StackTrace);
            GameContext.GetInstance.gcWorker.PrintGameSnapshotInfo();
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Event-driven move. With checkMove it refuses when the target cell is blocked or the
    /// character is in a state other than StandWait, Browse, Move, FeelAha or Stop; without it, it
    /// moves unchecked. It marks this room as the one that started the move, which EndMove reads
    /// for linked mirrors, and goes through PreMove so a focused character is handled.
    /// </summary>
    public bool MoveRoomEvent(RoomMoveDirection direction, bool checkMove = false)
    {
        isInitialRoom = true;
        var gc = GameContext.GetInstance;

        if (checkMove)
        {
            if (!CheckAvailableMove(direction))
            {

                return false;
            }

            if (((gc.stage.mainCharacter.State != CharacterState.StandWait) && (gc.stage.mainCharacter.State != CharacterState.Browse) && (gc.stage.mainCharacter.State != CharacterState.Move) && (gc.stage.mainCharacter.State != CharacterState.FeelAha) &&
                (gc.stage.mainCharacter.State != CharacterState.Stop)))
                return false;
        }

        isMove = true;
        StartCoroutine(PreMove(direction));

        return true;
    }

    /// <summary>
    /// Player-driven move. A blocked move shakes the room, and its chain lock if it has one, and
    /// returns false. The focus room moves through PreMove together with the character; when there
    /// is no character nothing moves, but true is still returned. Any other room moves straight
    /// through MoveRoom with the given MoveType.
    /// </summary>
    public bool MoveRoomObject(RoomMoveDirection direction, MoveType operatedObject = MoveType.NORMAL)
    {
        if (!CheckAvailableMove(direction))
        {
            Vibrate(direction);

            return false;
        }

        var gc = GameContext.GetInstance;

        // Only the focus room takes the PreMove path, which carries the character with it.
        if (RoomManager.GetInstance.GetFocusRoom().id == this.id)
        {
            if (gc.stage.mainCharacter != null)
            {
                print("Move Character Room");
                StartCoroutine(PreMove(direction));
            }
        }
        else
        {
            print("Move ROom");
            MoveRoom(direction, operatedObject);
        }

        return true;
    }

    /// <summary>
    /// Maps an arrow type to a move direction. Any arrow type that is not one of the four moves
    /// gives false.
    /// </summary>
    public bool CheckAvailableMove(RoomUIArrow.TYPEARROW eArrowType)
    {

        switch (eArrowType)
        {
            case RoomUIArrow.TYPEARROW.MOVE_LEFT:
                return CheckAvailableMove(RoomMoveDirection.LEFT);

            case RoomUIArrow.TYPEARROW.MOVE_RIGHT:
                return CheckAvailableMove(RoomMoveDirection.RIGHT);

            case RoomUIArrow.TYPEARROW.MOVE_UP:
                return CheckAvailableMove(RoomMoveDirection.UP);

            case RoomUIArrow.TYPEARROW.MOVE_DOWN:
                return CheckAvailableMove(RoomMoveDirection.DOWN);

        }

        return false;
    }

    /// <summary>
    /// A move is allowed only if the room is not chained, the target stays inside the stage's Width
    /// × Height grid, and RoomManager reports no room there. On a 4 × 3 stage, a room at (3, 1)
    /// cannot move RIGHT because 3 == Width - 1.
    /// </summary>
    public bool CheckAvailableMove(RoomMoveDirection direction)
    {
        if (chainLock != null)
            return false;

        var rm = RoomManager.GetInstance;
        var gc = GameContext.GetInstance;

        switch (direction)
        {
            case RoomMoveDirection.LEFT:
                if ((positionX == 0) || rm.isExistRoom(positionX - 1, positionY))
                {
                    return false;
                }

                break;
            case RoomMoveDirection.RIGHT:
                if ((positionX == gc.stage.Width - 1) || rm.isExistRoom(positionX + 1, positionY))
                {
                    return false;
                }

                break;
            case RoomMoveDirection.UP:
                if ((positionY == gc.stage.Height - 1) || rm.isExistRoom(positionX, positionY + 1))
                {
                    return false;
                }

                break;
            case RoomMoveDirection.DOWN:
                if ((positionY == 0) || rm.isExistRoom(positionX, positionY - 1))
                {
                    return false;
                }

                break;
        }

        return true;
    }
    
    /// <summary>
    /// Updates the grid first. The old cell goes to 0, the position changes by one, and the new
    /// cell gets the id, so checks made while the 0.7 s tween runs already see the room at its
    /// destination. It then logs the move, sets gc.EventOnOff and isMove, clears the character's
    /// RemoteGear, and tweens to the new cell.
    /// </summary>
    private bool MoveRoom(RoomMoveDirection direction, MoveType operatedObject = MoveType.NORMAL)
    {
        try
        {
            var gc = GameContext.GetInstance;
            gc.stage.rooms[positionX, positionY] = 0;
            moveDirection = direction;
            switch (direction)
            {
                case RoomMoveDirection.LEFT:
                    positionX--;
                    break;
                case RoomMoveDirection.RIGHT:
                    positionX++;
                    break;
                case RoomMoveDirection.UP:
                    positionY++;
                    break;
                case RoomMoveDirection.DOWN:
                    positionY--;
                    break;
            }

            gc.stage.rooms[positionX, positionY] = _id;

            gc.playLog.MoveRoom();

            gc.EventOnOff = true;
            isMove = true;
            // Clearing RemoteGear on every move makes Update go back to recomputing the arrows
            // each frame.
            gc.stage.mainCharacter.RemoteGear = false;

            var roomMovePos =
                gc.stage.startPosition + new Vector3(positionX * ROOMWIDTH, positionY * ROOMHEIGHT, 0);

            var easeType = iTween.EaseType.easeOutExpo;
            switch (operatedObject)
            {
                case MoveType.NORMAL:
                    gc.Audio.PlaySound("snd_ROOM_move");
                    break;
                case MoveType.MAGNET:
                    easeType = iTween.EaseType.easeInOutCirc;
                    gc.Audio.PlaySound("snd_ROOM_move_magnet");
                    break;
                case MoveType.REMOTECONTROL:
                    gc.Audio.PlaySound("snd_ROOM_move");
                    break;
                default:
                    gc.Audio.PlaySound("snd_ROOM_move");
                    break;
            }

            // iTween reaches StartMove and EndMove by name through messages on this GameObject,
            // each with the direction name, so renaming those methods breaks the move without any
            // compile error.
            iTween.MoveTo(gameObject, iTween.Hash("position", roomMovePos, "time", 0.7f, "easeType", easeType.ToString(),
                "onstart", "StartMove", "onstartparams", moveDirection.ToString(),
                "oncomplete", "EndMove", "oncompleteparams", moveDirection.ToString()));
        }
        catch (Exception e)
        {
            Debug.unityLogger.LogError("[Exception]", e.Message);
            Debug.Log("[StackTrace] " + e.StackTrace);
            GameContext.GetInstance.gcWorker.PrintGameSnapshotInfo();
            Debug.LogException(e);
        }

        // Returns true even when an exception was caught and logged.
        return true;
    }

    /// <summary>
    /// Feedback for a refused move. A chained room plays its lock animation for the direction (LEFT
    /// plays lock_s_R, RIGHT plays lock_s_L) and queues idle_loop. If the lock has no Animation,
    /// the method returns before the shake that every other room gets.
    /// </summary>
    public void Vibrate(RoomMoveDirection movDir)
    {
        if (chainLock != null)
        {
            var anim = chainLock.GetComponentInChildren<Animation>();

            if (anim == null)
                return;

            switch (movDir)
            {
                case RoomMoveDirection.LEFT:
                    anim.Rewind("lock_s_R");
                    anim.CrossFade("lock_s_R");
                    anim.CrossFadeQueued("idle_loop");
                    break;

                case RoomMoveDirection.RIGHT:
                    anim.Rewind("lock_s_L");
                    anim.CrossFade("lock_s_L");
                    anim.CrossFadeQueued("idle_loop");
                    break;

                case RoomMoveDirection.UP:
                    anim.Rewind("lock_s_up");
                    anim.CrossFade("lock_s_up");
                    anim.CrossFadeQueued("idle_loop");
                    break;

                case RoomMoveDirection.DOWN:
                    anim.Rewind("lock_s_down");
                    anim.CrossFade("lock_s_down");
                    anim.CrossFadeQueued("idle_loop");
                    break;
            }
        }

        // Short rotation shake of 10 degrees on x and y for 0.3 s.
        iTween.ShakeRotation(gameObject, iTween.Hash("x", 10f, "y", 10f, "time", 0.3f));
    }

    /// <summary>
    /// Registers as the RoomManager focus room and lights the mirror halo. OffFocus is the matching
    /// call that undoes it.
    /// </summary>
    public void FocusThisRoom()
    {
        RoomManager.GetInstance.SetfocusRoom(this);
        onFocus = true;
        if (myMirror != null)
        {
            myMirror.TurnHaloEffect(true);
        }
    }

    public void OffFocus()
    {
        onFocus = false;
        if (myMirror != null)
        {
            myMirror.TurnHaloEffect(false);
        }
    }

    /// <summary>
    /// Returns the WallState of a cracked wall on that side. It returns null when the side is not
    /// Crack or has no object, and it changes nothing.
    /// </summary>
    public WallState WillDamageWall(int wallDir)
    {
        WallState wallState = null;
        if ((wall[wallDir] == RoomWallType.Crack))
        {
            if (wallObject[wallDir] != null)
            {
                wallState = wallObject[wallDir].GetComponent<WallState>();
            }
        }

        return wallState;
    }

    /// <summary>
    /// Marks a cracked wall as Collapse before it is destroyed, so the side no longer reads as
    /// Crack. PreMove treats Collapse like an open side.
    /// </summary>
    public void PreDamageWall(int wallDir)
    {
        if ((wall[wallDir] == RoomWallType.Crack))
        {
            if (wallObject[wallDir] != null)
            {
                wall[wallDir] = RoomWallType.Collapse;
            }

        }
    }

    /// <summary>
    /// Destroys a Crack or Collapse wall on that side and spawns the break effect RoomEffects[9 +
    /// wallDir], offset by the prefab's own position, so wallDir 2 uses effect 11. It then logs the
    /// destruction and sets the side to None. Returns false for any other type or when the side has
    /// no object.
    /// </summary>
    public bool BeDamagedWall(int wallDir)
    {
        if (wall[wallDir] == RoomWallType.Crack || wall[wallDir] == RoomWallType.Collapse)
        {
            if (wallObject[wallDir] != null)
            {
                Destroy(wallObject[wallDir]);
                this.wallObject[wallDir] = null;
                Instantiate(fxFactory.RoomEffects[9 + wallDir],
                    this.myTransform.position + fxFactory.RoomEffects[9 + wallDir].transform.position,
                    Quaternion.identity);
                GameContext.GetInstance.playLog.DestoryWall();
                wall[wallDir] = RoomWallType.None;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the side that holds wallObj and plays a break effect (14 for up or down, 15 for left
    /// or right). It then destroys the object and sets the side to None; returns false when the
    /// object is not one of this room's walls.
    /// </summary>
    public bool DestroyWall(GameObject wallObj)
    {
        for (var i = 0; i < 4; i++)
        {
            if (this.wallObject[i] == wallObj)
            {
                if (i == 0 || i == 2)
                {
                    Instantiate(fxFactory.RoomEffects[14], this.wallObject[i].transform.position + fxFactory.RoomEffects[14].transform.position, Quaternion.identity);
                }
                else
                {
                    Instantiate(fxFactory.RoomEffects[15], this.wallObject[i].transform.position + fxFactory.RoomEffects[14].transform.position, Quaternion.identity);
                }
                Destroy(this.wallObject[i]);
                this.wallObject[i] = null;
                wall[i] = RoomWallType.None;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Explosion in this room. The character explodes if a collider on the character layer lies
    /// within 8.5 units of the centre, and then the stage is told of the explosion at this cell.
    /// </summary>
    public void BeDamagedUnit()
    {
        var gc = GameContext.GetInstance;

        // DamagetoCharacter
        if (Physics.CheckSphere(myTransform.position, 8.5f, 1 << LayerMask.NameToLayer("character")))
        {
            gc.stage.mainCharacter.Explosion();
        }

        if (gc.stage != null)
        {
            gc.stage.OnBombExplosion(positionX, positionY);
        }
    }

    public void OccurMagneticField()
    {
        var gc = GameContext.GetInstance;

        gc.stage.SetEvent(2);
    }

    /// <summary>
    /// Only forgets the object of that type; the GameObject itself is not destroyed.
    /// </summary>
    public void RemoveRoomObject(RoomObject.ObjectType objType)
    {
        roomObjects.Remove(objType);
    }

    /// <summary>
    /// Hides or restores the room's contents. Objects and doll parts are shifted 600 units in z
    /// rather than deactivated (-600 when shown, +600 when hidden), so show and hide calls must
    /// alternate to keep them where they belong. Walls and the chain lock are toggled with
    /// SetActive instead.
    /// </summary>
    public void WallAndObjectHidden(bool isView)
    {
        helpView = isView;

        Vector3 angle;

        if (helpView)
        {
            angle = new Vector3(0f, 0f, -600f);
        }
        else
        {
            angle = new Vector3(0f, 0f, 600f);
        }

        var gc = GameContext.GetInstance;
        if (gc.stage.dollBody != null)
        {
            gc.stage.dollBody.transform.localPosition += angle;
        }

        var dollParts = myTransform.GetComponentsInChildren<WoodenDollParts>();
        foreach (var dp in dollParts)
        {
            dp.transform.localPosition += angle;
        }

        foreach (var wall in wallObject)
        {
            if (wall != null)
                wall.SetActive(helpView);
        }

        foreach (var obj in roomObjects.Values)
        {
            if (obj != null)
            {
                obj.transform.localPosition += angle;
            }
        }

        if (chainLock != null)
            chainLock.SetActive(helpView);
    }

    /// <summary>
    /// Places a cell phone iapPhoneX units from the centre and links it to this room; always
    /// returns true.
    /// </summary>
    public bool SetIAPPhone()
    {
        var posPhone = this.myTransform.position + new Vector3(this.iapPhoneX, 0, 0);
        var phoneObject = this.objectFactory.CreateCellPhone(posPhone, false);
        var cp = phoneObject.GetComponent<CellPhone>();
        cp.SetRoom(this);

        return true;
    }

    /// <summary>
    /// Found by GameObject name on first use and cached. While no object named ObjectFactory exists
    /// it stays null and is searched for again on every access.
    /// </summary>
    protected ObjectFactory objectFactory
    {
        get
        {
            if (this._objectFactory == null)
            {
                var factoryObject = GameObject.Find("ObjectFactory");
                if (factoryObject != null)
                    this._objectFactory = factoryObject.GetComponent<ObjectFactory>();
            }

            return this._objectFactory;
        }
    }

    /// <summary>
    /// Found by name and cached in the same way as objectFactory, here for the object named
    /// FXFactory.
    /// </summary>
    protected FXFactory fxFactory
    {
        get
        {
            if (this._fxFactory == null)
            {
                var factoryObject = GameObject.Find("FXFactory");
                if (factoryObject != null)
                    this._fxFactory = factoryObject.GetComponent<FXFactory>();
            }

            return this._fxFactory;
        }
    }

    /// <summary>
    /// Gets an id from RoomManager as soon as the object exists, so InitRoomPosition and
    /// SetRoomPosition can write it into the grid. The GameObject is renamed Room followed by the
    /// id.
    /// </summary>
    private void Awake()
    {
        this._id = RoomManager.GetInstance.Register(this);
        myTransform = transform;
        myTransform.name = "Room" + _id;

        wallObject = new GameObject[4];
    }

    /// <summary>
    /// Spawns wall objects from the types recorded earlier with SetWallType and parents them under
    /// the root's Main child, which RotateStep spins. The room starts with every arrow hidden, and
    /// rotation is allowed only if a Compass child exists.
    /// </summary>
    private void Start()
    {
        for (var i = 0; i < 4; i++)
        {
            this.wallObject[i] = objectFactory.CreateRoomWall(i, wall[i], myTransform.position);
            if (wallObject[i] != null)
            {
                this.wallObject[i].transform.parent = myTransform.root.Find("Main");
            }
        }

        IsShowMoveArrow = false;
        IsShowArrowLeft = false;
        IsShowArrowRight = false;
        IsShowArrowUp = false;
        IsShowArrowDown = false;
        ShowRoomMoveArrow();
        ShowRoomRotateArrow(false);
        OnCheckIsEnableRotate();
    }

    /// <summary>
    /// Each flag is true only where CheckAvailableMove allows that direction; with no stage, all
    /// four are false.
    /// </summary>
    void _UpdateMovableFlags()
    {
        var gc = GameContext.GetInstance;

        if (gc.stage == null) {
            this.IsShowArrowUp = false;
            this.IsShowArrowRight = false;
            this.IsShowArrowDown = false;
            this.IsShowArrowLeft = false;
        } else {
            this.IsShowArrowUp = this.CheckAvailableMove(RoomMoveDirection.UP);
            this.IsShowArrowRight = this.CheckAvailableMove(RoomMoveDirection.RIGHT);
            this.IsShowArrowDown = this.CheckAvailableMove(RoomMoveDirection.DOWN);
            this.IsShowArrowLeft = this.CheckAvailableMove(RoomMoveDirection.LEFT);
        }

    }

    /// <summary>
    /// Per-frame arrow refresh. It is skipped when arrows are disabled, when the room is chained,
    /// or when there is no character. Unless the character has RemoteGear, the costume checks run
    /// and SetActiveArrow recomputes the flags; the move arrows are then redrawn if they are shown.
    /// </summary>
    private void Update()
    {
        if (m_bIsEnableArrow == false)
        {
            return;
        }

        if (chainLock == null)
        {
            var gc = GameContext.GetInstance;
            Character character = null;
            if (gc.stage != null)
            {
                character = gc.stage.mainCharacter;
            }

            if (character == null)
                return;

            // With RemoteGear set, this frame's recomputation is skipped and only the existing
            // flags are redrawn.
            if (!character.RemoteGear)
            {
                if (GameContext.GetInstance.stage != null)
                {
                    switch (GameContext.GetInstance.stage.GetMapCostume())
                    {
                        case HeroCostume.ENGINEER:
                            this._CheckRoomArrowEngineer();
                            break;

                        case HeroCostume.SCIENTIST:
                            this._CheckRoomArrowScientist();
                            break;
                    }
                }

                SetActiveArrow();
            }

            if (this.IsShowMoveArrow)
            {
                ShowRoomMoveArrow();
            }
        }
    }

    /// <summary>
    /// During play and while not paused, the focused room hides its own move arrows and shows the
    /// rotate arrow if it holds a Compass. SetActiveArrow, which Update calls right after this,
    /// recomputes these flags.
    /// </summary>
    private void _CheckRoomArrowEngineer()
    {
        if (GameContext.GetInstance.isGameStart && (!GameContext.GetInstance.IsPause) && onFocus)
        {
            this.SetShowRoomMoveArrow(false, false, false, false, false);
            var isExistCompass = (GetRoomObject(RoomObject.ObjectType.Compass) != null);
            if (isExistCompass)
            {
                this.ShowRoomRotateArrow(true);
            }
        }
    }

    /// <summary>
    /// Same steps as the ENGINEER check, run for the SCIENTIST costume.
    /// </summary>
    private void _CheckRoomArrowScientist()
    {
        if (GameContext.GetInstance.isGameStart && (!GameContext.GetInstance.IsPause) && this.onFocus)
        {
            this.SetShowRoomMoveArrow(false, false, false, false, false);
            var isExistCompass = (GetRoomObject(RoomObject.ObjectType.Compass) != null);
            if (isExistCompass)
            {
                this.ShowRoomRotateArrow(true);
            }
        }
    }

    /// <summary>
    /// Runs one blend step each frame, after Update, until RoomWallColorChange clears the flag.
    /// </summary>
    private void LateUpdate()
    {
        if (isWallColorChange)
        {
            RoomWallColorChange(wallColorState);
        }
    }

    /// <summary>
    /// Turns the move arrows off when the room is disabled, so none stay visible.
    /// </summary>
    private void OnDisable()
    {
        IsShowMoveArrow = false;
        ShowRoomMoveArrow();
    }

    /// <summary>
    /// iTween onstart callback for the opening slide; it counts the rooms that are in motion.
    /// </summary>
    private void ArrangeStartMove(string arg)
    {
        arrangeRoomCount++;
    }

    /// <summary>
    /// iTween oncomplete callback for the opening slide. It plays the arrival sound and haptic,
    /// puts a dust effect on the leading edge, and shakes the camera along the slide axis, using
    /// the same dir letters as InitRoomPosition. Afterwards the room checks its fit.
    /// </summary>
    private void ArrangeEndMove(string arg)
    {
        var gc = GameContext.GetInstance;

        gc.Audio.PlaySound("snd_ROOM_arrive");
        gc.gcWorker.TriggerHaptic(HapticTypes.LightImpact);

        switch (arg)
        {
            case "R":
                Instantiate(fxFactory.RoomEffects[0],
                    new Vector3(myTransform.position.x + ROOMWIDTH / 2, myTransform.position.y, myTransform.position.z - 10),
                    Quaternion.identity);
                iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("x", 1.5f, "time", 0.3f));
                break;
            case "L":
                Instantiate(fxFactory.RoomEffects[1],
                    new Vector3(myTransform.position.x - ROOMWIDTH / 2, myTransform.position.y, myTransform.position.z - 10),
                    Quaternion.identity);
                iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("x", 1.5f, "time", 0.3f));
                break;
            case "U":
                Instantiate(fxFactory.RoomEffects[2],
                    new Vector3(myTransform.position.x, myTransform.position.y + ROOMHEIGHT / 2,
                        myTransform.position.z - 10),
                    Quaternion.identity);
                iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("y", 1.5f, "time", 0.3f));
                break;
            case "D":
                Instantiate(fxFactory.RoomEffects[3],
                    new Vector3(myTransform.position.x, myTransform.position.y - ROOMHEIGHT / 2,
                        myTransform.position.z - 10),
                    Quaternion.identity);
                iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("y", 1.5f, "time", 0.3f));
                break;
        }

        arrangeRoomCount--;

        // The character is unparented only when every sliding room has arrived and both the stage
        // and the character exist.
        if (arrangeRoomCount == 0 && gc.stage != null && gc.stage.mainCharacter != null)
        {
            gc.stage.mainCharacter.transform.parent = null;
        }

        CheckRoomFit();
    }

    /// <summary>
    /// Waits the stagger delay, then tweens to the resting cell in 2 s. The room flagged lastRoom
    /// also schedules the end of the opening.
    /// </summary>
    private IEnumerator ArrangeRoom(string dir, float waitTime, float moveTime, bool lastRoom)
    {
        yield return new WaitForSeconds(waitTime);
        var gc = GameContext.GetInstance;

        // No z is given, so the resting z is startPosition.z alone, whereas SetRoomPosition keeps
        // the current z.
        var posArrangeRoom = gc.stage.startPosition + new Vector3(positionX * ROOMWIDTH, positionY * ROOMHEIGHT);

        gc.Audio.PlaySound("snd_ROOM_move");
        iTween.MoveTo(gameObject, iTween.Hash("position", posArrangeRoom, "time", 2f,
            "onstart", "ArrangeStartMove", "onstartparams", "1",
            "oncomplete", "ArrangeEndMove", "oncompleteparams", dir));

        if (lastRoom)
        {
            // Invoke finds the method by name. The 2 s delay equals the tween time, so it fires as
            // this room lands.
            Invoke("OnAllRoomInPositionBegin", 2f);
            lastRoom = false;
        }

        yield return 0;
    }

    /// <summary>
    /// Ends the opening. It clears the background art's moving flag, marks all rooms as in place,
    /// and asks the character to go idle.
    /// </summary>
    private void OnAllRoomInPositionBegin()
    {
        print("OnAllRoomInPositionBegin called");
        FindObjectOfType<BackGroundArt>().SetIsMovingFalse();
        var gc = GameContext.GetInstance;
        gc.SetIsAllRoomInPlace(true);
        if (gc.stage.mainCharacter != null)
        {
            // Sent with DontRequireReceiver, so a character with no SetIdleState method does not
            // raise an error.
            gc.stage.mainCharacter.gameObject.SendMessage("SetIdleState", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Waits, picks the off-screen point on the dir side while keeping the other axis, waits
    /// another 0.1 s, then tweens there in 2 s. An unrecognised dir sends the room to the world
    /// origin.
    /// </summary>
    private IEnumerator BackArrangeRoom(string dir, float waitTime, float moveTime)
    {
        yield return new WaitForSeconds(waitTime);
        var backToPosition = Vector3.zero;

        switch (dir)
        {
            case "R":
                backToPosition = new Vector3(-createRoomPostion.x, myTransform.position.y, myTransform.position.z);
                break;

            case "L":
                backToPosition = new Vector3(createRoomPostion.x, myTransform.position.y, myTransform.position.z);
                break;

            case "U":
                backToPosition = new Vector3(myTransform.position.x, -createRoomPostion.y, myTransform.position.z);
                break;

            case "D":
                backToPosition = new Vector3(myTransform.position.x, createRoomPostion.y, myTransform.position.z);
                break;
        }

        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(gameObject, iTween.Hash("position", backToPosition, "time", 2f));

        GameContext.GetInstance.Audio.PlaySound("snd_ROOM_move");
        yield return 0;
    }

    /// <summary>
    /// Only a focused, visible room shows arrows, and only during play with no doll moving or
    /// combining; in those cases it returns and leaves the arrows as they were. While an event
    /// runs, the game is paused, or the character is not in StandWait, Browse, Stop or LadderMiss,
    /// every arrow goes off and the character's idle time resets. Otherwise the move arrows follow
    /// free cells, and the rotate arrow shows only for a rotatable room with no Door on its down or
    /// left wall.
    /// </summary>
    private void SetActiveArrow()
    {
        if (onFocus && helpView)
        {
            var gc = GameContext.GetInstance;

            if (!gc.isGameStart)
                return;

            if (gc.stage.IsAnyDollMoving())
                return;

            if (PlayStateManager.Instance.IsAnyDollPartsCombining())
                return;

            IsShowMoveArrow = true;

            var character = gc.stage.mainCharacter;

            if ((gc.stage.GetEvent() || gc.IsPause || ((character.State != CharacterState.StandWait) &&
                (character.State != CharacterState.Browse) && (character.State != CharacterState.Stop) &&
                (character.State != CharacterState.LadderMiss))))
            {
                IsShowArrowUp = false;
                IsShowArrowRight = false;
                IsShowArrowDown = false;
                IsShowArrowLeft = false;
                ShowRoomMoveArrow();
                this.roomArrow.ArrowRotateOnOff(false);
                character.ResetIdleTime();
                return;
            }

            this._UpdateMovableFlags();
            ShowRoomMoveArrow();

            Door backDoor = null, frontDoor = null;

            if (this.wallObject[2] != null)
            {
                backDoor = this.wallObject[2].GetComponent<Door>();
            }

            if (this.wallObject[3] != null)
            {
                frontDoor = this.wallObject[3].GetComponent<Door>();
            }

            if (isPossibleRotation == true && backDoor == null && frontDoor == null)
            {
                roomArrow.ArrowRotateOnOff(true);
            }
            else
            {
                roomArrow.ArrowRotateOnOff(false);
            }
        }
        else
        {
            this.IsShowMoveArrow = false;
            this.ShowRoomMoveArrow();
            this.roomArrow.ArrowRotateOnOff(false);
        }
    }

    /// <summary>
    /// For the focused room, the character is first walked to the room centre when it stands 3.7
    /// units or more to either side. The coroutine waits while the character is moving, plus 0.2 s,
    /// and then the Compass child rotates the rooms in rotateDir. An offset of -4 triggers the
    /// walk; -3 does not.
    /// </summary>
    private IEnumerator Rotate(int rotateDir)
    {
        var gc = GameContext.GetInstance;
        
        if (onFocus)
        {
            isRotate = true;
            var character = gc.stage.mainCharacter;
            var characterAdjustOffset = 3.7f;
            var characterOffset = character.transform.position.x - myTransform.position.x;
            var going = -1;
            
            if (characterOffset >= characterAdjustOffset)
            {
                going = 3;
            }
            else if (characterOffset <= -characterAdjustOffset)
            {
                going = 1;
            }
            
            if (going != -1)
            {
                character.TranslocatePosition(myTransform.position.x);
                
                // Polls once per frame until the walk ends.
                while (character.State == CharacterState.Move)
                {
                    yield return 0;
                }
                
                yield return new WaitForSeconds(0.2f);
            }
        }

        var compass = this.GetComponentInChildren<Compass>();

        if (compass != null)
        {
            compass.RotateCompassRooms(rotateDir);
        }

        yield return 0;
    }

    /// <summary>
    /// One blend step on every renderer whose name starts with wall. State 1 swaps in the hot
    /// material if needed and raises _blend by 0.08, clearing the flag once a value read before the
    /// step reaches 2. State -1 lowers _blend by 0.08 and, once a value read before the step is 0
    /// or less, restores the normal material and sets gc.AnnRotateRoom. Starting from 1.0, the fade
    /// down first reads 0 or below on about the 14th call.
    /// </summary>
    private void RoomWallColorChange(int state)
    {
        foreach (var doors in wallObject)
        {
            if (doors != null)
            {
                var doorsRenderers = doors.GetComponentsInChildren<Renderer>();
                foreach (var r in doorsRenderers)
                {
                    if (r.name.StartsWith("wall"))
                    {
                        float blend = 0;
                        switch (state)
                        {
                            case -1:
                                blend = r.material.GetFloat("_blend");
                                r.material.SetFloat("_blend", blend - 0.08f);
                                if (blend <= 0)
                                {
                                    isWallColorChange = false;
                                    r.material = fxFactory.RoomWalls[0];
                                    var gc = GameContext.GetInstance;
                                    gc.AnnRotateRoom = true;
                                }

                                break;

                            case 1:
                                if (!r.material.name.StartsWith("wall_hot"))
                                {
                                    r.material = fxFactory.RoomWalls[1];
                                }

                                blend = r.material.GetFloat("_blend");
                                r.material.SetFloat("_blend", blend + 0.08f);
                                if (blend >= 2)
                                {
                                    isWallColorChange = false;
                                }

                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Full rotation sequence. If focused, it hides the arrows; then it moves the room to z - 12
    /// over 0.7 s, with the character riding along when myRoom is true, and starts heating the
    /// walls. After 0.35 s it spins the Main child with StartRotate and EndRotate as callbacks,
    /// makes any Key glow, and 0.6 s later moves the room back. After another 0.6 s the character
    /// is released at z -2, the walls start cooling, and the arrows come back.
    /// </summary>
    private IEnumerator RotateStep(int rotateDir, bool myRoom)
    {
        if (onFocus)
        {
            GameContext.GetInstance.stage.ShowCostumeArrows(false);
            SetEnableArrows(false);
        }

        isRotate = true;
        var rotateTrans = this.myTransform.root.Find("Main");
        var character = GameContext.GetInstance.stage.mainCharacter;
        if (myRoom)
        {
            character.transform.parent = this.myTransform;
        }

        iTween.MoveTo(gameObject, iTween.Hash("z", myTransform.position.z - 12, "time", 0.7f));
        iTween.RotateTo(character.gameObject, Vector3.zero, 0.5f);
        var gc = GameContext.GetInstance;
        gc.Audio.PlaySound("snd_ROOM_move");

        isWallColorChange = true;
        wallColorState = 1;
        yield return new WaitForSeconds(0.35f);
        if (myRoom)
        {
            character.transform.parent = null;
        }

        // The target is two whole turns per unit of rotateDir; rotateDir 1 gives -720 degrees. The
        // Main child therefore ends at z 0, and the quarter turn reaches the walls only through
        // StartRotate's rebuilding.
        float a = -(float) rotateDir * 360 * 2;

        // The callback targets point back to this GameObject because the tween runs on the Main
        // child, which does not have these methods.
        iTween.RotateTo(rotateTrans.gameObject, iTween.Hash("z", a, "time", 1f,
            "onstart", "StartRotate", "onstarttarget", gameObject, "onstartparams", rotateDir.ToString(),
            "oncomplete", "EndRotate", "oncompletetarget", gameObject, "oncompleteparams", "0",
            "easeType", iTween.EaseType.easeOutCirc));

        gc.Audio.PlaySound("snd_ROOM_rotate");

        GameObject ro = null;
        if (this.roomObjects.TryGetValue(RoomObject.ObjectType.Key, out ro))
        {
            var key = ro.GetComponent<Key>();
            key.SetKeyGlow();
        }
        
        yield return new WaitForSeconds(0.6f);

        iTween.MoveTo(gameObject, iTween.Hash("z", myTransform.position.z + 12, "time", 1f));
        
        if (myRoom)
        {
            character.transform.parent = this.myTransform;
        }


        gc.Audio.PlaySound("snd_ROOM_move");

        yield return new WaitForSeconds(0.6f);
        if (myRoom)
        {
            character.transform.parent = null;
            character.transform.position = new Vector3(character.transform.position.x, character.transform.position.y,
                -2);
        }

        isRotate = false;
        wallColorState = -1;
        gc.Audio.PlaySound("snd_ROOM_arrive");
        gc.gcWorker.TriggerHaptic(HapticTypes.LightImpact);
        isWallColorChange = true;

        Instantiate(fxFactory.RoomEffects[8], myTransform.position, Quaternion.identity);

        yield return 0;
        if (onFocus)
        {
            GameContext.GetInstance.stage.ShowCostumeArrows(true);
            SetEnableArrows(true);
        }
    }

    /// <summary>
    /// Prepares a focused room's move. The character is parented to the room's root so it travels
    /// with the room. When it stands 3.7 units or more from the centre it is first walked there,
    /// unless the room moves away from it and the wall on its side is of a type other than None or
    /// Collapse; in that case PlayAnimationInertia gets true instead.
    /// </summary>
    private IEnumerator PreMove(RoomMoveDirection direction)
    {
        if (onFocus)
        {
            var gc = GameContext.GetInstance;
            var character = gc.stage.mainCharacter;
            gc.stage.mainCharacter.transform.parent = myTransform.root;
            var characterAdjustOffset = 3.7f;
            var characterOffset = character.transform.position.x - myTransform.position.x;
            bool isTranslocate = false;
            if (Mathf.Abs(characterOffset) >= characterAdjustOffset)
            {
                if ((direction == RoomMoveDirection.RIGHT) && (character.transform.position.x < myTransform.position.x))
                {
                    if ((this.wall[3] != RoomWallType.Collapse) && (this.wall[3] != RoomWallType.None))
                    {
                        isTranslocate = true;
                    }
                }
                else if ((direction == RoomMoveDirection.LEFT) && (character.transform.position.x > myTransform.position.x))
                {
                    if ((this.wall[1] != RoomWallType.Collapse) && (this.wall[1] != RoomWallType.None))
                    {
                        isTranslocate = true;
                    }
                }

                if (!isTranslocate)
                {
                    character.TranslocatePosition(myTransform.position.x);
                    while (character.State == CharacterState.Move)
                    {
                        yield return 0;
                    }

                    yield return new WaitForSeconds(0.2f);
                }
            }

            character.PlayAnimationInertia(direction.ToString(), isTranslocate);
        }

        MoveRoom(direction);
        
        // Barriers are recomputed for every room, with forceBarrier false, one frame after the
        // grid change.
        yield return 0;
        RoomManager.GetInstance.SetRoomsBarreirWall(false);
    }

    /// <summary>
    /// iTween onstart callback. It notifies the stage, disables rotation for the trip, hides the
    /// ENGINEER costume arrows, attaches any doll to the room, and records the move in save data.
    /// positionX and positionY already hold the destination here, because MoveRoom updated them
    /// before starting the tween.
    /// </summary>
    private void StartMove(string arg)
    {
        var gc = GameContext.GetInstance;
        if (gc.stage != null)
        {
            gc.stage.OnRoomMoveStart();
            isPossibleRotation = false;

            if (gc.stage.GetMapCostume() == HeroCostume.ENGINEER)
            {
                ShowEngineerArrow(false);
            }

            gc.stage.AttachDollToRoom(positionX, positionY, this.myTransform);
            SaveDataManager.GetInstance.PlayData.OnRoomMove();
        }
    }

    /// <summary>
    /// iTween oncomplete callback, given the direction name. It plays arrival feedback with a dust
    /// effect on the leading edge and a camera shake, releases a focused character, and moves any
    /// linked mirror room. It then ends doll moves, checks the fit, recomputes rotation and
    /// detaches dolls; exceptions are logged rather than thrown.
    /// </summary>
    private void EndMove(string arg)
    {
        try
        {
            isMove = false;
            var gc = GameContext.GetInstance;

            gc.Audio.PlaySound("snd_ROOM_arrive");
            gc.gcWorker.TriggerHaptic(HapticTypes.LightImpact);

            var relativePos = new POINT(0, 0);
            switch (arg)
            {
                case "RIGHT":
                    Instantiate(fxFactory.RoomEffects[0],
                        new Vector3(myTransform.position.x + ROOMWIDTH / 2, myTransform.position.y,
                            myTransform.position.z - 10),
                        Quaternion.identity);
                    iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("x", 1.5f, "time", 0.3f));
                    relativePos.x = -1;
                    break;
                case "LEFT":
                    Instantiate(fxFactory.RoomEffects[1],
                        new Vector3(myTransform.position.x - ROOMWIDTH / 2, myTransform.position.y,
                            myTransform.position.z - 10),
                        Quaternion.identity);
                    iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("x", 1.5f, "time", 0.3f));
                    relativePos.x = 1;
                    break;
                case "UP":
                    Instantiate(fxFactory.RoomEffects[2],
                        new Vector3(myTransform.position.x, myTransform.position.y + ROOMHEIGHT / 2,
                            myTransform.position.z - 10),
                        Quaternion.identity);
                    iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("y", 1.5f, "time", 0.3f));
                    relativePos.y = -1;
                    break;
                case "DOWN":
                    Instantiate(fxFactory.RoomEffects[3],
                        new Vector3(myTransform.position.x, myTransform.position.y - ROOMHEIGHT / 2,
                            myTransform.position.z - 10),
                        Quaternion.identity);
                    iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("y", 1.5f, "time", 0.3f));
                    relativePos.y = 1;
                    break;
            }

            // Under ENGINEER, a room without focus shows its costume arrows again once it has
            // arrived; isMove is already false, so ShowEngineerArrow's check can pass.
            if (gc.stage.GetMapCostume() == HeroCostume.ENGINEER)
            {
                if ((isInitialRoom) && (myMirror != null))
                {
                    myMirror.MoveLinkMirrorRoom(moveDirection);
                }

                if (onFocus)
                {
                    gc.stage.mainCharacter.transform.parent = null;
                }
                else
                {
                    ShowEngineerArrow(true);
                }
            }
            else if (onFocus)
            {
                if (gc.stage != null)
                {
                    if (gc.stage.mainCharacter != null)
                    {
                        gc.stage.mainCharacter.transform.parent = null;
                    }

                    gc.stage.OnClearAnnMovement();
                    if (myMirror != null)
                    {
                        myMirror.MoveLinkMirrorRoom(moveDirection);
                    }

                }
            }

            isInitialRoom = false;
            // A collider on the woodenDoll layer within 7 units of the centre tells the stage that
            // a doll move ended at this cell.
            if (Physics.CheckSphere(myTransform.position, 7f, 1 << LayerMask.NameToLayer("woodenDoll")))
            {
                gc.stage.SetRoomDollMoveEnd(positionX, positionY);
            }

            CheckRoomFit();
            if (gc.stage != null)
            {
                gc.stage.OnRoomMoveEnd();
                OnCheckIsEnableRotate();
                gc.stage.DetachDollToRoom(positionX, positionY);
            }
        }
        catch (Exception e)
        {
            Debug.unityLogger.LogError("[Exception]", e.Message);
            Debug.Log("[StackTrace] " + e.StackTrace);
            GameContext.GetInstance.gcWorker.PrintGameSnapshotInfo();
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Rotation is allowed exactly when GetComponentInChildren finds an active Compass on this
    /// object or its children.
    /// </summary>
    public void OnCheckIsEnableRotate()
    {
        var obj = this.gameObject.GetComponentInChildren<Compass>();
        if (obj != null)
        {
            isPossibleRotation = true;
        }
        else
        {
            isPossibleRotation = false;
        }
    }

    /// <summary>
    /// Costume arrows are shown by moving them to z -5 and hidden by moving them to z -1000. An
    /// arrow shows only when asked, on a room that is neither focused nor moving, and only when a
    /// move in that arrow's direction is possible.
    /// </summary>
    public void ShowEngineerArrow(bool bIsShow)
    {
        var arrows = this.GetComponentsInChildren<RoomUIArrow>();
        foreach (var arrow in arrows)
        {
            if (arrow.IsCostumeArrow())
            {
                var arrowZ = -1000f;
                if (bIsShow && !onFocus && !isMove && CheckAvailableMove(arrow.arrowType))
                {
                    arrowZ = -5f;
                }

                arrow.transform.position = new Vector3(arrow.transform.position.x, arrow.transform.position.y, arrowZ);
            }
        }
    }

    /// <summary>
    /// Toggles the highlight on costume arrows only; plain move arrows are left alone.
    /// </summary>
    public void ShowEngineerArrowHighLight(bool bIsShow)
    {
        var arrows = this.GetComponentsInChildren<RoomUIArrow>();
        foreach (var arrow in arrows)
        {
            if (arrow.IsCostumeArrow())
            {
                arrow.ShowHighlight(bIsShow);
            }
        }
    }
}
