/*
 * Runs a level editor scene: an immediate-mode GUI picks a theme, a stage and one of four map
 * types, sizes a grid of up to 6 by 4 room slots, and places, moves and mirrors room objects held
 * in createRoom. Load and Save move data between that grid, the score window's text boxes and a
 * MapTemplate, which reads and writes the stage file chosen by themeNumber, stageNumber and
 * editMapTypeIndex. Each room is identified by width * y + x + 1, and the same id is used to flag
 * start and exit rooms and to open an empty slot for editing. Start must run before any Load,
 * because it creates the MapTemplate and records the wall offsets that SetBGSize adds to.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 맵툴의 기능을 하는 클래스.
/// 맵의 정보를 읽고 쓰며 편집 기능을 제공.
/// </summary>
public class MapTool : MonoBehaviour
{    
    #region public 변수.
        public GameObject        objRoom;                   // 이동시킬 방 오브젝트.
        public int               width          = 1;        // 가로 방 개수.
        public int               height         = 1;        // 세로 방 개수.
        /// <summary>
        /// setPhoneCount, setMirrorCount and setClosetType each hold three entries, which matches
        /// the 0..2 loop in ResetLimitedObjectCount. That method zeros them whenever the map is
        /// resized or loaded.
        /// </summary>
        public int[]             setPhoneCount  = new int[3];   // 핸드폰 개수 배치 변수.
        public int[]             setMirrorCount = new int[3];   // 거울 개수 배치 변수.
        public int[]             setClosetType  = new int[3];   // 옷장 개수 배치 변수.
        public int setSubwayCount = 0;                          // 지하철 수정 변수.
        public RoomInfo          viewEditRoom;                  // 방 조정 UI 제어용 변수.
        /// <summary>
        /// Reset to all false along with the counts above by ResetLimitedObjectCount.
        /// </summary>
        public bool[,]           setVentilatorType = new bool[3,3];     // 환풍구 배치 변수.
        public GameObject        BackGroundObj;                 // 배경 오브젝트
    
        /// <summary>
        /// CreateRoom and MoveRoom set this to the last room they touched. MoveRoom reads its
        /// stored start point to find the cell to move, so a placed room must be selected first.
        /// </summary>
        public RoomTool          editRoom;                      // 현재 수정 중인 타일.
        public MapBG             BackGroundImage;               // 전체 배경 이미지
        public SelectMapBG       selectImage;                   // 배경 이미지 보여주는 이미지
        public MapTemplate       mapTemplate;                   // 맵 데이터
    /// <summary>
    /// Set to null whenever the room grid is rebuilt by ReSetBGSize or by a successful Load.
    /// </summary>
    public RoomTool startRoom;
    public RoomTool exitRoom;
        /// <summary>
        /// Written by the costume grid and by Load from the template; its text form is kept in
        /// costumeCurrentName.
        /// </summary>
        public HeroCostume                                  costumeCurrent = HeroCostume.DEFAULT;    // 현재 히어로 코스튬.

    #endregion

    #region Private 변수
        private bool                                        bIsShowSelectCostume = false;            // 히어로 코스튬을 선택 할지.
        private string                                      costumeCurrentName = "NoCostume";        // 현재 히어로 코스튬 이름.
        /// <summary>
        /// The costume grid is drawn inside this group at the group's local origin, which is why
        /// rectCostumeSelect starts at 0,0.
        /// </summary>
        private Rect                                        rectCostumeSelectGroup = new Rect(400, 75, 500, 20); // 코스튬 선택 스크린 영역.
        private Rect                                        rectCostumeSelect = new Rect(0, 0, 500, 20);         // 코스튬 선택 스크린 영역.

        private int                                         m_nMapItemBombCount = 0;                // 폭탄 아이템을 소지하는 수.
        private int                                         m_nMapItemCellPhoneCount = 0;           // 휴대폰 아이템을 소지하는 수.
    
        private POINT                                       uiRoom = new POINT(170,190);              // UI 방 가로세로 포인터 변수.
        /// <summary>
        /// Ratio of new to old button height at the last resize in Update; uiRoom.x is multiplied
        /// by it so the buttons keep their shape.
        /// </summary>
        private float                                       uiRoomScale = 1f;
        private string                                      bubTestMsg = "Bubble Off";
        /// <summary>
        /// Room objects indexed [x, y]. The 6 by 4 size equals maxWidth and maxHeight, so the size
        /// buttons can never grow the map past the array.
        /// </summary>
        private GameObject[,]                               createRoom = new GameObject[6, 4];
        private Vector2                                     standardRoomUIPosition = Vector2.zero;    // 방 UI 위치 기준점.

        private readonly int maxWidth = 6;      // 방 가로 최대값.       
        private readonly int maxHeight = 4;     // 방 세로 최대값.
        /// <summary>
        /// Both sizes start at 0, so the first Update always sees a changed screen size and lays
        /// out the UI once.
        /// </summary>
        private int screenHeight;
        private int screenWidth;

        private bool isSetBackGroundImage = false;
        /// <summary>
        /// Offsets of the top and left background walls, read once in Start; SetBGSize adds half a
        /// room per row or column to them. bgSideX comes from the wall's z, the same axis along
        /// which SetBGSize moves the side walls.
        /// </summary>
        private float bgSideY;
        private float bgSideX;
        private GUIText mapSizeText;
        /// <summary>
        /// Zero-based indices. The files, GameContext and the labels use these values plus one.
        /// </summary>
        private int themeNumber;
        private int stageNumber;
        private bool isEditStageListView;

        #region Theme Group 변수
            private Rect themaGroupRect     = new Rect(10, 50, 300, 50);
            private Rect themaToolbarRect   = new Rect(0, 0, 300, 50);
            /// <summary>
            /// Eight labels shown four per row; themeNumber indexes this array directly.
            /// </summary>
            private string[] themaString    = new string[] { "Theme 1", "Theme 2", "Theme 3", "Theme 4", "Theme 5", "Theme 6", "Theme 7", "Theme 8"};

            private Rect stageGroupRect     = new Rect(10, 105, 300, 300);
            private Rect stageRect          = new Rect(0, 0, 280, 300);
            /// <summary>
            /// Filled by SetUISelectThemeListName with one label per stage, 25 in all, drawn five
            /// per row.
            /// </summary>
            private string[] stageString = new string[25];
        
            /// <summary>
            /// Screen.width is read once, when the component is created, so this label does not
            /// follow later resizes. By contrast, saveButtonRect.x is recomputed on every OnGUI.
            /// </summary>
            private Rect editStageNameRect = new Rect(Screen.width / 2f - 50, 10, 100, 50);
        #endregion


        #region Save Button Group 변수
            private Rect saveButtonRect     = new Rect(Screen.width - 100, 20, 80, 20);
        #endregion

        #region Stage Info Group 변수
            private Rect stageInfoWinRect       = new Rect(Screen.width - 220, 200, 200, 280);
            /// <summary>
            /// Text of the score window. Each box holds at most two characters and is parsed with
            /// int.TryParse in Save, so empty or non-numeric text is saved as 0.
            /// </summary>
            private string challengeCount1      = "";
            private string challengeCount2      = "";
            private string challengeCount3      = "";
            private string minRoomMove          = "";
            private string minObjectUse         = "";
            private string minHeroMove          = "";
            private string m_strDefaultItemUseCount     = "";
        #endregion
    #endregion

    #region public interface

        /// <summary>
        /// 해당 방을 생성.
        /// </summary>
        /// <param name="x">x 좌표</param>
        /// <param name="y">y 좌표</param>
        public RoomTool CreateRoom( int x, int y )
        {
            // An occupied cell creates nothing and returns null, so the caller must check the
            // result before using it.
            if( createRoom[x,y] != null )
                return null;

            // 생성시킬 위치 계산.
            Vector3 position = objRoom.transform.position + new Vector3(-Room.ROOMWIDTH/2 * (width-1), -Room.ROOMHEIGHT /2 * (height-1 ));
            // 위치에 방 생성.
            createRoom[x, y] = Instantiate(objRoom, position, Quaternion.identity) as GameObject;
            // 수정중 방 변경.
            editRoom = createRoom[x, y].GetComponent<RoomTool>();
            // The id is width * y + x + 1, so ids start at 1 and run row by row: with width 3,
            // cell (1, 2) gets 3 * 2 + 1 + 1 = 8. Save treats a start or exit id of 0 as unset.
            editRoom.SetStartPosition(x, y, width * y + x + 1);
            // The texture offset follows the point currently chosen in the background picker.
            editRoom.InitTextureOffset(selectImage.GetPointX(), selectImage.GetPointY());

            return editRoom;
        }

        /// <summary>
        /// 현재 수정중 방을 이동.
        /// </summary>
        /// <param name="x">이동시킬 x 좌표</param>
        /// <param name="y">이동시킬 y 좌표</param>
        public bool MoveRoom( int x, int y )
        {
            // 현재 수정 중인 방이 없으면 이동 불가 반환.
            if( editRoom == null )
                return false;

            // The source cell comes from the room's own stored start point, not from a parameter,
            // so editRoom must match what createRoom holds.
            POINT prev = editRoom.GetStartPoinstion();
            GameObject moveRoom = createRoom[prev.x, prev.y];
            GameObject changeRoom = createRoom[x, y];

            // Both branches place the rooms at this one base position; only the cell index and the
            // id change.
            Vector3 position = new Vector3(-Room.ROOMWIDTH/2 * (width-1), -Room.ROOMHEIGHT /2 * (height-1 ), 0);
            // 이동시킬 좌표에 다른 방이 있으면 서로 바꿈.
            if( changeRoom != null )
            {
                // Swap: the occupant takes the old cell and id, then editRoom is switched to the
                // moved room, so the moved room ends up selected. If x, y is the current cell,
                // changeRoom and moveRoom are the same object and it keeps its cell.
                createRoom[prev.x, prev.y] = changeRoom;
                createRoom[x, y] = moveRoom;

                changeRoom.transform.position = position;
                editRoom = changeRoom.GetComponent<RoomTool>();
                editRoom.SetStartPosition(prev.x, prev.y, width * prev.y + prev.x + 1);

                moveRoom.transform.position = new Vector3(-Room.ROOMWIDTH / 2 * (width-1), -Room.ROOMHEIGHT / 2 * (height-1), 0);
                editRoom = moveRoom.GetComponent<RoomTool>();
                editRoom.SetStartPosition(x, y, width * y + x + 1);
            }
            else
            {
                // Empty target: the old cell is cleared so the room is stored in exactly one cell.
                createRoom[prev.x, prev.y] = null;
                createRoom[x, y] = moveRoom;

                moveRoom.transform.position = position;
                editRoom = moveRoom.GetComponent<RoomTool>();
                editRoom.SetStartPosition(x, y, width * y + x + 1);
            }

            return true;
        }
    
        /// <summary>
        /// 맵에 생성된 방들을 반환.
        /// </summary>
        /// <returns>방 배열.</returns>
    public GameObject[] GetCreateRooms()
    {
        // Scans x in the outer loop and y in the inner loop over the current width by height only,
        // so rooms come out column by column. For a 2 by 2 map the order is (0,0), (0,1), (1,0),
        // (1,1), with empty cells skipped.
        List<GameObject> roomsList = new List<GameObject>();
        for (int i = 0; i < width; ++i)
        {
            for (int j = 0; j < height; ++j)
            {
                if (createRoom[i, j] != null)
                {
                    roomsList.Add(createRoom[i, j]);
                }
            }
        }

        // The array is sized to the count, so an empty map yields an empty array.
        GameObject[] retArray = new GameObject[roomsList.Count];
        roomsList.CopyTo(retArray);
        return retArray;
    }

    #endregion

    #region proerty
        public int MapItemBombCount
        {
            get
            {
                return m_nMapItemBombCount;
            }

            set
            {
                m_nMapItemBombCount = value ;
            }
        }

        public int MapItemCellPhoneCount
        {
            get
            {
                return m_nMapItemCellPhoneCount;
            }

            set
            {
                m_nMapItemCellPhoneCount = value ;
            }
        }

        /// <summary>
        /// Read from mapTemplate rather than from the score window's text box.
        /// </summary>
        public int DefaultItemUseCount { get { return mapTemplate.DefaultItemUseCount; } }
        /// <summary>
        /// Static, so the chosen map type is shared by every MapTool and is kept while the MapTest
        /// scene is loaded and this scene is opened again.
        /// </summary>
        public static int editMapTypeIndex = 0;
    #endregion

    #region Dependency Injection
        ObjectFactory _objectFactory = null;
        ObjectFactory objectFactory
        {
            get
            {
                // Found by object name on first use and cached. If no object named ObjectFactory
                // exists, null is returned and the search repeats on the next access.
                if (_objectFactory == null)
                {
                    GameObject obj = GameObject.Find("ObjectFactory");
                    if (obj != null)
                    {
                        _objectFactory = obj.GetComponent<ObjectFactory>();
                    }
                }
                return _objectFactory;
            }
        }
    #endregion

    #region UnityScriptFunction
        private void Awake()
        {
            // The background picker stays hidden until the SetBG button turns on background mode.
            BackGroundImage.gameObject.SetActive(false);
                        #region Set currunt theme and stage
            GameContext gtx = GameContext.GetInstance;
            // A non-zero ThemeLevel, as set by the MapTest button before switching scenes,
            // restores that theme and stage. GameContext stores them one-based, so 3 becomes index
            // 2.
            if ((GameContext.GetInstance.ThemeLevel != 0))
            {
                themeNumber = gtx.ThemeLevel - 1;
                stageNumber = gtx.stageLevel - 1;
            }
            #endregion

            // Builds the stage labels for the theme just chosen. Awake runs before Start, so the
            // list is ready for the first OnGUI.
            SetUISelectThemeListName();
        }
        // Use this for initialization
        void Start ()
        {
            // mapSizeText must be set before Load, because Load reaches SetBGSize, which writes
            // its text.
            mapSizeText = gameObject.GetComponent<GUIText>();
            //배경 원점 기준 생성 좌표 기준
            Transform backImageWall = BackGroundObj.transform.Find("BGWalls");
            Transform wallObj = backImageWall.Find("BGWall_U");
            // The wall offsets are read before Load moves the walls, so they hold the base
            // positions that SetBGSize grows from.
            bgSideY = wallObj.localPosition.y;
            wallObj = backImageWall.Find("BGWall_L");
            bgSideX = wallObj.localPosition.z;
            //배경 이미지 테스트용
            int test = 1;
            // Shows theme 1 first; Load switches to the selected stage's theme only when its file
            // is found.
            BackGroundImage.SetTheme(test);
            //배경 초기화
            mapTemplate = new MapTemplate();
            Load();
        }

	    void Update ()
        {
            if (Screen.height != screenHeight || Screen.width != screenWidth)
            {
                screenHeight = Screen.height;
                screenWidth = Screen.width;

                // Places the size label at mid-width, 5% of the screen height up from the bottom.
                mapSizeText.pixelOffset = new Vector2(Screen.width * 0.5f, Screen.height * 0.05f);

                int beforeHeight = uiRoom.y;
                // Button height is a fixed share of screen height, and width is scaled by the same
                // ratio. With a screen height of 940, the height goes from 190 to 200, the ratio
                // is about 1.053, and the width of 170 becomes 178.
                uiRoom.y = (int)(Screen.height / 4.7f);
                uiRoomScale = (float)uiRoom.y / (float)beforeHeight;
                uiRoom.x = (int)(uiRoomScale * uiRoom.x);
            }
        }    


        void OnGUI()
        {
            Event currentEvent = Event.current;

            UIMain(currentEvent);
            // Map type, theme, stage, save and tool buttons are drawn in every mode. The size
            // buttons and the empty-cell grid are hidden in background mode, and the grid is also
            // hidden while viewEditRoom reports that a room is being edited.
            if (!isSetBackGroundImage)
            {
                UIMapSize();
                if (!viewEditRoom.IsEditing)
                {
                    UIStageRoom();
                }
            }
            // The score window is drawn in every mode.
            MapInfo();
        }
    #endregion

    #region GUI

        private void SetUISelectThemeListName()
        {
            // File names follow theme{n}stage{NN}_{t}.map in the map folder. For example, theme
            // index 0, stage 5 and map type index 1 check theme1stage05_2.map.
            string themeName = "theme" + (themeNumber + 1).ToString();
            string mapTypeName = null;
            mapTypeName = "_" + (editMapTypeIndex + 1).ToString();
            for (int i = 0; i < stageString.Length; ++i)
            {
                // Each label gets (O) when its file exists and (X) otherwise, so the list shows
                // which stages already have data.
                stageString[i] = (i + 1).ToString("00");
                if (CFileManager.IsExistFile("map", themeName + "stage" + stageString[i] + mapTypeName + ".map"))
                {
                    stageString[i] += "(O)";
                }
                else
                {
                    stageString[i] += "(X)";
                }

                // Indices 20 to 24, that is stages 21 to 25, also get a trailing B, as in 21(X)B.
                if(i > 19)
                {
                    stageString[i] += "B";
                }
            }
        }

        /// <summary>
        /// 테마, 스테이지, 스테이지 종류 선택 및 표시. 데이터 저장 및 UI 보여짐 등의 조작을 함.
        /// </summary>
        /// <param name="e"></param>
        private void UIMain(Event e)
        {
            #region Map Type
            int preEditTypeIndex = editMapTypeIndex;
            string[] mapTypeText = { "1", "2", "3", "4" };
            editMapTypeIndex = GUI.SelectionGrid(new Rect(10f, 20f, 125f, 20f), editMapTypeIndex, mapTypeText, 4);
            // Switching the map type reloads the current theme and stage for the new type and
            // rechecks which files exist.
            if (preEditTypeIndex != editMapTypeIndex)
            {
                Load();
                SetUISelectThemeListName();
            }
            #endregion

            #region Theme & Stage Selector
            //테마 선택
            GUI.BeginGroup(themaGroupRect);
            // The event type is read for a passive control id before the grid is drawn, because
            // the grid can consume the mouse event; the saved type is then tested for MouseUp.
            EventType guiEventID = e.GetTypeForControl(GUIUtility.GetControlID(FocusType.Passive));
            int selectThemaNumber = GUI.SelectionGrid(themaToolbarRect, themeNumber, themaString, 4);
            GUI.EndGroup();

            if (guiEventID == EventType.MouseUp)
            {
                // Choosing a new theme resets the stage to the first one, loads it and opens the
                // stage list. Choosing the current theme again only toggles the list.
                if (selectThemaNumber != themeNumber)
                {
                    stageNumber = 0;
                    themeNumber = selectThemaNumber;
                    BackGroundImage.SetTheme(themeNumber + 1);
                    Load();
                    isEditStageListView = true;
                    SetUISelectThemeListName();
                }
                else
                {
                    isEditStageListView = !isEditStageListView;
                }
            }

            if (isEditStageListView)
            {
                GUI.BeginGroup(stageGroupRect);
                guiEventID = e.GetTypeForControl(GUIUtility.GetControlID(FocusType.Passive));
                int selectStageNumber = GUI.SelectionGrid(stageRect, stageNumber, stageString, 5);
                GUI.EndGroup();

                // On mouse-up the list closes; the stage is loaded only when it differs from the
                // current one.
                if (guiEventID == EventType.MouseUp)
                {
                    if (selectStageNumber != stageNumber)
                    {
                        stageNumber = selectStageNumber;
                        Load();
                    }
                    isEditStageListView = false;
                }
            }

            if (themeNumber != 98)
            {
                // With theme index 1, stage index 2 and type index 0, the label reads Theme 203_1.
                GUI.Label(editStageNameRect, themaString[themeNumber] + (stageNumber + 1).ToString("00_") + (editMapTypeIndex+1));
            }
            #endregion

            #region Save Button

                // Re-anchored every frame so the button follows the right edge after a resize.
                saveButtonRect.x = Screen.width - 100;
                if (GUI.Button(saveButtonRect, "Save"))
                {
                    Save();
                }

                // The V key saves in the same way as the button.
                if (Input.GetKeyUp(KeyCode.V))
                {
                    Save();
                }

            #endregion

            #region Change Map Image
            if (GUI.Button(new Rect(Screen.width - 100, 50, 80, 20), "SetBG"))
            {
                // Entering background mode shows the picker, hides the wall background and the
                // rooms, and sizes the picker to the map. Leaving it copies the chosen image id
                // and start point into mapTemplate and shows the rooms again with offsets from
                // that point.
                isSetBackGroundImage = !isSetBackGroundImage;
                if (isSetBackGroundImage)
                {
                    BackGroundImage.gameObject.SetActive(true);
                    BackGroundObj.SetActive(false);
                    selectImage.SetMapBGSize(width, height);
                    HideRooms();
                }
                else
                {
                    BackGroundImage.gameObject.SetActive(false);
                    BackGroundObj.SetActive(true);
                    mapTemplate.backGrooundImageID = BackGroundImage.bgID;
                    mapTemplate.SetMapBG_StartPoint(selectImage.GetPoint());
                    BackGroundImage.SelectBG(mapTemplate.backGrooundImageID);
                    ShowRooms();
                }
            }
        #endregion
        
            if (GUI.Button(new Rect(Screen.width - 100, 100, 80, 20), "MapTest"))
            {
                // 기존 데아터 불러오기.
                if(mapTemplate.LoadStage() == true)
                {
                    // 스테이지를 로드하기 위해서 조건이 필요하다.
                    GameContext GtxInst = GameContext.GetInstance;
                    // The theme and stage go to GameContext one-based, so Awake can restore them
                    // when this scene is opened again.
                    GtxInst.ThemeLevel = (themeNumber + 1);

                    GtxInst.stageLevel = (stageNumber + 1);

                    Application.LoadLevel("MapTest");
                }
                else
                {
                    print("Not Create MapData");
                }
            }

            if (GUI.Button(new Rect(Screen.width - 200, 50, 80, 20), bubTestMsg))
            {
                // Only the label changes here. It is set from MapToolData's current bubbleTest
                // flag: Bubble On while the flag is false, Bubble Off while it is true.
                if (!GameObject.Find("MapToolData").GetComponent<MapToolData>().bubbleTest)
                {
                    bubTestMsg = "Bubble On";
                }
                else
                {
                    bubTestMsg = "Bubble Off";
                }

            }

            if (GUI.Button(new Rect(Screen.width - 200, 100, 80, 20), "InvertMapH"))
            {
                // Reflects each room's column, walls and goal across the middle of the map.
                InvertRoomsPositionHorizontally();
            }

            if (GUI.Button(new Rect(400, 50, 150, 20), costumeCurrentName))
            {
                bIsShowSelectCostume = !bIsShowSelectCostume;
            }

            if( bIsShowSelectCostume )
            {
                GUI.BeginGroup(rectCostumeSelectGroup);
                guiEventID = e.GetTypeForControl(GUIUtility.GetControlID(FocusType.Passive));
                // Passing 5, which lies outside 0..4, marks no button as selected. The grid
                // returns 5 unless a button is clicked, and the switch has no case for 5, so the
                // costume stays as it was.
                int selectCostumeNumber = GUI.SelectionGrid(rectCostumeSelect, 5, 
                    new string[]{ HeroCostume.DEFAULT.ToString(), 
                        HeroCostume.HIGHSCHOOLGIRL.ToString(),
                        HeroCostume.MILITARYGIRL.ToString(),
                        HeroCostume.SCIENTIST.ToString(),
                        HeroCostume.ENGINEER.ToString() }, 5);
                GUI.EndGroup();

                if (guiEventID == EventType.MouseUp)
                {
                    HeroCostume prevCostume = costumeCurrent;

                    switch (selectCostumeNumber)
                    {
                        case 0:
                            costumeCurrent = HeroCostume.DEFAULT;
                            break;
                        case 1:
                            costumeCurrent = HeroCostume.HIGHSCHOOLGIRL;
                            break;
                        case 2:
                            costumeCurrent = HeroCostume.MILITARYGIRL;
                            break;
                        case 3:
                            costumeCurrent = HeroCostume.SCIENTIST;
                            break;
                        case 4:
                            costumeCurrent = HeroCostume.ENGINEER;
                            break;
                    }
                    costumeCurrentName = costumeCurrent.ToString();
                    // The template keeps the costume, so Save writes it and DeleteHeroObject can
                    // find the hero by that name on the next Load.
                    mapTemplate.Costume = costumeCurrent;

                    // The hero is looked up first by the name Ann(Clone), then by the previous
                    // costume's name, which is also the name DeleteHeroObject searches for.
                    GameObject heroObject = GameObject.Find("Ann(Clone)");
                    if( heroObject != null )
                    {
                        objectFactory.ChangeHeroCostume(heroObject, costumeCurrent);
                    }
                    else
                    {
                        heroObject = GameObject.Find(prevCostume.ToString());
                        if( heroObject != null )
                        {
                            objectFactory.ChangeHeroCostume(heroObject, costumeCurrent);
                        }
                    }

                    bIsShowSelectCostume = !bIsShowSelectCostume;
                }
            }
            
        }

        /// <summary>
        /// 맵의 중심 x축을 기준으로 방과 오브젝트들을 반전시킨다.
        /// </summary>
        private void InvertRoomsPositionHorizontally()
        {
            // With Width 4, maxIndexX is 3 and middleIndexX is 1, so columns 0 and 1 pair with 3
            // and 2. With Width 3, the middle column 1 is its own mirror and is only inverted in
            // place.
            int maxIndexX = mapTemplate.Width - 1;
            int middleIndexX = (int)(maxIndexX / 2.0f);
            for (int y = 0; y < mapTemplate.Height; ++y)
            {
                // Each pair is handled once, from its left member, so the loop stops at
                // middleIndexX; going further would swap the pairs back.
                for (int x = 0; x <= middleIndexX; ++x)
                {
                    // Centre column: only the walls and goal flip, and the room stays where it is.
                    if (x == (maxIndexX - x) && createRoom[x, y])
                    {
                        InvertWallsAndGoal(x, y);
                        continue;
                    }

                    if (createRoom[x, y])
                    {
                        // MoveRoom moves editRoom, so editRoom is pointed at this room first. If
                        // the mirror cell is occupied, MoveRoom swaps the two rooms, which moves
                        // both with one call.
                        editRoom = createRoom[x, y].GetComponent<RoomTool>();
                        InvertWallsAndGoal(x, y);
                        // Both rooms are inverted before the swap, because InvertWallsAndGoal
                        // finds each room by its current cell.
                        if (createRoom[maxIndexX - x, y])
                        {
                            // there are two roomes are not center
                            InvertWallsAndGoal(maxIndexX - x, y);
                        }
                        MoveRoom(maxIndexX - x, y);
                        continue;
                    }

                    // Only the right-hand cell is filled: that room is inverted and moved to the
                    // left cell.
                    if (createRoom[maxIndexX - x, y])
                    {
                        // the other room need to be inverted
                        editRoom = createRoom[maxIndexX - x, y].GetComponent<RoomTool>();
                        InvertWallsAndGoal(maxIndexX - x, y);
                        MoveRoom(x, y);
                        continue;
                    }
                }
            }
        }

        private void InvertWallsAndGoal(int x, int y)
        {
            RoomTool roomTool = createRoom[x, y].GetComponent<RoomTool>();
            int maxIndexX = mapTemplate.Width - 1;
            int[] invertWallArray = new int[4];
            int temp = 0;
            POINT inverseGoal = roomTool.GetGoalPosition();
            
            invertWallArray = roomTool.GetRoomData().GetWall();
            // Wall entries 1 and 3 are exchanged. Entry 1 is kept in temp so that its old value is
            // what goes into entry 3; entries 0 and 2 are left unchanged.
            temp = invertWallArray[1];
            roomTool.SetWall(1, invertWallArray[3]);
            roomTool.SetWall(3, temp);

            // The goal column is reflected across the map: with Width 4, a goal at x 0 moves to 3,
            // and y is kept.
            inverseGoal.x = maxIndexX - inverseGoal.x;
            roomTool.SetGoalPosition(inverseGoal.x, inverseGoal.y);
        }
    #region UIStageRoom
        private void UIStageRoom()
        {
            // Integer arithmetic centres the grid: a screen width of 1280, uiRoom.x of 170 and
            // width 3 give 640 - 85 * 3 = 385, so the buttons start at 385, 555 and 725.
            standardRoomUIPosition.x = Screen.width / 2 - (uiRoom.x / 2) * width;
            standardRoomUIPosition.y = Screen.height / 2 - uiRoom.x / 2 + (uiRoom.y / 2) * (height-1);

            for (int i = 0; i < width; ++i)
            {
                for (int j = 0; j < height; ++j)
                {
                    if (createRoom[i, j] == null)
                    {
                        // Row 0 is drawn lowest, and each higher j is placed one button height
                        // further up.
                        if (GUI.Button(
                            new Rect(standardRoomUIPosition.x + uiRoom.x * i, standardRoomUIPosition.y - uiRoom.y * j, uiRoom.x, uiRoom.y),
                            i.ToString() + "," + j.ToString()))
                        {
                            // Clicking an empty cell passes its coordinates and id to
                            // viewEditRoom; placed rooms get no button.
                            viewEditRoom.StartEditRoom(i, j, width * j + i + 1);
                        }
                    }
                }
            }
        }
    #endregion

        private void UIMapSize()
        {
            // width add button
            if (GUI.Button(new Rect(Screen.width / 2f - 65, Screen.height - 75, 25, 25), "+"))
            {
                // Width stays within 1..maxWidth and height within 1..maxHeight. Every accepted
                // change calls ReSetBGSize, which destroys all placed rooms, so resizing starts
                // the layout over.
                if (width < maxWidth)
                {
                    width++;
                    ReSetBGSize();
                }
            }

            // width decrease button
            if (GUI.Button(new Rect(Screen.width / 2f - 65, Screen.height - 45, 25, 25), "-"))
            {
                if (width > 1)
                {
                    width--;
                    ReSetBGSize();
                }
            }

            //height add button
            if (GUI.Button(new Rect(Screen.width / 2f + 40, Screen.height - 75, 25, 25), "+"))
            {
                if (height < maxHeight)
                {
                    height++;
                    ReSetBGSize();
                }
            }

            //height decrease button
            if (GUI.Button(new Rect(Screen.width / 2f + 40, Screen.height - 45, 25, 25), "-"))
            {
                if (height > 1)
                {
                    height--;
                    ReSetBGSize();
                }
            }
           
        }

        private void MapInfo()
        {
            // GUI.Window returns the rect after any dragging, so storing it keeps the window where
            // it was moved.
            stageInfoWinRect = GUI.Window(0, stageInfoWinRect, RoomWindow, "GameScore and Step Data");
        }

        void RoomWindow(int windowID)
        {
            // Only the top 20 pixels act as the drag handle.
            GUI.DragWindow(new Rect(0, 0, 10000, 20));
            GUI.Label(new Rect(10, 25, 150, 25), "PuzzleCondition1");
            // The last argument limits each box to two characters.
            challengeCount1 = GUI.TextArea(new Rect(130, 25, 50, 25), challengeCount1, 2);
            GUI.Label(new Rect(10, 55, 150, 25), "PuzzleCondition2");
            challengeCount2 = GUI.TextArea(new Rect(130, 55, 50, 25), challengeCount2, 2);
            GUI.Label(new Rect(10, 85, 150, 25), "PuzzleCondition3");
            challengeCount3 = GUI.TextArea(new Rect(130, 85, 50, 25), challengeCount3, 2);
            GUI.Label(new Rect(10, 115, 150, 25), "MinRoomMove");
            minRoomMove = GUI.TextArea(new Rect(130, 115, 50, 25), minRoomMove, 2);
            GUI.Label(new Rect(10, 145, 150, 25), "MinObjectUse");
            minObjectUse = GUI.TextArea(new Rect(130, 145, 50, 25), minObjectUse, 2);
            GUI.Label(new Rect(10, 175, 150, 25), "MinHeroMove");
            minHeroMove = GUI.TextArea(new Rect(130, 175, 50, 25), minHeroMove, 2);
            GUI.Label(new Rect(10, 205, 150, 25), "DefaultItemUseCount");
            m_strDefaultItemUseCount = GUI.TextArea(new Rect(130, 205, 50, 25), m_strDefaultItemUseCount, 2);
        }
    #endregion

    #region function
        void SetBGSize()
        {
            // Object limits are reset on every resize and every load, since both reach this
            // method.
            ResetLimitedObjectCount();
            mapSizeText.text = this.width + " X " + this.height;

            // These locals hide the fields: width and height here are half a room, while
            // this.width and this.height are room counts.
            float height = (Room.ROOMHEIGHT * 0.5f);
            float width = (Room.ROOMWIDTH * 0.5f);

            Transform backImageWall = BackGroundObj.transform.Find("BGWalls");
            // The walls move outward by half a room per room count from their base offsets; top
            // and bottom mirror each other on y, right and left on z.
            backImageWall.Find("BGWall_U").localPosition = new Vector3(0, bgSideY + height * this.height, 0);
            backImageWall.Find("BGWall_D").localPosition = new Vector3(0, -bgSideY - height * this.height, 0);
            backImageWall.Find("BGWall_R").localPosition = new Vector3(1, 0, -(bgSideX + width * this.width));
            backImageWall.Find("BGWall_L").localPosition = new Vector3(1, 0, bgSideX + width * this.width);
        }

        void ReSetBGSize()
        {
            // The template size is set first. The loop then clears the whole 6 by 4 array, not
            // just the new bounds, so no room remains outside a shrunk map.
            mapTemplate.SetMapSize(width, height);
            for (int i = 0; i < createRoom.GetLength(0); ++i)
            {
                for (int j = 0; j < createRoom.GetLength(1); ++j)
                {
                    GameObject.Destroy(createRoom[i, j]);
                    createRoom[i, j] = null;
                }
            }
            startRoom = null;
            exitRoom = null;
            SetBGSize();
        }

        /// <summary>
        /// 현재 설정을 지정한 경로에 저장.
        /// </summary>
        void Save()
        {
            // Nothing is written unless there is both a start room and an exit room; their ids
            // stay 0 until set.
            if(mapTemplate.exitRoomId == 0 || mapTemplate.startRoomId == 0)
            {
                print("[Warning] No Exit or Character");
                return;
            }
            // Only a warning; saving continues.
            if(challengeCount1 == "0" || challengeCount2 == "0")
            {
                print("[Warning] ChallengeModeCount Has not been set.");
            }
            mapTemplate.SetMapBG_StartPoint(selectImage.GetPoint());
            mapTemplate.backGrooundImageID = BackGroundImage.bgID;
            // The template's room list is rebuilt from the grid, row by row from y 0, left to
            // right.
            mapTemplate.ClearRooms();
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (createRoom[j, i] != null)
                    {
                        DataRoom getroom = createRoom[j, i].GetComponent<RoomTool>().GetRoomData();
                        mapTemplate.AddRoom(getroom);
                    }
                }
            }
            // Conditions 2 and 3 are not read from their boxes; both are half of condition 1,
            // rounded up, so 5 gives 3 and 3 gives 2. A failed TryParse stores 0.
            int.TryParse(challengeCount1, out mapTemplate.getPuzzleCondtionCount1);
            mapTemplate.getPuzzleCondtionCount2 = (int)Mathf.Ceil(mapTemplate.getPuzzleCondtionCount1 * 0.5f);
            mapTemplate.getPuzzleCondtionCount3 = (int)Mathf.Ceil(mapTemplate.getPuzzleCondtionCount1 * 0.5f);
            int.TryParse(minRoomMove, out mapTemplate.minRoomMove);
            int.TryParse(minObjectUse, out mapTemplate.minObjectUse);
            int.TryParse(minHeroMove, out mapTemplate.minHeroMove);
            int.TryParse(m_strDefaultItemUseCount, out mapTemplate.m_nDefaultItemUseCount);
            // The file is chosen by one-based theme, stage and map type, matching the names that
            // SetUISelectThemeListName checks.
            mapTemplate.CreateStage(themeNumber+1, stageNumber+1, editMapTypeIndex+1);
            print("Map Saved: " + mapTemplate.FileName);
        }


        /// <summary>
        ///  표시중인 맵 카테고리(테마와 스테이지)를 불러온다. 
        ///  해당 파일 없을 시 기본 맵을 불러온다.
        /// </summary>
        bool Load()
        {
            // The hero is deleted by the costume name of the previously loaded map, since the
            // template still holds that costume at this point.
            DeleteHeroObject();
            // The start point is reset before loading; a successful load sets it from the file.
            selectImage.InitStartPoint();
            if (mapTemplate.LoadStage(themeNumber+1, stageNumber+1, editMapTypeIndex+1))
            {
                // On success, the grid size and the costume come from the file.
                width = mapTemplate.Width;
                height = mapTemplate.Height;
                costumeCurrent = mapTemplate.Costume;
                costumeCurrentName = costumeCurrent.ToString();

                // All slots are cleared, as in ReSetBGSize, before the rooms from the file are
                // placed.
                for (int i = 0; i < createRoom.GetLength(0); ++i)
                {
                    for (int j = 0; j < createRoom.GetLength(1); ++j)
                    {
                        GameObject.Destroy(createRoom[i, j]);
                        createRoom[i, j] = null;
                    }
                }
                startRoom = null;
                exitRoom = null;
                SetBGSize();
                BackGroundImage.SetTheme(themeNumber + 1);
                BackGroundImage.bgID = mapTemplate.backGrooundImageID;
                BackGroundImage.SelectBG(mapTemplate.backGrooundImageID);
                selectImage.SetPoint(mapTemplate.GetMapBG_StartPoint());
                // 기준은 바닥 왼쪽 아래에서 생성
                Vector3 position = new Vector3(-Room.ROOMWIDTH/2 * (width-1), -Room.ROOMHEIGHT /2 * (height-1 ), objRoom.transform.position.z);
                DataRoom[] rooms = mapTemplate.GetRooms();
                if(rooms != null)
                {
                    foreach (DataRoom room in rooms)
                    {
                        POINT start = room.GetStartPoint();

                        // Each room goes into the cell given by its stored start point, and all
                        // rooms are placed at the same base position.
                        createRoom[start.x, start.y] = Instantiate(objRoom, position, Quaternion.identity) as GameObject;
                        // This local hides the editRoom field, so loading leaves the field
                        // untouched.
                        RoomTool editRoom = createRoom[start.x, start.y].GetComponent<RoomTool>();
                        editRoom.SetStartPosition(start.x, start.y, width * start.y + start.x + 1);
                        editRoom.InitTextureOffset(mapTemplate.GetMapBG_StartPoint().x, mapTemplate.GetMapBG_StartPoint().y);
                        bool isExit = false;
                        bool isStart = false;

                        // Start and exit are matched by id: a room is flagged when width * y + x +
                        // 1 equals the stored id.
                        if (width * start.y + start.x + 1 == mapTemplate.startRoomId)
                        {
                            isStart = true;
                        }
                        if (width * start.y + start.x + 1 == mapTemplate.exitRoomId)
                        {
                            isExit = true;
                        }
                        editRoom.SetEditRoom(room, isExit, isStart);
                    }
                }
                // The text boxes are refilled from the file, so they show the values that the last
                // Save wrote.
                challengeCount1 = mapTemplate.getPuzzleCondtionCount1.ToString();
                challengeCount2 = mapTemplate.getPuzzleCondtionCount2.ToString();
                challengeCount3 = mapTemplate.getPuzzleCondtionCount3.ToString();
                minRoomMove = mapTemplate.minRoomMove.ToString();
                minObjectUse = mapTemplate.minObjectUse.ToString();
                minHeroMove = mapTemplate.minHeroMove.ToString();
                m_strDefaultItemUseCount = mapTemplate.m_nDefaultItemUseCount.ToString();

            }
            else
            {
                // No file: the map becomes a blank 1 by 1 grid, and the score boxes keep their
                // previous text.
                width = 1;
                height = 1;
                ReSetBGSize();
            }

            // Both branches return true; whether a file was found shows only in the width, height
            // and rooms.
            return true;
        }

        void DeleteHeroObject()
        {
            DestroyObject(GameObject.Find(mapTemplate.Costume.ToString()));
        }

        void HideRooms()
        {
            // Iterates all 6 by 4 cells, including any outside the current size.
            foreach (GameObject room in createRoom)
            {
                if (room != null)
                {
                    room.SetActive(false);
                }
            }
        }

        void ShowRooms()
        {
            foreach (GameObject room in createRoom)
            {
                if (room != null)
                {
                    room.SetActive(true);
                    RoomTool roomTool = room.GetComponent<RoomTool>();
                    // Offsets are recomputed from the picker's point, so the rooms match the image
                    // chosen while they were hidden.
                    roomTool.InitTextureOffset(selectImage.GetPointX(), selectImage.GetPointY());
                    roomTool.ResetBackImage();
                }
            }
        }

        void ResetLimitedObjectCount()
        {
            setSubwayCount = 0;
            for(int i = 0; i < 3; ++i)
            {
                setPhoneCount[i] = 0;
                setClosetType[i] = 0;
                setMirrorCount[i] = 0;
                for(int j = 0; j < 3; ++j)
                {
                    setVentilatorType[i, j] = false;
                }
            }
        }
    #endregion

}
