/*
 * A Unity immediate-mode GUI window for editing one room of a grid map: it keeps a local copy of
 * the room's walls, objects, doll parts, flags and event ID, and mirrors each change onto
 * map.editRoom when a registered room is open. SetViewEditRoom loads that copy from saved room
 * data, and StartEditRoom starts a blank one for an empty cell. OnGUI then draws either the editor
 * window (RoomWindow) or a clickable grid of every cell (UIStageRoom), which is used to pick a
 * goal cell or to move the room. CreateRoom asks MapTool for a new room and replays the whole
 * local copy onto it, and CloseRoom or DeleteRoom hide the window again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomInfo : MonoBehaviour
{
    public MapTool map;
    public MapGoal goal;
    private bool isView = false;         // RoomInfo UI Show
    private bool isGoalSetting = false;
    /// <summary>
    /// When true, OnGUI draws the cell grid in place of the editor window; it is set by the SetGoal
    /// and Move buttons and cleared by any grid click.
    /// </summary>
    private bool isViewRoomPosition = false;
    private int roomID = 0;

    /// <summary>
    /// Grid cell of the room being edited: it is the window title, the cell CreateRoom builds at,
    /// and it is updated when a Move succeeds.
    /// </summary>
    private POINT startPoint = POINT.zero;
    private POINT goalPoint = POINT.zero;

    /// <summary>
    /// Indexed by side as the buttons use it: 0 up, 1 right, 2 down, 3 left. Each value must be a
    /// key of the matching label dictionary, or the dictionary lookup in RoomWindow throws.
    /// </summary>
    private int[] wallType = new int[4];
    private bool woodenDoll = false;
    private bool exit = false;
    private bool hero = false;
    private bool beTied = false;
    private int eventID = 0;

    /// <summary>
    /// Fixed slot layout filled in Awake: 0-2 compass, 3-5 mirror, 6-8 phone (subtypes 0-2 each),
    /// then one slot per remaining object type up to 18. SetViewEditRoom's index arithmetic depends
    /// on this order.
    /// </summary>
    private GeneralOBJ[] generalOBJ = new GeneralOBJ[19];

    private string[] dollPartsNames = new string[6];
    private bool[] isSetDollParts = new bool[6];

    /// <summary>
    /// Button labels keyed by wall value; up and down walls only cycle 0-2, while left and right
    /// walls also use the door values 4-7.
    /// </summary>
    private Dictionary<int, string> verticalWallType = new Dictionary<int, string>();
    private Dictionary<int, string> horizonWallType = new Dictionary<int, string>();

    /// <summary>
    /// Starting window position is just right of the screen centre and 200 px above it; GUI.Window
    /// writes back the dragged position each frame.
    /// </summary>
    private Rect roomInfoWindowRect = new Rect(Screen.width / 2 + 100, Screen.height / 2 - 200, 385, 500);

    /// <summary>
    /// Raw text of the event ID field; it is parsed only when the Set Event ID button is pressed or
    /// when CreateRoom runs.
    /// </summary>
    private string tempID = "";

    /// <summary>
    /// True while either the editor window or the cell grid is being shown.
    /// </summary>
    public bool IsEditing { get { return isView; } }


    private Vector2 standardRoomUIPosition = Vector2.zero;

    /// <summary>
    /// 등록된 방이 있을 때
    /// </summary>
    public void SetViewEditRoom(DataRoom editRoom, int id)
    {
        // Clears every flag, wall and toggle left over from the previous room, so only what this
        // room's data sets below ends up on.
        Release();

        roomID = id;

        // set wall
        wallType = editRoom.GetWall();

        // set doll parts info
        int[] partsIDs = editRoom.PartsnumbersOfDoll;
        for (int i = 0; i < partsIDs.Length; ++i)
        {
            // Doll part IDs are 1-based, so part 1 marks slot 0 (Head) and part 6 marks slot 5
            // (RLeg).
            isSetDollParts[partsIDs[i] - 1] = true;
        }

        // set start, goal position
        startPoint = editRoom.GetStartPoint();
        goalPoint = editRoom.GetGoalPoint();

        // set general object
        List<DataObject> dataObjects = editRoom.GetGeneralObject();
        foreach (DataObject obj in dataObjects)
        {
            int idx = 0;
            // idx comes back as a sub-index of the type; for the three-variant types below it is
            // divided by 10 to pick the variant slot.
            RoomObject.ObjectType type = ObjectIDInSaveLoadData.ConvertDataIDToType(obj.ID, out idx);

            switch (type)
            {
                case RoomObject.ObjectType.Compass:
                    // Integer division groups idx by tens, e.g. idx 15 gives 15 / 10 = 1, which
                    // sets slot 1 here (Compass2) and slot 3 + 1 = 4 for a mirror.
                    generalOBJ[idx / 10].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Mirror:
                    generalOBJ[3 + idx / 10].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Phone:
                    generalOBJ[6 + idx / 10].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Closet:
                    generalOBJ[9].IsSetting = true; ;
                    break;
                case RoomObject.ObjectType.Key:
                    generalOBJ[10].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Ventilator:
                    generalOBJ[11].IsSetting = true;
                    break;
                case RoomObject.ObjectType.VentilatorSwitch:
                    generalOBJ[12].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Magnetic:
                    generalOBJ[13].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Ladder:
                    generalOBJ[14].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Bomb:
                    generalOBJ[15].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Subway:
                    generalOBJ[16].IsSetting = true;
                    break;
                case RoomObject.ObjectType.MapItem_Bomb:
                    generalOBJ[17].IsSetting = true;
                    break;
                case RoomObject.ObjectType.MapItem_CellPhone:
                    generalOBJ[18].IsSetting = true;
                    break;
            }
        }

        // set special object
        if (map.mapTemplate.exitRoomId == id)
        {
            exit = true;
        }
        else
        {
            exit = false;
        }
        if (map.mapTemplate.startRoomId == id)
        {
            hero = true;
        }
        else
        {
            hero = false;
        }
        woodenDoll = editRoom.WoodenDoll;

        // ROOM ATTR
        if (editRoom.GetAttribute() == DataRoom.ROOM_ATTRIBUTE.BETIED)
        {
            // beTied is only ever raised here; the earlier Release call is what clears it for
            // rooms without the attribute.
            beTied = true;
        }

        // The collider of the open room stays off until CloseRoom switches it back on.
        map.editRoom.EnabledColider = false;

        // Event id
        int roomEventID = map.editRoom.GetEventRoomID();

        // The event ID is read from map.editRoom, not from the editRoom argument, and shown as
        // text for the field.
        tempID = roomEventID.ToString();

        // Set last, so OnGUI starts drawing only once every field has been loaded.
        isView = true;
    }

    /// <summary>
    /// 방이 등록 안되있을 때
    /// </summary>
    public void StartEditRoom(int x, int y, int id)
    {
        // Resets the same state Release does, but by hand, and puts both the room cell and the
        // goal on the clicked cell.
        roomID = id;

        for (int i = 0; i < wallType.Length; ++i)
        {
            wallType[i] = 0;
        }

        for (int i = 0; i < generalOBJ.Length; ++i)
        {
            generalOBJ[i].IsSetting = false;
        }

        for (int i = 0; i < isSetDollParts.Length; ++i)
        {
            isSetDollParts[i] = false;
        }

        woodenDoll = false;
        beTied = false;

        tempID = "";

        // The cell coordinates are converted through Vector2 into POINT.
        startPoint = (POINT)new Vector2(x, y);

        goalPoint = (POINT)new Vector2(x, y);

        exit = false;
        hero = false;

        isGoalSetting = false;

        isView = true;
    }

    /// <summary>
    /// 벽들의 기본값 초기화
    /// </summary>
    private void Awake()
    {
        // Runs once before any editing starts; StartEditRoom and Release assume the generalOBJ
        // slots built here already exist.
        verticalWallType.Add(0, "X");
        verticalWallType.Add(1, "Wall");
        verticalWallType.Add(2, "wk Wall");

        horizonWallType.Add(0, "X");
        horizonWallType.Add(1, "Wl");
        horizonWallType.Add(2, "Wl\nwk");
        horizonWallType.Add(4, "Dr");
        horizonWallType.Add(5, "Dr\n G");
        horizonWallType.Add(6, "Dr\n S");
        horizonWallType.Add(7, "Dr\n B");

        generalOBJ[0] = new GeneralOBJ("Compass1", new Rect(10, 240, 85, 20), RoomObject.ObjectType.Compass, 0);

        generalOBJ[1] = new GeneralOBJ("Compass2", new Rect(95, 240, 85, 20), RoomObject.ObjectType.Compass, 1);

        generalOBJ[2] = new GeneralOBJ("Compass3", new Rect(175, 240, 85, 20), RoomObject.ObjectType.Compass, 2);

        generalOBJ[3] = new GeneralOBJ("Mirror1", new Rect(10, 260, 85, 20), RoomObject.ObjectType.Mirror, 0);

        generalOBJ[4] = new GeneralOBJ("Mirror2", new Rect(95, 260, 85, 20), RoomObject.ObjectType.Mirror, 1);

        generalOBJ[5] = new GeneralOBJ("Mirror3", new Rect(175, 260, 85, 20), RoomObject.ObjectType.Mirror, 2);

        generalOBJ[6] = new GeneralOBJ("Phone1", new Rect(10, 280, 85, 20), RoomObject.ObjectType.Phone, 0);

        generalOBJ[7] = new GeneralOBJ("Phone2", new Rect(95, 280, 85, 20), RoomObject.ObjectType.Phone, 1);

        generalOBJ[8] = new GeneralOBJ("Phone3", new Rect(175, 280, 85, 20), RoomObject.ObjectType.Phone, 2);

        generalOBJ[9] = new GeneralOBJ("Closet", new Rect(10, 310, 70, 20), RoomObject.ObjectType.Closet);

        generalOBJ[10] = new GeneralOBJ("Key", new Rect(80, 310, 50, 20), RoomObject.ObjectType.Key);

        generalOBJ[11] = new GeneralOBJ("Fan", new Rect(130, 310, 50, 20), RoomObject.ObjectType.Ventilator);

        generalOBJ[12] = new GeneralOBJ("FanSwitch", new Rect(180, 310, 80, 20), RoomObject.ObjectType.VentilatorSwitch);

        generalOBJ[13] = new GeneralOBJ("Magnet", new Rect(10, 330, 70, 20), RoomObject.ObjectType.Magnetic);

        generalOBJ[14] = new GeneralOBJ("Ladder", new Rect(80, 330, 50, 20), RoomObject.ObjectType.Ladder);

        generalOBJ[15] = new GeneralOBJ("Bomb", new Rect(130, 330, 50, 20), RoomObject.ObjectType.Bomb);

        generalOBJ[16] = new GeneralOBJ("StreetCar", new Rect(180, 330, 80, 20), RoomObject.ObjectType.Subway);

        generalOBJ[17] = new GeneralOBJ("Bomb", new Rect(260, 260, 80, 20), RoomObject.ObjectType.MapItem_Bomb);

        generalOBJ[18] = new GeneralOBJ("CellPhone", new Rect(260, 280, 80, 20), RoomObject.ObjectType.MapItem_CellPhone);

        dollPartsNames[0] = "Head";
        isSetDollParts[0] = false;

        dollPartsNames[1] = "Body";
        isSetDollParts[1] = false;

        dollPartsNames[2] = "LArm";
        isSetDollParts[2] = false;

        dollPartsNames[3] = "RArm";
        isSetDollParts[3] = false;

        dollPartsNames[4] = "LLeg";
        isSetDollParts[4] = false;

        dollPartsNames[5] = "RLeg";
        isSetDollParts[5] = false;

    }

    /// <summary>
    /// Only one of the two views is drawn per frame: the cell grid while a goal or move pick is
    /// pending, otherwise the editor window.
    /// </summary>
    private void OnGUI()
    {
        if (isView)
        {
            if (isViewRoomPosition)
            {
                UIStageRoom();
            }
            else
            {
                // The window title shows the room's cell, e.g. "2 , 1 Room".
                roomInfoWindowRect = GUI.Window(1, roomInfoWindowRect, RoomWindow, startPoint.x + " , " + startPoint.y + " Room");
            }
        }
    }

    /// <summary>
    /// STAGE 의 모든 방을 보기 위해 스크린 좌표로 변환
    /// </summary>
    private void UIStageRoom()
    {
        // Buttons are 170 px wide, so starting 85 px per column left of the centre centres the
        // grid, e.g. width 3 on a 1920 px screen gives x = 705, 875 and 1045, ending at 1215.
        standardRoomUIPosition.x = Screen.width / 2 - 85 * map.width;
        // Rows are 190 px tall and drawn upward from this base, so row 0 is at the bottom and row
        // height - 1 at the top.
        standardRoomUIPosition.y = Screen.height / 2 - 85 + 95 * (map.height - 1);

        for (int i = 0; i < map.width; ++i)
        {
            for (int j = 0; j < map.height; ++j)
            {
                // goal 표시
                string goalStr = "";
                // The goal cell gets an extra "Goal" line in its button label.
                if (i == goalPoint.x && j == goalPoint.y)
                {
                    goalStr = "\nGoal";
                }

                // room index view
                if (GUI.Button(new Rect(standardRoomUIPosition.x + 170 * i, standardRoomUIPosition.y - 190 * j, 170, 190), i + "," + j + goalStr))
                {
                    // goal 설정중.
                    if (isGoalSetting)
                    {
                        // In goal mode the click only records the goal and hides the goal overlay;
                        // the room itself does not move.
                        goalPoint.x = i;
                        goalPoint.y = j;

                        if (map.editRoom != null)
                        {
                            map.editRoom.SetGoalPosition(i, j);
                        }
                        isGoalSetting = false;
                        goal.Active = false;
                    }
                    else
                    {
                        // The room cell and roomID change only when MapTool accepts the move; a
                        // refused move leaves them as they were.
                        if (map.MoveRoom(i, j))
                        {
                            startPoint.x = i;
                            startPoint.y = j;
                            roomID = map.editRoom.ID;
                        }
                    }

                    // Any click, accepted or not, returns to the editor window.
                    isViewRoomPosition = false;
                }
            }
        }
    }

    /// <summary>
    /// Room Info 창
    /// </summary>
    private void RoomWindow(int windowID)
    {
        // Only the top 20 px strip of the window drags it; the width is simply larger than the
        // window.
        GUI.DragWindow(new Rect(0, 0, 10000, 20));

        // up wall
        if (GUI.Button(new Rect(117.5f, 25, 150, 20), verticalWallType[wallType[0]]))
        {
            // Up and down walls cycle 0 -> 1 -> 2 -> 0.
            if (wallType[0] < 2)    // 0 = X, 1 = Wall, 2 = Wklk
            {
                ++wallType[0];
            }
            else
            {
                wallType[0] = 0;
            }

            if (map.editRoom != null)
            {
                map.editRoom.SetWall(0, wallType[0]);
            }
        }

        // down wall
        if (GUI.Button(new Rect(117.5f, 195, 150, 20), verticalWallType[wallType[2]]))
        {
            if (wallType[2] < 2)    // 0 = X, 1 = Wall, 2 = Wklk
            {
                ++wallType[2];
            }
            else
            {
                wallType[2] = 0;
            }

            if (map.editRoom != null)
            {
                map.editRoom.SetWall(2, wallType[2]);
            }
        }

        // left wall
        if (GUI.Button(new Rect(92.5f, 45, 25, 150), horizonWallType[wallType[3]]))
        {
            // Left and right walls cycle 0 -> 1 -> 2 -> 4 -> 5 -> 6 -> 7 -> 0; value 3 is skipped
            // because horizonWallType has no label for it.
            if (wallType[3] == 2) // 0 = X, 1 = Wall, 2 = Wklk
            {
                wallType[3] += 2;   // change for dorr
            }
            else if (wallType[3] < 7)    // Door 1
            {
                ++wallType[3];
            }
            else
            {
                wallType[3] = 0;
            }

            if (map.editRoom != null)
            {
                map.editRoom.SetWall(3, wallType[3]);
            }
        }

        // right wall
        if (GUI.Button(new Rect(267.5f, 45, 25, 150), horizonWallType[wallType[1]]))
        {
            if (wallType[1] == 2)
            {
                wallType[1] += 2;
            }
            else if (wallType[1] < 7)
            {
                ++wallType[1];
            }
            else
            {
                wallType[1] = 0;
            }

            if (map.editRoom != null)
            {
                map.editRoom.SetWall(1, wallType[1]);
            }
        }

        // wooden doll
        bool value0 = GUI.Toggle(new Rect(170, 80, 100, 20), woodenDoll, " Wooden Doll");
        // Unlike the wall and exit handlers, the event handler calls map.editRoom without a null
        // check, so it expects a registered room to be open.
        if (value0 != woodenDoll)
        {
            // When no registered room is open, the toggle changes only the local flag, which
            // CreateRoom applies later.
            if (value0)
            {
                if (map.editRoom != null)
                {
                    map.editRoom.SetWoodenDollObject();
                }
                woodenDoll = value0;
            }
            else
            {
                if (map.editRoom != null)
                {
                    map.editRoom.DeleteWoodenDollObject();
                }
                woodenDoll = value0;
            }
        }

        // exit
        bool value1 = GUI.Toggle(new Rect(170, 110, 100, 20), exit, " EXIT");
        // Turning exit on records this room in the template and places the exit object on the
        // edited room; turning it off resets the template id to 0 and removes the object from
        // whatever room MapTool holds as exitRoom.
        if (value1 != exit)
        {
            exit = value1;
            if (exit)
            {
                map.mapTemplate.exitRoomId = roomID;
                if (map.editRoom != null)
                {
                    map.editRoom.SetExitObject();
                }
            }
            else
            {
                map.mapTemplate.exitRoomId = 0;
                if (map.exitRoom != null)
                {
                    map.exitRoom.DeleteExitObject();
                }
            }
        }

        // hero
        bool value2 = GUI.Toggle(new Rect(170, 140, 100, 20), hero, " ANN");
        // Same pattern as the exit toggle, using startRoomId, the hero object and MapTool's
        // startRoom.
        if (value2 != hero)
        {
            hero = value2;
            if (hero)
            {
                map.mapTemplate.startRoomId = roomID;
                if (map.editRoom != null)
                {
                    map.editRoom.SetHeroObject();
                }
            }
            else
            {
                map.mapTemplate.startRoomId = 0;
                if (map.startRoom != null)
                {
                    map.startRoom.DeleteHeroObject();
                }
            }
        }

        // general object
        GUI.Label(new Rect(10, 215, 50, 20), "Object");

        for (int i = 0; i < generalOBJ.Length; ++i)
        {
            // TooggleButton only draws the toggle and returns its state; the change is stored here
            // after the comparison.
            bool toggle = generalOBJ[i].TooggleButton();
            if (generalOBJ[i].IsSetting != toggle)
            {
                generalOBJ[i].IsSetting = toggle;
                if (generalOBJ[i].IsSetting)
                {
                    if (map.editRoom != null)
                    {
                        // If the room refuses the object, the local toggle is turned back off so
                        // that it matches the room.
                        if (!map.editRoom.AddGeneralObject(generalOBJ[i].ObjectType, generalOBJ[i].SubType))
                        {
                            generalOBJ[i].IsSetting = false;    // 거부
                        }
                    }
                }
                else
                {
                    if (map.editRoom != null)
                    {
                        map.editRoom.DeleteGeneralObject(generalOBJ[i].ObjectType, generalOBJ[i].SubType);
                    }
                }
            }
        }

        // doll parts
        GUI.Label(new Rect(10, 360, 100, 20), "Doll parts");

        for (int i = 0; i < dollPartsNames.Length; ++i)
        {
            bool toggle = GUI.Toggle(new Rect(10 + 50 * i, 385, 50, 20), isSetDollParts[i], dollPartsNames[i]);
            if (toggle != isSetDollParts[i])
            {
                // Turning a part on is checked against every created room, including this one; if
                // any room already holds that part, the toggle simply stays off.
                if (!isSetDollParts[i])
                {
                    // 중복파츠 체크
                    GameObject[] roomArray = map.GetCreateRooms();

                    bool canSet = true;

                    foreach (GameObject createRoom in roomArray)
                    {
                        // The check passes the 1-based part ID, matching what AddDollParts
                        // receives.
                        if (createRoom.GetComponent<RoomTool>().IsSetPartsOfDoll(i + 1))
                        {
                            canSet = false;
                            break;
                        }
                    }

                    if (canSet)
                    {
                        if (map.editRoom != null)
                        {
                            map.editRoom.AddDollParts(i + 1);
                        }
                        isSetDollParts[i] = true;
                    }
                }
                else
                {
                    // Turning a part off needs no check and always clears the local flag.
                    if (map.editRoom != null)
                    {
                        map.editRoom.RemoveDollParts(i + 1);
                    }
                    isSetDollParts[i] = false;
                }
            }
        }

        // ROOM Attribute
        GUI.Label(new Rect(10, 410, 100, 20), "Room Attribute");
        bool b = GUI.Toggle(new Rect(10, 430, 100, 20), beTied, "Be tied");
        if (b != beTied)
        {
            // GUI.Toggle returned the opposite value, so inverting the flag is the same as taking
            // it.
            beTied = !beTied;
            if (map.editRoom != null)
            {
                map.editRoom.SetChainLock(beTied);
            }
        }

        GUI.Label(new Rect(130, 410, 100, 20), "Evenr Room ID");
        tempID = GUI.TextField(new Rect(250, 410, 40, 20), tempID);
        if (GUI.Button(new Rect(130, 430, 100, 20), "Set Event ID"))
        {
            // Only whole numbers of at least 1 are sent to the room; other text is just logged.
            if (int.TryParse(tempID, out eventID))
            {
                if (eventID > 0)
                {
                    map.editRoom.SetEventRoomID(eventID);
                }
                else
                {
                    Debug.Log("Event Room ID has min val 1");
                }
            }
            else
            {
                Debug.Log("Event Room Must Int Value");
            }
        }


        // close roomtool ui
        if (GUI.Button(new Rect(345, 15, 35, 20), "X"))
        {
            print("Close RoomTool");

            // Closing keeps the local edits but does not create a room.
            CloseRoom();
        }

        // create room
        if (GUI.Button(new Rect(10, 460, 80, 35), "Create"))
        {
            // CreateRoom closes the window itself, but only if MapTool returns a room.
            CreateRoom();
        }

        // delete room
        if (GUI.Button(new Rect(90, 460, 80, 35), "Remove"))
        {
            DeleteRoom();
        }

        // goal set
        if (GUI.Button(new Rect(170, 460, 80, 35), "SetGoal"))
        {
            print("SetGoal");
            // Switches to the cell grid in goal mode and shows the goal overlay sized to the map
            // and offset from the selection image's current cell.
            isViewRoomPosition = true;
            isGoalSetting = true;

            goal.Active = true;
            goal.SetTextureScale(map.width, map.height);
            goal.SetTextureOffset(map.selectImage.GetPointX(), map.selectImage.GetPointY());
        }

        // position set
        if (GUI.Button(new Rect(250, 460, 80, 35), "Move"))
        {
            print("Move");
            // Switches to the cell grid without goal mode, so the next click moves the room.
            isViewRoomPosition = true;
        }
    }

    /// <summary>
    /// 방생성 및 등록
    /// </summary>
    private void CreateRoom()
    {
        // A null result returns with the window still open and the local state unchanged.
        RoomTool editRoom = map.CreateRoom(startPoint.x, startPoint.y);

        if (editRoom == null)
        {
            return;
        }

        // Replays the locally edited state onto the new room in the order walls, objects, doll,
        // parts, attribute, hero, exit, goal, event.
        editRoom.SetWall(0, wallType[0]);
        editRoom.SetWall(1, wallType[1]);
        editRoom.SetWall(2, wallType[2]);
        editRoom.SetWall(3, wallType[3]);

        for (int i = 0; i < generalOBJ.Length; ++i)
        {
            if (generalOBJ[i].IsSetting)
            {
                // The result of AddGeneralObject is not checked here, unlike in RoomWindow.
                editRoom.AddGeneralObject(generalOBJ[i].ObjectType, generalOBJ[i].SubType);
            }
        }

        if (woodenDoll)
        {
            editRoom.SetWoodenDollObject();
        }

        for (int i = 0; i < isSetDollParts.Length; ++i)
        {
            if (isSetDollParts[i])
            {
                editRoom.AddDollParts(i + 1);
            }
        }

        if (beTied)
        {
            editRoom.SetChainLock(beTied);
        }

        if (hero)
        {
            editRoom.SetHeroObject();
        }

        if (exit)
        {
            editRoom.SetExitObject();
        }

        editRoom.SetGoalPosition(goalPoint.x, goalPoint.y);

        // Unlike the Set Event ID button, any integer that parses is passed on here, including 0
        // or negatives.
        if (int.TryParse(tempID, out eventID))
        {
            editRoom.SetEventRoomID(eventID);
        }
        else
        {
            Debug.Log("Event Room ID Error");
        }

        CloseRoom();
    }

    /// <summary>
    /// Turns back on the collider that SetViewEditRoom turned off, then releases the room from
    /// MapTool's edit slot.
    /// </summary>
    private void CloseRoom()
    {
        if (map.editRoom != null)
        {
            map.editRoom.EnabledColider = true;
            map.editRoom = null;
        }

        isView = false;
    }

    /// <summary>
    /// 방제거
    /// </summary>
    private void DeleteRoom()
    {
        if (map.editRoom != null)
        {
            map.editRoom.DeteteRoom();
        }

        isView = false;
    }

    /// <summary>
    /// Clears all edit state and hides the window; tempID and isViewRoomPosition are left as they
    /// are.
    /// </summary>
    private void Release()
    {
        isView = false;
        isGoalSetting = false;
        roomID = 0;

        startPoint = POINT.zero;
        goalPoint = POINT.zero;

        exit = false;
        hero = false;
        woodenDoll = false;

        for (int i = 0; i < wallType.Length; ++i)
        {
            wallType[i] = 0;
        }

        for (int i = 0; i < generalOBJ.Length; ++i)
        {
            generalOBJ[i].IsSetting = false;
        }

        for (int i = 0; i < isSetDollParts.Length; ++i)
        {
            isSetDollParts[i] = false;
        }

        beTied = false;
    }


    /// <summary>
    /// One toggle in the Object section of the window: its label, its position, and the object type
    /// and subtype that are passed to AddGeneralObject and DeleteGeneralObject.
    /// </summary>
    private class GeneralOBJ
    {
        private string name;
        private bool isSetting;
        private Rect buttonPosition;

        private RoomObject.ObjectType objType;
        private int objType2;


        /// <summary>
        /// 디버그 object 생성
        /// </summary>
        public GeneralOBJ(string name, Rect positon, RoomObject.ObjectType type, int extraType = 0)
        {
            this.name = name;

            isSetting = false;

            buttonPosition = positon;

            objType = type;
            objType2 = extraType;
        }

        public bool IsSetting
        {
            set
            {
                isSetting = value;
            }

            get
            {
                return isSetting;
            }
        }

        public RoomObject.ObjectType ObjectType
        {
            get
            {
                return objType;
            }
        }

        public int SubType
        {
            get
            {
                return objType2;
            }
        }

        public bool TooggleButton()
        {
            // Draws the current state and returns the user's new choice without storing it; the
            // caller commits it through IsSetting.
            return GUI.Toggle(buttonPosition, IsSetting, name);
        }
    }
}
