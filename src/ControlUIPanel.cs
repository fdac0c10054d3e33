/*
 * Drives the main-menu screen flow. It tracks which screen is active (title, settings, mansion
 * board, stage selection, trophies or a popup notice) and moves between screens by showing or
 * hiding panels, the back button and the mansion objects. Awake records the main camera's starting
 * view and finds the scene panels by name. Update turns Escape and gamepad buttons into
 * transitions, and ClickBack picks the reverse transition for the current state. While a popup is
 * open the state is NOTICE, which blocks most transitions and sends Back to the popups. Coroutines
 * step shader values on the mansion exteriors, and iTween animates the camera zoom.
 */
using UnityEngine;
using System.Collections;

public class ControlUIPanel : MonoBehaviour
{
    /// <summary>
    /// The active screen. ClickBack switches on it to choose the reverse transition, and NOTICE
    /// makes most other transitions return without doing anything.
    /// </summary>
    public enum SceneState
    {
        MAIN,//타이틀
        THEME,//저택 선택 화면(칠판)
        SETTING,//설정
        STAGES,//스테이지 선택 화면
        NOTICE,//이벤트 팝업창
        UNDER,//지하세계
        TROPHY,//과제수행도 확인하기
    }




    /// <summary>
    /// The back button is built in code rather than found in the scene. InitializeBackButton
    /// creates it on first use, and it is shown or hidden with the screen changes.
    /// </summary>
    private BackButton m_btnBack;//<< 버튼

    /// <summary>
    /// Exterior objects of the four mansions, filled by name in InitializeGameObjects. They are
    /// indexed by theme number minus one, so valid theme numbers are 1 to 4.
    /// </summary>
    private GameObject[] Themes = new GameObject[4];

    private RoomsTitle title;//[게임 시작],[환경 설정],[Credits],[종료하기]
    private SettingPanel settingPanel;//환경 설정 패널
    private ThemePanel themePanel;//[저택 선택/게시판 ON]버튼 패널
    private StageSelectPanel stageSelectPanel;//[stage001]선택 패널
    public ThemeSelect themeSelect;//저택 선택 화면(게시판 패널)
    public UnderWorldPanel underworldPanel; //지하세계 입장/퇴실 버튼

    public MainMansion mainManion;
    public TrophyDisplay trophyDisplay;
    public SceneState CurrSceneState { get { return _state; } }

    /// <summary>
    /// Starts as MAIN, the enum's first value, so the menu begins in the title state.
    /// </summary>
    private SceneState _state;


    private StageSelectNew selectStage;
    /// <summary>
    /// ClickBack ignores Back while this is true. CameraSizeChange sets it to false when its zoom
    /// loop finishes.
    /// </summary>
    private bool sceneChangeProcess;
    private Camera myCamera;

    /// <summary>
    /// Zoom-out targets, captured from the main camera in Awake so that CameraZoom(false) can
    /// return to the view the camera started with.
    /// </summary>
    private float cameraZoomOutSize;
    private Vector3 cameraZoomOutPos;
    private Vector3 cameraZoomOutRotation;

    /// <summary>
    /// Zoom-in targets. The underworld position differs only in y, so an underworld zoom-in drops
    /// the camera to y = -560 instead of raising it to 50.
    /// </summary>
    private float cameraZoomInSize = 55.0f;
    private Vector3 cameraZoomInPos = new Vector3(0.0f, 50.0f, -80.0f);
    private Vector3 cameraZoomInRotation = Vector3.zero;
    private Vector3 cameraZoomInPosUnder = new Vector3(0.0f, -560.0f, -80.0f);
    private bool zoomInOut = false;

    /// <summary>
    /// Popup roots. Each Open method activates one popup and sets NOTICE, and ClickBack in NOTICE
    /// sends ClickBackButton to all six.
    /// </summary>
    public GameObject QuitNotice;
    public GameObject InitNotice;
    public GameObject SaveNotice;
    public GameObject LoadNotice;
    public GameObject SupportNotice;
    public GameObject UnderworldWarningNotice;

