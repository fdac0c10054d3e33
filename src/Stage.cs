/*
 * Builds and runs one room-sliding puzzle stage. Init loads a MapTemplate and swaps in a
 * render-texture camera; SetGameData then resets the game context and calls CreateRooms, which
 * spawns each room in slide order and records room ids in the rooms grid. During play, the
 * HandleInput delegate (set to HandleInput_PC in the constructor) turns mouse swipes and clicks,
 * keys and controller buttons into room-arrow presses, hero moves or costume item use. Costume
 * state (item use count, per-room engineer arrows, four scientist arrows around the grid, phone
 * highlights) is set up in OnStageStart and removed in OnStageEnd. While bEvent is set, clicks and
 * swipes are ignored until EventInStage sees every pooled room at rest.
 */
using UnityEngine;
using static UnityEngine.Object;

public class Stage : WoodenDollManager {
    // A grid cell marked as holding a room already placed back (PlayStateManager); 0 is empty.
    public enum RoomArrangeType { FIXED_ROOM = 1 }
    /// <summary>
    /// Room selector used only by the engineer-costume paths to pick which room to move. The
    /// constructor takes it from the scene object named "RoomSelector" and reads the component
    /// without a null check, so that object must exist when a Stage is constructed.
    /// </summary>
    private EngineerRoomSelector m_RoomSelector;
	private GameContext gc;

	public Character mainCharacter;
	public GameObject dollBody;
	/// <summary>
	/// Written as the out argument of gc.slideRooms.GetSlide in CreateRooms, so it holds whatever
	/// arrangement type the last slide order reported.
	/// </summary>
	public int roomArrangType = 0;
	/// <summary>
	/// Grid indexed [x, y] of Room ids, filled by CreateRooms. Cells with no room data keep the
	/// default 0. The highlight helpers look cells up with roomManager[...] and treat a null result
	/// as an empty cell.
	/// </summary>
	public int[,] rooms;
	/// <summary>
	/// ReviveWoodenDoll clears this flag after it reactivates the doll.
	/// </summary>
	public bool dollActivate = false;

	private ObjectFactory _objectFactory;
	/// <summary>
	/// Set by OnStageStart and cleared by OnStageEnd. A second OnStageStart without an end in
	/// between first runs OnStageEnd, so arrows and the selector are torn down before being built
	/// again.
	/// </summary>
	private bool m_bIsStageStart = false;

    /// <summary>
    /// Taken from the scene object named "counter" in the constructor and may stay null. In that
    /// case SetEvent neither counts moves nor decrements anything.
    /// </summary>
    protected RoomCounter uiCounter;

	/// <summary>
	/// Width and Height read 0 until Init has created mapTemplate. GetMapWidth and GetMapHeight
	/// read the template without this guard.
	/// </summary>
	public int Width
	{ // 맵의 너비
		get
		{
			if(mapTemplate == null)
				return 0;

			return mapTemplate.Width;
		}
	}
	
	public int Height
	{ // 맵의 높이
		get
		{
			if(mapTemplate == null)
				return 0;

			return mapTemplate.Height;
		}
	}

	/// <summary>
	/// null 체크.
	/// </summary>
	public static implicit operator bool(Stage s)
	{
		return s != null;
	}
	
    /// <summary>
    /// Step 0 returns the sum of all three puzzle condition counts, and steps 1 to 3 return one
    /// count each. Any other step falls through the switch and returns 0. Example: counts 5, 3 and
    /// 2 give 10 for step 0 and 3 for step 2.
    /// </summary>
    public int GetLimitMoveCount(int step = 0) {
        int count = 0;
        switch(step)
        {
            case 0:
                count = mapTemplate.getPuzzleCondtionCount1
                        + mapTemplate.getPuzzleCondtionCount2
                        + mapTemplate.getPuzzleCondtionCount3;
                break;
            case 1:
                count = mapTemplate.getPuzzleCondtionCount1;
                break;
            case 2:
                count = mapTemplate.getPuzzleCondtionCount2;
                break;
            case 3:
                count = mapTemplate.getPuzzleCondtionCount3;
                break;
        }
        return count;
    }
    /// <summary>
    /// Needs Init first, because CreateRooms reads mapTemplate and the render camera that Init
    /// creates. The context is reinitialised and given the map's costume before the rooms are
    /// built. PlayStateManager.Init runs last, after every room object exists.
    /// </summary>
    public void SetGameData(bool isFirstPlay = true)
    {
        gc = GameContext.GetInstance;
		gc.InitIngame(isFirstPlay);
		gc.WearsCostume = mapTemplate.Costume;			
		bEvent = false;
        CreateRooms();

        PlayStateManager.Instance.Init();
    }

    /// <summary>
    /// Does nothing when dollBody is null. Otherwise it activates the WoodenDoll linked to the body
    /// in CreateRooms (the HasDollBody branch), plays the rise sound, and turns the focus room's
    /// Room component and the hero back on.
    /// </summary>
    public void ReviveWoodenDoll()
    {
        Debug.Log("[Stage] ReviveWoodenDoll");
        if(dollBody != null)
        {
            WoodenDollBody dollBodyScript = dollBody.GetComponentInChildren<WoodenDollBody>();
            Debug.Log("dollBodyScript : " + dollBodyScript + " , " + (dollBodyScript != null ? dollBodyScript.gameObject.name : "null"));
            if(dollBodyScript != null)
                dollBodyScript.linkedWoodenDoll.ActivateWoodenDoll();

            dollActivate = false;
            gc = GameContext.GetInstance;
            gc.Audio.PlaySound("snd_Doll_rise");
            RoomManager.GetInstance.GetFocusRoom().GetComponent<Room>().enabled = true;
            gc.stage.mainCharacter.enabled = true;
        }
    }

    /// <summary>
    /// Removes the hero and doll units first, then has RoomManager clear its rooms.
    /// </summary>
    public void DestoryObjectInStage()
    {
        DestroyUnit();
        RoomManager.GetInstance.ClearRoom();
    }

    /// <summary>
    /// Fields are nulled after Destroy so later null checks (ReviveWoodenDoll, MoveAllRoom,
    /// ClickLeft) skip the destroyed units. Destroy is deferred by Unity to the end of the frame.
    /// The base class then destroys every wooden doll.
    /// </summary>
    public void DestroyUnit()
    {
        if(mainCharacter != null)
        {
            Destroy(mainCharacter.gameObject);
            mainCharacter = null;
        }

        if(dollBody != null)
        {
            Destroy(dollBody);
            dollBody = null;
        }

        DestoryAllWoodenDoll();
    }
    
    /// <summary>
    /// Lazily finds the scene object "ObjectFactory" and caches its component. While it is not
    /// found, every access searches again and returns null. CreateRooms reads this property before
    /// it uses the _objectFactory field directly for CreateHero, so the field is filled by then.
    /// </summary>
    protected ObjectFactory objectFactory {
        get
        {
            if(_objectFactory == null)
            {
                GameObject factory = GameObject.Find("ObjectFactory");
                if(factory != null)
                    _objectFactory = factory.GetComponent<ObjectFactory>();
            }

            return _objectFactory;
        }
    }

    private Camera uiCam;
    /// <summary>
    /// Lazily caches the Camera on the first UICamera in the scene. The FindObjectOfType result is
    /// used without a null check.
    /// </summary>
    protected Camera uiCamera
    {
        get 
        {
            if(uiCam == null)
            {
                uiCam = FindObjectOfType<UICamera>().GetComponent<Camera>();
            }

            return uiCam;
        }
    }    

    /// <summary>
    /// Created by Init. Most members dereference it directly and so require Init to have run;
    /// Width, Height and GetMapCostume return defaults while it is null.
    /// </summary>
    protected MapTemplate mapTemplate;
    /// <summary>
    /// Loads stage data for the given theme and stage, passing 1 as the third MapTemplate argument.
    /// The render camera is chosen from gc.ThemeLevel, not from the theme parameter, together with
    /// the map's background image id.
    /// </summary>
    protected virtual void Init(int theme, int stage)
    {
        mapTemplate = new MapTemplate(theme, stage, 1);
        mapTemplate.LoadStage();

		gc = GameContext.GetInstance;
		SetRederTextureCamera(gc.ThemeLevel, mapTemplate.backGrooundImageID);
    }

	private GameObject renderCamera;

	/// <summary>
	/// Removes any clones named "Camera(level-1)(Clone)" and "Camera(level-2)(Clone)", then loads
	/// the prefab for backgroundSubID + 1. Example: themeLevel 3 and backgroundSubID 0 destroy
	/// "Camera(3-1)(Clone)" and "Camera(3-2)(Clone)" and load "Camera(3-1)". DestroyImmediate
	/// removes the old clone at once, so it is gone before the new one is instantiated.
	/// </summary>
	protected void SetRederTextureCamera(int themeLevel, int backgroundSubID)
	{
        for(int i = 1; i <= 2; i++)
        {
            renderCamera = GameObject.Find("Camera(" + themeLevel.ToString() + "-" + i + ")(Clone)");
            if(renderCamera != null)
            {
                DestroyImmediate(renderCamera);
                renderCamera = null;
            }
        }

        // After the loop renderCamera is null in every case: a found clone is destroyed and reset
        // to null, and a missing one leaves null. So this block runs on every call.
        if(renderCamera == null)
        {
            UnityEngine.Object obj = Resources.Load("Camera(" + themeLevel.ToString() + "-" + (backgroundSubID + 1) + ")");
            // If the prefab does not load, renderCamera stays null. CreateRooms reads its
            // RenderCamera component without a check.
            if(obj != null)
            {
                renderCamera = Instantiate(obj) as GameObject;
            }
        }
	}
	
    /// <summary>
    /// World position of grid cell (0, 0), chosen in CreateRooms so the whole grid is centred on
    /// the origin.
    /// </summary>
    public Vector3 startPosition = Vector3.zero;

