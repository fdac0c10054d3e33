/*
 * Drives the map-test scene. Awake builds a MapTestField from the GameContext theme, stage and
 * map-tool type, creates its rooms, resets the room counter, stops play and hides the gamepad
 * guides. Start sets up or hides the speech-bubble test and resets item use counts. Three seconds
 * later it raises the static guide-wall flag and calls the stage's OnStageStart. Each frame it
 * toggles the pause menu on Backspace or the gamepad Start button, advances the controller and
 * stage, and shows the guides that fit the current costume. OnGUI draws the menu (back to the map
 * tool, or restart) and the bubble text controls, and both teardown callbacks destroy the stage's
 * objects and drop it from GameContext.
 */
using UnityEngine;

public class MapTestHandle : MonoBehaviour
{
    /// <summary>
    /// Static, so other code can read it without a reference to this component; Start resets it to
    /// false so each run waits the three-second delay again.
    /// </summary>
    public static bool checkGuideWallHit = false;

    /// <summary>
    /// The property has only a setter; true freezes the game by setting Time.timeScale to 0, and
    /// false restores GameContext.DEFAULT_TIME_SCALE.
    /// </summary>
    public bool MENU_ONOFF
    {
        set
        {
            if (value != false)
            {
                Time.timeScale = 0.0f;
            }
            else
            {
                Time.timeScale = GameContext.DEFAULT_TIME_SCALE;
            }
            menuUI = value;
        }
    }

    private GameObject m_objXBoxGuideSelectTarget = null;
    private GameObject m_objXBoxGuideSelectRoom = null;

    private bool bubbleTest = false;
    private BubbleLineTest lampTest;
    private BubbleLineTest anneTest;
	private RoomCounter roomCounter;

    private bool menuUI = false;
    private bool langState = true;
    /// <summary>
    /// Caption of the language button; it matches langState, where true is "Kor".
    /// </summary>
    private string lang = "Kor";
    public string stringToLamp = "";
    public string stringToAnne = "";

    void Awake()
    {
		// Room Counter 
		roomCounter = GameObject.Find("counter").GetComponent<RoomCounter>();

        this.bubbleTest = GameObject.Find("MapToolData").GetComponent<MapToolData>().bubbleTest;

        var gameContext = GameContext.GetInstance;
        // The map-tool type index is shifted up by one, so index 0 becomes type 1, the
        // constructor's default.
        gameContext.stage = new MapTestField(gameContext.ThemeLevel, gameContext.stageLevel, MapTool.editMapTypeIndex + 1);
        (gameContext.stage as MapTestField).SetRoomsData();

		roomCounter.InitCounter();

        // Keeps MapTestField.Update from running events and input until something sets isGameStart
        // true again, such as MapTestFrame.
        gameContext.isGameStart = false;

        // XBOX GUIDE
        m_objXBoxGuideSelectTarget = GameObject.Find("XBoxGuide_SelectTarget");
        if (m_objXBoxGuideSelectTarget != null)
        {
            m_objXBoxGuideSelectTarget.SetActive(false);
        }
        m_objXBoxGuideSelectRoom = GameObject.Find("XBoxGuide_SelectRoom");
        if (m_objXBoxGuideSelectRoom != null)
        {
            m_objXBoxGuideSelectRoom.SetActive(false);
        }
    }

    void Start()
    {
        if (bubbleTest)
        {
            // The bubble components are looked up only if they are not already assigned.
            if (this.lampTest == null)
            {
                this.lampTest = GameObject.Find("Lamp_bubble").GetComponentInChildren<BubbleLineTest>();
            }

            if (this.anneTest == null)
            {
                this.anneTest = GameObject.Find("Anne_bubble").GetComponentInChildren<BubbleLineTest>();
            }
        }
        else
        {
            GameObject.Find("Anne_bubble").SetActive(false);
            GameObject.Find("Lamp_bubble").SetActive(false);
        }

        GameContext gameContext = GameContext.GetInstance;
        if (gameContext.stage != null)
        {
            gameContext.stage.OnResetItemUseCount();
        }

        checkGuideWallHit = false;
        // Invoke calls the method by its string name, so renaming StarCheckingGuideWallHit without
        // changing this string would stop the delayed start.
        Invoke("StarCheckingGuideWallHit", 3.0f);
    }