    /// <summary>
    /// Cursor textures. If these are left unassigned, _InitMouseCursor tries to load them from
    /// image files.
    /// </summary>
    public Texture2D m_MouseCursorNormal;
    public Texture2D m_MouseCursorDown;

    public Camera subCamera;
    public LayerMask cameraMaskOutside;
    public LayerMask cameraMaskInside;

    void Awake()
    {
        // The camera values are stored before anything else in this component moves the camera, so
        // the zoom-out targets hold its view at wake time.
        this.cameraZoomOutSize = Camera.main.fieldOfView;
        this.cameraZoomOutPos = Camera.main.transform.position;
        this.cameraZoomOutRotation = Camera.main.transform.eulerAngles;

        InitializeGameObjects();
    }

    /// <summary>
    /// Each image is loaded only when its field is empty, from a Data folder one level above
    /// Application.dataPath. LoadImage replaces the placeholder texture size with the image's own
    /// size. Only the normal cursor is applied here; the pressed cursor is just loaded for later
    /// SetCursor calls.
    /// </summary>
    private void _InitMouseCursor()
    {
        if (m_MouseCursorNormal == null)
        {
            string strImgPath = Application.dataPath + "/../Data/Rooms2_Cursor_normal.png";
            if (System.IO.File.Exists(strImgPath))
            {
                Debug.Log("---- Find Cursor Image ----");

                byte[] imgBytes = System.IO.File.ReadAllBytes(strImgPath);

                m_MouseCursorNormal = new Texture2D(128, 128);
                m_MouseCursorNormal.LoadImage(imgBytes);

                Cursor.SetCursor(m_MouseCursorNormal, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Debug.Log("---- Cannot Find Cursor Image = " + strImgPath);
            }
        }

        if (m_MouseCursorDown == null)
        {
            string strImgPath = Application.dataPath + "/../Data/Rooms2_Cursor_down.png";
            if (System.IO.File.Exists(strImgPath))
            {
                byte[] imgBytes = System.IO.File.ReadAllBytes(strImgPath);

                m_MouseCursorDown = new Texture2D(50, 62);
                m_MouseCursorDown.LoadImage(imgBytes);
            }
        }

    }

    void Start()
    {
        // Cleared each time this component starts.
        GameContext.GetInstance.FirstStoryCut = false;
        InitializeBackButton();

        // If the mouse button is already held when the menu appears, the pressed cursor is shown
        // at once. If m_MouseCursorDown is null, Unity falls back to the default cursor.
        if (Input.GetMouseButton(0))
        {
            Cursor.SetCursor(m_MouseCursorDown, Vector2.zero, CursorMode.Auto);
        }
    }

    void Update()
    {
        // Outside the title, Escape or the pad's Back or B key acts like the back button. On the
        // title, Escape starts the quit flow through the title panel instead.
        if (this._state != SceneState.MAIN)
        {
            if (Input.GetKeyUp(KeyCode.Escape) || XBoxController.GetInstance.IsKeyUp_Back() || XBoxController.GetInstance.IsKeyUp_B() || XBoxController.GetInstance.IsKeyUp_B()/*outgame_back */)
            {
                print("[ControlUIPanel] ClickBack : " + this.CurrSceneState);
                GameContext.GetInstance.Audio.PlaySound("snd_UI_btnRelease");

                this.ClickBack();
            }
        }
        else
        {
            if (this._state == SceneState.MAIN)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    GameContext.GetInstance.Audio.PlaySound("snd_UI_btnRelease");
                    this.title.OnClick_QuitGame();
                }
            }
        }