	protected void CreateRooms()
	{
        m_bIsShowUseItemBalloon = false;
        bIsActiveCostumeEffect = false;

		gc = GameContext.GetInstance;

		// Example: Width 3 gives x = -ROOMWIDTH/2 * 2 = -ROOMWIDTH, so the columns sit at
		// -ROOMWIDTH, 0 and +ROOMWIDTH. A 1-wide map gives x = 0.
		startPosition = new Vector3(-Room.ROOMWIDTH/2.0f * (Width - 1), -Room.ROOMHEIGHT/2.0f * (Height - 1), 0.0f);
		
		// A fresh grid on every build, with all cells 0 until a room is placed in them.
		rooms = new int[Width, Height];

		Room room = null;

		DataRoom[] arrayRoomData = mapTemplate.GetRooms();

		DataRoom[,] mapRooms = new DataRoom[Width, Height];		// 2차원 배열로 미리 만든다.(랜덤으로 배치 될 방의 정보를 결정해야 한다.)
		foreach(DataRoom dataRoom in arrayRoomData)
		{
			// Keyed by each room's start point. If two DataRooms share a start point, the later
			// one in the array replaces the earlier.
			mapRooms[dataRoom.GetStartPoint().x, dataRoom.GetStartPoint().y] = dataRoom;
		}
		
		// The slide order lists grid cells by 1-based room number, each with a direction and a
		// wait in frames.
		SildeData[] slideOrder = gc.slideRooms.GetSlide(Width, Height, out roomArrangType);
		
		int accumWaitFrame = 0;
		Texture textureBG = null;
        
        // Room type texture.
		textureBG = renderCamera.GetComponent<RenderCamera>().image;

       // The first pass counts the slide entries that land on a cell with room data. The second
       // pass compares its running count against this total to find the last room created.
       int count = 0;
       foreach(SildeData slide in slideOrder)
       {
            // Room numbers are 1-based and row-major. Example: Width 4 and roomNumber 6 give posX
            // = 5 % 4 = 1 and posY = 5 / 4 = 1.
            int posX = (slide.roomNumber - 1) % Width;
            int posY = (slide.roomNumber - 1) / Width;

           if(mapRooms[posX, posY] != null)
               count++;
       }

       int count2 = 0;

       // 슬라이딩 순서에 따른 방의 위치를 배치한다.
       foreach(SildeData slide in slideOrder)
       {
            int posX = (slide.roomNumber - 1) % Width;
            int posY = (slide.roomNumber - 1) / Width;

            // Entries whose cell has no DataRoom create nothing, but their waitFrame is still
            // added to accumWaitFrame at the bottom of the loop.
            DataRoom currentRoomData = mapRooms[posX, posY];
            if(currentRoomData != null)
            {
                count2++;
                GameObject roomObject = objectFactory.CreateRoom(startPosition + new Vector3(currentRoomData.GetStartPoint().x*Room.ROOMWIDTH,currentRoomData.GetStartPoint().y*Room.ROOMHEIGHT));
                room = roomObject.GetComponentInChildren<Room>();
                room.SetEventID(currentRoomData.GetEventRoomID());

                // Only the last room created gets the extra true argument to InitRoomPosition.
                if(count == count2)
                {
                    // accumWaitFrame is the sum of waitFrame over all earlier slide entries.
                    // Example: waits 5, 5 and 10 give this entry 0, then 5, then 10.
                    room.InitRoomPosition(currentRoomData.GetStartPoint().x ,currentRoomData.GetStartPoint().y,
                        slide.slideDirection, accumWaitFrame, true);
                }
                else
                {
                    room.InitRoomPosition(currentRoomData.GetStartPoint().x ,currentRoomData.GetStartPoint().y,
                        slide.slideDirection, accumWaitFrame);
                }
                room.SetBgImage(textureBG, mapTemplate.GetMapBG_StartPoint(), currentRoomData.GetGoalPoint());
                // The four wall codes from GetWall() are cast to RoomWallType in index order 0 to
                // 3. The dust helpers treat these indices as up, right, down and left.
                room.SetWallType( (RoomWallType)currentRoomData.GetWall()[0],
                                  (RoomWallType)currentRoomData.GetWall()[1],
                                  (RoomWallType)currentRoomData.GetWall()[2],
                                  (RoomWallType)currentRoomData.GetWall()[3] );

                foreach(DataObject roomObj in currentRoomData.GetGeneralObject())
                {
                    room.SetRoomObejct(roomObj);
                }

                foreach(int parts in currentRoomData.PartsnumbersOfDoll)
                {
                    room.SetWoodenDollParts(parts);
                }

                // A plain WoodenDoll cell and a HasDollBody cell both call SetWoodenDollComplete.
                // Only the body case keeps the returned doll.
                if(currentRoomData.WoodenDoll)
                {
                    room.SetWoodenDollComplete();
                }

                // The completed doll is scheduled to disable and is linked into dollBody's
                // WoodenDollBody, so ReviveWoodenDoll can activate it later. The link is made only
                // if dollBody already exists at this point.
                if(currentRoomData.HasDollBody)
                {
                    Debug.Log(room.gameObject.name + " HasDollBody!");
                    WoodenDoll woodenDoll = room.SetWoodenDollComplete();
                    woodenDoll.DisableGameObjectSoon();
                    if(dollBody != null)
                    {
                        WoodenDollBody script = dollBody.GetComponentInChildren<WoodenDollBody>();
                         if(script != null)
                            script.linkedWoodenDoll = woodenDoll;
                    }
                }

                // Same 1-based row-major numbering as the slide order. Example: start point (1, 2)
                // with Width 4 gives 2*4 + 1 + 1 = 10, which is compared with the map's start and
                // exit room ids.
                int roomNumber = currentRoomData.GetStartPoint().y * Width + currentRoomData.GetStartPoint().x + 1;
				if(mapTemplate.startRoomId == roomNumber)
				{
					// The hero is spawned at the start room's position wearing the context
					// costume. It is parented to the room object so it moves with that room's
					// transform.
					mainCharacter = _objectFactory.CreateHero(roomObject.transform.position, gc.WearsCostume).GetComponent<Character>();
					mainCharacter.transform.parent = roomObject.transform;
					room.FocusThisRoom();
				}
				if(mapTemplate.exitRoomId == roomNumber)
				{
					room.SetExitDoor();
				}

                if(currentRoomData.GetAttribute() == DataRoom.ROOM_ATTRIBUTE.BETIED)
                {
                    room.SetChainLock();
                }

                room.iapPhoneX = currentRoomData.GetIAP_PhonePostion();
                // posX and posY come from the slide entry, but mapRooms is keyed by start point,
                // so they match the room's start point and its grid cell.
                rooms[posX, posY] = room.id;
            }

            accumWaitFrame += slide.waitFrame;
       }

       RoomManager.GetInstance.SetRoomsBarreirWall(false);
       // Barrier walls are turned off once all rooms are placed. The background frame gets the
       // total slide wait in frames divided by 30; for example 90 frames give 3.0.
       FindObjectOfType<BackGroundArt>().gameObject.GetComponent<BackGroundArt>().SetFrameSize(Width, Height, (float)accumWaitFrame/30.0f );
	}

    /// <summary>
    /// Only the HIGHSCHOOLGIRL and MILITARYGIRL costumes reset the item count to the map default
    /// and refresh the panel. Other costumes keep their count.
    /// </summary>
    public void OnResetItemUseCount()
    {
        HeroCostume useCostume = mapTemplate.Costume;

        if((useCostume == HeroCostume.HIGHSCHOOLGIRL) || (useCostume == HeroCostume.MILITARYGIRL))
        {
            m_nItemUseEnableCount = mapTemplate.DefaultItemUseCount;
            UpdateItemUsePanel();
        }
    }

    /// <summary>
    /// Per-costume setup for a new round. The room selector is first switched off for every
    /// costume, and only the engineer branch turns it back on. Play data is told the stage started
    /// using the context's theme and stage levels. The ClickedPoint used by HandleInput_ClickLeft
    /// is found at the end.
    /// </summary>
    public void OnStageStart()
    {
        if(m_bIsStageStart)
        {
            OnStageEnd();
        }

        m_bIsStageStart = true;
        ShowScientistArrow(false);

        m_RoomSelector.OnSetUseRoomSelector(false);

		GameObject pauseButton = GameObject.Find("pause");
		// The scene must contain an object named "pause" carrying InGamePauseButton; the result is
		// used without a null check.
		pauseButton.GetComponent<InGamePauseButton>().SetEnable(true);

		// 코스튬 효과 버튼(useBtn) 활성화 여부
		switch(mapTemplate.Costume)
		{
            // 아이템 사용 버튼 Update
            case HeroCostume.HIGHSCHOOLGIRL:
            case HeroCostume.MILITARYGIRL:
                m_nItemUseEnableCount = mapTemplate.DefaultItemUseCount;
                UpdateItemUsePanel();
                break;
            // 기술자
            case HeroCostume.ENGINEER:
                // Engineer arrows are created on every pooled room. The selector is enabled and
                // moved to (0, 0), and the arrows are hidden until OnRoomMoveEnd shows them.
                CreateEngineerArrow();
                m_RoomSelector.OnSetUseRoomSelector(true);
                m_RoomSelector.OnMove(0, 0);
                ShowEngineerArrow(false);
                break;
            case HeroCostume.SCIENTIST:
                ShowScientistArrow(false);
                break;
            default:
                break;
		}

        // 가능 회수 변경
        OnResetItemUseCount();

        OnResetWoodenDolls();

        OnCheckAnnMovement();

        // This local shadows the gc field for the rest of the method.
        GameContext gc = GameContext.GetInstance;
        SaveDataManager saveInst = SaveDataManager.GetInstance;
        saveInst.PlayData.OnStartStage(gc.ThemeLevel, gc.stageLevel);

        clickedPoint = FindObjectOfType<GLOBAL.ClickedPoint>();
    }

    /// <summary>
    /// Hides the costume arrows, resets the selector, then destroys both arrow sets.
    /// RemoveEngineerArrow runs for every costume but destroys only arrows whose IsCostumeArrow is
    /// true.
    /// </summary>
    public void OnStageEnd()
    {
        if(GetMapCostume() == HeroCostume.ENGINEER)
        {
            ShowEngineerArrow(false);
        }

        if(GetMapCostume() == HeroCostume.SCIENTIST)
        {
            ShowScientistArrow(false);
        }

        m_RoomSelector.OnReset();

        RemoveEngineerArrow();
        RemoveScientistArrow();

        m_bIsStageStart = false;
    }

	// 맵에 설정되어 있는 코스튬 정보
	public HeroCostume GetMapCostume()
	{
		// Returns DEFAULT before Init, which lets input and arrow code run without a map.
		if(mapTemplate == null)
			return HeroCostume.DEFAULT;

		return mapTemplate.Costume;
	}
	
    /// <summary>
    /// Set by SetEvent when rooms begin to move. While true, HandleInput_ClickLeft and
    /// HandleInput_Swipe return early. EventInStage clears it, and SetGameData resets it.
    /// </summary>
    bool bEvent = false;
    public bool GetEvent( ) {
        return bEvent;
    }
	
	/// <summary>
	/// Polled while bEvent is set. It waits until no pooled room is moving or rotating and the
	/// static Room.isSwap is false, so any swap blocks all rooms. It then tells the doll body to
	/// reset its room, clears the event and turns barrier walls off.
	/// </summary>
	protected void EventInStage()
	{
		if(bEvent)
		{
			bool isStop = true;
			RoomManager roomManager = RoomManager.GetInstance;
			foreach(Room room in roomManager._pool.Values)
			{
				if(room.isMove || room.isRotate || Room.isSwap)
				{
					isStop = false;
					break;
				}
			}
			if(isStop)
			{
				if(dollBody != null)
				{
					WoodenDollBody script = dollBody.transform.GetComponentInChildren<WoodenDollBody>();
					if(script != null)
						script.resetRoom = true;
				}
				bEvent = false;
				roomManager.SetRoomsBarreirWall(false);
			}
		}
	}
	
	/// <summary>
	/// bEvent is set for every event type, even when the method returns false. Type 1 with a
	/// counter present counts one room move, captures the play state, then decrements the counter.
	/// It returns false when MinusCount returns true, and true otherwise.
	/// </summary>
	public bool SetEvent(int eventType)
	{
        bEvent = true;

        // stage 를 한번 이상 움직였다면
        if(eventType == 1 && uiCounter != null)
        {
            gc = GameContext.GetInstance;
            gc.GameScore.IncreaseRoomMoveCount();
            PlayStateManager.Instance.CapturePlayState();
            if(uiCounter.MinusCount()) {
                return false;
            }
        }

		return true;
    }

    /// <summary>
    /// Empty here; subclasses can override it.
    /// </summary>
    public virtual void Update(float delta)
    {
    }

    /// <summary>
    /// Remaining costume item uses. OnPickUpRoomItem raises it, OnUseSuccessCostumeItem lowers it
    /// to no less than 0, and the map default resets it. OnUseCostumeEffect and the image-button
    /// sprites check whether it is above 0.
    /// </summary>
    private int m_nItemUseEnableCount = 0;
    public int ItemUseEnableCount
    {
        get { return m_nItemUseEnableCount; }
        set
        {
            m_nItemUseEnableCount = value;
        }
    }

    // 사용 가능한 회수 증가/변경
    public void OnPickUpRoomItem(RoomObject.ObjectType objType)
    {
        // Only a bomb pickup under MILITARYGIRL or a cellphone pickup under HIGHSCHOOLGIRL adds
        // one use. Any other pairing returns without a change.
        switch(objType )
        {
            case RoomObject.ObjectType.MapItem_Bomb:
            // 실험체 로봇
            if(mapTemplate.Costume != HeroCostume.MILITARYGIRL)
                    return;

                m_nItemUseEnableCount++;
                UpdateItemUsePanel();
                break;
            case RoomObject.ObjectType.MapItem_CellPhone:
            // 여학생
            if(mapTemplate.Costume != HeroCostume.HIGHSCHOOLGIRL)
                    return;

                m_nItemUseEnableCount++;
                UpdateItemUsePanel();
                break;
       }
    }

