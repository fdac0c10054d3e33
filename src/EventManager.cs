/*
 * Loads one level's event table from text data and runs it every frame. On Awake, SetEventData
 * picks a map sub-type: the current GameField's mapSubType, or 1 if there is none. SetEvent then
 * parses the matching event text into levelEvent and attaches dialog strings taken from a
 * '*'-separated script text. Start looks up the talk bubble and the in-game UI by object name.
 * Each Update, CreatEvent walks the parsed events in order, retires or waits on events according
 * to their neighbours and prerequisites, and calls the handler named by each event when the game
 * state fits. ResetEvent clears the per-run flags on the current level's events and actions so the
 * sequence can run again.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
    // 이벤트 레벨
    public Room2LevelEvent levelEvent;
    /// <summary>
    /// This field is public, but Start overwrites it with the component found on the object named
    /// "talk_bubble". CreatEvent reads it only for onDialogFinished events.
    /// </summary>
    public Talk_Bubble talkBubbleScript;

    //AnneUI게임오브젝트 -> wooden doll 부족여부를 체크안하기 위해 사용함
    InGameUIControl uiControl;

    /// <summary>
    /// Backing field for IsWoodenDollDead. Within this class it is only cleared, by ResetEvent.
    /// </summary>
    private bool m_IsWoodenDollDead;
    public bool IsWoodenDollDead
    {
        get { return m_IsWoodenDollDead; }
        set { m_IsWoodenDollDead = value; }
    }

    /// <summary>
    /// Raw event text for the chosen sub-map, kept by SetEvent. The script field next to it holds
    /// the full script text, which SetEvent splits on '*' into dialog entries picked by index.
    /// </summary>
    string contents;
    string scripts;

    #region Data Methods
    /// <summary>
    /// The current stage is used only when it is a GameField, in which case its mapSubType is
    /// passed on. A null stage or a stage of another type both fall back to sub-map 1.
    /// </summary>
    public void SetEventData()
    {
        var field = GameContext.GetInstance.stage as GameField;

        if (field != null)
        {
            SetEvent(field.mapSubType);
        }
        else
        {
            SetEvent(1);
        }
    }
    #endregion
    /// <summary>
    /// Parsing runs in Awake, so levelEvent is built before Start and before the first Update. It
    /// reads GameContext's stage, theme and stage levels and eventData, so those must already be
    /// set by then.
    /// </summary>
    void Awake()
    {
        SetEventData();

    }

    /// <summary>
    /// Both lookups go by object name. If "talk_bubble" or "UI" is not in the scene,
    /// GameObject.Find returns null and the following GetComponent call throws.
    /// </summary>
    void Start()
    {
        talkBubbleScript = GameObject.Find("talk_bubble").GetComponent<Talk_Bubble>();
        // GetComponentInChildren takes the first InGameUIControl under "UI". A null result is
        // tolerated, because CreatEvent checks uiControl before asking for its hidden state.
        this.uiControl = GameObject.Find("UI").GetComponentInChildren<InGameUIControl>();
    }

    /// <summary>
    /// Event conditions are polled once per frame. All gating happens inside CreatEvent, which
    /// returns early until the game has started.
    /// </summary>
    void Update()
    {
        CreatEvent();
    }

    // 이벤트 초기화
    public void ResetEvent()
    {
        // Does nothing when SetEvent found no event table for this level.
        if (levelEvent == null) return;

        GameContext gameCon = GameContext.GetInstance;

        // Builds the same key that SetEvent matched: theme times 100 plus stage level. For
        // example, ThemeLevel 2 and stageLevel 5 give 205. Only themes 1 to 4 are offset here. Any
        // other theme leaves stageLevel unchanged, so the comparison below then holds only if
        // levelIndex equals the bare stage level.
        int level = gameCon.ThemeLevel;
        int stageLevel = gameCon.stageLevel;

        switch (level)
        {
            case 1:
                stageLevel += 100;
                break;
            case 2:
                stageLevel += 200;
                break;
            case 3:
                stageLevel += 300;
                break;
            case 4:
                stageLevel += 400;
                break;
        }


        // Resets only when the parsed table belongs to the current theme and stage.
        if (levelEvent.levelIndex == stageLevel)
        {
            // The loop stops one short of Length. When SetEvent grows the events array on an
            // EventEnd, it leaves one empty slot after the last finished event, and this bound
            // skips that slot.
            for (int i = 0; i < levelEvent.events.Length - 1; i++)
            {
                // 다이알로그 끝나면 이벤트 실행이기 때문에 false로 두지 않는다.
                if (levelEvent.events[i].eventName.Equals("onDialogFinished"))
                {
                    levelEvent.events[i].isAfterDialog = true;
                }
                else
                {
                    levelEvent.events[i].isAfterDialog = false;
                }
                // Clearing these three flags returns the event to the not-started, not-triggered,
                // not-cleared state that CreatEvent looks for before it calls a handler.
                levelEvent.events[i].isEventClear = false;
                levelEvent.events[i].eventStart = false;
                levelEvent.events[i].isEvent = false;
                // Uses the same one-short bound as the event loop, matching the empty slot that
                // ActionEnd can leave at the end of actions.
                for (int j = 0; j < levelEvent.events[i].actions.Length - 1; j++)
                {
                    levelEvent.events[i].actions[j].isAction = false;
                    levelEvent.events[i].actions[j].loopCount = 0;
                    levelEvent.events[i].actions[j].isTargetSelected = false;
                }
            }
        }

        // The doll flag is cleared together with the events, so a restarted run does not carry
        // over an earlier doll death.
        IsWoodenDollDead = false;
    }

    // event의 각 상황 체크 어떤 event인지, 현재 상황이 event인지 체크해서 action 실행
    private void CreatEvent()
    {
        // Returns at once unless the game has started and isFirstPlay is set, so the event table
        // drives play only in that state.
        GameContext gameCon = GameContext.GetInstance;
        if (gameCon.isGameStart)
        {
            if (gameCon.isFirstPlay)
            {
                RoomManager roomManager = RoomManager.GetInstance;
                Character mainCharacter = null;
                if (gameCon.stage != null)
                {
                    mainCharacter = gameCon.stage.mainCharacter;
                }

                // Nothing runs without a main character. Nothing runs while the character is in
                // either of the two death states either.
                if (mainCharacter == null)
                {
                    return;
                }

                if (mainCharacter.State == CharacterState.Dead || mainCharacter.State == CharacterState.Die)
                {
                    return;
                }

                // The focused room may be null. Seven of the nine handlers below act only when a
                // room is focused; onDollDead and onRoomMoveSelf do not check for one.
                Room curRoom = roomManager.GetFocusRoom();

                int levelPrefix = gameCon.stageLevel;

                // While the in-game UI reports that it is hidden, all events pause for that frame.
                if (this.uiControl != null && uiControl.GetHideState() == true)
                {
                    return;
                }

                // Completes the level key that SetEvent matched, ThemeLevel * 100 + stageLevel.
                // For example, theme 3 and stage 12 give 312. Unlike ResetEvent, this adds the
                // offset for any theme value.
                levelPrefix += gameCon.ThemeLevel * 100;

                if (levelEvent != null && levelPrefix == levelEvent.levelIndex)
                {
                    // Scans events in table order every frame and skips the trailing spare slot.
                    // Several uncleared events can be dispatched in one frame unless a break or
                    // return ends the scan first.
                    for (int i = 0; i < levelEvent.events.Length - 1; i++)
                    {
                        if (!levelEvent.events[i].isEventClear)
                        {
                            // This bound keeps i + 1 off the trailing spare slot. If the next
                            // event is already cleared or started, the current event counts as
                            // passed: it is marked cleared and the frame ends. Example: events 0
                            // and 1 are uncleared and event 2 has started. Frame one dispatches
                            // event 0, then clears event 1 and returns. Frame two sees event 1
                            // cleared, clears event 0 and returns.
                            if (i + 1 < levelEvent.events.Length - 1)
                            {
                                if (levelEvent.events[i + 1].isEventClear || levelEvent.events[i + 1].eventStart)
                                {
                                    levelEvent.events[i].isEventClear = true;
                                    return;
                                }
                            }

                            // prevEventNum of -1 means the event has no prerequisite. If the
                            // prerequisite event is not yet cleared, the whole scan stops for this
                            // frame, so later events wait as well.
                            if (levelEvent.events[i].prevEventNum != -1 && !levelEvent.events[levelEvent.events[i].prevEventNum].isEventClear)
                            {
                                break;
                            }

                            // The name read from the EventName field selects the handler. An
                            // unknown name falls through the switch and does nothing.
                            string eventName = levelEvent.events[i].eventName;
                            switch (eventName)
                            {
                                case "onAnneMoved":
                                    {
                                        // As in most cases below, the handler is called only while
                                        // isEvent is still false for this event.
                                        if (!levelEvent.events[i].isEvent && curRoom != null)
                                        {
                                            levelEvent.events[i].onAnneMoved();
                                        }
                                    }
                                    break;
                                case "onObjectUse":
                                    {
                                        // The used object is derived from the character's current
                                        // state. States not listed below leave it null.
                                        string objectType = null;

                                        if (mainCharacter != null)
                                        {
                                            switch (mainCharacter.State)
                                            {
                                                case CharacterState.ClosetLeave:
                                                    objectType = "Closet";
                                                    break;
                                                case CharacterState.CallPutDown:
                                                    objectType = "Phone";
                                                    break;
                                                case CharacterState.Ladder:
                                                    objectType = "Ladder";
                                                    break;
                                                case CharacterState.Magnetic:
                                                    objectType = "Magnetic";
                                                    break;
                                                case CharacterState.Ventilation:
                                                    objectType = "Ventilator_Switch";
                                                    break;
                                                case CharacterState.CompassJump:
                                                    objectType = "Compass";
                                                    break;
                                            }

                                            // Later assignments win. Holding key 0, 1 or 2 takes
                                            // priority over an active bomb use, which in turn
                                            // takes priority over the state-based object. For
                                            // example, a character on a ladder who holds key 1
                                            // reports "Key".
                                            if (gameCon.AnnBombUse)
                                            {
                                                objectType = "Bomb";
                                            }

                                            if (mainCharacter.IsGetKey(0) || mainCharacter.IsGetKey(1) || mainCharacter.IsGetKey(2))
                                            {
                                                objectType = "Key";
                                            }

                                            // objectType may still be null at this point, and it
                                            // is passed to OnObjectUse as it is.
                                            if (!levelEvent.events[i].isEvent && curRoom != null)
                                            {
                                                levelEvent.events[i].OnObjectUse(objectType);
                                            }

                                            objectType = null;
                                        }


                                    }
                                    break;
                                case "onRoomMoved":
                                    {
                                        if (!levelEvent.events[i].isEvent && curRoom != null)
                                        {
                                            // The handler is called only when the event has no
                                            // prerequisite or its prerequisite event has cleared.
                                            if (levelEvent.events[i].prevEventNum >= 0)
                                            {
                                                if (levelEvent.events[levelEvent.events[i].prevEventNum].isEventClear)
                                                {
                                                    levelEvent.events[i].OnRoomMoved();
                                                }
                                            }
                                            else
                                            {
                                                levelEvent.events[i].OnRoomMoved();
                                            }

                                        }
                                    }
                                    break;
                                case "onLampUse":
                                    {
                                        // This event is triggered by input rather than by its
                                        // handler. On a left-button release, a ray is cast from
                                        // the UI camera through the cursor, over the camera's clip
                                        // range, against layer "UI3" only.
                                        if (Input.GetMouseButtonUp(0))
                                        {
                                            // The camera is looked up again on every release,
                                            // taking the first Camera found under "UI".
                                            Camera uiCamera = GameObject.Find("UI").GetComponentInChildren<Camera>();
                                            RaycastHit objecthit;

                                            if (Physics.Raycast(uiCamera.ScreenPointToRay(Input.mousePosition), out objecthit, uiCamera.farClipPlane - uiCamera.nearClipPlane, 1 << LayerMask.NameToLayer("UI3")))
                                            {
                                                if (objecthit.transform.gameObject != null)
                                                {
                                                    // A hit collider tagged "UI_Lamp" sets isEvent. Here
                                                    // that flag enables the handler, which is the
                                                    // reverse of the other cases.
                                                    if (objecthit.collider.tag == "UI_Lamp")
                                                    {
                                                        if (!levelEvent.events[i].isEvent)
                                                        {
                                                            levelEvent.events[i].isEvent = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Once isEvent is set, OnLampUse is called every frame for
                                        // as long as a room is focused.
                                        if (levelEvent.events[i].isEvent && curRoom != null)
                                        {
                                            levelEvent.events[i].OnLampUse();
                                        }
                                    }
                                    break;
                                case "onDollCombine":
                                    {
                                        if (!levelEvent.events[i].isEvent)
                                        {
                                            WoodenDollBody woodenDollBody = null;
                                            int curPartCnt = 0;

                                            // Part count: taken from the WoodenDollBody under the
                                            // stage's dollBody, or 0 if that component is missing.
                                            // When the stage has no dollBody, the count defaults
                                            // to 6.
                                            if (gameCon.stage.dollBody != null)
                                            {
                                                woodenDollBody = gameCon.stage.dollBody.GetComponentInChildren<WoodenDollBody>();
                                                if (woodenDollBody != null)
                                                {
                                                    curPartCnt = woodenDollBody.GetPartCount();
                                                }
                                            }
                                            else
                                            {
                                                curPartCnt = 6;
                                            }

                                            if (curRoom != null)
                                            {
                                                // Starts the OnDollCombine coroutine when the stage
                                                // reports that the doll's initial animation has not
                                                // started at the focused room's grid position.
                                                if (!gameCon.stage.IsWoodenDollStartInitialAnimation(curRoom.positionX, curRoom.positionY))
                                                {
                                                    StartCoroutine(levelEvent.events[i].OnDollCombine(curPartCnt));
                                                }

                                                if (gameCon.stage.dollBody != null)
                                                {
                                                    StartCoroutine(levelEvent.events[i].OnDollCombine(curPartCnt));
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case "onDollDead":
                                    {
                                        if (!levelEvent.events[i].isEvent)
                                        {
                                            levelEvent.events[i].OnDollDead();
                                        }
                                    }
                                    break;
                                case "onDialogFinished":
                                    {
                                        // isAfterDialog is set for onDialogFinished events both by
                                        // the parser and by ResetEvent. The handler runs once the
                                        // talk bubble reports that its dialog has finished.
                                        if (levelEvent.events[i].isAfterDialog)
                                        {
                                            if (talkBubbleScript.GetDialogFinished())
                                            {
                                                // The handler receives the whole table together with
                                                // this event's PrevEventNum and PrevActionNum values
                                                // as read from the data.
                                                int prevEventNum = levelEvent.events[i].prevEventNum;
                                                int prevActionNum = levelEvent.events[i].prevActionNum;

                                                if (curRoom != null)
                                                {
                                                    levelEvent.events[i].OnDialogFinished(levelEvent, prevEventNum, prevActionNum);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case "onRoomMoveSelf":
                                    {
                                        if (!levelEvent.events[i].isEvent)
                                        {
                                            levelEvent.events[i].OnRoomMoveSelf();
                                        }
                                    }
                                    break;
                                case "onItemUse":
                                    {
                                        // Runs only while gameCon.iapEventStart is set. It passes
                                        // the item recorded in usedIapItem and a fixed count of 1.
                                        if (curRoom != null && gameCon.iapEventStart)
                                        {
                                            levelEvent.events[i].onItemUse(gameCon.usedIapItem, 1);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

    }

    #region Event Data Load Methods
    // 파일에 저장된 데이터 불러오기 (#, event num 체크해서 string[], 배열로 변환)
    // 파일 읽어서 돌면서 split \n * = 등으로 데이터 파싱
    void SetEvent(int subMap)
    {
        // The event text is looked up at subMap - 1, so sub-map 1 reads entry 0.
        GameContext gameCon = GameContext.GetInstance;

        // subMap에 해당하는 reference Text 불러옴
        contents = gameCon.eventData.GetEventData(subMap - 1);

        //Text Script 불러옴
        scripts = gameCon.eventData.GetsSripts();

        // With no script text, the method returns before levelEvent is cleared, so any earlier
        // table stays in place.
        if (scripts == null)
        {
            Debug.Log("scripts is Null!!!");
            return;
        }

        // ScriptIndex values pick entries from this array. For example, the text "A*B*C" with
        // ScriptIndex=1 gives "B".
        string[] strScript = scripts.Split('*');

        // isRead turns on at the LevelIndex line for the current level, and only a LevelEnd token
        // turns it off. eventNum and actionNum are the event and action slots currently being
        // filled.
        bool isRead = false;

        int eventNum = 0;
        int actionNum = 0;

        // levelEvent is cleared before parsing, so if no LevelIndex matches it stays null, and
        // ResetEvent and CreatEvent then do nothing.
        levelEvent = null;
        #region 한줄씩 에디터처럼 반복읽기 - 결국 컴퓨터가 액션의 수만큼 메모리를 잡아주며 갯수를 정해놓고 읽는 방식임
        foreach (string str1 in contents.Split('\n'))//내용을 줄바꿈내용기준으로 나눔
        {
            // A line matches only when everything after its first '=' parses as an integer, so the
            // level number should end the line. Example: theme 1 and stage 7 start reading at
            // LevelIndex=107. This check runs before the token loop so that the matching line's
            // own tokens are parsed too.
            if (str1.StartsWith("LevelIndex"))
            {
                if (int.TryParse(str1.Split('=')[1], out int levelIndex))
                {
                    if (gameCon.ThemeLevel * 100 + gameCon.stageLevel == levelIndex)
                    {
                        isRead = true;
                    }
                }
            }
            if (isRead == true)
            {
                // Each line is split on commas into key=value tokens, which are dispatched by
                // prefix through one else-if chain, so only the first matching test acts. Order
                // matters where one key begins another: TargetRoom is tested before Target.
                foreach (string str2 in str1.Split(','))//내용을 내용상 구분으로 나눔
                {
                    // The first LevelIndex token inside the reading range creates the table. Any
                    // later LevelIndex token read before LevelEnd overwrites levelIndex.
                    if (str2.StartsWith("LevelIndex"))//LevelIndex가 있을때까지 처삼가면서 변수에 줄에서 다파싱해서 넣음
                    {
                        #region 레벨에 이이벤트만들기
                        if (levelEvent == null)
                        {
                            levelEvent = new Room2LevelEvent();
                        }
                        if (int.TryParse(str2.Split('=')[1], out int levelIndex))
                        {
                            levelEvent.levelIndex = levelIndex;
                        }
                        #endregion
                    }
                    else if (str2.StartsWith("*EventIndex"))
                    {
                        #region 레벨에 event 생성하기
                        // Event tokens carry a leading '*' in the text. The event at eventNum is
                        // created on first use, which requires the events array to already have
                        // that slot; the resize on EventEnd provides it for later events.
                        if (levelEvent.events[eventNum] == null)
                        {
                            levelEvent.events[eventNum] = new RoomsEvent();
                        }
                        if (int.TryParse(str2.Split('=')[1], out int eventIndex))
                        {
                            levelEvent.events[eventNum].eventIndex = eventIndex;
                        }
                        #endregion
                    }
                    else if (str2.StartsWith("EventName"))
                    {
                        string[] temp = str2.Split('=');
                        // Here and below, the literal value "null" leaves the field unchanged, and
                        // so does a failed number parse.
                        if (temp[1] != "null")
                        {
                            levelEvent.events[eventNum].eventName = temp[1];
                            // Mirrors ResetEvent: onDialogFinished events start armed, and all
                            // other events do not.
                            if (temp[1].StartsWith("onDialogFinished"))
                            {
                                levelEvent.events[eventNum].isAfterDialog = true;
                            }
                            else
                            {
                                levelEvent.events[eventNum].isAfterDialog = false;
                            }
                        }
                    }
                    else if (str2.StartsWith("PrevEventNum"))
                    {
                        string[] temp = str2.Split('=');
                        // CreatEvent later uses this value as an index into events, so it must
                        // name an existing event slot, or -1 for none.
                        if (temp[1] != "null" && int.TryParse(temp[1], out int prevEventNum))
                        {
                            levelEvent.events[eventNum].prevEventNum = prevEventNum;
                        }
                    }
                    else if (str2.StartsWith("PrevActionNum"))
                    {
                        string[] temp = str2.Split('=');
                        if (temp[1] != "null" && int.TryParse(temp[1], out int prevActionNum))
                        {
                            levelEvent.events[eventNum].prevActionNum = prevActionNum;
                        }
                    }
                    else if (str2.StartsWith("TargetRoom"))
                    {
                        string[] temp = str2.Split('=');
                        if (temp[1] != "null" && int.TryParse(temp[1], out int targetRoom))
                        {
                            // TargetRoom fills the event's targetRoomID. ActionRoom below does the
                            // same for the current action.
                            levelEvent.events[eventNum].targetRoomID = targetRoom;
                        }
                    }
                    else if (str2.StartsWith("EventPos"))
                    {
                        string[] temp = str2.Split('=');
                        if (temp[1] != "null")
                        {
                            // The value must hold two space-separated integers, x then y, which go
                            // into goalPos.
                            string[] pos = temp[1].Split(' ');
                            if (int.TryParse(pos[0], out int x))
                            {
                                levelEvent.events[eventNum].goalPos.x = x;
                            }
                            if (int.TryParse(pos[1], out int y))
                            {
                                levelEvent.events[eventNum].goalPos.y = y;
                            }
                        }
                    }
                    else if (str2.StartsWith("ObjectType"))
                    {
                        string[] temp = str2.Split('=');
                        if (temp[1] != "null")
                        {
                            levelEvent.events[eventNum].objType = temp[1];
                        }
                    }
                    else if (str2.StartsWith("IAPItem"))
                    {
                        string[] temp = str2.Split('=');
                        if (temp[1] != "null")
                        {
                            // Names not listed here map to NoItem. "Magnet" maps to Magnetic and
                            // "MasterKey" to Masterkey.
                            switch (temp[1])
                            {
                                case "RemoteGear":
                                    levelEvent.events[eventNum].iapItemType = IAPItem.RemoteGear;
                                    break;
                                case "Phone":
                                    levelEvent.events[eventNum].iapItemType = IAPItem.Phone;
                                    break;
                                case "MasterKey":
                                    levelEvent.events[eventNum].iapItemType = IAPItem.Masterkey;
                                    break;
                                case "Bomb":
                                    levelEvent.events[eventNum].iapItemType = IAPItem.Bomb;
                                    break;
                                case "Bless":
                                    levelEvent.events[eventNum].iapItemType = IAPItem.Bless;
                                    break;
                                case "Magnet":
                                    levelEvent.events[eventNum].iapItemType = IAPItem.Magnetic;
                                    break;
                                case "Compass":
                                    levelEvent.events[eventNum].iapItemType = IAPItem.Compass;
                                    break;
                                default:
                                    levelEvent.events[eventNum].iapItemType = IAPItem.NoItem;
                                    break;
                            }
                        }
                    }
                    else if (str2.StartsWith("PhoneOrder"))
                    {
                        string[] temp = str2.Split('=');
                        if (temp[1] != "null" && int.TryParse(temp[1], out int order))
                        {
                            levelEvent.events[eventNum].iapItemUseOrder = order;
                        }
                    }
                    else if (str2.StartsWith("Actions"))
                    {
                        // An Actions token opens the action at actionNum and creates it if needed.
                        // The following tokens, from Target to AniType, write into that same
                        // action until ActionEnd moves on.
                        if (levelEvent != null && levelEvent.events[eventNum] != null)
                        {
                            if (levelEvent.events[eventNum].actions[actionNum] == null)
                            {
                                levelEvent.events[eventNum].actions[actionNum] = new Room2Action();
                            }
                            string[] temp = str2.Split('=');
                            if (temp[1] != "null")
                            {
                                levelEvent.events[eventNum].actions[actionNum].name = temp[1];
                            }
                        }
                    }
                    else if (str2.StartsWith("Target"))
                    {
                        string[] temp = str2.Split('=');

                        if (temp[1] != "null")
                        {
                            if (levelEvent != null && levelEvent.events[eventNum] != null)
                            {
                                levelEvent.events[eventNum].actions[actionNum].actor = temp[1];
                            }
                        }
                    }
                    else if (str2.StartsWith("GuideType"))
                    {
                        string[] temp = str2.Split('=');

                        if (temp[1] != "null")
                        {
                            if (levelEvent != null && levelEvent.events[eventNum] != null)
                            {
                                levelEvent.events[eventNum].actions[actionNum].guideType = temp[1];
                            }
                        }
                    }
                    else if (str2.StartsWith("GuidePos"))
                    {
                        string[] temp = str2.Split('=');
                        if (temp[1] != "null")
                        {
                            // Same "x y" layout as EventPos, but parsed as floats into
                            // guideTarget.
                            string[] pos = temp[1].Split(' ');

                            if (float.TryParse(pos[0], out float x))
                            {
                                levelEvent.events[eventNum].actions[actionNum].guideTarget.x = x;
                            }
                            if (float.TryParse(pos[1], out float y))
                            {
                                levelEvent.events[eventNum].actions[actionNum].guideTarget.y = y;
                            }
                        }
                    }
                    else if (str2.StartsWith("ActionObjectType"))
                    {
                        string[] temp = str2.Split('=');
                        if (temp[1] != "null")
                        {
                            if (levelEvent != null && levelEvent.events[eventNum] != null)
                            {
                                levelEvent.events[eventNum].actions[actionNum].objType = temp[1];
                            }
                        }
                    }
                    else if (str2.StartsWith("ActionIAPItem"))
                    {
                        string[] temp = str2.Split('=');
                        if (temp[1] != "null")
                        {
                            if (levelEvent != null && levelEvent.events[eventNum] != null)
                            {
                                // Unlike the event-level mapping, this one uses "Key" for
                                // Masterkey and has no default case, so an unknown name leaves
                                // iapItem unchanged.
                                switch (temp[1])
                                {
                                    case "RemoteGear":
                                        levelEvent.events[eventNum].actions[actionNum].iapItem = IAPItem.RemoteGear;
                                        break;
                                    case "Phone":
                                        levelEvent.events[eventNum].actions[actionNum].iapItem = IAPItem.Phone;
                                        break;
                                    case "Bomb":
                                        levelEvent.events[eventNum].actions[actionNum].iapItem = IAPItem.Bomb;
                                        break;
                                    case "Bless":
                                        levelEvent.events[eventNum].actions[actionNum].iapItem = IAPItem.Bless;
                                        break;
                                    case "Magnet":
                                        levelEvent.events[eventNum].actions[actionNum].iapItem = IAPItem.Magnetic;
                                        break;
                                    case "Key":
                                        levelEvent.events[eventNum].actions[actionNum].iapItem = IAPItem.Masterkey;
                                        break;
                                    case "Compass":
                                        levelEvent.events[eventNum].actions[actionNum].iapItem = IAPItem.Compass;
                                        break;
                                }
                            }
                        }
                    }
                    else if (str2.StartsWith("ActionRoom"))
                    {
                        string[] temp = str2.Split('=');

                        if (temp[1] != "null")
                        {
                            if (levelEvent != null && levelEvent.events[eventNum] != null && int.TryParse(temp[1], out int actionRoomID))
                            {
                                levelEvent.events[eventNum].actions[actionNum].targetRoomID = actionRoomID;
                            }
                        }
                    }
                    else if (str2.StartsWith("ScriptIndex"))
                    {
                        string[] temp = str2.Split('=');

                        if (temp[1] != "null")
                        {
                            if (levelEvent != null && levelEvent.events[eventNum] != null)
                            {
                                // If the number does not parse, the action's existing scriptIndex
                                // still selects the text. An index past the last '*' segment
                                // throws.
                                if (int.TryParse(temp[1], out int scriptIndex))
                                {
                                    levelEvent.events[eventNum].actions[actionNum].scriptIndex = scriptIndex;
                                }
                                //전체스크립트에서 원하는 부분의 스크립트 인덱스를 찾아서변수로 넣어줌
                                levelEvent.events[eventNum].actions[actionNum].scriptContent = strScript[levelEvent.events[eventNum].actions[actionNum].scriptIndex];


                            }
                        }
                    }
                    else if (str2.StartsWith("Loop"))
                    {
                        string[] temp = str2.Split('=');

                        if (temp[1] != "null")
                        {
                            if (levelEvent != null && levelEvent.events[eventNum] != null && int.TryParse(temp[1], out int loopState))
                            {
                                levelEvent.events[eventNum].actions[actionNum].loopState = loopState;
                            }
                        }
                    }
                    else if (str2.StartsWith("Time"))
                    {
                        string[] temp = str2.Split('=');

                        if (temp[1] != "null")
                        {
                            if (levelEvent != null && levelEvent.events[eventNum] != null && float.TryParse(temp[1], out float timeState))
                            {
                                levelEvent.events[eventNum].actions[actionNum].time = timeState;
                            }
                        }
                    }
                    else if (str2.StartsWith("AniType"))
                    {
                        string[] temp = str2.Split('=');

                        if (temp[1] != "null")
                        {
                            if (levelEvent != null && levelEvent.events[eventNum] != null)
                            {
                                levelEvent.events[eventNum].actions[actionNum].aniType = temp[1];
                            }
                        }
                    }
                    else if (str2.StartsWith("WoodenDollPart"))
                    {
                        string[] temp = str2.Split('=');

                        if (temp[1] != "null")
                        {
                            // The WoodenDollPart value is stored on the event as eventPartsNum,
                            // not on the current action.
                            if (levelEvent != null && levelEvent.events[eventNum] != null && int.TryParse(temp[1], out int curPart))
                            {
                                levelEvent.events[eventNum].eventPartsNum = curPart;
                            }
                        }
                    }
                    else if (str2.StartsWith("ActionEnd"))
                    {
                        // Moves on to the next action slot. When the array is full, it grows to
                        // actionNum + 1, leaving one empty trailing slot. Example: with two slots,
                        // the second ActionEnd makes actionNum 2 and resizes the array to 3.
                        actionNum++;
                        if (levelEvent != null && levelEvent.events[eventNum] != null && actionNum >= levelEvent.events[eventNum].actions.Length)
                        {
                            // Array.Resize keeps the existing entries, and the new slot stays null
                            // until an Actions token fills it.
                            System.Array.Resize(ref levelEvent.events[eventNum].actions, actionNum + 1);
                        }
                    }
                    else if (str2.StartsWith("EventEnd"))
                    {
                        // Same scheme for events, and actionNum restarts at 0 for the new event's
                        // actions.
                        eventNum++;
                        actionNum = 0;
                        if (levelEvent != null && eventNum >= levelEvent.events.Length)
                        {
                            System.Array.Resize(ref levelEvent.events, eventNum + 1);
                        }
                    }
                    else if (str2.StartsWith("LevelEnd"))
                    {
                        // LevelEnd stops parsing and returns, so only the first matching level
                        // block is loaded and the rest of the text is ignored.
                        eventNum = 0;
                        actionNum = 0;
                        isRead = false;
                        return;
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