    void StarCheckingGuideWallHit()
    {
        print("Start checking now");
        checkGuideWallHit = true;

        GameContext gameContext = GameContext.GetInstance;
        if (gameContext.stage != null)
        {
            gameContext.stage.OnStageStart();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // start : Menu button click!
        if (Input.GetKeyDown(KeyCode.Backspace) || XBoxController.GetInstance.IsKeyUp_Start())
        {
            // menuUI is read directly because MENU_ONOFF cannot be read; each press flips the menu
            // and the time scale together.
            MENU_ONOFF = !menuUI;
        }

        XBoxController.GetInstance.Update();

        // Controller-driven stage updates and guide visibility run only while a stage exists; both
        // teardown callbacks set it to null.
        if (GameContext.GetInstance.stage != null)
        {
            GameContext.GetInstance.stage.Update_XBoxController();

            _UpdateXBoxGuide();
        }
    }

    void OnApplicationQuit()
    {
        GameContext gameContext = GameContext.GetInstance;
        // Clearing the stage reference after destroying its objects means that whichever of quit
        // and destroy runs second finds null and skips the cleanup.
        if (gameContext.stage != null)
        {
            gameContext.stage.DestoryObjectInStage();
            gameContext.stage = null;
        }
    }

    void OnDestroy()
    {
        GameContext gameContext = GameContext.GetInstance;
        if (gameContext.stage != null)
        {
            gameContext.stage.DestoryObjectInStage();
            gameContext.stage = null;
        }
    }

    void OnGUI()
    {
        // get game context
        var gameContext = GameContext.GetInstance;

        // if open menu button!
        if (menuUI)
        {
            if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 40, 200, 60), "Go MapTool"))
            {
                // Time.timeScale is global, so turning the menu off here restores normal speed;
                // without it the map tool scene would load frozen at scale 0.
                Application.LoadLevel("MapTool");
                // exit setting to menu
                MENU_ONOFF = false;
            }

            // Restart rebuilds the rooms, resets the counter and unpauses, but leaves isGameStart
            // false, so play does not resume until the flag is set true again.
            if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 40, 200, 60), "Restart"))
            {
                (gameContext.stage as MapTestField).RestartStage();
				roomCounter.InitCounter();

                // exit setting to menu
                MENU_ONOFF = false;
            }
        }

        if (this.bubbleTest)
        {
            // These buttons serve only as labels; their results are ignored.
            GUI.Button(new Rect(0, 000, 100, 25), "Input Lamp :");
            this.stringToLamp = GUI.TextField(new Rect(100, 000, 400, 25), stringToLamp);

            GUI.Button(new Rect(0, 025, 100, 25), "Input Anne :");
            this.stringToAnne = GUI.TextField(new Rect(100, 025, 400, 25), stringToAnne);

            if (GUI.Button(new Rect(500, 000, 50, 50), "Confirm"))
            {
                lampTest.ResizeBubble();
                anneTest.ResizeBubble();
            }

            // Each click flips the language, updates the caption, and switches both bubbles to the
            // matching font.
            if (GUI.Button(new Rect(560, 000, 50, 50), lang))
            {
                this.langState = !langState;
                if (langState)
                {
                    this.lang = "Kor";
                    lampTest.SetKoreanFont();
                    anneTest.SetKoreanFont();
                }
                else
                {
                    this.lang = "Eng";
                    lampTest.SetEnglishFont();
                    anneTest.SetEnglishFont();
                }
            }
        }

		var mainCharacter = gameContext.stage.mainCharacter;
    }

    void _UpdateXBoxGuide()
    {
        // TARGET
        if (m_objXBoxGuideSelectTarget != null &&
            GameContext.GetInstance.stage != null)
        {
            // The target guide shows only during unpaused play with a gamepad connected and an
            // active costume effect; in every other case it is hidden.
            if (GameContext.GetInstance.isGameStart &&
                !GameContext.GetInstance.IsPause)
            {
                var hasCostumeEffect = GameContext.GetInstance.stage.IsActiveCostumeEffect;

                m_objXBoxGuideSelectTarget.SetActive(GameContext.GetInstance.IsGamePadConnected &&
                                                     hasCostumeEffect);

            }
            else
            {
                m_objXBoxGuideSelectTarget.SetActive(false);
            }
        }

        // ROOM
        if (m_objXBoxGuideSelectRoom != null &&
            GameContext.GetInstance.stage != null)
        {
            if (GameContext.GetInstance.isGameStart &&
                !GameContext.GetInstance.IsPause)
            {
                // The room guide follows the same play and pause rule but shows only when the
                // map's costume is ENGINEER.
                bool isEngineerCostumeTest = false;

                HeroCostume mapCostume = GameContext.GetInstance.stage.GetMapCostume();

                if (mapCostume == HeroCostume.ENGINEER)
                {
                    isEngineerCostumeTest = true;
                }

                m_objXBoxGuideSelectRoom.SetActive(GameContext.GetInstance.IsGamePadConnected &&
                                                   isEngineerCostumeTest);
            }
            else
            {
                m_objXBoxGuideSelectRoom.SetActive(false);
            }
        }
    }
}