    /// <summary>
    /// Example: a count of 0 stays 0 instead of going to -1. The focus room arrows, hidden when the
    /// phone effect started, are shown again.
    /// </summary>
    public void OnUseSuccessCostumeItem()
    {
        m_nItemUseEnableCount--;
        if(m_nItemUseEnableCount < 0)
          m_nItemUseEnableCount = 0;
        UpdateItemUsePanel();
        ShowFocusRoomArrows(true);
    }

    private GameObject m_objFocusedRoomObject;

    /// <summary>
    /// Set when the item bubble is shown and cleared by CreateRooms and HandleInput_ClickRight.
    /// While true, an unforced HideUseItemBalloon does nothing and SetItemToImageBubble returns
    /// early.
    /// </summary>
    private bool m_bIsShowUseItemBalloon = false;
    /// <summary>
    /// True while a costume effect waits for a target. HandleInput_ClickLeft then looks for a phone
    /// or arrow instead of moving the hero, and HandleInput_MouseMove skips hover highlighting.
    /// </summary>
    public bool bIsActiveCostumeEffect = false;
    private Phone m_focusedPhone;
    private GameObject objTalkBubble;
    /// <summary>
    /// Index into the current FindObjectsOfType&lt;Phone&gt; array, used for controller phone
    /// selection. It wraps in _SchoolgirlSelectPhone.
    /// </summary>
    private int phoneSelectIndex;

    /// <summary>
    /// A room settling into place is handled exactly like the end of a room move.
    /// </summary>
    public void OnRoomFit()
    {
        OnRoomMoveEnd();
    }

    /// <summary>
    /// isRoomMoving is static, so every Stage sees it. Costume arrows are hidden and the focus room
    /// may not rotate during the move.
    /// </summary>
    public void OnRoomMoveStart()
    {
        isRoomMoving = true;

        switch(GetMapCostume())
        {
        case HeroCostume.ENGINEER:
            ShowEngineerArrow(false);
            break;
        case HeroCostume.SCIENTIST:
            ShowScientistArrow(false);
            break;
        default:
            break;
        }

        Room focusRoom = RoomManager.GetInstance.GetFocusRoom();
        if(focusRoom != null)
            focusRoom.isPossibleRotation = false;
    }

    /// <summary>
    /// Engineer arrows come back when the move ends. Scientist arrows stay hidden until something
    /// calls ShowScientistArrow(true). The focus room then decides for itself whether it can
    /// rotate.
    /// </summary>
    public void OnRoomMoveEnd()
    {
        isRoomMoving = false;

        switch(GetMapCostume())
        {
        case HeroCostume.ENGINEER:
            ShowEngineerArrow(true);
            break;
        case HeroCostume.SCIENTIST:
            break;
        default:
            break;
        }

        Room focusRoom = RoomManager.GetInstance.GetFocusRoom();
        if(focusRoom != null)
            focusRoom.OnCheckIsEnableRotate();
    }

    private void ShowFocusRoomArrows(bool bIsShow)
    {
        Room currentRoom = RoomManager.GetInstance.GetFocusRoom();

        if(currentRoom != null)
            currentRoom.SetEnableArrows(bIsShow);
    }

    /// <summary>
    /// Shows INGAME text 17 as a "Lamp" dialog for 3.0 and marks any "talk_bubble" as an item-use
    /// event first.
    /// </summary>
    private void ShowLampText()
    {
        Room2Action room2Action = new Room2Action();
        room2Action.actor = "Lamp";
        room2Action.scriptContent = GameContext.GetInstance.UIText.GetText(UITextData.LIST.INGAME, 17);
       
       objTalkBubble = GameObject.Find("talk_bubble");

       if(objTalkBubble != null)
       {
           Talk_Bubble talk_bubble = GameObject.Find("talk_bubble").GetComponent<Talk_Bubble>();
           if(talk_bubble != null)
               talk_bubble.itemUseEvent = true; 
       }
        
        room2Action.ShowDialog("Lamp", 0, 3.0f);         
    }

    /// <summary>
    /// Does nothing when no active "talk_bubble" object is found.
    /// </summary>
    public void SetTalkBubbleActive(bool _value)
    {
        objTalkBubble = GameObject.Find("talk_bubble");
        if(objTalkBubble != null)
            objTalkBubble.GetComponent<Talk_Bubble>().SetBubbleActive(_value);
    }

    /// <summary>
    /// Clones the scene template named "Arrow_" plus the given name and tints it. It returns null
    /// when the template is not found.
    /// </summary>
    private GameObject InstantiateRoomArrow(string strObjectName, Color cColor, Vector3 vPosision)
    {
        string strArrowName = "Arrow_";
        GameObject objRoomArrow = InstantiateGameObject(strArrowName + strObjectName, vPosision);
        if(objRoomArrow != null)
        {
            ChangeArrowColor(objRoomArrow, cColor);
        }

        return objRoomArrow;
    }

    /// <summary>
    /// GameObject.Find only finds active objects, so the template must be active. The clone keeps
    /// the template's rotation.
    /// </summary>
    private GameObject InstantiateGameObject(string strObjectName, Vector3 vPosision)
    {
        GameObject objOriginal = GameObject.Find(strObjectName);
        if(objOriginal == null)
        {
            return null;
        }
        Quaternion rtMouseUpBtn = objOriginal.transform.rotation;
        return Instantiate(objOriginal, vPosision, rtMouseUpBtn) as GameObject;
    }

    /// <summary>
    /// Reading renderer.material gives each renderer its own material instance, so tinting a clone
    /// leaves the template unchanged. Scientist maps also set _ReflectionColor to white at half
    /// alpha.
    /// </summary>
    private void ChangeArrowColor(GameObject objArrow, Color cColor)
    {
        if(objArrow == null) { return; }

        Renderer[] renderers = objArrow.GetComponentsInChildren<Renderer>();

        foreach(Renderer renderer in renderers)
        {
            renderer.material.color = cColor;
            if(GetMapCostume() == HeroCostume.SCIENTIST)
            {
                renderer.material.SetColor("_ReflectionColor", new Color(1.0f, 1.0f, 1.0f, 0.5f));
            }
        }
    }

    /// <summary>
    /// Only on engineer maps. Every pooled room gets its own four arrows, which are hidden right
    /// after creation.
    /// </summary>
    public void CreateEngineerArrow()
    {
        // 기술자 아니면 취소
        if(mapTemplate.Costume != HeroCostume.ENGINEER)
        {
            return;
        }

        foreach(Room pRoom in RoomManager.GetInstance._pool.Values)
        {
            CreateEngineerArrow(pRoom);
            pRoom.ShowEngineerArrow(false);
        }
    }

    /// <summary>
    /// Arrows sit 10 units left, right, above and below the room centre, at the room's z minus 5.
    /// They are parented to the room so they follow it when it slides or rotates.
    /// </summary>
    public void CreateEngineerArrow(Room room)
    {
        if(room == null)
        {
            return;
        }

        float fDistance = 10.0f;
        Vector3 vRoomPosition = room.transform.position;
        float fLimitDepth = vRoomPosition.z - 5.0f;

        GameObject objLeft = InstantiateRoomArrow("Left", new Color(1.0f, 0.8f, 0.0f), new Vector3(vRoomPosition.x - fDistance, vRoomPosition.y, fLimitDepth));
        if(objLeft != null)
        {
            objLeft.transform.parent = room.transform;
            objLeft.SetActive(true);
        }
        GameObject objRight = InstantiateRoomArrow("Right", new Color(1.0f, 0.8f, 0.0f), new Vector3(vRoomPosition.x + fDistance, vRoomPosition.y, fLimitDepth));
        if(objRight != null)
        {
            objRight.transform.parent = room.transform;
            objRight.SetActive(true);
        }
        GameObject objUp = InstantiateRoomArrow("Up", new Color(1.0f, 0.8f, 0.0f), new Vector3(vRoomPosition.x, vRoomPosition.y + fDistance, fLimitDepth));
        if(objUp != null)
        {
            objUp.transform.parent = room.transform;
            objUp.SetActive(true);
        }
        GameObject objDown = InstantiateRoomArrow("Down", new Color(1.0f, 0.8f, 0.0f), new Vector3(vRoomPosition.x, vRoomPosition.y - fDistance, fLimitDepth));
        if(objDown != null)
        {
            objDown.transform.parent = room.transform;
            objDown.SetActive(true);
        }
    }

    /// <summary>
    /// Shows or hides every pooled room's engineer arrows; does nothing on other maps.
    /// </summary>
    public void ShowEngineerArrow(bool bIsShow)
    {
        // 기술자 아니면 취소
        if(mapTemplate.Costume != HeroCostume.ENGINEER)
        {
            return;
        }

        foreach(Room pRoom in RoomManager.GetInstance._pool.Values)
        {
            pRoom.ShowEngineerArrow(bIsShow);
        }
    }