        // Start or A on the title goes to the mansion board. MainToThemeSelect itself ignores the
        // press while a notice is open or the UI buttons are disabled.
        if (this._state == SceneState.MAIN)
        {
            if (XBoxController.GetInstance.IsKeyUp_Start() || XBoxController.GetInstance.IsKeyUp_A()/* main_startgame*/)
            {
                GameContext.GetInstance.Audio.PlaySound("snd_UI_btnRelease");
                MainToThemeSelect();
            }
        }

        // The gamepad icon on the back button is refreshed every frame so it follows whether a pad
        // is connected.
        if (m_btnBack != null)
        {
            m_btnBack.ShowXBoxIcon(GameContext.GetInstance.IsGamePadConnected);
        }

        XBoxController.GetInstance.Update();

        // The left trigger asks for the trophy screen from any state. ThemeToTrophy does nothing
        // unless the board is showing and the hero is not in the underworld.
        if (XBoxController.GetInstance.IsKeyUp_LeftTrigger())
        {
            print("scenestate: " + GetSceneState());

            ThemeToTrophy();
            GameContext.GetInstance.Audio.PlaySound("snd_UI_btnRelease");
        }
    }

    void OnEnable()
    {

    }

    /* 뒤로가기 버튼을 초기화 한다. */
    private void InitializeBackButton()
    {
        // The null check makes repeated calls from Start and OnBackFromInGame reuse one button
        // instead of initializing another.
        if (m_btnBack == null)
        {
            m_btnBack = new BackButton();
            m_btnBack.Initialize("BackButton");
        }
    }

    /// <summary>
    /// Returns straight to the mansion board after play. UI buttons are locked while the panels
    /// change, the state is set to THEME at once, the underground mansion is processed, and the
    /// board moves to the last theme played.
    /// </summary>
    public void OnBackFromInGame()
    {
        print("OnBackFromInGame called");

        // to theme panel

        GameContext context = GameContext.GetInstance;
        // Buttons are disabled for the rearrangement and re-enabled below. The other entry
        // transitions use the same pair of calls.
        context.UIButtonController.SetButtonEnabled(false, false, 0.5f);


        title.OnHide();
        _state = SceneState.THEME;
        themePanel.MoveIn();
        themePanel.OnUpdateThemePanel();


        themeSelect.NextStageProcess(); // 지하저택 처리.
        // Creates the back button if it does not exist yet, because OnShow below needs it.
        if (m_btnBack == null)
        {
            InitializeBackButton();
        }
        m_btnBack.OnShow();

        themePanel.UpdateGoUnderWorldButton();


        context.UIButtonController.SetButtonEnabled(true, false, 0.5f);


        print("SaveDataManager.GetInstance.GetLastPlayTheme() : " + SaveDataManager.GetInstance.GetLastPlayTheme());

        mainManion.ChangeState(MainMansion.MainMenuState.ThemeSelect);

        // The sub camera is turned off on the board. SetCameraSize also keeps its field of view
        // matched to the main camera's.
        subCamera.enabled = false;
        themeSelect.MoveToTheme(SaveDataManager.GetInstance.GetLastPlayTheme(), false);
    }

    public void MainToThemeSelect()
    {
        GameContext context = GameContext.GetInstance;
        if (this._state == SceneState.NOTICE || context.UIButtonController.ButtonEnabled == false)
        {
            return;
        }

        context.UIButtonController.SetButtonEnabled(false, false, 0.5f);
        themePanel.MoveIn();
        // StartCoroutine runs SetStateDelayed up to its first yield before returning. So the state
        // is already THEME, and the theme panel refreshed, when this line finishes.
        StartCoroutine(SetStateDelayed(SceneState.THEME));
        title.OnHide();
        m_btnBack.OnShow();

        context.UIButtonController.SetButtonEnabled(true, false, 0.5f);

        print("<color=cyan>[ControlUIPanel] : </color>" + SaveDataManager.GetInstance.GetLastPlayTheme());
        mainManion.ChangeState(MainMansion.MainMenuState.ThemeSelect);
        subCamera.enabled = false;
        themeSelect.MoveToTheme(SaveDataManager.GetInstance.GetLastPlayTheme(), false);
    }

    public void MainToSetting()
    {
        GameContext context = GameContext.GetInstance;
        if (this._state == SceneState.NOTICE || context.UIButtonController.ButtonEnabled == false)
        {
            return;
        }

        // The settings panel starts inactive because InitializeGameObjects disables it, so it is
        // activated before OnShow. The mansions are hidden here until SettingToMain reactivates
        // them.
        context.UIButtonController.SetButtonEnabled(false, false, 0.5f);

        settingPanel.gameObject.SetActive(true);
        title.OnHide();
        settingPanel.OnShow();
        m_btnBack.OnShow();
        this._state = SceneState.SETTING;

        context.UIButtonController.SetButtonEnabled(true, false, 0.5f);
        themeSelect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reverses stage selection. It hides the stage panel, lowers the layer display, zooms the
    /// camera out, resets the hero's position, steps the current mansion's _Fade value down to 0
    /// and returns the state to THEME.
    /// </summary>
    private void StageToTheme()
    {
        print("StageToTheme");

        if (this._state == SceneState.NOTICE)
        {
            return;
        }

        GameContext context = GameContext.GetInstance;
        stageSelectPanel.HidePanel();
        selectStage.DropDownSelectStage(context.LayerLevel);
        CameraZoom(false);
        context.Audio.PlaySound("snd_MainUI_exit");
        GameObject.FindObjectOfType<HeroInMainMenu>().SetInitAnnePosition();
        SetThemeFade(context.ThemeLevel, false);

        subCamera.enabled = false;

        SetSceneState(SceneState.THEME);
        themePanel.MoveIn();

        mainManion.ChangeState(MainMansion.MainMenuState.ThemeSelect);
    }

    /// <summary>
    /// Leaves the trophy screen and re-enables the mansions that ThemeToTrophy hid.
    /// </summary>
    private void TrophyToTheme()
    {
        if (this._state == SceneState.NOTICE)
        {
            return;
        }

        GameContext context = GameContext.GetInstance;

        themeSelect.gameObject.SetActive(true);
        trophyDisplay.HideTrophyDisplay();

        SetSceneState(SceneState.THEME);
        themePanel.MoveIn();
    }

    /// <summary>
    /// Works only from the board and outside the underworld. It hides the mansions, shows the
    /// trophies and the back button, and slides the theme panel out.
    /// </summary>
    private void ThemeToTrophy()
    {
        if (GetSceneState() != SceneState.THEME)
        {
            return;
        }

        if (GameContext.GetInstance.IsUnderWorld == true)
        {
            return;
        }

        themeSelect.gameObject.SetActive(false);
        trophyDisplay.ShowTrophyDisplay();

        MoveInBackBtn();
        themePanel.MoveOut();
        SetSceneState(SceneState.TROPHY);

    }


    private void BackToMain()
    {
        // Coroutines are stopped before the NOTICE check, so the stop also happens when the method
        // returns early. The stopped coroutines include pending fades, layer changes and delayed
        // state sets.
        underworldPanel.StopAllCoroutines();
        StopAllCoroutines();

        GameContext context = GameContext.GetInstance;

        if (this._state == SceneState.NOTICE)
        {
            return;
        }

        title.gameObject.SetActive(true);
        title.OnShow();
        m_btnBack.OnHide();
        themePanel.MoveOut();

        this._state = SceneState.MAIN;
        mainManion.ChangeState(MainMansion.MainMenuState.Logo);
        subCamera.enabled = false;

    }

    private void MainToTitle()
    {
        // Coroutines are always stopped. The title and back button are updated only when the state
        // is already MAIN.
        this.StopAllCoroutines();
        if ( this._state != SceneState.MAIN )
        {
            return;
        }

        title.OnShow();
        m_btnBack.OnHide();
    }

    private void SettingToMain()
    {
        if (this._state == SceneState.NOTICE)
        {
            return;
        }

        settingPanel.OnHide();
        m_btnBack.OnHide();
        title.gameObject.SetActive(true);
        title.OnShow();
        this._state = SceneState.MAIN;

        // Save data is written each time settings are closed this way.
        SaveDataManager.GetInstance.Save();
        themeSelect.gameObject.SetActive(true);
    }

    /// <summary>
    /// In the underworld, Back only switches to the normal world and skips both the button lock and
    /// the state switch. Otherwise buttons are locked, the reverse transition for the current state
    /// runs, buttons are unlocked and the stage layers are refreshed.
    /// </summary>
    private void ClickBack()
    {
        GameContext context = GameContext.GetInstance;
        if (sceneChangeProcess == true)
        {
            return;
        }

        if (context.IsUnderWorld == true)
        {
            themeSelect.ChangeToNormalWorld();
            return;
        }

        context.UIButtonController.SetButtonEnabled(false, false, 0.5f);

        switch (this._state)
        {
            case SceneState.MAIN:
                this.MainToTitle();
                break;
            case SceneState.SETTING:
                this.SettingToMain();
                break;
            case SceneState.THEME:
                this.BackToMain();
                break;
            case SceneState.STAGES:
                this.StageToTheme();
                break;
            case SceneState.TROPHY:
                this.TrophyToTheme();
                break;
            case SceneState.NOTICE:
                // Every popup receives ClickBackButton. DontRequireReceiver lets objects without
                // that method ignore it without an error.
                this.InitNotice.SendMessage("ClickBackButton", SendMessageOptions.DontRequireReceiver);
                this.SaveNotice.SendMessage("ClickBackButton", SendMessageOptions.DontRequireReceiver);
                this.LoadNotice.SendMessage("ClickBackButton", SendMessageOptions.DontRequireReceiver);
                this.QuitNotice.SendMessage("ClickBackButton", SendMessageOptions.DontRequireReceiver);
                this.SupportNotice.SendMessage("ClickBackButton", SendMessageOptions.DontRequireReceiver);
                this.UnderworldWarningNotice.SendMessage("ClickBackButton", SendMessageOptions.DontRequireReceiver);
                break;

        }

        context.UIButtonController.SetButtonEnabled(true, false, 0.5f);

        this.selectStage.RefreshLayer(true);
    }



    public void GoToTheme()
    {
        // Does the same panel and state steps as MainToThemeSelect, but without the NOTICE and
        // button checks or the camera and mansion changes.
        themePanel.MoveIn();
        StartCoroutine(SetStateDelayed(SceneState.THEME));
        title.OnHide();
    }

    public void MoveInBackBtn()
    {
        m_btnBack.OnShow();
    }

    public void MoveOutBackBtn()
    {
        m_btnBack.OnHide();
    }

    public void OpenUnderworldWarningNotice()
    {
        // Each Open method activates its popup and sets NOTICE, so most transitions are refused
        // and Back goes to the popups. It also hides the back button.
        Debug.Log("Open UnderworldWarningNotice");
        UnderworldWarningNotice.SetActive(true);
        this._state = SceneState.NOTICE;
        MoveOutBackBtn();
    }

    public void OpenSupportNotice()
    {
        this.SupportNotice.SetActive(true);
        this._state = SceneState.NOTICE;
        MoveOutBackBtn();
    }

    public void OpenInitNotice()
    {
        this.InitNotice.SetActive(true);
        this._state = SceneState.NOTICE;
        MoveOutBackBtn();
    }

    public void OpenSaveNotice()
    {
        this.SaveNotice.SetActive(true);
        this._state = SceneState.NOTICE;
        MoveOutBackBtn();
    }

    public void OpenLoadNotice()
    {
        this.LoadNotice.SetActive(true);
        this._state = SceneState.NOTICE;
        MoveOutBackBtn();
    }
    public void PopupQuitNotice(bool isSaveNotice = false)
    {
        // With isSaveNotice true, the quit popup is shown without checking buttons or changing the
        // state. Otherwise the popup is refused while buttons are disabled, and the method sets
        // NOTICE and hides the title first.
        if (isSaveNotice)
        {
            this.QuitNotice.SetActive(true);
            MoveOutBackBtn();
            return;
        }

        GameContext context = GameContext.GetInstance;
        if (context.UIButtonController.ButtonEnabled == false)
        {
            return;
        }

        SetSceneState(SceneState.NOTICE);

        context.UIButtonController.SetButtonEnabled(false, false, 0.5f);

        title.OnHide();

        this.QuitNotice.SetActive(true);
        MoveOutBackBtn();

        context.UIButtonController.SetButtonEnabled(true, false, 0.5f);
    }

    public void DePopQuitNotice()
    {
        // Closing the quit popup always returns to MAIN and shows the title again.
        SetSceneState(SceneState.MAIN);
        title.gameObject.SetActive(true);
        title.OnShow();
        this.QuitNotice.SetActive(false);
    }

    public void SetSceneState(SceneState state, bool immediate = true)
    {
        // When immediate is false, the state goes through SetStateDelayed, which also refreshes
        // the theme panel for THEME. Both paths assign the state before this method returns.
        if (immediate == true)
        {
            _state = state;
        }
        else
        {
            StartCoroutine(SetStateDelayed(state));
        }
    }

    public SceneState GetSceneState()
    {
        return _state;
    }

    public void CameraZoom(bool zoomin, bool isUnder = false)
    {
        // Zoom-in tweens field of view and camera y over 1 second with easeInOutExpo, using the
        // SetCameraSize and SetCameraYPos callbacks, and rotates the camera directly. Zoom-out
        // takes 0.7 seconds and goes back to the Awake values. Each branch swaps the culling mask
        // at the start, before its tween runs.
        if (zoomin == true)
        {
            Camera.main.cullingMask = cameraMaskInside;
            iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.fieldOfView, "to", cameraZoomInSize, "time", 1f, "onupdate", "SetCameraSize", "easetype", iTween.EaseType.easeInOutExpo));

            float targetY = isUnder ? cameraZoomInPosUnder.y : cameraZoomInPos.y;
            iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.transform.position.y, "to", targetY, "time", 1f, "onupdate", "SetCameraYPos", "easetype", iTween.EaseType.easeInOutExpo));
            iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", cameraZoomInRotation, "time", 1f, "easetype", iTween.EaseType.easeInOutExpo));
        }
        else
        {
            Camera.main.cullingMask = cameraMaskOutside;
            iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.fieldOfView, "to", this.cameraZoomOutSize, "time", 0.7f, "onupdate", "SetCameraSize", "easetype", iTween.EaseType.easeOutExpo));
            iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.transform.position.y, "to", this.cameraZoomOutPos.y, "time", 0.7f, "onupdate", "SetCameraYPos", "easetype", iTween.EaseType.easeOutExpo));
            iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", this.cameraZoomOutRotation, "time", 0.7f, "easetype", iTween.EaseType.easeInOutExpo));
        }
    }

    /// <summary>
    /// iTween's onupdate callback. It keeps the sub camera's field of view equal to the main
    /// camera's.
    /// </summary>
    public void SetCameraSize(object value)
    {
        Camera.main.fieldOfView = (float)value;
        subCamera.fieldOfView = (float)value;
    }

    public void SetCameraYPos(object value)
    {
        // Only y is animated. x and z stay pinned to the zoom-out position recorded in Awake.
        Camera.main.transform.position = new Vector3(cameraZoomOutPos.x, (float)value, cameraZoomOutPos.z);
    }

    public GameObject GetTheme(int themeNum)
    {
        // themeNum is 1-based, so 1 returns Themes[0]. Values outside 1 to 4 throw
        // IndexOutOfRangeException.
        return Themes[themeNum - 1];
    }

    public void SetThemeFade(int themenum, bool fadein)
    {
        StartCoroutine(ChangeFade(themenum, fadein));
    }

    public void SetLayerChange(int themeNum, int layerNum)
    {
        // The layer level is stored in GameContext immediately, while the mansion's _Floor value
        // changes over the following frames.
        GameContext.GetInstance.LayerLevel = layerNum;
        StartCoroutine(ChangeLayer(themeNum, layerNum));
    }

    public void MoveOutLayerButtons()
    {
        stageSelectPanel.MoveOutByName("NextLayer");
        stageSelectPanel.MoveOutByName("PrevLayer");
        stageSelectPanel.MoveOutByName("BotNextLayer");
        stageSelectPanel.MoveOutByName("BotPrevLayer");
    }

    public void MoveOutUpperLayerButtons()
    {
        stageSelectPanel.MoveOutByName("NextLayer");
        stageSelectPanel.MoveOutByName("PrevLayer");
    }

    public void MoveInUpperLayerButtons()
    {
        stageSelectPanel.MoveInByName("NextLayer");
        stageSelectPanel.MoveInByName("PrevLayer");
    }

    public void MoveInLayerButtons(int layerNum)
    {
        // Layer 0 or 1 shows Next and hides Prev, and layer 2 shows Prev and hides Next. Any other
        // value leaves both upper buttons as they are. The bottom pair is moved in for every
        // value.
        if (layerNum == 0 || layerNum == 1)
        {
            stageSelectPanel.MoveInByName("NextLayer");
            stageSelectPanel.MoveOutByName("PrevLayer");
        }
        else if (layerNum == 2)
        {
            stageSelectPanel.MoveInByName("PrevLayer");
            stageSelectPanel.MoveOutByName("NextLayer");
        }
        stageSelectPanel.MoveInByName("BotNextLayer");
        stageSelectPanel.MoveInByName("BotPrevLayer");
    }

    private void InitializeGameObjects()
    {
        // GameObject.Find returns null for a missing name, so the GetComponent calls throw
        // NullReferenceException. A missing Themes entry just stays null.
        this.selectStage = GameObject.Find("Stages").GetComponent<StageSelectNew>();


        Themes[0] = GameObject.Find("Theme01_exterior");
        Themes[1] = GameObject.Find("Theme02_exterior");
        Themes[2] = GameObject.Find("Theme03_exterior");
        Themes[3] = GameObject.Find("Theme04_exterior");

        title = GameObject.Find("TitlePanel").GetComponent<RoomsTitle>();

        settingPanel = GameObject.Find("SettingPanel").GetComponent<SettingPanel>();
        settingPanel.gameObject.SetActive(false);
        themePanel = GameObject.Find("ThemePanel").GetComponent<ThemePanel>();
        stageSelectPanel = GameObject.Find("StageSelectPanel").GetComponent<StageSelectPanel>();
        myCamera = Camera.main;
        themeSelect = GameObject.Find("Mansions").GetComponent<ThemeSelect>();
    }

    private IEnumerator SetStateDelayed(SceneState state)
    {
        // The assignment and the panel refresh run before the yield, so callers see the new state
        // as soon as StartCoroutine returns.
        this._state = state;

        if (this._state == SceneState.THEME)
        {
            this.themePanel.OnUpdateThemePanel();
        }

        yield return 0;
    }

    private IEnumerator CameraSizeChange(bool zoomIn)
    {

        if (zoomIn == true)
        {
            // The size steps 2.5 per frame toward 110 on zoom-in or 160 on zoom-out, then snaps to
            // that bound. For example, going from 160 to 110 takes 20 frames.
            while (myCamera.orthographicSize > 110)
            {
                myCamera.orthographicSize -= 2.5f;
                yield return 0;
            }
            myCamera.orthographicSize = 110;
        }
        else
        {
            while (myCamera.orthographicSize < 160)
            {
                myCamera.orthographicSize += 2.5f;
                yield return 0;
            }
            myCamera.orthographicSize = 160;
        }

        sceneChangeProcess = false;
        yield return 0;
    }

    private IEnumerator CameraPositionFix(bool zoomIn)
    {
        if (zoomIn == true)
        {
            // The camera moves 1 unit per frame until y is at most 1 on zoom-in or at least 21 on
            // zoom-out. There is no final snap, so starting at y = 2.5 stops at 0.5.
            while (myCamera.transform.position.y > 1)
            {
                myCamera.transform.position = new Vector3(myCamera.transform.position.x, myCamera.transform.position.y - 1, myCamera.transform.position.z);
                yield return 0;
            }
        }
        else
        {
            while (myCamera.transform.position.y < (21))
            {
                myCamera.transform.position = new Vector3(myCamera.transform.position.x, myCamera.transform.position.y + 1, myCamera.transform.position.z);
                yield return 0;
            }
        }
        yield return 0;
    }

    private IEnumerator ChangeFade(int theme, bool insideTheme)
    {
        // Renderer.material returns this renderer's own material instance, so only this mansion
        // changes. _Fade steps by 0.12 per frame toward 0 when insideTheme is false or toward 1
        // when it is true, then snaps. Starting from 1, the values are 0.88, 0.76, … 0.04, -0.08
        // over nine frames before the final 0.
        Material fadeMaterial = Themes[theme - 1].GetComponent<Renderer>().material;
        float fadeValue = fadeMaterial.GetFloat("_Fade");
        if (insideTheme == false)
        {
            while (fadeValue > 0)
            {
                fadeValue -= 0.12f;
                fadeMaterial.SetFloat("_Fade", fadeValue);
                yield return 0;
            }
            fadeMaterial.SetFloat("_Fade", 0);
        }

        else
        {
            while (fadeValue < 1)
            {
                fadeValue += 0.12f;
                Themes[theme - 1].GetComponent<Renderer>().material.SetFloat("_Fade", fadeValue);
                yield return 0;
            }
            fadeMaterial.SetFloat("_Fade", 1);
        }
        yield return 0;

    }

    private IEnumerator ChangeLayer(int theme, int layerLevel)
    {
        // Uses the same 0.12-per-frame stepping on _Floor. Layer 1 steps it down to 0, and any
        // other layer steps it up to 1.
        if (layerLevel == 1)
        {
            while (Themes[theme - 1].GetComponent<Renderer>().material.GetFloat("_Floor") > 0)
            {
                float temp = Themes[theme - 1].GetComponent<Renderer>().material.GetFloat("_Floor");
                Themes[theme - 1].GetComponent<Renderer>().material.SetFloat("_Floor", temp - 0.12f);
                yield return 0;
            }
            Themes[theme - 1].GetComponent<Renderer>().material.SetFloat("_Floor", 0);
        }

        else
        {
            while (Themes[theme - 1].GetComponent<Renderer>().material.GetFloat("_Floor") < 1)
            {
                float temp = Themes[theme - 1].GetComponent<Renderer>().material.GetFloat("_Floor");
                Themes[theme - 1].GetComponent<Renderer>().material.SetFloat("_Floor", temp + 0.12f);
                yield return 0;
            }
            Themes[theme - 1].GetComponent<Renderer>().material.SetFloat("_Floor", 1);
        }
        yield return 0;
    }

    // cheat key
    public void CallUnlockAllLevel()
    {
        // Unlocks all save data with isHappyEnding false. The reload below starts a coroutine by
        // method name, so that name has to match a coroutine on GameContextWorker.
        SaveDataManager.GetInstance.UnLockAllData(isHappyEnding: false);
        FindObjectOfType<GameContextWorker>().StartCoroutine("ReloadGame"); // reload gamecontext
    }
}