    /// <summary>
    /// Each arrow is detached before Destroy. Unity destroys at the end of the frame, and detaching
    /// keeps the arrow out of the room's children for the rest of this frame.
    /// </summary>
    public void RemoveEngineerArrow()
    {
        foreach(Room room in RoomManager.GetInstance._pool.Values)
        {
            RoomUIArrow [] arrowImages = room.GetComponentsInChildren<RoomUIArrow>();
            foreach(RoomUIArrow arrowImage in arrowImages)
            {
                if(arrowImage.IsCostumeArrow())
                {
                    arrowImage.transform.parent = null;
                    Destroy(arrowImage.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Tracks whether scientist arrows were last asked to show. OnJoysticClickArrow ignores
    /// scientist input while this is false.
    /// </summary>
    public bool isScientistArrowShown = false;
    private GameObject objScientistArrowLeft;
    private GameObject objScientistArrowRight;
    private GameObject objScientistArrowUp;
    private GameObject objScientistArrowDown;

    /// <summary>
    /// Only on scientist maps; it also toggles the hero's ScientistGear. The four arrows are
    /// created once, on the first call after RemoveScientistArrow, and placed around the grid
    /// centre. Each becomes active only if bIsShow is true and at least one room can move in its
    /// direction.
    /// </summary>
    public void ShowScientistArrow(bool bIsShow)
    {
        if(GetMapCostume() != HeroCostume.SCIENTIST)
        {
            return;
        }
        isScientistArrowShown = bIsShow;

        Character mainCharacter = GameContext.GetInstance.stage.mainCharacter;
        if(mainCharacter != null)
        {
            mainCharacter.ScientistGear = bIsShow;
        }

        // Example distances: Width 4 gives 36. Width 5 gives 40 instead of 45, and Width 6 gives
        // 45 instead of 54. Height 4 gives 30 instead of 36.
        float fDistanceW = Width * 9.0f;
        float fDistanceH = Height * 9.0f;

        if(Width == 5)
            fDistanceW = Width * 8.0f;  // 원본 : 9.0f

        else if(Width == 6)
            fDistanceW = Width * 7.5f;  // 원본 : 9.0f

        if(Height == 4)
            fDistanceH = Height * 7.5f;

        Color cBlack = new Color(0.2f, 0.2f, 0.2f);

        if(objScientistArrowLeft == null)
        {
            // All four arrows sit at z -20 and take the gray colour from cBlack.
            objScientistArrowLeft = InstantiateRoomArrow("Left", cBlack, new Vector3(-fDistanceW, 0, -20f));
        }
        objScientistArrowLeft.SetActive(bIsShow && _CheckScientistArrowEnable(RoomMoveDirection.LEFT));

        if(objScientistArrowRight == null)
        {
            objScientistArrowRight = InstantiateRoomArrow("Right", cBlack, new Vector3(fDistanceW, 0, -20f));
        }
        objScientistArrowRight.SetActive(bIsShow && _CheckScientistArrowEnable(RoomMoveDirection.RIGHT));

        if(objScientistArrowUp == null)
        {
            objScientistArrowUp = InstantiateRoomArrow("Up", cBlack, new Vector3(0, fDistanceH, -20f));
        }
        objScientistArrowUp.SetActive(bIsShow && _CheckScientistArrowEnable(RoomMoveDirection.UP));

        if(objScientistArrowDown == null)
        {
            objScientistArrowDown = InstantiateRoomArrow("Down", cBlack, new Vector3(0, -fDistanceH, -20f));
        }
        objScientistArrowDown.SetActive(bIsShow && _CheckScientistArrowEnable(RoomMoveDirection.DOWN));
    }

    /// <summary>
    /// True as soon as any pooled room reports it can move in that direction. An empty pool gives
    /// false.
    /// </summary>
    private bool _CheckScientistArrowEnable(RoomMoveDirection eMoveDir)
    {
        foreach(Room pRoom in RoomManager.GetInstance._pool.Values)
        {
            if(pRoom.CheckAvailableMove(eMoveDir))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The fields are nulled so the next ShowScientistArrow builds fresh arrows from the templates.
    /// </summary>
    public void RemoveScientistArrow()
    {
        if(objScientistArrowLeft != null)
        {
            Destroy(objScientistArrowLeft);
            objScientistArrowLeft = null;
        }
        if(objScientistArrowRight != null)
        {
            Destroy(objScientistArrowRight);
            objScientistArrowRight = null;
        }
        if(objScientistArrowUp != null)
        {
            Destroy(objScientistArrowUp);
            objScientistArrowUp = null;
        }
        if(objScientistArrowDown != null)
        {
            Destroy(objScientistArrowDown);
            objScientistArrowDown = null;
        }
    }

    /// <summary>
    /// Costumes without arrows are ignored.
    /// </summary>
    public void ShowCostumeArrows(bool bIsShow)
    {
        switch(mapTemplate.Costume)
        {
        case HeroCostume.ENGINEER:
            ShowEngineerArrow(bIsShow);
            break;
        case HeroCostume.SCIENTIST:
            ShowScientistArrow(bIsShow);
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Scientist arrows are hidden before the hero starts the whole-grid move. Nothing happens
    /// without a hero.
    /// </summary>
    public void MoveAllRoom(RoomMoveDirection roomMoveDir)
    {
        if(mainCharacter != null)
        {
            ShowScientistArrow(false);
            mainCharacter.MoveAllRoom(roomMoveDir);
        }
    }

    /// <summary>
    /// Cancels any costume effect. It stops the hero and its coroutines (which includes the phone
    /// ring loop), clears phone highlights, force-hides the item bubble, shows the focus room
    /// arrows again and clears both flags. HandleInput_ClickLeft also calls it when phone mode
    /// misses.
    /// </summary>
    private void HandleInput_ClickRight(Vector3 clickPosition)
    {
        if(mainCharacter != null)
        {
            mainCharacter.StopMove();
            mainCharacter.StopAllCoroutines();
        }

		ShowHighLightAllPhones(false);
        HideUseItemBalloon(true);
        ShowFocusRoomArrows(true);
        m_bIsShowUseItemBalloon = false;
        bIsActiveCostumeEffect = false;
    }

    public void ToggleRoomObjectGuide(GameObject objRoomObject, bool bIsShow)
    {
    }

    /// <summary>
    /// Skipped while a costume effect is active. A ray on the touchObject layer (length 999) either
    /// reaches the object-guide hook or, on a miss, clears every highlight kind except compass.
    /// Phone and bomb costumes then swap the ImageButton sprite on hover, and every room arrow
    /// updates its own highlight.
    /// </summary>
    private void HandleInput_MouseMove(Vector3 vMousePosition)
    {
        if(bIsActiveCostumeEffect == true)
        {
            return;
        }

        // 각종 helper 
        RaycastHit hits;
        if(Physics.Raycast(Camera.main.ScreenPointToRay(vMousePosition), out hits, 999, 1 <<LayerMask.NameToLayer("touchObject")))
        {
            GameObject hitObject = hits.transform.gameObject;
            if(hitObject != null)
            {
                ToggleRoomObjectGuide(hitObject, true);
            }
        }
        else
        {
            ShowHighLightAllPhones(false);
            ShowHighLightAllClosets(false);
            ShowHighLightAllBomb(false);
            ShowHighLightAllMagnetic(false);
            ShowHighLightAllMirror(false);
            ShowHighLightAllVentilatorSwitch(false);
        }

        // center effect
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(vMousePosition);
        
        HeroCostume useCostume = mapTemplate.Costume;
        if((useCostume == HeroCostume.HIGHSCHOOLGIRL) || (useCostume == HeroCostume.MILITARYGIRL))
        {
            if(Physics.Raycast(ray, out hit, 200.0f, 1 << LayerMask.NameToLayer("Default")))
            {
                if(hit.collider.gameObject.name == "ImageButton")
                {
                    ShowHighLightImageButton(hit.collider.gameObject, mapTemplate.Costume);
                }
                else
                {
                    HideHighLightImageButton(hit.collider.gameObject, mapTemplate.Costume);
                }
            }
            else
            {
                // When the Default-layer ray hits nothing, the ImageButton is looked up by name. A
                // null result is ignored by HideHighLightImageButton.
                GameObject imageButton = GameObject.Find("ImageButton");
                HideHighLightImageButton(imageButton, mapTemplate.Costume);
            }
        }

        // 방 화살표 업데이트
        UpdateRoomArrows();
    }

    private void UpdateRoomArrows()
    {
        RoomUIArrow [] roomUIArrows = FindObjectsOfType<RoomUIArrow>();
        foreach(RoomUIArrow roomUIArrow in roomUIArrows)
        {
            roomUIArrow.UpdateHighlight();
        }
    }

    public bool IsActiveCostumeEffect
    {
        get { return bIsActiveCostumeEffect; }
    }

    /// <summary>
    /// No bubble for the listed costumes, while an effect is active, or when the focus room holds
    /// an InappBomb. That last check runs only with a hero and reads GetFocusRoom() without a null
    /// check.
    /// </summary>
    private void ShowUseItemBalloon(GameObject annObject, HeroCostume costume)
    {
        switch(costume)
        {
        case HeroCostume.DEFAULT:
        case HeroCostume.PATIENT:
        case HeroCostume.MASK:
        case HeroCostume.PSYCHOPARTNER:
        case HeroCostume.TRAVELER:
        case HeroCostume.SCIENTIST:
        case HeroCostume.PORTER:
            return;
        default:
            break;
        }

        if(bIsActiveCostumeEffect)
        {
            return;
        }

        if(mainCharacter != null)
        {
            if(RoomManager.GetInstance.GetFocusRoom().GetComponentInChildren<InappBomb>() != null)
            {
                return;
            }
        }
        GameObject imageBubble = GameObject.Find("Image_Bubble");
        if(imageBubble != null)
        {
            imageBubble.transform.position = annObject.transform.position;
            // This second assignment sets the final position: annObject's local position plus (2,
            // 8, -10) in the bubble's own parent space.
            imageBubble.transform.localPosition = annObject.transform.localPosition + new Vector3(2f, 8f, -10f);
            ResizeImageBubble(imageBubble);
            SetItemToImageBubble(imageBubble, mapTemplate.Costume);
            SetItemUseCountToImageBubble(imageBubble, m_nItemUseEnableCount);
            m_bIsShowUseItemBalloon = true;
        }
    }

    /// <summary>
    /// Lays the nine Bg_ children out on a 3 by 3 grid with 5-unit steps, all at scale 0.4.
    /// Example: Bg_CenterTop goes to (5, 10, 0) and Bg_RightBottom to (10, 0, 0). Other children
    /// are left alone.
    /// </summary>
    private void ResizeImageBubble(GameObject imageBubble)
    {
        Transform[] childs = imageBubble.GetComponentsInChildren<Transform>();
        float fDistance = 5.0f;
        float fScaleX = 0.4f;
        float fScaleY = 0.4f;
        float fScaleZ = 0.4f;
        foreach(Transform child in childs)
        {
            switch(child.name)
            {
            case "Bg_LeftBottom":
                child.transform.localPosition = new Vector3(0*fDistance, 0*fDistance, 0);
                child.transform.localScale = new Vector3(fScaleX, fScaleY, fScaleZ);
                break;
            case "Bg_LeftMiddle":
                child.transform.localPosition = new Vector3(0*fDistance, 1*fDistance, 0);
                child.transform.localScale = new Vector3(fScaleX, fScaleY, fScaleZ);
                break;
            case "Bg_LeftTop":
                child.transform.localPosition = new Vector3(0*fDistance, 2*fDistance, 0);
                child.transform.localScale = new Vector3(fScaleX, fScaleY, fScaleZ);
                break;
            case "Bg_CenterBottom":
                child.transform.localPosition = new Vector3(1*fDistance, 0*fDistance, 0);
                child.transform.localScale = new Vector3(fScaleX, fScaleY, fScaleZ);
                break;
            case "Bg_Center":
                child.transform.localPosition = new Vector3(1*fDistance, 1*fDistance, 0);
                child.transform.localScale = new Vector3(fScaleX, fScaleY, fScaleZ);
                break;
            case "Bg_CenterTop":
                child.transform.localPosition = new Vector3(1*fDistance, 2*fDistance, 0);
                child.transform.localScale = new Vector3(fScaleX, fScaleY, fScaleZ);
                break;
            case "Bg_RightBottom":
                child.transform.localPosition = new Vector3(2*fDistance, 0*fDistance, 0);
                child.transform.localScale = new Vector3(fScaleX, fScaleY, fScaleZ);
                break;
            case "Bg_RightMiddle":
                child.transform.localPosition = new Vector3(2*fDistance, 1*fDistance, 0);
                child.transform.localScale = new Vector3(fScaleX, fScaleY, fScaleZ);
                break;
            case "Bg_RightTop":
                child.transform.localPosition = new Vector3(2*fDistance, 2*fDistance, 0);
                child.transform.localScale = new Vector3(fScaleX, fScaleY, fScaleZ);
                break;
            default:
                break;
            }
        }
    }

    /// <summary>
    /// ShowUseItemBalloon sets m_bIsShowUseItemBalloon only after this call, so the first showing
    /// passes the check. The scene's ImageButton is reparented under the bubble at (7.5, 8.5, -1)
    /// with scale 10. Its sprite is green while uses remain and gray at 0.
    /// </summary>
    private void SetItemToImageBubble(GameObject imageBubble, HeroCostume costume)
    {
        if(costume == HeroCostume.DEFAULT)
            return;

        if(m_bIsShowUseItemBalloon)
        {
            return;
        }

        GameObject imageButton = GameObject.Find("ImageButton");
        if(imageButton == null)
        {
            return;
        }

        imageButton.transform.parent = imageBubble.transform;
        imageButton.transform.localPosition = new Vector3(7.5f, 8.5f, -1.0f);
        imageButton.transform.localScale = new Vector3(10.0f, 10.0f, 1.0f);

        UISprite spriteBg = imageButton.GetComponent<UISprite>();
        if(spriteBg == null)
        {
            return;
        }

        bool bIsValidCostumeItemCount = true;
        if(m_nItemUseEnableCount <= 0)
            bIsValidCostumeItemCount = false;

        switch(costume)
        {
        case HeroCostume.HIGHSCHOOLGIRL:
            spriteBg.spriteName = "item_inGreen_phone";
            if(!bIsValidCostumeItemCount) 
                spriteBg.spriteName = "item_inGray_phone";
            break;
        case HeroCostume.MILITARYGIRL:
            spriteBg.spriteName = "item_inGreen_bomb";
            if(!bIsValidCostumeItemCount)
                spriteBg.spriteName = "item_inGray_bomb";
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Writes the remaining count into the first UILabel found under the bubble.
    /// </summary>
    private void SetItemUseCountToImageBubble(GameObject imageBubble, int nRemainItemUseCount)
    {
        if(imageBubble == null)
        {
            return;
        }

        UILabel lb = imageBubble.GetComponentInChildren<UILabel>();
        if(lb != null)
        {
            lb.text = nRemainItemUseCount.ToString();
        }
    }

    /// <summary>
    /// Hiding here means detaching the bubble and parking it at local (100, 0, 0). It runs when no
    /// bubble is marked shown, or when forced.
    /// </summary>
    private void HideUseItemBalloon(bool _force = false)
    {
        if(m_bIsShowUseItemBalloon == false || _force)
        {
            GameObject imageBubble = GameObject.Find("Image_Bubble");
            if(imageBubble != null)
            {
                imageBubble.transform.parent = null;
                imageBubble.transform.localPosition = new Vector3(100.0f, 0, 0);
            }
        }
    }

    /// <summary>
    /// At 0 remaining uses the sprite keeps its green or gray state instead of turning yellow.
    /// </summary>
    private void ShowHighLightImageButton(GameObject imageButton, HeroCostume costume)
    {
        if(imageButton == null)
        {
            return;
        }

        UISprite spriteBg = imageButton.GetComponent<UISprite>();
        if(spriteBg == null)
        {
            return;
        }

        if(m_nItemUseEnableCount <= 0)
            return;

        switch(costume)
        {
        case HeroCostume.HIGHSCHOOLGIRL:
            spriteBg.spriteName = "item_inYellow_phone";
            break;
        case HeroCostume.MILITARYGIRL:
            spriteBg.spriteName = "item_inYellow_bomb";
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Uses the same green or gray rule as SetItemToImageBubble, so leaving the button reflects the
    /// current count.
    /// </summary>
    private void HideHighLightImageButton(GameObject imageButton, HeroCostume costume)
    {
        if(imageButton == null)
        {
            return;
        }

        UISprite spriteBg = imageButton.GetComponent<UISprite>();
        if(spriteBg == null)
        {
            return;
        }

        bool bIsValidCostumeItemCount = true;
        if(m_nItemUseEnableCount <= 0)
            bIsValidCostumeItemCount = false;

        switch(costume)
        {
        case HeroCostume.HIGHSCHOOLGIRL:
        spriteBg.spriteName = "item_inGreen_phone";
            if(!bIsValidCostumeItemCount) 
                spriteBg.spriteName = "item_inGray_phone";
            break;
        case HeroCostume.MILITARYGIRL:
            spriteBg.spriteName = "item_inGreen_bomb";
            if(!bIsValidCostumeItemCount)
                spriteBg.spriteName = "item_inGray_bomb";
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// The phone returned by GetReceivePhone is highlighted along with this one, and m_focusedPhone
    /// records the last phone passed in.
    /// </summary>
    private void ShowHighLightPhone(Phone focusPhone, bool bIsShow, bool bIsShowFinger = false)
    {
        Debug.Log("ShowHighLightPhone : " + focusPhone + " : " + bIsShow.ToString());
        if(focusPhone != null)
        {
            focusPhone.OnShowHighlight(bIsShow, bIsShowFinger);
            m_focusedPhone = focusPhone;
            Phone phoneConnected = focusPhone.GetReceivePhone();
            if(phoneConnected != null)
            {
                phoneConnected.OnShowHighlight(bIsShow, bIsShowFinger);
            }
        }
    }

    /// <summary>
    /// Receiving phones are also reached through their partner, so they can be toggled twice with
    /// the same value.
    /// </summary>
    public void ShowHighLightAllPhones(bool bIsShow, bool bIsShowFinger = false)
    {
        Phone [] phones = FindObjectsOfType<Phone>();
        foreach(Phone phone in phones)
        {
            ShowHighLightPhone(phone, bIsShow, bIsShowFinger);
        }
    }
    
    private void ShowHighLightCloset(Closet focusCloset, bool bIsShow)
    {
        if(focusCloset != null)
        {
            focusCloset.OnShowHighlight(bIsShow);
            Closet closetConnected = focusCloset.GetLinkedCloset();
            if(closetConnected != null)
            {
                closetConnected.OnShowHighlight(bIsShow);
            }
        }
    }

    /// <summary>
    /// m_objFocusedRoomObject is never assigned in this class, so closetCurrent is null and each
    /// closet goes through the else branch. When hiding, the extra call toggles each closet again
    /// with false.
    /// </summary>
    private void ShowHighLightAllClosets(bool bIsShow)
    {
        Closet closetCurrent = null;
        if(m_objFocusedRoomObject != null)
        {
            closetCurrent = m_objFocusedRoomObject.GetComponentInChildren<Closet>();
        }

        Closet [] closets = FindObjectsOfType<Closet>();
        foreach(Closet closet in closets)
        {
            if(closetCurrent != null)
            {
                if(closet != closetCurrent && closet != closetCurrent.GetLinkedCloset())
                {
                    ShowHighLightCloset(closet, bIsShow);
                }
            }
            else
            {
                ShowHighLightCloset(closet, bIsShow);
            }

            if(!bIsShow) {
                ShowHighLightCloset(closet, bIsShow);
            }
        }
    }

    private void ShowHighLightBomb(Bomb focusBomb, bool bIsShow)
    {
        if(focusBomb != null)
        {
            focusBomb.OnShowHighlight(bIsShow);
        }
    }

    /// <summary>
    /// Only when showing is the bomb equal to m_objFocusedRoomObject skipped; hiding reaches every
    /// bomb.
    /// </summary>
    private void ShowHighLightAllBomb(bool bIsShow)
    {
        Bomb [] bombs = FindObjectsOfType<Bomb>();
        foreach(Bomb bomb in bombs)
        {
            if(m_objFocusedRoomObject != null && m_objFocusedRoomObject == bomb.gameObject && bIsShow)
            {
                continue;
            }

            ShowHighLightBomb(bomb, bIsShow);
        }
    }

    /// <summary>
    /// Shows dust on each Crack wall of the bomb's room, then on the facing wall of each in-grid
    /// neighbour. y + 1 is the upper cell. The neighbour indices imply 0 up, 1 right, 2 down, 3
    /// left: the upper room's wall 2 faces the bomb room.
    /// </summary>
    private void ShowHighLightDestroyWall(Bomb focusBomb, bool bIsShow)
    {
        if(focusBomb != null)
        {
            Room currentBombRoom = focusBomb.GetBombRoom();
            for(int i = 0; i < 4; ++i)
            {
                if(currentBombRoom.GetWallType(i) == RoomWallType.Crack)
                {
                    currentBombRoom.ShowDustEffectOnWall(i);
                }
            }

            // 인접한 방의 벽도 체크
            int nRoomX = currentBombRoom.positionX;
            int nRoomY = currentBombRoom.positionY;
            GameContext gc = GameContext.GetInstance;
            RoomManager roomManager = RoomManager.GetInstance;

            // up
            if(nRoomY + 1 < Height)
            {
                // Neighbour ids come from the context's stage grid, and an empty cell's id 0 is
                // expected to resolve to null.
                Room upperRoom = roomManager[gc.stage.rooms[nRoomX, nRoomY + 1]];
                if(upperRoom != null)
                {
                    if(upperRoom.GetWallType(2) == RoomWallType.Crack)
                    {
                        upperRoom.ShowDustEffectOnWall(2);
                    }
                }
            }
            // down
            if(nRoomY - 1 >= 0)
            {
                Room lowerRoom = roomManager[gc.stage.rooms[nRoomX, nRoomY - 1]];
                if(lowerRoom != null)
                {
                    if(lowerRoom.GetWallType(0) == RoomWallType.Crack)
                    {
                        lowerRoom.ShowDustEffectOnWall(0);
                    }
                }
            }
            // left
            if(nRoomX - 1 >= 0)
            {
                Room leftRoom = roomManager[gc.stage.rooms[nRoomX - 1, nRoomY]];
                if(leftRoom != null)
                {
                    if(leftRoom.GetWallType(1) == RoomWallType.Crack)
                    {
                        leftRoom.ShowDustEffectOnWall(1);
                    }
                }
            }
            // right
            if(nRoomX + 1 < Width)
            {
                Room rightRoom = roomManager[gc.stage.rooms[nRoomX + 1, nRoomY]];
                if(rightRoom != null)
                {
                    if(rightRoom.GetWallType(3) == RoomWallType.Crack)
                    {
                        rightRoom.ShowDustEffectOnWall(3);
                    }
                }
            }
        }
    }

    private void ShowHighLightMagnetic(Magnetic focusMagnetic, bool bIsShow)
    {
        if(focusMagnetic != null)
        {
            focusMagnetic.OnShowHighlight(bIsShow);
        }
    }

    /// <summary>
    /// Same pattern as the mirror and switch versions: skip the focused object when it is set, and
    /// pass false to every one when hiding.
    /// </summary>
    private void ShowHighLightAllMagnetic(bool bIsShow)
    {
        Magnetic [] magnetics = FindObjectsOfType<Magnetic>();
        foreach(Magnetic magnetic in magnetics)
        {
            if(m_objFocusedRoomObject == null || m_objFocusedRoomObject != magnetic.gameObject)
            {
                ShowHighLightMagnetic(magnetic, bIsShow);
            }

            if(!bIsShow) {
                ShowHighLightMagnetic(magnetic, bIsShow);
            }
        }
    }

    /// <summary>
    /// Shows both kinds of move arrows for rooms around the magnet's room: pushed neighbours and
    /// pulled rooms two cells away.
    /// </summary>
    private void ShowHighLightMagneticForce(Magnetic focusMagnetic, bool bIsShow)
    {
        Room currentMagneticRoom = focusMagnetic.GetMagneticRoom();
        int nRoomX = currentMagneticRoom.positionX;
        int nRoomY = currentMagneticRoom.positionY;
        ShowHighLightMagneticForcePush(nRoomX, nRoomY, bIsShow);
        ShowHighLightMagneticForcePool(nRoomX, nRoomY, bIsShow);
    }

    /// <summary>
    /// A neighbour room with an empty cell beyond it gets an arrow pointing away from the magnet.
    /// Flags follow the order up, down, left, right. Example: a magnet at (1, 1) in a 4-high grid
    /// checks 3 &lt; 4; if (1, 2) holds a room and (1, 3) is empty, that room shows its up arrow.
    /// </summary>
    private void ShowHighLightMagneticForcePush(int roomPosX, int roomPosY, bool bIsShow)
    {
        GameContext gc = GameContext.GetInstance;
        RoomManager roomManager = RoomManager.GetInstance;
        int nWidth = gc.stage.Width;
        int nHeight = gc.stage.Height;

        // up
        if(roomPosY + 2 < nHeight)
        {
            Room upperRoom = roomManager[gc.stage.rooms[roomPosX, roomPosY + 1]];
            if(upperRoom != null && roomManager[gc.stage.rooms[roomPosX, roomPosY + 2]] == null)
            {
                upperRoom.SetShowRoomMoveArrow(bIsShow, true, false, false, false);
            }
        }
        // down
        if(roomPosY - 2 >= 0)
        {
            Room lowerRoom = roomManager[gc.stage.rooms[roomPosX, roomPosY - 1]];
            if(lowerRoom != null && roomManager[gc.stage.rooms[roomPosX, roomPosY - 2]] == null)
            {
                lowerRoom.SetShowRoomMoveArrow(bIsShow, false, true, false, false);
            }
        }
        // left
        if(roomPosX - 2 >= 0)
        {
            Room leftRoom = roomManager[gc.stage.rooms[roomPosX - 1, roomPosY]];
            if(leftRoom != null && roomManager[gc.stage.rooms[roomPosX - 2, roomPosY]] == null)
            {
                leftRoom.SetShowRoomMoveArrow(bIsShow, false, false, true, false);
            }
        }
        // right
        if(roomPosX + 2 < nWidth)
        {
            Room rightRoom = roomManager[gc.stage.rooms[roomPosX + 1, roomPosY]];
            if(rightRoom != null && roomManager[gc.stage.rooms[roomPosX + 2, roomPosY]] == null)
            {
                rightRoom.SetShowRoomMoveArrow(bIsShow, false, false, false, true);
            }
        }
    }

    /// <summary>
    /// The reverse of the push case: a room two cells away with an empty cell between gets an arrow
    /// pointing back toward the magnet. For example, a room two above with the gap empty shows its
    /// down arrow.
    /// </summary>
    private void ShowHighLightMagneticForcePool(int roomPosX, int roomPosY, bool bIsShow)
    {
        GameContext gc = GameContext.GetInstance;
        RoomManager roomManager = RoomManager.GetInstance;
        int nWidth = gc.stage.Width;
        int nHeight = gc.stage.Height;

        // up
        if(roomPosY + 2 < nHeight)
        {
            Room upperTwiceRoom = roomManager[gc.stage.rooms[roomPosX, roomPosY + 2]];
            if(upperTwiceRoom != null && roomManager[gc.stage.rooms[roomPosX, roomPosY + 1]] == null)
            {
                upperTwiceRoom.SetShowRoomMoveArrow(bIsShow, false, true, false, false);
            }
        }
        // down
        if(roomPosY - 2 >= 0)
        {
            Room lowerTwiceRoom = roomManager[gc.stage.rooms[roomPosX, roomPosY - 2]];
            if(lowerTwiceRoom != null && roomManager[gc.stage.rooms[roomPosX, roomPosY - 1]] == null)
            {
                lowerTwiceRoom.SetShowRoomMoveArrow(bIsShow, true, false, false, false);
            }
        }
        // left
        if(roomPosX - 2 >= 0)
        {
            Room leftTwiceRoom = roomManager[gc.stage.rooms[roomPosX - 2, roomPosY]];
            if(leftTwiceRoom != null && roomManager[gc.stage.rooms[roomPosX - 1, roomPosY]] == null)
            {
                leftTwiceRoom.SetShowRoomMoveArrow(bIsShow, false, false, false, true);
            }
        }
        // right
        if(roomPosX + 2 < nWidth)
        {
            Room rightTwiceRoom = roomManager[gc.stage.rooms[roomPosX + 2, roomPosY]];
            if(rightTwiceRoom != null && roomManager[gc.stage.rooms[roomPosX + 1, roomPosY]] == null)
            {
                rightTwiceRoom.SetShowRoomMoveArrow(bIsShow, false, false, true, false);
            }
        }
    }

    /// <summary>
    /// Each call passes false whatever bIsShow is, so this only hides magnet force arrows.
    /// </summary>
    private void ShowHighLightAllMagneticForce(bool bIsShow)
    {
        Magnetic [] magnetics = FindObjectsOfType<Magnetic>();
        foreach(Magnetic magnetic in magnetics)
        {
            ShowHighLightMagneticForce(magnetic, false);
        }
    }

    private void ShowHighLightMirror(Mirror focusMirror, bool bIsShow)
    {
        if(focusMirror != null)
        {
            focusMirror.OnShowHighlight(bIsShow);
        }
    }

    private void ShowHighLightAllMirror(bool bIsShow)
    {
        Mirror [] mirrors = FindObjectsOfType<Mirror>();
        foreach(Mirror mirror in mirrors)
        {
            if(m_objFocusedRoomObject == null || m_objFocusedRoomObject != mirror.gameObject)
            {
                ShowHighLightMirror(mirror, bIsShow);
            }

            if(!bIsShow) {
                ShowHighLightMirror(mirror, bIsShow);
            }
        }
    }

    /// <summary>
    /// Stops early if the mirror has no room or no linked mirror. A direction inside the grid is
    /// enabled when the room's own move arrow is already active or the neighbour cell is empty.
    /// IsMoveArrowActive takes 0 up, 1 right, 2 down, 3 left. The same four flags go to the linked
    /// mirror's room.
    /// </summary>
    private void ShowHighLightMirrorForce(Mirror focusMirror, bool bIsShow)
    {
        Room currentMirrorRoom = focusMirror.GetMirrorRoom();
        if(currentMirrorRoom == null)
        {
            return;
        }
        Mirror linkedMirror = focusMirror.GetLinkedMirror();
        if(linkedMirror == null)
        {
            return;
        }
        Room linkedMirrorRoom = linkedMirror.GetMirrorRoom();

        int nRoomX = currentMirrorRoom.positionX;
        int nRoomY = currentMirrorRoom.positionY;

        GameContext gc = GameContext.GetInstance;
        RoomManager roomManager = RoomManager.GetInstance;

        // up
        bool bIsUpEnable = false;
        if(nRoomY + 1 < gc.stage.Height)
        {
            bIsUpEnable = currentMirrorRoom.IsMoveArrowActive(0);
            if(bIsUpEnable == false)
            {
                if(roomManager[gc.stage.rooms[nRoomX, nRoomY + 1]] == null)
                {
                    bIsUpEnable = true;
                }
            }
        }

        // down
        bool bIsDownEnable = false;
        if(nRoomY - 1 >= 0)
        {
            bIsDownEnable = currentMirrorRoom.IsMoveArrowActive(2);
            if(bIsDownEnable == false)
            {
                if(roomManager[gc.stage.rooms[nRoomX, nRoomY - 1]] == null)
                {
                    bIsDownEnable = true;
                }
            }
        }

        // left
        bool bIsLeftEnable = false;
        if(nRoomX - 1 >= 0)
        {
            bIsLeftEnable = currentMirrorRoom.IsMoveArrowActive(3);
            if(bIsLeftEnable == false)
            {
                if(roomManager[gc.stage.rooms[nRoomX - 1, nRoomY]] == null)
                {
                    bIsLeftEnable = true;
                }
            }
        }

        // right
        bool bIsRightEnable = false;
        if(nRoomX + 1 < gc.stage.Width)
        {
            bIsRightEnable = currentMirrorRoom.IsMoveArrowActive(1);
            if(bIsRightEnable == false)
            {
                if(roomManager[gc.stage.rooms[nRoomX + 1, nRoomY]] == null)
                {
                    bIsRightEnable = true;
                }
            }
        }

        currentMirrorRoom.SetShowRoomMoveArrow(bIsShow, bIsUpEnable, bIsDownEnable, bIsLeftEnable, bIsRightEnable);
        linkedMirrorRoom.SetShowRoomMoveArrow(bIsShow, bIsUpEnable, bIsDownEnable, bIsLeftEnable, bIsRightEnable);
    }

    /// <summary>
    /// Like the magnet version, this passes false for every mirror and so only hides.
    /// </summary>
    private void ShowHighLightAllMirrorForce(bool bIsShow)
    {
        Mirror [] mirrors = FindObjectsOfType<Mirror>();
        foreach(Mirror mirror in mirrors)
        {
            ShowHighLightMirrorForce(mirror, false);
        }
    }

    private void ShowHighLightVentilatorSwitch(VentilatorSwitch focusSwitch, bool bIsShow)
    {
        if(focusSwitch != null)
        {
            focusSwitch.OnShowHighlight(bIsShow);
        }
    }

    /// <summary>
    /// The focused-object skip applies only while showing, because hiding calls again with false.
    /// </summary>
    private void ShowHighLightAllVentilatorSwitch(bool bIsShow)
    {
        VentilatorSwitch [] ventilatorSwitches = FindObjectsOfType<VentilatorSwitch>();
        foreach(VentilatorSwitch ventilatorSwitch in ventilatorSwitches)
        {
            if(m_objFocusedRoomObject == null || m_objFocusedRoomObject != ventilatorSwitch.gameObject)
            {
                ShowHighLightVentilatorSwitch(ventilatorSwitch, bIsShow);
            }

            if(!bIsShow) {
                ShowHighLightVentilatorSwitch(ventilatorSwitch, bIsShow);
            }
        }
    }

    private void ShowHighLightCompass(Compass focusCompass, bool bIsShow)
    {
        if(focusCompass != null)
        {
            focusCompass.OnShowHighlight(bIsShow);
        }
    }

    private void ShowHighLightAllCompass(bool bIsShow)
    {
        Compass [] compasses = FindObjectsOfType<Compass>();
        foreach(Compass compass in compasses)
        {
            ShowHighLightCompass(compass, bIsShow);
        }
    }

    private void ShowHighLightCompassForce(Compass focusCompass, bool bIsShow)
    {
        if(focusCompass != null)
        {
            focusCompass.ShowRoomRotateArrow(bIsShow);
        }
    }

    private void ShowHighLightAllCompassForce(bool bIsShow)
    {
        Compass [] compasses = FindObjectsOfType<Compass>();
        foreach(Compass compass in compasses)
        {
            ShowHighLightCompassForce(compass, bIsShow);
        }
    }

    /// <summary>
    /// Per-frame input handler, set by SetInputForPlatform; every platform shown gets
    /// HandleInput_PC.
    /// </summary>
    protected delegate void RoomsPlayInput();
    protected RoomsPlayInput HandleInput;
    private GLOBAL.ClickedPoint clickedPoint;
    
    /// <summary>
    /// Press start, release point and the delta between them; DetectSwipe uses these to tell a
    /// swipe from a click.
    /// </summary>
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    /// <summary>
    /// Static, so it is shared by every Stage. OnRoomMoveStart sets it and OnRoomMoveEnd clears it.
    /// </summary>
    public static bool isRoomMoving = false;
    
    
    /// <summary>
    /// Both branches assign HandleInput_PC, so touch platforms also go through the mouse-based
    /// swipe detection.
    /// </summary>
    private void SetInputForPlatform()
    {
        switch(Application.platform)
        {
        case RuntimePlatform.WindowsEditor:
        case RuntimePlatform.WindowsPlayer:
        case RuntimePlatform.OSXPlayer:
        case RuntimePlatform.OSXEditor:
            HandleInput = HandleInput_PC;
            break;
        case RuntimePlatform.IPhonePlayer:
        case RuntimePlatform.Android:
        default:
            HandleInput = HandleInput_PC;
            break;
        }
    }
 
    /// <summary>
    /// Clears pause, chooses the input handler and looks up the optional move counter and the
    /// required room selector. These scene lookups run when the Stage is constructed.
    /// </summary>
    public Stage()
	{
		gc = GameContext.GetInstance;
        gc.IsPause = false;
        
        SetInputForPlatform(); 

        // RoomCounter 포인터 초기화.
        GameObject counter = GameObject.Find("counter");

        if(counter != null)
        {
            uiCounter = counter.GetComponent<RoomCounter>();
        }

        m_RoomSelector = GameObject.Find("RoomSelector").GetComponent<EngineerRoomSelector>();
	}
    
#region HandleInputFunctions
    /// <summary>
    /// Ignores all input while a hint is shown. Swipe and click detection runs first, then the
    /// controller trigger poll (made only on frames without a mouse-button release), then keys and
    /// controller buttons, then wooden doll updates.
    /// </summary>
    protected void HandleInput_PC()  
    {
        if(PlayStateManager.Instance.isShowingHint) {
            return;
        }
        DetectSwipe();


        if(!Input.GetMouseButtonUp(0) && !Input.GetMouseButtonUp(1))  
            XBoxController.GetInstance.IsKeyUp_LeftTrigger();  

        HandleInput_Keys();

        UpdateWoodenDolls();
    }

    /// <summary>
    /// Space or the right stick uses the costume item. A, B, X and Y press the down, right, left
    /// and up arrows; LB and RB press the rotate arrows.
    /// </summary>
    private void HandleInput_Keys()
    {
        if(Input.GetKeyUp(KeyCode.Space) || XBoxController.GetInstance.IsKeyUp_RightStick())
        {
            OnUseCostumeEffect(mapTemplate.Costume);
        }

        if(XBoxController.GetInstance.IsKeyDown_A())
        {
            OnJoysticClickArrow(RoomUIArrow.TYPEARROW.MOVE_DOWN);
        }
        if(XBoxController.GetInstance.IsKeyDown_B())
        {
            OnJoysticClickArrow(RoomUIArrow.TYPEARROW.MOVE_RIGHT);
        }
        if(XBoxController.GetInstance.IsKeyDown_X())
        {
            OnJoysticClickArrow(RoomUIArrow.TYPEARROW.MOVE_LEFT);
        }
        if(XBoxController.GetInstance.IsKeyDown_Y())
        {
            OnJoysticClickArrow(RoomUIArrow.TYPEARROW.MOVE_UP);
        }
        if(XBoxController.GetInstance.IsKeyUp_LB())
        {
            OnJoysticClickArrow(RoomUIArrow.TYPEARROW.ROTATE_LEFT);
        }
        if(XBoxController.GetInstance.IsKeyUp_RB())
        {
            OnJoysticClickArrow(RoomUIArrow.TYPEARROW.ROTATE_RIGHT);
        }
    }

    /// <summary>
    /// Maps a controller arrow to a room action for each costume. The engineer branch needs a
    /// selected room that is not moving and is not the hero's focus room; each matching movable
    /// arrow first shifts the selector the same way, then fires. The scientist branch needs arrows
    /// shown and a movable direction, so rotate types do nothing. Other costumes fire every
    /// matching arrow on the focus room.
    /// </summary>
    private void OnJoysticClickArrow(RoomUIArrow.TYPEARROW eArrowType)
    {
        if(mapTemplate.Costume == HeroCostume.ENGINEER) {
            Room pFocusedRoom = m_RoomSelector.GetFocusedRoom();
            RoomManager roomManager = RoomManager.GetInstance;
            if(pFocusedRoom == null)
            {
                Debug.Log("no focused room - return");
                return ;
            }
            if( pFocusedRoom.isMove == true ) 
            {
                Debug.Log("currently moving - return");
                return ;
            }

            if(pFocusedRoom == null || roomManager.GetFocusRoom() == pFocusedRoom)
            {
                Debug.Log("currently in that room, cannot move the Room");
                return ;
            }

            RoomUIArrow [] arrowImages = pFocusedRoom.GetComponentsInChildren<RoomUIArrow>();
            foreach(RoomUIArrow arrowImage in arrowImages)
            {
                if(arrowImage.arrowType == eArrowType
                && pFocusedRoom.CheckAvailableMove(eArrowType))
                {
                    _EngineerSelectRooom(eArrowType);
                    arrowImage.RoomArrow();
                }
            }
        }
        else if(mapTemplate.Costume == HeroCostume.SCIENTIST)
        {
            if(isScientistArrowShown == false)
            {
                Debug.Log("currently moving - return");
                return ;
            }

            GameObject pSelectedArrow = null;
            switch(eArrowType)
            {
                case RoomUIArrow.TYPEARROW.MOVE_LEFT:
                    if(_CheckScientistArrowEnable(RoomMoveDirection.LEFT) == false)
                        return;
                    pSelectedArrow = objScientistArrowLeft;
                    break;
                case RoomUIArrow.TYPEARROW.MOVE_RIGHT:
                    if(_CheckScientistArrowEnable(RoomMoveDirection.RIGHT) == false)
                        return;
                    pSelectedArrow = objScientistArrowRight;
                    break;
                case RoomUIArrow.TYPEARROW.MOVE_UP:
                    if(_CheckScientistArrowEnable(RoomMoveDirection.UP) == false)
                        return;
                    pSelectedArrow = objScientistArrowUp;
                    break;
                case RoomUIArrow.TYPEARROW.MOVE_DOWN:
                    if(_CheckScientistArrowEnable(RoomMoveDirection.DOWN) == false)
                        return;
                    pSelectedArrow = objScientistArrowDown;
                    break;
            }

            if(pSelectedArrow != null)
            {
                RoomUIArrow scientistArrow = pSelectedArrow.GetComponent<RoomUIArrow>();
                scientistArrow.RoomArrow();
            }
        }
        else
        {
            Room focusRoom = RoomManager.GetInstance.GetFocusRoom();
            if(focusRoom == null)
            {
                return;
            }

            RoomUIArrow [] arrowImages = focusRoom.GetComponentsInChildren<RoomUIArrow>();
            foreach(RoomUIArrow arrowImage in arrowImages)
            {
                if(arrowImage.arrowType == eArrowType)
                {
                    arrowImage.RoomArrow();
                }
            }
        }
    }

    /// <summary>
    /// Ignored during an event, and a hit on the UI3 layer swallows the click. Otherwise
    /// bIsActiveCostumeEffect selects target-picking or hero movement. Any exception is logged
    /// together with a game snapshot and not rethrown.
    /// </summary>
    private void HandleInput_ClickLeft(Vector2 clickPosition)
    {
        if(bEvent)
        {
            return;
        }

        try{
            // ui3 layer detection 
            RaycastHit uicastHit;
            // The UI ray reaches as far as the UI camera's far clip plane minus its near clip
            // plane.
            if(Physics.Raycast(uiCamera.ScreenPointToRay(clickPosition), out uicastHit, uiCamera.farClipPlane - uiCamera.nearClipPlane, 1<<LayerMask.NameToLayer("UI3")))
            {
                return;
            }

            Ray cameraicastFilter = Camera.main.ScreenPointToRay(clickPosition);

            // 캐릭터 코스튬 사용시 오브젝트 탐색
            RaycastHit hit;
            hit = new RaycastHit();
            int RoomLayermask = 1 << LayerMask.NameToLayer("touchObject");

            switch (bIsActiveCostumeEffect)
            {
                // 둘러보는 중이라면 전화를 들어봐!
                case true:
                    // Phone mode: clicking a phone the hero can use ends the effect, spends one
                    // use, stops the ring loop, clears highlights and disables the panel's costume
                    // item. Missing the touch layer cancels the effect with the put-down sound.
                    // Touching a non-phone object does nothing.
                    if(mapTemplate.Costume == HeroCostume.HIGHSCHOOLGIRL)
                    {
                        if(Physics.Raycast(cameraicastFilter, out hit, 200.0f, RoomLayermask))
                        {
                            Phone phone = hit.transform.GetComponent<Phone>();
                            if(phone != null && mainCharacter != null)
                            {
                                if(mainCharacter.OnUseCostumeEffectCellPhone(phone))
                                {
                                    bIsActiveCostumeEffect = false;

                                    OnUseSuccessCostumeItem();
                                    mainCharacter.StopAllCoroutines();

                                    ShowHighLightAllPhones(false);

                                    ItemUsePanel itemUsePanel = GameObject.Find("ItemUsePanel").GetComponent<ItemUsePanel>();
                                    if(itemUsePanel != null)
                                    {
                                        itemUsePanel.IsCostumeItemEnabled = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            HandleInput_ClickRight(Vector3.zero);
                            gc.Audio.PlaySound("snd_Phone_put");
                        }
                    }
                    if(mapTemplate.Costume == HeroCostume.SCIENTIST)
                    {
                        // Scientist mode casts without a layer mask and accepts any RoomUIArrow it
                        // hits. The effect ends only when an arrow is pressed.
                        if(Physics.Raycast(cameraicastFilter, out hit, 200.0f))
                        {
                            RoomUIArrow roomUIArrow = hit.transform.GetComponent<RoomUIArrow>();
                            if(roomUIArrow != null)
                            {
                                roomUIArrow.RoomArrow();
                                bIsActiveCostumeEffect = false;
                            }
                        }
                    }
                    break;
                // 움직임을 제어
                case false:
                    // Movement mode needs a hero and any ray hit. A Room floor hit checks the
                    // touch layer next: map-item tags send the hero to the point with no target
                    // object, other touch objects become the target, and with no touch hit the
                    // hero walks to the floor point.
                    if(Physics.Raycast(cameraicastFilter, out hit, 200.0f) && mainCharacter != null)
                    {
                        Room room = hit.transform.GetComponent<Room>(); //바닥을 통해 방 정보를 갖

                        if(room != null) // touch Room 
                        {
                            RaycastHit hitInRoom = new RaycastHit();
                            if(Physics.Raycast(cameraicastFilter, out hitInRoom, 200.0f, RoomLayermask))
                            {
                              //touche object와 박스를 동시에 체크함
                              if(hitInRoom.collider.tag == "MapItem_Bomb" ||hitInRoom.collider.tag == "MapItem_CellPhone")
                              {
                                clickedPoint.SetClickedPoint(clickPosition);
                                mainCharacter.TouchRoom(hitInRoom.point, room, null);
                              }
                              else
                              {
                                clickedPoint.SetClickedPoint(clickPosition);
                                mainCharacter.TouchRoom(hitInRoom.point, room, hitInRoom.transform.gameObject);
                              }
                                bIsActiveCostumeEffect = false;
                            }
                            else
                            {
                                clickedPoint.SetClickedPoint(clickPosition);
                                mainCharacter.TouchRoom(hit.point, room);
                            }
                        }
                        else
                        {
                            // 벽 클릭은 무시
                            if(hit.collider.tag == "Wall")
                            {
                                return;
                            }
                            else if(hit.collider.tag == "MapItem_Bomb")
                            {
                                MapItem_Bomb mapItem = hit.transform.GetComponent<MapItem_Bomb>();
                                mainCharacter.TouchRoom(hit.point, mapItem.GetRoom());
                                clickedPoint.SetClickedPoint(clickPosition);
                                
                            }
                            else if(hit.collider.tag == "MapItem_CellPhone")
                            {
                                MapItem_CellPhone mapItem = hit.transform.GetComponent<MapItem_CellPhone>();
                                mainCharacter.TouchRoom(hit.point, mapItem.GetRoom());
                                clickedPoint.SetClickedPoint(clickPosition);
                            }
                            else
                            {
                                mainCharacter.StopMove();
                                RoomUIArrow arrowImage = hit.transform.GetComponent<RoomUIArrow>();      // 화살표 이미지 A,B,C.. 클릭 체크하기
                                if(arrowImage != null)
                                {
                                    arrowImage.RoomArrow();
                                }
                            }
                        }
                    }
                    else 
                    if(mainCharacter != null)
                    {
                        mainCharacter.StopMove();
                    }
                    break;
            }
        }
        catch(System.Exception e)
        {            
            Debug.unityLogger.LogError("[Stage]", e.Message);
            Debug.Log("[Stage] " + e.StackTrace);
            GameContext.GetInstance.gcWorker.PrintGameSnapshotInfo();
            Debug.unityLogger.LogException(e);
        }
    }    

    /// <summary>
    /// Swipes are ignored until all rooms are in place, while paused and during an event. The
    /// scientist branch fires the matching grid arrow. The engineer branch acts on the room under
    /// the press start rather than the focus room. Other costumes fire the focus room's arrow,
    /// using swipeDirection directly as the index into IsMoveArrowActive and ArrowMove.
    /// </summary>
    private void HandleInput_Swipe(int swipeDirection, Vector2 firstPressPos) {
        if(gc.isAllRoomInPlace == false || gc.IsPause) {
            return;
        }

        Debug.Log("<color=cyan>[Stage] HandleInput_Swipe : </color>" + mainCharacter);
        if(bEvent)
        {
            Debug.Log("[Stage] onEvent - Return!");
            return;
        }

        Room focusRoom = RoomManager.GetInstance.GetFocusRoom();        

        // 과학자 특례 코스튬
        if(mapTemplate.Costume == HeroCostume.SCIENTIST)
        {            
            GameObject selectedArrowObject = null;
            switch(swipeDirection)
            {
            case (int)RoomSwipeState.LEFT:
                if(_CheckScientistArrowEnable(RoomMoveDirection.LEFT) == false)
                    return;
                selectedArrowObject = objScientistArrowLeft;
                break;
            case (int)RoomSwipeState.RIGHT:
                if(_CheckScientistArrowEnable(RoomMoveDirection.RIGHT) == false)
                    return;
                selectedArrowObject = objScientistArrowRight;
                break;
            case (int)RoomSwipeState.UP:
                if(_CheckScientistArrowEnable(RoomMoveDirection.UP) == false)
                    return;
                selectedArrowObject = objScientistArrowUp;
                break;
            case (int)RoomSwipeState.DOWN:
                if(_CheckScientistArrowEnable(RoomMoveDirection.DOWN) == false)
                    return;
                selectedArrowObject = objScientistArrowDown;
                break;
            }

            if(selectedArrowObject != null)
            {
                RoomUIArrow scientistArrow = selectedArrowObject.GetComponent<RoomUIArrow>();
                scientistArrow.RoomArrow();
                return;
            }
        }
        else if(mapTemplate.Costume == HeroCostume.ENGINEER)
        {
            RaycastHit uicastHit;
            if(Physics.Raycast(Camera.main.ScreenPointToRay(firstPressPos), out uicastHit, 200.0f))
            {
                if(mainCharacter != null)
                {
                    // The room comes from the ray at the press start, so an engineer swipe moves
                    // the room it began on.
                    Room pFocusedRoom = uicastHit.transform.GetComponent<Room>();

                    RoomManager roomManager = RoomManager.GetInstance;
                    if(pFocusedRoom == null)
                    {
                        Debug.Log("no focused room - return");
                        return ;
                    }
                    if( pFocusedRoom.isMove == true ) 
                    {
                        Debug.Log("currently moving - return");
                        return ;
                    }

                    if(pFocusedRoom == null || roomManager.GetFocusRoom() == pFocusedRoom)
                    {
                        Debug.Log("currently in that room, cannot move the Room");
                        return ;
                    }

                    RoomUIArrow.TYPEARROW ety_val = RoomUIArrow.TYPEARROW.MOVE_DOWN;
                    switch(swipeDirection)
                    {
                    case (int)RoomSwipeState.LEFT:
                        ety_val = RoomUIArrow.TYPEARROW.MOVE_LEFT;
                        break;
                    case (int)RoomSwipeState.RIGHT:
                        ety_val = RoomUIArrow.TYPEARROW.MOVE_RIGHT;
                        break;
                    case (int)RoomSwipeState.UP:
                        ety_val = RoomUIArrow.TYPEARROW.MOVE_UP;
                        break;
                    case (int)RoomSwipeState.DOWN:
                        ety_val = RoomUIArrow.TYPEARROW.MOVE_DOWN;
                        break;
                    }
                    RoomUIArrow [] arrowImages = pFocusedRoom.GetComponentsInChildren<RoomUIArrow>();

                    foreach(RoomUIArrow arrowImage in arrowImages)
                    {
                        if(arrowImage.arrowType == ety_val
                        && pFocusedRoom.CheckAvailableMove(ety_val)
                        && arrowImage.transform.localPosition.z != -1000)
                        {
                            arrowImage.RoomArrow();
                        }
                    }
                    return;
                }
            }
        }
        else if(focusRoom != null)
        {
            if(focusRoom.IsMoveArrowActive(swipeDirection))
            {
                focusRoom.roomArrow.ArrowMove[swipeDirection].GetComponent<RoomUIArrow>().RoomArrow();
            }
        }
    }
#endregion

    /// <summary>
    /// A press records the start point. On release, the drag length is converted by DPCM and
    /// compared with minSwipeCm; shorter releases become a left click at the release point. The
    /// normalised direction must lie within 0.5 of an axis. Example: delta (30, 100) normalises to
    /// about (0.29, 0.96) and counts as UP. An exact diagonal (0.71, 0.71) fires nothing. At most
    /// one direction can match.
    /// </summary>
    public void DetectSwipe( ) {
        if(Input.GetMouseButtonDown(0)) {
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        
       if(Input.GetMouseButtonUp(0)) {
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
        
        float flickLength = currentSwipe.magnitude / gc.gcWorker.DPCM;        
        currentSwipe.Normalize();
        
        // 스와이프 최소 길이        
        if(flickLength > gc.gcWorker.minSwipeCm) {
            //정면
            if(currentSwipe.y > 0.0f && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f) {
                HandleInput_Swipe((int)RoomSwipeState.UP, firstPressPos);
            }
            //아래
            if(currentSwipe.y < 0.0f && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f) {
                HandleInput_Swipe((int)RoomSwipeState.DOWN, firstPressPos);
            }
            //왼쪽
            if(currentSwipe.x < 0.0f && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
                HandleInput_Swipe((int)RoomSwipeState.LEFT, firstPressPos);
            }
            //오른쪽
            if(currentSwipe.x > 0.0f && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
                HandleInput_Swipe((int)RoomSwipeState.RIGHT, firstPressPos);
            }
        }else{
            HandleInput_ClickLeft(Input.mousePosition);
        }
       }
    }


    /// <summary>
    /// Does nothing with no uses left. The phone costume highlights one phone (by phoneSelectIndex)
    /// under a controller or all phones otherwise, enters target mode, hides room arrows, shows the
    /// lamp line when stageLevel is 2 or less, and starts the ring loop on the hero without a null
    /// check. The bomb costume spends a use only when no IAP item is in use and the hero's bomb
    /// succeeds.
    /// </summary>
    public void OnUseCostumeEffect(HeroCostume costume)
    {
        // 개수 없으면 return
        if(m_nItemUseEnableCount <= 0)
            return;

        switch(costume)
        {
            // 소녀 핸드폰 버튼
            case HeroCostume.HIGHSCHOOLGIRL:
            if(XBoxController.GetInstance.IsEnableController())
                {
                    Phone[] phones = FindObjectsOfType<Phone>();
                    m_focusedPhone = phones[phoneSelectIndex];
                    ShowHighLightPhone(m_focusedPhone, true, true);
                }
                else
                {
                    ShowHighLightAllPhones(true, true);
                }        
                bIsActiveCostumeEffect = true;

                GameContext.GetInstance.Audio.PlaySound("snd_Phone_pick");

                ShowFocusRoomArrows(false);

            // 스테이지 3-2 특례
            if(gc.stageLevel <= 2)
                    ShowLampText();

                mainCharacter.StartCoroutine("PlayPhoneRingLoop");
                break;
            // 실험체 로봇 버튼
            case HeroCostume.MILITARYGIRL:
            if(mainCharacter != null)
            {
                if(GameContext.GetInstance.usedIapItem == IAPItem.NoItem)
                    if(mainCharacter.UseInappItemBomb() == true)
                    {
                        OnUseSuccessCostumeItem();
                    }
            }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The "ItemUsePanel" object is used without a null check; only the component lookup is
    /// checked.
    /// </summary>
    private void UpdateItemUsePanel()
    {
        ItemUsePanel itemUsePanel = GameObject.Find("ItemUsePanel").GetComponent<ItemUsePanel>();
        if(itemUsePanel != null)
        {
            itemUsePanel.IsCostumeItemEnabled = true;
            itemUsePanel.UpdatePanel();
        }
    }

    public bool IsEngineerFocusedRoom(Room room)
    {
        return m_RoomSelector.IsFocusedRoom(room);
    }

    /// <summary>
    /// Runs only after the game has started and while not paused. On engineer maps, d-pad releases
    /// move the room selection.
    /// </summary>
    public void Update_XBoxController()
    {
        if(!GameContext.GetInstance.isGameStart || GameContext.GetInstance.IsPause)
            return ;

        if(GetMapCostume() == HeroCostume.ENGINEER)
        {
            if(XBoxController.GetInstance.IsKeyUp_DPadLeft())
            {
                _EngineerSelectRooom(RoomUIArrow.TYPEARROW.MOVE_LEFT);
            }

            if(XBoxController.GetInstance.IsKeyUp_DPadRight())
            {
                _EngineerSelectRooom(RoomUIArrow.TYPEARROW.MOVE_RIGHT);
            }

            if(XBoxController.GetInstance.IsKeyUp_DPadUp())
            {
                _EngineerSelectRooom(RoomUIArrow.TYPEARROW.MOVE_UP);
            }

            if(XBoxController.GetInstance.IsKeyUp_DPadDown())
            {
                _EngineerSelectRooom(RoomUIArrow.TYPEARROW.MOVE_DOWN);
            }
        }
    }

    /// <summary>
    /// Clears every phone highlight, then steps the index and highlights one phone together with
    /// its receiver. Example with 3 phones: index 2 moving right becomes 3 % 3 = 0, and index 0
    /// moving left becomes 2. Other directions only clear.
    /// </summary>
    private void _SchoolgirlSelectPhone(RoomUIArrow.TYPEARROW eMoveDir)
    {
        Phone [] phones = FindObjectsOfType<Phone>();

        ShowHighLightAllPhones(false);

        if(eMoveDir == RoomUIArrow.TYPEARROW.MOVE_RIGHT)
        {
            phoneSelectIndex++;
            if(phoneSelectIndex >= phones.Length)
                phoneSelectIndex %= phones.Length;
            ShowHighLightPhone(phones[phoneSelectIndex], true, true);
        }
        else if(eMoveDir == RoomUIArrow.TYPEARROW.MOVE_LEFT)
        {
            phoneSelectIndex--;
            if(phoneSelectIndex < 0)
                phoneSelectIndex = phones.Length - 1;
            ShowHighLightPhone(phones[phoneSelectIndex], true, true);
        }
    }

    /// <summary>
    /// Removes the highlight from the currently selected room, moves the selector, then highlights
    /// the new selection, with a hover sound.
    /// </summary>
    private void _EngineerSelectRooom(RoomUIArrow.TYPEARROW eMoveDir)
    {
        ShowEngineerArrowHighLight(false);
        gc.Audio.PlaySound("snd_UI_btnHover");

        switch(eMoveDir)
        {
        case RoomUIArrow.TYPEARROW.MOVE_LEFT:
            m_RoomSelector.OnMoveLeft();
            break;
        case RoomUIArrow.TYPEARROW.MOVE_RIGHT:
            m_RoomSelector.OnMoveRight();
            break;
        case RoomUIArrow.TYPEARROW.MOVE_UP:
            m_RoomSelector.OnMoveUp();
            break;
        case RoomUIArrow.TYPEARROW.MOVE_DOWN:
            m_RoomSelector.OnMoveDown();
            break;
        default:
            break;
        }

        ShowEngineerArrowHighLight(true);
    }

    public void ShowEngineerArrowHighLight(bool bIsShow)
    {
        Room pCurrentRoom = m_RoomSelector.GetFocusedRoom();
        if(pCurrentRoom != null)
        {
            pCurrentRoom.ShowEngineerArrowHighLight(bIsShow);
        }
    }

    /// <summary>
    /// Unlike Width, these read mapTemplate without a null guard.
    /// </summary>
    public int GetMapWidth()
    {
        return mapTemplate.Width;
    }

    public int GetMapHeight()
    {
        return mapTemplate.Height;
    }

    /// <summary>
    /// Debug shortcut that teleports the hero to the exit room's position.
    /// </summary>
    public void CheatClearLevel()
    {
        ScreenDebug.Instance.ShowDebugText("CheatClearLevel");

        // exit room 으로 팡파레
        Room exitRoom = RoomManager.GetInstance.GetExitRoom();
        mainCharacter.Teleport(exitRoom.transform.position);
    }
}
