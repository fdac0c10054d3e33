using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class InGameLevelSelectPanel : MonoBehaviour
{
    private Vector3 m_vPrevMousePos     = Vector3.zero;
    /// <summary>
    /// Door cache indexed as [theme, level]: themes 1 to 8 and levels 1 to 24 are filled, so index
    /// 0 of both dimensions stays null. Level 25 is outside the second dimension, so it can never
    /// be looked up here.
    /// </summary>
    private GameObject[,] m_objDoor     = new GameObject[9,25];
    private GameObject m_imageTheme01   = null;
    private GameObject m_imageTheme02   = null;
    private GameObject m_imageTheme03   = null;
    private GameObject m_imageTheme04   = null;
    /// <summary>
    /// Set only by MoveIn and null until the first call, which makes the mouse highlight pass
    /// return at once.
    /// </summary>
    private GameObject m_imageCurrentTheme  = null;             // Visible Image
    private UIAnimation m_aniImageTheme01   = null;
    private UIAnimation m_aniImageTheme02   = null;
    private UIAnimation m_aniImageTheme03   = null;
    private UIAnimation m_aniImageTheme04   = null;
    /// <summary>
    /// Display-only hero built once in Awake; MoveAnnProcess reparents it onto a door, so it moves
    /// and hides together with that door's layer page.
    /// </summary>
    private Character m_Ann             = null;
    private GameObject m_btnSelecLayerPrev      = null;
    private GameObject m_btnSelecLayerNext      = null;
    /// <summary>
    /// Gamepad hint icons found as children of the two layer buttons; they are null when a button
    /// is missing from the scene.
    /// </summary>
    private GameObject m_XBoxLB, m_XBoxRB;
    /// <summary>
    /// Must be assigned, because Awake calls SetActive on it without a null check.
    /// </summary>
    public GameObject m_objXBoxHelpPanel;

    /// <summary>
    /// Theme whose doors were built last; 0 at start, so the first MakeThemeLevels or
    /// MakeThemeLevelsUnderWorld call always builds doors.
    /// </summary>
    public int m_nCurrentTheme      = 0;
    /// <summary>
    /// Visible page: 0 holds levels 1 to 10 with secrets 21 and 22, and 1 holds levels 11 to 20
    /// with secrets 23 and 24. Themes 5 and up keep 0.
    /// </summary>
    public int m_nCurrentLayer      = 0;
    /// <summary>
    /// True between MoveIn and MoveOut; gamepad navigation, LB/RB page switching and showing the
    /// layer buttons all depend on it.
    /// </summary>
    private bool m_bIsShow          = false;
    /// <summary>
    /// Milestone icons created per theme; UpdateDoorState matches them to doors by door name, so
    /// icons of other themes never match.
    /// </summary>
    private List<MilestoneIcon> MIs = new List<MilestoneIcon>();

    /// <summary>
    /// Gamepad cursor, as a level number in the current theme; SelectLayer resets it through
    /// _SelectNextLevel.
    /// </summary>
    private int m_nSelectDoorLevel = 0;
    /// <summary>
    /// Cached in Awake; the methods below use it and GameContext.GetInstance interchangeably.
    /// </summary>
    GameContext gc;

    /// <summary>
    /// Theme 4 final puzzle objects shown by RefreshLayer; both must be assigned in the scene.
    /// </summary>
    public GameObject T4_PuzzleFG;
    public GameObject T4_Puzzle;


    /// <summary>
    /// Set from outside this class; when false, _SelectNextLevel leaves the cursor on the level
    /// just played instead of advancing it.
    /// </summary>
    public bool IsClearCurrentLevel
    {
        get { return m_bIsClearCurrentLevel;  }
        set { m_bIsClearCurrentLevel = value; }
    }
    private bool m_bIsClearCurrentLevel = false;


	/// <summary>
	/// Returns null for a door not built yet; indices outside [0..8, 0..24] throw
	/// IndexOutOfRangeException.
	/// </summary>
	public GameObject GetDoor(int nTheme, int nLevel)
	{
		return m_objDoor[nTheme, nLevel];
	}

	/// <summary>
	/// Destroys any door already stored in the slot before replacing it, so rebuilding a theme
	/// leaves no second object with the same name and collider.
	/// </summary>
	private void SetDoor(int nTheme, int nLevel, GameObject objDoor)
	{
		GameObject previusDoor = m_objDoor[nTheme, nLevel];
		if(previusDoor != null)
		{
			DestroyImmediate(previusDoor);
		}

		m_objDoor[nTheme, nLevel] = objDoor;
	}

    FXFactory _fxFactory;
    /// <summary>
    /// Lazy lookup cached in _fxFactory; while no object named FXFactory exists it returns null and
    /// searches again on the next access.
    /// </summary>
    FXFactory fxFactory
    {
        get
        {
            if (_fxFactory == null)
            {
                GameObject obj = GameObject.Find("FXFactory");
                if (obj != null)
                {
                    _fxFactory = obj.GetComponent<FXFactory>();
                }
            }

            return _fxFactory;
        }
    }

    /// <summary>
    /// The raycasts below go through this camera's Camera component, so a UICamera must exist when
    /// the panel is used.
    /// </summary>
    private UICamera uiCam;


	/// <summary>
	/// Finds the four theme images and their UIAnimation components, creates the dummy hero, and
	/// finds the layer buttons. Every Find here is by scene object name.
	/// </summary>
	void Awake()
	{
		m_imageTheme01    =  GameObject.Find("Image_Theme01");
		if(m_imageTheme01 != null)
		{
			m_aniImageTheme01 = m_imageTheme01.GetComponent<UIAnimation>();
		}
     
		m_imageTheme02    =  GameObject.Find("Image_Theme02");
		if(m_imageTheme02 != null)
		{
			m_aniImageTheme02 = m_imageTheme02.GetComponent<UIAnimation>();
		}

		m_imageTheme03        =  GameObject.Find("Image_Theme03");
		if(m_imageTheme03 != null)
		{
			m_aniImageTheme03 = m_imageTheme03.GetComponent<UIAnimation>();
		}

		m_imageTheme04    =  GameObject.Find("Image_Theme04");
		if(m_imageTheme04 != null)
		{
			m_aniImageTheme04 = m_imageTheme04.GetComponent<UIAnimation>();
		}

		// The hero is created only once; later MoveIn calls move the same instance between doors.
		if(m_Ann == null)
		{
			GameContext gc				= GameContext.GetInstance;
			ObjectFactory of			= GameObject.Find("ObjectFactory").GetComponent<ObjectFactory>();
			GameObject objAnn			= of.CreateHero(new Vector3(-100f, -200f, 0f), gc.WearsCostume, false);
			m_Ann						= objAnn.GetComponent<Character>();
            m_Ann.isDummy = true;
            m_Ann.tag = "Untagged";
			// Moves the hero to the UI3 layer, the layer the door children are put on, so it is
			// drawn together with them.
			m_Ann.ChangeLayersRecursively(m_Ann.transform, "UI3");
			m_Ann.transform.localScale	= new Vector3(1.8f, 1.8f, 1.8f);
			m_Ann.StopAction();
		}

        // The XBox_LB and XBox_RB children must exist under these buttons, since .gameObject is
        // read from the Find result without a check.
        m_btnSelecLayerPrev         =  GameObject.Find("Btn_SelectLayer0");
        if (m_btnSelecLayerPrev != null)
        {
            m_XBoxLB = m_btnSelecLayerPrev.transform.Find("XBox_LB").gameObject;
        }
        m_btnSelecLayerNext         =  GameObject.Find("Btn_SelectLayer1");
        if (m_btnSelecLayerNext != null)
        {
            m_XBoxRB = m_btnSelecLayerNext.transform.Find("XBox_RB").gameObject;
        }

        m_objXBoxHelpPanel.SetActive(false);

        uiCam = FindObjectOfType<UICamera>();
        gc = GameContext.GetInstance;
    }

    /// <summary>
    /// Showing only turns the panel on while a gamepad is connected; hiding always turns it off.
    /// </summary>
    public void ShowXBoxHelpPanel(bool bIsShow)
    {
        if (m_objXBoxHelpPanel != null)
        {
            if (bIsShow)
            {
                m_objXBoxHelpPanel.SetActive(GameContext.GetInstance.IsGamePadConnected);
            }
            else
            {
                m_objXBoxHelpPanel.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Polls mouse clicks and then the gamepad every frame. While a layer button is visible, its
	/// hint icon follows the gamepad connection state.
	/// </summary>
	void Update()
	{
		UpdateInput_MouseClick();
        UpdateInput_XBoxController();

        if (m_btnSelecLayerPrev.activeSelf)
            m_XBoxLB.SetActive(GameContext.GetInstance.IsGamePadConnected);
        if (m_btnSelecLayerNext.activeSelf)
            m_XBoxRB.SetActive(GameContext.GetInstance.IsGamePadConnected);

        if (Input.GetKeyUp(KeyCode.T))                                 // TEST CODE
        {
            StartCoroutine(ShowPuzzleHighlightEffect());
        }
	}
    /// <summary>
    /// Only the x and y of the mouse are compared, so the full highlight pass runs only on frames
    /// where the pointer actually moved.
    /// </summary>
    void UpdateInput_MouseMove()
    {
        if( Input.mousePosition.x != m_vPrevMousePos.x ||
            Input.mousePosition.y != m_vPrevMousePos.y)
        {
            UpdateDoorHighLight();

            m_vPrevMousePos = Input.mousePosition;
        }
    }

    /// <summary>
    /// Exits at once while UIButtonController is disabled, so clicks and LB/RB presses made during
    /// a level or layer transition are dropped.
    /// </summary>
    void UpdateInput_MouseClick()
    {
        if (GameContext.GetInstance.UIButtonController.enabled == false)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            RaycastHit hitInfo;
            // The ray reaches 200 units and hits only the touchObject layer. Locked doors have
            // their BoxCollider disabled by UpdateDoorState, so they are never hit here.
            if (Physics.Raycast(uiCam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition),out hitInfo, 200.0F, 1 << LayerMask.NameToLayer("touchObject")) == true)
            {
                if (hitInfo.transform.name.StartsWith("TB") ||      // Under World
                    hitInfo.transform.name.StartsWith("T"))         // Normal World
                {
                    if (IsEnableSelectLevel(hitInfo.transform.name))
                    {
                        int nSelectTheme = 0;
                        int nSelectLevel = 0;

                        // The door name has a fixed width: "TB04S21" gives theme Substring(2,2) =
                        // 04 and level Substring(5,2) = 21, and "T01S05" gives Substring(1,2) = 01
                        // and Substring(4,2) = 05. Any other name starting with T makes int.Parse
                        // throw.
                        if (hitInfo.transform.name.StartsWith("TB"))
                        {
                            nSelectTheme = int.Parse(hitInfo.transform.name.Substring(2, 2));
                            nSelectLevel = int.Parse(hitInfo.transform.name.Substring(5, 2));
                        }
                        else if (hitInfo.transform.name.StartsWith("T"))
                        {
                            nSelectTheme = int.Parse(hitInfo.transform.name.Substring(1, 2));
                            nSelectLevel = int.Parse(hitInfo.transform.name.Substring(4, 2));
                        }

                        // Guards against a zero theme or level, which would index the unused row
                        // or column of the door grid.
                        if (nSelectTheme > 0 && nSelectLevel > 0)
                        {
                            OnSelectLevel(nSelectTheme, nSelectLevel);
                        }
                    }
                }
                else if (hitInfo.transform.name == "FinalPuzzle")
                {
                    print("hit something! : " + hitInfo.collider.gameObject);
                    SaveDataManager save = SaveDataManager.GetInstance;
                    print("Is prev level cleared? : " + save.GetLockedStage(4, 24));
                    if (save.GetGoldenPuzzle(4,24) != 0)    // 이전 순서 클리어하면 잠금 해제
                    {
                        gc.Audio.PlaySound("snd_UI_TrophyGet");
                        // Level 25 has no door; SelectLevelProcess skips moving the hero for it.
                        OnSelectLevel(4,25);
                    }
                    else
                    {
                        gc.Audio.PlaySound("snd_Anne_bumpWall");
                    }
                }
            }
        }

        // Page switching on LB/RB sits here, after the controller check, so it is blocked during
        // transitions just like clicks.
        if (m_bIsShow && XBoxController.GetInstance.IsKeyUp_LB())
        {
            OnClick_SelectLayer0();
        }
        if (m_bIsShow && XBoxController.GetInstance.IsKeyUp_RB())
        {
            OnClick_SelectLayer1();
        }
    }

    /// <summary>
    /// Stores the chosen theme and level in GameContext and disables UIButtonController before the
    /// transition starts, so further input is ignored until SelectLayer enables it again.
    /// </summary>
    void OnSelectLevel(int nSelectTheme, int nSelectLevel)
    {
        gc.UIButtonController.SetButtonEnabled(false, true, 0.5f);
        gc.ThemeLevel = nSelectTheme;
        gc.stageLevel = nSelectLevel;
        GameContext.GetInstance.UIButtonController.enabled = false;
        StartCoroutine(SelectLevelProcess(nSelectTheme, nSelectLevel));
    }

    /// <summary>
    /// Moves the hero, plays the teleport and door sounds, waits 0.5 s, then lets GameClear on the
    /// ClearPanel object load the level; if that object is missing, nothing more happens.
    /// </summary>
    IEnumerator SelectLevelProcess(int nSelectTheme, int nSelectLevel)
    {
        // Level 25 is skipped because GetDoor(4, 25) would index past the 25-wide level dimension
        // of the door grid.
        if (nSelectLevel != 25)
        {
            MoveAnn(nSelectTheme, nSelectLevel);
        }

        GameContext gameContext = GameContext.GetInstance;
        gameContext.Audio.PlaySound("snd_UI_levelSelect_AnneTeleport");

        gameContext.Audio.PlaySound("snd_Door_open");
        yield return new WaitForSeconds(0.5f);
        
        GameObject obj = GameObject.Find("ClearPanel");
        if (obj != null)
        {
            obj.GetComponent<GameClear>().OnSelectNextLevel(nSelectTheme, nSelectLevel);
        }
    }

    /// <summary>
    /// Both guards must pass: the controller must be enabled and the panel shown. Each direction is
    /// tested separately, so several moves can apply in one frame, in the order left, right, up,
    /// down.
    /// </summary>
    void UpdateInput_XBoxController()
    {
        if (GameContext.GetInstance.UIButtonController.enabled == false)
        {
            return;
        }
        if (m_bIsShow == false)
        {
            return;
        }

        if (XBoxController.GetInstance.IsKeyUp_DPadLeft()  || XBoxController.GetInstance.IsLeftStickTilted("L"))
        {
            _SelectDoorLeft();
        }
        if (XBoxController.GetInstance.IsKeyUp_DPadRight() || XBoxController.GetInstance.IsLeftStickTilted("R"))
        {
            _SelectDoorRight();
        }
        if (XBoxController.GetInstance.IsKeyUp_DPadUp()    || XBoxController.GetInstance.IsLeftStickTilted("U"))
        {
            _SelectDoorUp();
        }
        if (XBoxController.GetInstance.IsKeyUp_DPadDown()  || XBoxController.GetInstance.IsLeftStickTilted("D"))
        {
            _SelectDoorDown();
        }
        if (XBoxController.GetInstance.IsKeyUp_A() || XBoxController.GetInstance.IsKeyUp_Start())
        {
            _SelectDoor();
        }
        // Back, B and Escape all leave through GameClear on the ClearPanel object.
        if (XBoxController.GetInstance.IsKeyUp_Back() || XBoxController.GetInstance.IsKeyUp_B() ||
            Input.GetKeyUp(KeyCode.Escape))
        {
            GameObject obj = GameObject.Find("ClearPanel");
            if (obj != null)
            {
                obj.GetComponent<GameClear>().OnBtn_GoMainMenu();
            }
        }
    }

    /// <summary>
    /// Clears the highlight on every cached door of themes 1 to 8, then highlights the one under
    /// the mouse if it is selectable. Slots never built are skipped because GetDoor returns null
    /// for them.
    /// </summary>
    void UpdateDoorHighLight()
    {
        if (m_imageCurrentTheme == null)
        {
            return;
        }
        

        int MAX_THEME = 8;      // Secret 때문에 4; -> 8;로 수정
        int MAX_LEVEL = 24;
        for (int nTheme = 1; nTheme <= MAX_THEME; ++nTheme)
        {
            for (int nLevel = 1; nLevel <= MAX_LEVEL; ++nLevel)
            {
                UpdateDoorHighLight(nTheme, nLevel, false);
            }
        }

        RaycastHit hitInfo;
        if (Physics.Raycast(uiCam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hitInfo, 200.0F, 1 << LayerMask.NameToLayer("touchObject")) == true)
        {
            if (hitInfo.transform.name.StartsWith("TB") ||      // Under World
                hitInfo.transform.name.StartsWith("T"))         // Normal World
            {
                if (IsEnableSelectLevel(hitInfo.transform.name))
                {
                    // The highlight renderer sits under the door's "Parent" child, the same place
                    // UpdateDoorState puts its renderers.
                    Transform objectParent = hitInfo.transform.Find("Parent");
                    UpdateDoorStateIsRender(objectParent, "Highlight", true, Color.white);
                }
            }
        }
    }
    /// <summary>
    /// Parses the door name the same way as UpdateInput_MouseClick; see the example there for the
    /// fixed character positions.
    /// </summary>
    bool IsEnableSelectLevel(string strLevelName)
    {
        int nSelectTheme = 0;
        int nSelectLevel = 0;

        if (strLevelName.StartsWith("TB"))
        {
            nSelectTheme = int.Parse(strLevelName.Substring(2, 2));
            nSelectLevel = int.Parse(strLevelName.Substring(5, 2));
        }
        else if (strLevelName.StartsWith("T"))
        {
            nSelectTheme = int.Parse(strLevelName.Substring(1, 2));
            nSelectLevel = int.Parse(strLevelName.Substring(4, 2));
        }

        // A door counts as selectable only when it is not locked. The gate rules in
        // IsLockedLevel are applied here.
        if (IsLockedLevel(nSelectTheme, nSelectLevel) == false)
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// Slides in the image for nTheme, builds or reuses its doors, chooses the page for nLevel, and
	/// places the hero. Themes 5 to 8 share the images of themes 1 to 4.
	/// </summary>
	public void MoveIn(int nTheme, int nLevel)
	{
		// Stores the current pointer position, so the pointer is not treated as moved on the first
		// frame after opening.
		m_vPrevMousePos = Input.mousePosition;

		Vector3 vPosition = new Vector3(90f, 0f, 100f);
		// The slide to (90, 0, 100) takes 0.7 s; the camera shake below is delayed by the same 0.7
		// s, so it starts as the slide ends.
		switch(nTheme)
		{
		case 1:
        case 5:     // UnderStreet_01 -> theme05
			m_imageCurrentTheme = m_imageTheme01;
			m_aniImageTheme01.MoveUI(vPosition, 0.7f, iTween.EaseType.easeOutExpo, 0f, "");
			break;
		case 2:
        case 6:     // UnderStreet_02
            m_imageCurrentTheme = m_imageTheme02;
			m_aniImageTheme02.MoveUI(vPosition, 0.7f, iTween.EaseType.easeOutExpo, 0f, "");
			break;
		case 3:
        case 7:     //UnderStreet_03
            m_imageCurrentTheme = m_imageTheme03;
			m_aniImageTheme03.MoveUI(vPosition, 0.7f, iTween.EaseType.easeOutExpo, 0f, "");
			break;
		case 4:
        case 8:     //UnderStreet_04
            m_imageCurrentTheme = m_imageTheme04;
			m_aniImageTheme04.MoveUI(vPosition, 0.7f, iTween.EaseType.easeOutExpo, 0f, "");
			break;
		}

        iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("y", 6.0f, "time", 0.3f, "delay", 0.7f));
        GameContext.GetInstance.gcWorker.TriggerHaptic(MoreMountains.NiceVibrations.HapticTypes.Warning);

        // A theme outside 1 to 8 leaves the image field as it was, so this return only happens
        // when no theme was ever shown.
        if (m_imageCurrentTheme == null)
        {
            return;
        }

        // Set before the door build, because ShowSelectLayerButtons below ignores a show request
        // while this flag is false.
        m_bIsShow = true;

		Renderer renderer  = m_imageCurrentTheme.GetComponent<Renderer>();
		renderer.material.SetFloat("_Fade", 1.0f);

		// For example, level 15 sets _Floor to 1. SelectLayer below writes _Floor again from the
		// page, so for secrets 21 and 22 (page 0) this 1 is replaced by 0.
		if(nLevel >= 11)
		{
			renderer.material.SetFloat("_Floor", 1.0f);
		}
		else
		{
			renderer.material.SetFloat("_Floor", 0.0f);
		}

        // Themes 1 to 4 use the two-page builder with secret doors, and themes 5 to 8 use the
        // single-page underworld builder.
        if(nTheme <= 4)
		{
			MakeThemeLevels(nTheme, nLevel);
		}
        else
		{
			MakeThemeLevelsUnderWorld(nTheme, nLevel);
		}

        // Uses the page the builder just stored in m_nCurrentLayer. When the theme was already
        // built, the builder has already called SelectLayer once, so it runs twice on that path.
        SelectLayer(m_nCurrentLayer, nLevel, false);

		// The hero is moved a second time here; MoveAnn only starts a coroutine, so both moves
		// finish on later frames.
		MoveAnn(m_nCurrentTheme, nLevel);
        ShowSelectLayerButtons(true);

        ShowXBoxHelpPanel(true);
	}

    /// <summary>
    /// Hiding always works. Showing does nothing while the panel is closed or while either button
    /// is missing. Page 0 shows only the Next button and page 1 only the Prev button, each with its
    /// gamepad hint when a pad is connected.
    /// </summary>
    public void ShowSelectLayerButtons(bool bIsShow)
    {
        if (m_bIsShow == false && bIsShow == true)
        {
            // InGameLevelSelect 창이 안열려 있는 상태에서 보라고 하면 리턴
            return;
        }

        if (m_btnSelecLayerPrev == null || m_btnSelecLayerNext == null)
        {
            return;
        }

        // Underworld themes (5 and up) have a single page, so both buttons stay hidden.
        if (bIsShow == false || m_nCurrentTheme >= 5)
        {   // Bottom World는 Select Layer 효과 안준다.
            m_btnSelecLayerPrev.SetActive(false);
            m_btnSelecLayerNext.SetActive(false);
            m_XBoxLB.SetActive(false);
            m_XBoxRB.SetActive(false);
        }
        else
        {
            switch (m_nCurrentLayer)
            {
                case 0:
                    m_btnSelecLayerPrev.SetActive(false);
                    m_XBoxLB.SetActive(false);
                    m_btnSelecLayerNext.SetActive(true);
                    m_XBoxRB.SetActive(GameContext.GetInstance.IsGamePadConnected);
                    break;
                case 1:
                    m_btnSelecLayerPrev.SetActive(true);
                    m_XBoxLB.SetActive(GameContext.GetInstance.IsGamePadConnected);
                    m_btnSelecLayerNext.SetActive(false);
                    m_XBoxRB.SetActive(false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Starts MoveAnnProcess; the hero lands on the door about 0.1 s later, not during this call.
    /// </summary>
    void MoveAnn(int nTheme, int nLevel)
	{
        StartCoroutine(MoveAnnProcess(nTheme, nLevel));
	}
    /// <summary>
    /// Spawns effect 14 at the hero's current spot, waits 0.1 s, reparents the hero onto the door,
    /// then spawns the same effect at the new spot. If the door is missing, only the first effect
    /// appears.
    /// </summary>
    IEnumerator MoveAnnProcess(int nTheme, int nLevel)
    {
        GameObject objVM = Instantiate(FXFactory.Instance.InGameUIEffects[14],
                                        m_Ann.transform.position, Quaternion.identity);
        // Only the effect's first child is moved to UI3; its other objects keep their prefab
        // layers.
        objVM.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("UI3");

        yield return new WaitForSeconds(0.1f);

        GameObject objDoor = GetDoor(nTheme, nLevel);
        if (objDoor == null || m_Ann == null)
        {
            yield break;
        }

        // Reparenting makes the hero follow the door's layer page: when SelectLayer turns off the
        // page holding this door, the hero is hidden with it.
        m_Ann.transform.parent			= objDoor.transform;
        m_Ann.transform.localPosition	= new Vector3(0, -0.8f, -10);

        objVM = Instantiate(FXFactory.Instance.InGameUIEffects[14],
                                        m_Ann.transform.position, Quaternion.identity);
        objVM.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("UI3");
    }

	/// <summary>
	/// Builds the 20 normal and 4 secret doors of a theme 1 to 4 under the image's Layer01 and
	/// Layer02 children, creates the milestone icons, and stores each door in the grid.
	/// </summary>
	void MakeThemeLevels(int nTheme, int nLevel)
	{
        // Page from the level: 1 to 10 give 0 and 11 to 20 give 1; secrets use (nLevel - 21) / 2,
        // so 21 and 22 give 0 while 23 and 24 give 1. For example, level 15 gives 14 / 10 = 1.
        m_nCurrentLayer = (nLevel - 1) / 10;
        if (nLevel > 20)
        {
            m_nCurrentLayer = (nLevel - 21) / 2;
        }

        // Doors are built only when the theme changes; otherwise only the page and door states are
        // refreshed.
        if (m_nCurrentTheme != nTheme)
		{
            m_nCurrentTheme = nTheme;
        }
		else if(m_nCurrentTheme == nTheme)
		{   // 이미 만들어져 있다면 리턴
            SelectLayer(m_nCurrentLayer, nLevel, false);
            return;
        }

		int nDoorTheme = nTheme;		// Door Resource를 가져올 테마번호는 따로 관리한다.
		if(nTheme >= 5)
			nDoorTheme -= 4;    // Door Resource를 가져올 테마번호는 따로 관리한다. -> Bottom World가 추가 되서 그것을 Normal World와 통합해준다.

		// Loads "Theme01_door" for theme 1, for example. If the prefab is missing, nothing is
		// built, but m_nCurrentTheme has already changed, so later calls for this theme take the
		// early return.
		GameObject objDoorPrefab = Resources.Load("Theme" + nDoorTheme.ToString("00") + "_door") as GameObject;
		if(objDoorPrefab == null)
		{
			return;
		}
        //InGameLevelSelectPanel [UIWidget]  Anchors : Relative To Parent 로 해야 한다.

        GameObject objThemeParentFirst = m_imageCurrentTheme.transform.Find("Layer01").gameObject;	// 레이어 별 배치를 위해 부모객체 따로 만들고
		// Layer01 must already exist as a child of the theme image; it is reset to the image's
		// origin and unit scale so that door positions are relative to the image.
		objThemeParentFirst.transform.parent		= m_imageCurrentTheme.transform;
		objThemeParentFirst.transform.localPosition = Vector3.zero;
		objThemeParentFirst.transform.localScale    = Vector3.one;
	

        GameObject objThemeParentSecond = m_imageCurrentTheme.transform.Find("Layer02").gameObject;	// 레이어 별 배치를 위해 부모객체 따로 만들고
		objThemeParentSecond.transform.parent		= m_imageCurrentTheme.transform;
		objThemeParentSecond.transform.localPosition = Vector3.zero;
        objThemeParentSecond.transform.localScale    = Vector3.one;

        // Doors 1 to 10 go on the first page and 11 to 20 on the second, for example (15 - 1) / 10
        // = 1.
        for (int index = 1; index <= 20; ++index)
		{
			GameObject objDoor = Instantiate(objDoorPrefab) as GameObject;

            // Every child goes to UI3, but the root is skipped: it carries the BoxCollider that
            // the touchObject raycast must hit, so it keeps its prefab layer.
            foreach (var temp in objDoor.GetComponentsInChildren<Transform>())
            {
                if (temp.gameObject == objDoor)
                {
                    continue;
                }
                temp.gameObject.layer = LayerMask.NameToLayer("UI3");
            }

			if(((index - 1) / 10) == 0)
            {    // first page
                objDoor.transform.parent = objThemeParentFirst.transform;
            }
            else
            {                                    // second page
                objDoor.transform.parent = objThemeParentSecond.transform;
            }

			// Theme 2, door 7 becomes "T02S07"; the fixed widths here are what the Substring
			// parsing in the click path relies on.
			objDoor.name = "T" + nTheme.ToString("00") + "S" + index.ToString("00");
			objDoor.transform.localScale	= new Vector3(0.1f, 0.1f, 1f);
			objDoor.transform.localPosition	= GetDoorPosition(nTheme, index);
			SetDoor(nTheme, index, objDoor);

			// Sets lock, light, clear, puzzle and number state from save data right after the door
			// is created.
			UpdateDoorState(nTheme, index, nLevel, true);
		}

		// Secret doors use their own prefab; if it is missing, the method returns before creating
		// the secret doors and the milestone icons.
		objDoorPrefab = Resources.Load("Theme" + nDoorTheme.ToString("00") + "_secret") as GameObject;
		if(objDoorPrefab == null)
		{
			return;
		}

        for(int index = 21; index <= 24; ++index)
		{
			GameObject objDoor = Instantiate(objDoorPrefab) as GameObject;

            foreach (var temp in objDoor.GetComponentsInChildren<Transform>())
            {
                if (temp.gameObject == objDoor)
                {
                    continue;
                }
                temp.gameObject.layer = LayerMask.NameToLayer("UI3");
            }

            // Secrets 21 and 22 go on the first page and 23 and 24 on the second.
            if (((index-21)/2) == 0)
            {    // first page
                objDoor.transform.parent = objThemeParentFirst.transform;
            }
            else
            {                                    // second page
                objDoor.transform.parent = objThemeParentSecond.transform;
            }

			// Secret doors get the "TB" prefix, for example "TB03S22", which is the name the
			// milestone icons link to.
			objDoor.name = "TB" + nTheme.ToString("00") + "S" + index.ToString("00");
			objDoor.transform.localScale	= new Vector3(0.1f, 0.1f, 1f);
			objDoor.transform.localPosition	= GetDoorPosition(nTheme, index);
			SetDoor(nTheme, index, objDoor);

			UpdateDoorState(nTheme, index, nLevel, true);
		}

        CreateMilestoneIcons(nTheme);

        // The secret doors are updated again because their first update ran before the icons
        // existed; this pass switches on the icons of secret levels already cleared.
        for (int nIndex = 21; nIndex <= 24; ++nIndex)
        {
            UpdateDoorState(nTheme, nIndex, nLevel, true);
        }
    }

    /// <summary>
    /// Finds the theme image by name, loads the icon prefab, and creates one icon per story or game
    /// type on Layer01 or Layer02. Theme 4 gets two icons and themes 1 to 3 get three; each starts
    /// OFF and is added to MIs.
    /// </summary>
    void CreateMilestoneIcons(int themeLevel)
    {
        string MI_gamePrefsPath     = "Icon_MilestoneGame";

        string currThemeName        = CreateThemeName(themeLevel);
        string Layer01_name         = CreateLayerName(1);
        string Layer02_name         = CreateLayerName(2);

        // For theme 1 this resolves "Image_Theme01", the object Awake found; the Layer children
        // must exist, or .gameObject throws.
        GameObject theme            = GameObject.Find(currThemeName);
        GameObject layer01          = theme.transform.Find(Layer01_name).gameObject;
        GameObject layer02          = theme.transform.Find(Layer02_name).gameObject;

        GameObject MI_game          = Resources.Load(MI_gamePrefsPath) as GameObject;

        GameObject currGO           = null;     // GameObject

        // Create Tutorial Icons
        for (int count = 1; count <= 3; ++count)
        {   // 1 - StoryType1, 2 - StoryType2, 3 - GameType, 4 - Basement
            if (count == 3 &&
                themeLevel == 4)
            {   // Theme 4 의 GameType은 스킵
                continue;
            }
            currGO = Instantiate(MI_game);
            // Unlike the door loop, the icon's root is included, so the whole icon is on UI3.
            foreach (var temp in currGO.GetComponentsInChildren<Transform>())
            {
                temp.gameObject.layer = LayerMask.NameToLayer("UI3");
            }
            MilestoneIcon current = currGO.GetComponent<MilestoneIcon>();
            current.SetState(MilestoneIcon.IconState.OFF);
            MIs.Add(current);

            switch (count)
            {
                case 1:     // StoryType 1 -> Theme MUST have this!!
                    currGO.transform.parent = layer01.transform;
                    current.SetIcon("IconStory1");
                    // For theme 3 this links to "TB03S21"; UpdateDoorState switches the icon ON
                    // when it clears a door with that exact name.
                    current.linkedLevelDoorName = "TB" + themeLevel.ToString("00") + "S21";
                    break;
                case 2:     // StoryType 2
                    currGO.transform.parent = layer01.transform;
                    current.SetIcon("IconStory2");
                    current.linkedLevelDoorName = "TB" + themeLevel.ToString("00") + "S22";
                    break;
                case 3:     // GameType
                    currGO.transform.parent = layer02.transform;
                    if (themeLevel != 4)
                    {   // Theme 4 는 아뮤즈먼트 파크에서 시작함. GameType이 필요 없다.
                        current.SetIcon("IconTheme" + themeLevel);
                        current.linkedLevelDoorName = "TB" + themeLevel.ToString("00") + "S23";
                    }                    
                    break;
                case 4:     // Basement
                    currGO.transform.parent = layer02.transform;
                    current.SetIcon("IconBasement");
                    current.linkedLevelDoorName = "TB" + themeLevel.ToString("00") + "S24";
                    break;
            }

            // Icons use a much smaller scale than doors and take their positions from
            // GetMilestoneIconPosition.
            currGO.transform.localScale = new Vector3(0.03918024f, 0.03918024f, 1f);
            currGO.transform.localPosition = GetMilestoneIconPosition(themeLevel, count);
        }
    }
    string CreateLayerName(int layerLevel)
    {
        return "Layer" + layerLevel.ToString("00");
    }
    /// <summary>
    /// For example, theme 2 gives "Image_Theme02".
    /// </summary>
    string CreateThemeName(int themeLevel)
    {
        return "Image_Theme" + themeLevel.ToString("00");
    }
    /// <summary>
    /// Fixed local position per theme and icon type. Types 1 and 3 share a spot and 2 and 4 share
    /// another, because they sit on different pages. Unlisted pairs return Vector3.zero.
    /// </summary>
    Vector3 GetMilestoneIconPosition(int themeNum, int stageNum)
    {
        Vector3 ret = Vector3.zero;
        switch (themeNum)
        {
            case 1:
                switch (stageNum)
                {
                    case 1: // story1
                    case 3: // minigame
                    ret = new Vector3(0.3381273f, -0.12327f, -11.93147f);
                    break;
                    case 2: // story2

                    case 4: // basement
                    ret = new Vector3(0.3381273f, 0.2318109f, -11.93147f);
                    break;
                }
                break;
            case 2:
                switch (stageNum)
                {
                    case 1: // story1
                    case 3: // minigame
                    ret = new Vector3(0.3644733f, -0.12327f, -11.93147f);
                    break;
                    case 2: // story2

                    case 4: // basement
                    ret = new Vector3(0.3644733f, 0.2262889f, -11.93147f);
                    break;
                }
                break;
            case 3:
                switch (stageNum)
                {
                    case 1: // story1
                    case 3: // minigame
                    ret = new Vector3(0.3381273f, -0.12327f, -11.93147f);
                    break;
                    case 2: // story2
                        
                    case 4: // basement
                    ret = new Vector3(0.2591772f, 0.2318109f, -11.93147f);
                    break;
                }
                break;
            case 4:
                switch (stageNum)
                {
                    case 1: // story1
                    case 3: // minigame
                            ret = new Vector3(0.3250437f, -0.1553248f, -11.93147f);
                            break;
                    case 2: // story2
                            ret = new Vector3(0.2966151f, 0.1490978f, -11.93147f);
                            break;
                    case 4: // basement
                            ret = new Vector3(35f, 53f, 0f);          // Hide
                            break;
                }
                break;
        }
        return ret;
    }

	/// <summary>
	/// Builds 12 doors for themes 5 to 8 on one page, with no secret doors and no milestone icons.
	/// The door prefab comes from theme number minus 4.
	/// </summary>
	void MakeThemeLevelsUnderWorld(int nTheme, int nLevel)
	{
        m_nCurrentLayer = 0;
        if (m_nCurrentTheme != nTheme)
		{
            m_nCurrentTheme = nTheme;
        }
		else if(m_nCurrentTheme == nTheme)
		{   // 이미 만들어져 있다면 리턴
			SelectLayer(m_nCurrentLayer, nLevel, false);
			return;
        }

		int nDoorTheme = nTheme;		// Door Resource를 가져올 테마번호는 따로 관리한다.
		if(nTheme >= 5)
			nDoorTheme -= 4;    // Door Resource를 가져올 테마번호는 따로 관리한다. -> Bottom World가 추가 되서 그것을 Normal World와 통합해준다.

		GameObject objDoorPrefab = Resources.Load("Theme" + nDoorTheme.ToString("00") + "_door") as GameObject;
		if(objDoorPrefab == null)
		{
			return;
		}
		//InGameLevelSelectPanel [UIWidget]  Anchors : Relative To Parent 로 해야 한다.
		GameObject objThemeParent = new GameObject("Layer01");
		// The container is created with new GameObject here instead of found, and is reset to the
		// image's origin and unit scale like the normal-world pages.
		objThemeParent.transform.parent			= m_imageCurrentTheme.transform;
		objThemeParent.transform.localPosition	= Vector3.zero;
		objThemeParent.transform.localScale		= Vector3.one;
		// Door names follow the normal pattern, for example "T05S03", so the same click parsing
		// works for them.
		for(int index = 1; index <= 12; ++index)
		{
			GameObject objDoor = Instantiate(objDoorPrefab) as GameObject;
			objDoor.transform.parent = objThemeParent.transform;

            foreach (var temp in objDoor.GetComponentsInChildren<Transform>())
            {
                if (temp.gameObject == objDoor)
                {
                    continue;
                }
                temp.gameObject.layer = LayerMask.NameToLayer("UI3");
            }

            objDoor.name = "T" + nTheme.ToString("00") + "S" + index.ToString("00");
			objDoor.transform.localScale	= new Vector3(0.1f, 0.1f, 1f);
			objDoor.transform.localPosition	= GetDoorPositionUnderWorld(nTheme, index);
			SetDoor(nTheme, index, objDoor);

			UpdateDoorState(nTheme, index, nLevel, true);
		}
	}

    /// <summary>
    /// The page is stored first because ShowSelectLayerButtons reads m_nCurrentLayer to choose
    /// which button to show.
    /// </summary>
    void UpdateSelectLayerButton(int nActiveLayer, bool bIsShowButton)
    {
        m_nCurrentLayer = nActiveLayer;

        ShowSelectLayerButtons(bIsShowButton);
    }
    /// <summary>
    /// Shows page 0. It does nothing while buttons are disabled, when page 0 is already shown, when
    /// a button is missing, or for underworld themes.
    /// </summary>
    public void OnClick_SelectLayer0()
    {
        if (gc.UIButtonController.ButtonEnabled == false)
        {
            return;
        }
        if( m_nCurrentLayer == 0)
        {
            return;
        }
        if (m_btnSelecLayerPrev == null || m_btnSelecLayerNext == null)
        {
            return;
        }

        if (m_nCurrentTheme >= 5)
        {   // UnderWorld는 Select만 지원
            return;
        }

        GameContext.GetInstance.Audio.PlaySound("snd_UI_levelSelect_AnneWalk");
        // The hero and the gamepad cursor are placed from the level played last, not from the page
        // being opened.
        SelectLayer(0, GameContext.GetInstance.PlayedStageLevel, true);
    }
    /// <summary>
    /// Shows page 1 with the same checks as OnClick_SelectLayer0, except for the ButtonEnabled
    /// check.
    /// </summary>
    public void OnClick_SelectLayer1()
    {
        if (m_nCurrentLayer == 1)
        {
            return;
        }
        if (m_btnSelecLayerPrev == null || m_btnSelecLayerNext == null)
        {
            return;
        }

        if (m_nCurrentTheme >= 5)
        {   // UnderWorld는 Select만 지원
            return;
        }

        GameContext.GetInstance.Audio.PlaySound("snd_UI_levelSelect_AnneWalk");
        SelectLayer(1, GameContext.GetInstance.PlayedStageLevel, true);
    }

    /// <summary>
    /// Clamps the page to 0 or 1, sets the theme image shader, refreshes every door, and switches
    /// the page objects. Then it moves the hero, resets the cursor, enables UIButtonController
    /// again and refreshes the theme 4 puzzle.
    /// </summary>
    void SelectLayer(int nLayer, int nLevel, bool bIsShowButton)
    {
        GameContext gameContext = GameContext.GetInstance;
        // The controller stays disabled until near the end of this method; it is turned back on
        // below even when OnSelectLevel disabled it.
        gameContext.UIButtonController.enabled = false;
        if (nLayer < 0)
        {
            nLayer = 0;
        }
        else if (nLayer > 1)
        {
            nLayer = 1;
        }

        // Removes the highlight from the previous cursor door before m_nSelectDoorLevel is
        // replaced below.
        UpdateDoorHighLight(m_nCurrentTheme, m_nSelectDoorLevel, false);

        if(m_imageCurrentTheme != null)
        {
            Renderer renderer = m_imageCurrentTheme.GetComponent<Renderer>();
            renderer.material.SetFloat("_Fade", 1.0f);

            if (nLayer == 1)
            {
                renderer.material.SetFloat("_Floor", 1.0f);
            }
            else
            {
                renderer.material.SetFloat("_Floor", 0.0f);
            }
        }
        // The underworld has only doors 1 to 12 and no pages, so all of them are refreshed and
        // kept visible.
        if (m_nCurrentTheme >= 5)
        {   // under world 는 층이 없으므로 UNDER WORLD 11, 12는 비쥬얼만 남겨둔다.
            for (int index = 1; index <= 12; ++index)
            {
                UpdateDoorState(m_nCurrentTheme, index, nLevel, true);
                UpdateDoorVisible(m_nCurrentTheme, index, true);
            }
        }
        else
        {
            // All 24 doors are refreshed, including those on the hidden page, so both pages are
            // correct when the player switches.
            for (int index = 1; index <= 24; ++index)
            {
                UpdateDoorState(m_nCurrentTheme, index, nLevel, true);
            }
            GameObject objThemeLayer01 = m_imageCurrentTheme.transform.Find("Layer01").gameObject;
            GameObject objThemeLayer02 = m_imageCurrentTheme.transform.Find("Layer02").gameObject;
            // Showing one page object and hiding the other also hides the doors, icons and hero
            // parented under the hidden page.
            switch (nLayer)
            {
                case 0:
                    objThemeLayer01.SetActive(true);
                    objThemeLayer02.SetActive(false);
                    break;
                case 1:
                    objThemeLayer01.SetActive(false);
                    objThemeLayer02.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        

        UpdateSelectLayerButton(nLayer, bIsShowButton);
        MoveAnn(m_nCurrentTheme, nLevel);

        // For example, a cleared level 5 puts the cursor on secret 21, following the order in
        // _SelectNextLevel.
        m_nSelectDoorLevel = _SelectNextLevel(nLevel);
        gameContext.UIButtonController.enabled = true;

        RefreshLayer();
    }

    /// <summary>
    /// Shows the theme 4 puzzle foreground only on page 1 when GameContext.ThemeLevel is 4, and the
    /// puzzle piece only once golden puzzle (4, 24) is nonzero. Both objects are hidden first, so
    /// every other case leaves them off.
    /// </summary>
    public void RefreshLayer()
    {
        GameContext gameContext = GameContext.GetInstance;
        T4_PuzzleFG.SetActive(false);
        T4_Puzzle.SetActive(false);
        if (gameContext.ThemeLevel == 4 && m_nCurrentLayer == 1)
        {
            T4_PuzzleFG.SetActive(true);
            if (SaveDataManager.GetInstance.GetGoldenPuzzle(4, 24) != 0)
            {
                T4_Puzzle.SetActive(true);
            }
        }
        else
        {
            T4_PuzzleFG.SetActive(false);
            T4_Puzzle.SetActive(false);
        }
    }

    /// <summary>
    /// After 0.5 s, scales T4_Puzzle down from about 11 times its target size with a 0.5 s spring
    /// ease. After another 0.4 s, it shakes the camera and plays the fit sound.
    /// </summary>
    public IEnumerator ShowPuzzleHighlightEffect()
    {
        print("ShowPuzzleHighlightEffect called");
        yield return new WaitForSeconds(0.5f);
        GameContext.GetInstance.Audio.PlaySound("snd_UI_Woosh");

        T4_Puzzle.transform.localScale = new Vector3(0.008875594f, 0.008875594f, 1f);
        iTween.ScaleTo(T4_Puzzle, iTween.Hash("scale", new Vector3(0.0008038659f, 0.0008038659f, 1f),"time", 0.5f, "easetype", iTween.EaseType.spring));

        yield return new WaitForSeconds(0.4f);

        // 화면 진동
        iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
        GameContext.GetInstance.Audio.PlaySound("snd_UI_Puzzle_fit3");

        yield return null;
    }


    /// <summary>
    /// Returns the level the cursor should start on. Without a clear it is nCurrLevel. In the
    /// underworld it is the next level, capped at 12. In the normal world it follows a fixed route.
    /// </summary>
    int _SelectNextLevel(int nCurrLevel)
    {
        int nNextLevel = nCurrLevel;

        if (m_bIsClearCurrentLevel == false)
        {   // 클리어하지 못했을 경우 현재 레벨 그대로 돌아온다
            return nNextLevel;
        }

        // Underworld mode is read from GameContext, not from the theme number.
        if (GameContext.GetInstance.IsUnderWorld)
        {
            nNextLevel++;
            if (nNextLevel > 12)
            {
                nNextLevel = 12;
            }
        }
        else
        {
            // The route mirrors the gates in IsLockedLevel: 5 leads to 21 and 21 back to 6, 15
            // leads to 23 and 23 to 16. 22 and 24 stay put, and any other level adds one, for
            // example 7 to 8.
            switch (nCurrLevel)
            {
                case 5:
                    nNextLevel = 21;
                    break;
                case 10:
                    nNextLevel = 22;
                    break;
                case 15:
                    nNextLevel = 23;
                    break;
                case 20:
                    nNextLevel = 24;
                    break;
                case 21:
                    nNextLevel = 6;
                    break;
                case 22:
                    nNextLevel = 22;
                    break;
                case 23:
                    nNextLevel = 16;
                    break;
                case 24:
                    nNextLevel = 24;
                    break;
                default:
                    nNextLevel++;
                break;
            }
        }

        return nNextLevel;
    }
	
	/// <summary>
	/// Does nothing for a slot not built yet.
	/// </summary>
	void UpdateDoorVisible(int nTheme, int nLevel, bool bIsVisible)
	{
		GameObject objDoor = GetDoor(nTheme, nLevel);
		if(objDoor == null)
		{
			return;
		}

		objDoor.SetActive(bIsVisible);
	}

	/// <summary>
	/// Activates the door and restyles it from save data. Locked takes priority over cleared: a
	/// locked door shows only the tinted lock, a cleared one shows light and clear mark, and an
	/// open uncleared one shows a white lock with light. Then it sets the puzzle pieces, removes
	/// the highlight, toggles the collider and draws the number.
	/// </summary>
	void UpdateDoorState(int nTheme, int nLevel, int nCurrLevel, bool bIsActive)
	{
		GameObject objDoor   = GetDoor(nTheme, nLevel);
		if(objDoor == null)
		{
			return;
		}

		// Passing false only hides the door and skips the restyle.
		objDoor.SetActive(bIsActive);
		if(bIsActive == false)
		{
			return;
		}

		bool bIsSecret = false;
		// Levels 21 to 24 use the secret resource names and the secret number display.
		if(nLevel >= 21)
		{
			bIsSecret = true;
		}

		int nPuzzleCount		= SaveDataManager.GetInstance.GetGoldenPuzzle(nTheme, nLevel);
		bool bIsLockedLevel		= IsLockedLevel(nTheme, nLevel);
		bool isClearedLevel		= IsClearedLevel(nTheme, nLevel);
		Transform objDoorParent = objDoor.transform.Find("Parent");
        // For theme 1 level 22 the names become "Theme01_secret_lock", "Theme01_secret_door_light"
        // and "Theme01_secret_clear"; theme 5 resolves to the same theme 01 names.
        int nDoorTheme          = nTheme;		// Door Resource를 가져올 테마번호는 따로 관리한다.
        if (nTheme >= 5)
            nDoorTheme -= 4;    // Door Resource를 가져올 테마번호는 따로 관리한다. -> Bottom World가 가능 되서 Normal World로 통합해준다.

        string strPrefabDoorLockName    = "Theme" + nDoorTheme.ToString("00") + "_door_lock";
		string strPrefabSecretLockName	= "Theme" + nDoorTheme.ToString("00") + "_secret_lock";
		if(bIsSecret)
		{
			strPrefabDoorLockName = strPrefabSecretLockName;
		}

        string strPrefabDoorLightName   = "Theme" + nDoorTheme.ToString("00") + "_door_light";
        string strPrefabSecretLightName = "Theme" + nDoorTheme.ToString("00") + "_secret_door_light";
        if (bIsSecret)
        {
            strPrefabDoorLightName = strPrefabSecretLightName;
        }

        string strPrefabDoorClearName   = "Theme" + nDoorTheme.ToString("00") + "_door_clear";
        string strPrefabSecretClearName = "Theme" + nDoorTheme.ToString("00") + "_secret_clear";
        if (bIsSecret)
        {
            strPrefabDoorClearName = strPrefabSecretClearName;
        }

		// Lock colour comes from StageSelectNew.GetLockedDoorColor for the resource theme and
		// level; all other states use white.
		if(bIsLockedLevel)
		{
			UpdateDoorStateIsRender(objDoorParent, strPrefabDoorLockName,	true,  StageSelectNew.GetLockedDoorColor(nDoorTheme, nLevel, false));
			UpdateDoorStateIsRender(objDoorParent, strPrefabDoorLightName,	false, Color.white);
			UpdateDoorStateIsRender(objDoorParent, strPrefabDoorClearName,	false, Color.white);
		}
		else if(isClearedLevel)
		{
			UpdateDoorStateIsRender(objDoorParent, strPrefabDoorLockName,	false, Color.white);
			UpdateDoorStateIsRender(objDoorParent, strPrefabDoorLightName,	true,  Color.white);
			UpdateDoorStateIsRender(objDoorParent, strPrefabDoorClearName,	true,  Color.white);

            // Icons are only switched ON here; nothing in this method turns one OFF again.
            foreach(MilestoneIcon temp in MIs)
            {
                if (temp.linkedLevelDoorName == objDoor.name)
                {
                    temp.SetState(MilestoneIcon.IconState.ON);
                }
            }
        }
		else
		{
			// Unlocked but not cleared: both the lock and the light renderers are on, and the
			// clear mark is off.
			UpdateDoorStateIsRender(objDoorParent, strPrefabDoorLockName,	true,  Color.white);
			UpdateDoorStateIsRender(objDoorParent, strPrefabDoorLightName,	true, Color.white);
			UpdateDoorStateIsRender(objDoorParent, strPrefabDoorClearName,	false, Color.white);
		}

		// Uses the resource theme number, so underworld doors look for theme 1 to 4 puzzle
		// objects.
		UpdateDoorState_Puzzle(objDoorParent, nDoorTheme, nPuzzleCount, bIsSecret);
		UpdateDoorStateIsRender(objDoorParent, "Highlight", false, Color.white);
		// A locked door loses its collider, so neither the mouse click nor the hover highlight can
		// reach it; the gamepad path checks IsLockedLevel itself.
		UpdateDoorState_IsEnable(objDoor, !bIsLockedLevel);

		if(bIsSecret == false)
		{   // 각 문제를 인식하기 쉽게 숫자 올려놓기
			string strPrefabNumberName = "Theme" + nDoorTheme.ToString("00") + "_door_number";
			UpdateDoorState_Number(objDoorParent, strPrefabNumberName, nLevel);
		}
		else
		{
			string strPrefabNumberName = "Theme" + nDoorTheme.ToString("00") + "_secret_number";
			UpdateDoorState_SecretNumber(objDoorParent, strPrefabNumberName, nLevel);
		}
	}

	/// <summary>
	/// Starts from the saved lock flag and, for themes 1 to 4 only, lets a still-locked gate level
	/// open once its paired level is cleared. A saved unlocked flag is never turned back into
	/// locked.
	/// </summary>
	bool IsLockedLevel(int nTheme, int nLevel)
	{
		bool bIsLockedLevel = SaveDataManager.GetInstance.GetLockedStage(nTheme, nLevel);

		// Example: theme 2 level 21 saved as locked, with a golden puzzle count of 1 on theme 2
		// level 5, is reported as unlocked. Level 11 needs secret 22, while secret 22 needs level
		// 10.
		if(bIsLockedLevel == true)
		{
            if (nTheme >= 1 && nTheme <= 4)
            {   // normal world
                switch (nLevel)
                {
                    case 6:
                        bIsLockedLevel = (IsClearedLevel(nTheme, 21) == false);
                        break;
                    case 11:
                        bIsLockedLevel = (IsClearedLevel(nTheme, 22) == false);
                        break;
                    case 16:
                        bIsLockedLevel = (IsClearedLevel(nTheme, 23) == false);
                        break;
                    case 21:
                        bIsLockedLevel = (IsClearedLevel(nTheme, 5) == false);
                        break;
                    case 22:
                        bIsLockedLevel = (IsClearedLevel(nTheme, 10) == false);
                        break;
                    case 23:
                        bIsLockedLevel = (IsClearedLevel(nTheme, 15) == false);
                        break;
                    case 24:
                        bIsLockedLevel = (IsClearedLevel(nTheme, 20) == false);
                        break;
                    default:
                        break;
                }
            }
		}

		return bIsLockedLevel;
	}

	/// <summary>
	/// A level counts as cleared once its golden puzzle count is above zero; zero or a negative
	/// count means not cleared.
	/// </summary>
	bool IsClearedLevel(int nTheme, int nLevel)
	{
		if(SaveDataManager.GetInstance.GetGoldenPuzzle(nTheme, nLevel) <= 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Needs the door's "Parent" child; doors without one are skipped without an error.
	/// </summary>
	void UpdateDoorHighLight(int nTheme, int nLevel, bool bIsHighLight)
	{
		GameObject objDoor = GetDoor(nTheme, nLevel);
		if(objDoor == null)
		{
			return;
		}

		Transform objDoorParent = objDoor.transform.Find("Parent");
		if(objDoorParent == null)
		{
			return;
		}

		UpdateDoorStateIsRender(objDoorParent, "Highlight", bIsHighLight, Color.white);	
	}

	/// <summary>
	/// A missing child name is ignored. Reading .material gives this renderer its own material
	/// instance in Unity, so the colour change affects this door only.
	/// </summary>
	void UpdateDoorStateIsRender(Transform objDoor, string strRendererName, bool bIsRender, Color color)
	{
		Transform objRenderer = objDoor.Find(strRendererName);
		if(objRenderer != null)
		{
			objRenderer.GetComponent<Renderer>().enabled			= bIsRender;
            objRenderer.GetComponent<Renderer>().material.SetColor("_Color", color);
        }
	}

	/// <summary>
	/// Shows puzzle pieces 1 to 3 up to the golden puzzle count and switches them to the
	/// AlphaPuzzle shader. Example: a count of 2 shows Puzzle1 and Puzzle2 and hides Puzzle3.
	/// </summary>
	void UpdateDoorState_Puzzle(Transform objDoor, int nTheme, int nPuzzleCount, bool bIsSecret)
	{	// 대상 퍼즐 1,2,3만 숨기기
		Transform objDoorPuzzle = objDoor.Find("Theme" + nTheme.ToString("00") + "_door_puzzle");
		if(bIsSecret == true)
		{
			objDoorPuzzle = objDoor.Find("Theme" + nTheme.ToString("00") + "_secret_puzzle");
		}

        if (objDoorPuzzle != null)
        {
            objDoorPuzzle.gameObject.SetActive(true);

            // Puzzle1 to Puzzle3 must all exist under the puzzle object, or Find returns null and
            // the renderer access throws.
            for (int index = 1; index <= 3; ++index)
            {
                objDoorPuzzle.Find("Puzzle" + index).GetComponent<Renderer>().enabled             = (index <= nPuzzleCount);
                Shader trnspuzzle = Shader.Find("Jalsavel/AlphaPuzzle");
                objDoorPuzzle.Find("Puzzle" + index).GetComponent<Renderer>().material.shader = trnspuzzle;
                Vector3 vPosition = objDoorPuzzle.Find("Puzzle" + index).localPosition;
                objDoorPuzzle.Find("Puzzle" + index).localPosition = new Vector3(vPosition.x, vPosition.y, vPosition.z - 0f);
            }
        }

	}

	/// <summary>
	/// The door root must carry a BoxCollider; its center is also reset to the origin each time.
	/// </summary>
	void UpdateDoorState_IsEnable(GameObject objDoor, bool bIsEnable)
	{
		objDoor.GetComponent<BoxCollider>().enabled	= bIsEnable;
		objDoor.GetComponent<BoxCollider>().center		= new Vector3(0, 0, 0);
	}

	/// <summary>
	/// Enables the digit renderers and shifts their texture offsets by level. Examples: 3 uses
	/// Number_solo at (0.6, 0); 12 uses ten offset (0.2, 0) and one offset (2.4, 0); 17 uses one
	/// offset (3.4, 0.25); 20 uses ten offset (0.4, 0).
	/// </summary>
	void UpdateDoorState_Number(Transform objDoor, string strName, int nNumber)
	{	// 각 문제를 인식하기 쉽게 숫자 올려놓기
		Transform objNumber = objDoor.Find(strName);
		if(objNumber != null)
		{
			// Levels 10 and above use a two-digit pair, and 1 to 9 use the single Number_solo
			// renderer.
			if(nNumber >= 10)
			{
				objNumber.Find("Number_one").gameObject.GetComponent<Renderer>().enabled	= true;
				objNumber.Find("Number_ten").gameObject.GetComponent<Renderer>().enabled	= true;
				
				Renderer rendererTen 						= objNumber.Find("Number_ten").GetComponent<Renderer>();
				if(nNumber == 20)
				{
					rendererTen.material.SetTextureOffset("_MainTex", new Vector2(0.4f, 0.0f));
				}
				else
				{
					rendererTen.material.SetTextureOffset("_MainTex", new Vector2(0.2f, 0.0f));
				}

				Renderer rendererOne = objNumber.Find("Number_one").GetComponent<Renderer>();
				// A ones digit below 6 uses the row at y 0, except 15 and 25, which use (0, 0.25);
				// a ones digit from 6 to 9 uses the row at y 0.25.
				if(nNumber % 10 < 6)
				{
					if(nNumber == 15 || nNumber == 25)
					{
						rendererOne.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.25f));
					}
					else
					{
						rendererOne.material.SetTextureOffset("_MainTex", new Vector2(0.0f + 0.2f * (float)nNumber, 0.0f));
					}
				}
				else
				{
					if(nNumber == 10 || nNumber == 20)
					{
						rendererOne.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
					}
					else
					{
						rendererOne.material.SetTextureOffset("_MainTex", new Vector2(0.0f + 0.2f * (float)nNumber, 0.25f));
					}
				}
			}
			else
			{
				// Example: 5 gives (0, 0.25), 4 gives (0.8, 0) and 7 gives (1.4, 0.25).
				objNumber.Find("Number_solo").gameObject.GetComponent<Renderer>().enabled	= true;

				Renderer rendererSolo 					= objNumber.Find("Number_solo").GetComponent<Renderer>();

				if(nNumber == 5)
				{
					rendererSolo.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.25f));
				}
				else if(nNumber < 5)
				{
					rendererSolo.material.SetTextureOffset("_MainTex", new Vector2(0.0f + 0.2f * (float)(nNumber), 0.0f));
				}
				else
				{
					rendererSolo.material.SetTextureOffset("_MainTex", new Vector2(0.0f + 0.2f * (float)(nNumber), 0.25f));
				}
			}
		}
	}

	/// <summary>
	/// Secret doors show one of four number renderers chosen by level 21 to 24; any other level
	/// changes nothing.
	/// </summary>
	void UpdateDoorState_SecretNumber(Transform objDoor, string strName, int nNumber)
    {	// 각 문제를 인식하기 쉽게 숫자 올려놓기
        Transform objNumber = objDoor.Find(strName);
        if (objNumber != null)
        {
            switch (nNumber)
            {
                case 21:
                    objNumber.Find("Number_One").gameObject.GetComponent<Renderer>().enabled = true;
                    break;
                case 22:
                    objNumber.Find("Number_Two").gameObject.GetComponent<Renderer>().enabled = true;
                    break;
                case 23:
                    objNumber.Find("Number_Three").gameObject.GetComponent<Renderer>().enabled = true;
                    break;
                case 24:
                    objNumber.Find("Number_Four").gameObject.GetComponent<Renderer>().enabled = true;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Hides the layer buttons and help panel, shakes the camera and plays a haptic, slides the
    /// current image back over 1 s, then clears m_bIsShow. The built doors stay cached, so
    /// reopening the same theme reuses them.
    /// </summary>
    public void MoveOut()
	{
        ShowSelectLayerButtons(false);
        ShowXBoxHelpPanel(false);

        iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("y", 6.0f, "time", 0.3f, "delay", 0.7f));
        GameContext.GetInstance.gcWorker.TriggerHaptic(MoreMountains.NiceVibrations.HapticTypes.Warning);
		// Themes 5 to 8 slide back the same images as themes 1 to 4, matching MoveIn.
		switch(m_nCurrentTheme)
		{
		case 1:
        case 5:
			m_aniImageTheme01.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutExpo);
			break;
		case 2:
        case 6:
			m_aniImageTheme02.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutExpo);
			break;
		case 3:
        case 7:
			m_aniImageTheme03.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutExpo);
			break;
		case 4:
        case 8:
			m_aniImageTheme04.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutExpo);
			break;
		}

        // Cleared last, after ShowSelectLayerButtons(false), which hides the buttons whatever this
        // flag holds.
        m_bIsShow = false;
    }

	/// <summary>
	/// Local door position on the theme image for themes 1 to 3 and 4. Levels n and n + 10 share a
	/// spot because they sit on different pages. Secrets take the right column, and other themes or
	/// levels return Vector3.zero.
	/// </summary>
	Vector3 GetDoorPosition(int nTheme, int nLevel)
	{
		Vector3 pos = Vector3.zero;

        // Rows from the bottom on page 0: 1 2 3 at y -0.324, 4 5 with secret 21 at y -0.152, 6 7 8
        // at y 0.019, and 9 10 with secret 22 at y 0.191. Page 1 repeats this with 11 to 20 and
        // secrets 23 and 24.
        if ((nTheme >= 1) && (nTheme <= 3))     // Normal World
        {
            switch (nLevel)
            {
                case 1: case 11: pos = new Vector3(-0.2533437f, -0.324f, -10);
                    break;
                case 2: case 12: pos = new Vector3(-0.03701089f, -0.324f, -10);
                    break;
                case 3: case 13: pos = new Vector3(0.1854014f, -0.324f, -10);
                    break;
                case 4: case 14: pos = new Vector3(-0.1844551f, -0.152f, -10);
                    break;
                case 5: case 15: pos = new Vector3(0.03701089f, -0.152f, -10);
                    break;
                case 6: case 16: pos = new Vector3(-0.2533437f, 0.019f, -10);
                    break;
                case 7: case 17: pos = new Vector3(-0.03701089f, 0.019f, -10);
                    break;
                case 8: case 18: pos = new Vector3(0.1854014f, 0.019f, -10);
                    break;
                case 9: case 19: pos = new Vector3(-0.1844551f, 0.191f, -10);
                    break;
                case 10: case 20: pos = new Vector3(0.03701089f, 0.191f, -10);
                    break;
                case 21: case 23: pos = new Vector3(0.2515446f, -0.152f, -10);
                    break;
                case 22: case 24: pos = new Vector3(0.2515446f, 0.191f, -10);
                    break;
                default:
                    break;
            }
        }
        else if (nTheme == 4)                 // Theme 4 는 기존의 위치 830x500
        {
            // Same grid as themes 1 to 3, except that doors 10, 20, 22 and 24 are shifted left.
            switch (nLevel)
            {
                case 1: case 11: pos = new Vector3(-0.2533437f, -0.324f, -10);
                    break;
                case 2: case 12: pos = new Vector3(-0.03701089f, -0.324f, -10);
                    break;
                case 3: case 13: pos = new Vector3(0.1854014f, -0.324f, -10);
                    break;
                case 4: case 14: pos = new Vector3(-0.1844551f, -0.152f, -10);
                    break;
                case 5: case 15: pos = new Vector3(0.03701089f, -0.152f, -10);
                    break;
                case 6: case 16: pos = new Vector3(-0.2533437f, 0.019f, -10);
                    break;
                case 7: case 17: pos = new Vector3(-0.03701089f, 0.019f, -10);
                    break;
                case 8: case 18: pos = new Vector3(0.1854014f, 0.019f, -10);
                    break;
                case 9: case 19: pos = new Vector3(-0.1844551f, 0.191f, -10);
                    break;
                case 10:         pos = new Vector3(0f, 0.191f, -10);
                    break;
                case 20:         pos = new Vector3(-0.0213f, 0.191f, -10);
                    break;
                case 21: case 23: pos = new Vector3(0.2515446f, -0.152f, -10);
                    break;
                case 22:        pos = new Vector3(0.2210475f, 0.191f, -10);
                    break;
                case 24:        pos = new Vector3(0.1272662f, 0.191f, -10);
                    break;
                default:
                    break;
            }
        }

        return pos;
	}
    
    // Under World :  830x500이라는 기준 사이즈 안에서, 게임월드 좌표계로 변경해서 배치한다.
    Vector3 GetDoorPositionUnderWorld(int nTheme, int nLevel)
    {
        Vector3 pos = Vector3.zero;

        // Four rows of three, from the bottom: 1 to 3, 4 to 6, 7 to 9 and 10 to 12. Themes outside
        // 5 to 8 return Vector3.zero.
        if ((nTheme >= 5) && (nTheme <= 8))     // Under World
        {
            switch (nLevel)
            {
                case 1:     pos = new Vector3(-0.2657307f, -0.3246629f, -10);
                    break;
                case 2:     pos = new Vector3(-0.03f, -0.3246629f, -10);
                    break;
                case 3:     pos = new Vector3(0.180316f, -0.3246629f, -10);
                    break;
                case 4:     pos = new Vector3(-0.1876092f, -0.1517547f, -10);
                    break;
                case 5:     pos = new Vector3(0.03541848f, -0.1517547f, -10);
                    break;
                case 6:     pos = new Vector3(0.2538659f, -0.1517547f, -10);
                    break;
                case 7:     pos = new Vector3(-0.2657307f, 0.02158905f, -10);
                    break;
                case 8:     pos = new Vector3(-0.03f, 0.02158905f, -10);
                    break;
                case 9:     pos = new Vector3(0.180316f, 0.02158905f, -10);
                    break;
                case 10:     pos = new Vector3(-0.1876092f, 0.1934831f, -10);
                    break;
                case 11:     pos = new Vector3(0.03541848f, 0.1934831f, -10);
                    break;
                case 12:     pos = new Vector3(0.2538659f, 0.1934831f, -10);
                    break;
                default:
                    break;
            }
        }

        return pos;
    }

    /// <summary>
    /// Moves the cursor one door left and moves the highlight with it. Doors are looked up under
    /// GameContext.ThemeLevel. The underworld steps down and stops at 1.
    /// </summary>
    void _SelectDoorLeft()
    {
        UpdateDoorHighLight(GameContext.GetInstance.ThemeLevel, m_nSelectDoorLevel, false);

        if (GameContext.GetInstance.IsUnderWorld)
        {
            m_nSelectDoorLevel--;
            if (m_nSelectDoorLevel < 1)
            {
                m_nSelectDoorLevel = 1;
            }
        }
        else
        {
            // From a secret door to the last door of its row: 21 to 5, 22 to 10, 23 to 15, 24 to
            // 20.
            if (m_nSelectDoorLevel > 20)
            {
                m_nSelectDoorLevel = (m_nSelectDoorLevel - 20) * 5;
            }
            else if (m_nSelectDoorLevel == 1 || m_nSelectDoorLevel == 11)
            {
            }
            else if ((m_nSelectDoorLevel % 5) == 1)
            {
                // From a row start to the secret door: 6 gives 20 + 6 / 5 = 21, and 16 gives 23.
                // Levels 1 and 11 are already excluded above, so they stay.
                m_nSelectDoorLevel = 20 + m_nSelectDoorLevel / 5;
            }
            else
            {
                // Any other door steps back one, for example 4 to 3, and stops at the page's first
                // level: 1 on page 0, 11 on page 1.
                m_nSelectDoorLevel--;
                switch (m_nCurrentLayer)
                {
                    case 0:
                        if (m_nSelectDoorLevel < 1)
                        {
                            m_nSelectDoorLevel = 1;
                        }
                        break;
                    case 1:
                        if (m_nSelectDoorLevel < 11)
                        {
                            m_nSelectDoorLevel = 11;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        gc.Audio.PlaySound("snd_UI_btnHover");
        UpdateDoorHighLight(GameContext.GetInstance.ThemeLevel, m_nSelectDoorLevel, true);
    }
    
    /// <summary>
    /// Moves the cursor one door right and moves the highlight with it. The underworld steps up and
    /// stops at 12.
    /// </summary>
    void _SelectDoorRight()
    {
        UpdateDoorHighLight(GameContext.GetInstance.ThemeLevel, m_nSelectDoorLevel, false);

        if (GameContext.GetInstance.IsUnderWorld)
        {
            m_nSelectDoorLevel++;
            if (m_nSelectDoorLevel > 12)
            {
                m_nSelectDoorLevel = 12;
            }
        }
        else
        {
            // Secrets 21 and 23 wrap to the next row start: (21 - 20) * 5 + 1 = 6, and 23 gives
            // 16.
            if (m_nSelectDoorLevel == 21 || m_nSelectDoorLevel == 23)
            {
                m_nSelectDoorLevel = (m_nSelectDoorLevel-20) * 5 + 1;
            }
            else if (m_nSelectDoorLevel <= 20 && (m_nSelectDoorLevel % 5) == 0)
            {
                m_nSelectDoorLevel = 20 + m_nSelectDoorLevel / 5;
            }
            else if (m_nSelectDoorLevel == 22 || m_nSelectDoorLevel == 24)
            {
            }
            else
            {
                m_nSelectDoorLevel++;
                switch (m_nCurrentLayer)
                {
                    case 0:
                        if (m_nSelectDoorLevel > 10)
                        {
                            m_nSelectDoorLevel = 10;
                        }
                        break;
                    case 1:
                        if (m_nSelectDoorLevel > 20)
                        {
                            m_nSelectDoorLevel = 20;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        gc.Audio.PlaySound("snd_UI_btnHover");
        UpdateDoorHighLight(GameContext.GetInstance.ThemeLevel, m_nSelectDoorLevel, true);
    }
    
    /// <summary>
    /// Moves the cursor one row up. The underworld adds 3 only while the result stays at or below
    /// 12; otherwise the cursor stays.
    /// </summary>
    void _SelectDoorUp()
    {
        UpdateDoorHighLight(GameContext.GetInstance.ThemeLevel, m_nSelectDoorLevel, false);

        if (GameContext.GetInstance.IsUnderWorld)
        {
            if (m_nSelectDoorLevel + 3 <= 12)
            {
                m_nSelectDoorLevel += 3;
            }
        }
        else
        {
            switch (m_nSelectDoorLevel)
            {
                case 21:    m_nSelectDoorLevel = 8; break;     // 스토리 1
                case 23:    m_nSelectDoorLevel = 18; break;    // 기현상
                case 3:     m_nSelectDoorLevel = 21; break;       
                case 8:     m_nSelectDoorLevel = 22; break;
                case 13:    m_nSelectDoorLevel = 23; break;
                case 18:    m_nSelectDoorLevel = 24; break;  // 스토리 2
                case 4: case 5:
                case 14: case 15:
                    m_nSelectDoorLevel += 2;
                    break;
                default:
                    // Example: on page 0, 7 goes to 10, but 9 would become 12, which is above the
                    // limit of 10, so it stays.
                    if (m_nSelectDoorLevel + 3 <= ((m_nCurrentLayer + 1)*10))
                    {
                        m_nSelectDoorLevel += 3;
                    }
                    break;
            }
        }

        gc.Audio.PlaySound("snd_UI_btnHover");
        UpdateDoorHighLight(GameContext.GetInstance.ThemeLevel, m_nSelectDoorLevel, true);
    }
    
    /// <summary>
    /// Moves the cursor one row down. The underworld subtracts 3 only while the result stays above
    /// 0.
    /// </summary>
    void _SelectDoorDown()
    {
        UpdateDoorHighLight(GameContext.GetInstance.ThemeLevel, m_nSelectDoorLevel, false);

        if (GameContext.GetInstance.IsUnderWorld)
        {
            if (m_nSelectDoorLevel - 3 > 0)
            {
                m_nSelectDoorLevel -= 3;
            }
        }
        else
        {
            switch (m_nSelectDoorLevel)
            {
                case 21:    m_nSelectDoorLevel = 3; break;     // 스토리 1
                case 22:    m_nSelectDoorLevel = 8; break;
                case 23:    m_nSelectDoorLevel = 13; break;
                case 24:    m_nSelectDoorLevel = 18; break;  // 스토리 2
                case 8:     m_nSelectDoorLevel = 21; break;
                case 18:    m_nSelectDoorLevel = 23; break;
                case 6: case 7:
                case 16: case 17:
                    m_nSelectDoorLevel -= 2;
                    break;
                default:
                    // Example: 9 goes to 6 on page 0, while 13 on page 1 would become 10, which is
                    // not above 10, so it stays.
                    if ((m_nSelectDoorLevel - 3) > (((m_nCurrentLayer) * 10)))
                    {
                        m_nSelectDoorLevel -= 3;
                    }
                    break;
            }
        }

        gc.Audio.PlaySound("snd_UI_btnHover");
        UpdateDoorHighLight(GameContext.GetInstance.ThemeLevel, m_nSelectDoorLevel, true);
    }
    
    /// <summary>
    /// Refuses a locked door with a bump sound; otherwise it starts the same selection path as a
    /// mouse click.
    /// </summary>
    void _SelectDoor()
    {
        // Like the mouse path, this check applies the gate rules through IsLockedLevel, just as
        // IsEnableSelectLevel does.
        if(IsLockedLevel(gc.ThemeLevel, m_nSelectDoorLevel))
        {
            gc.Audio.PlaySound("snd_Anne_bumpWall");
            return;
        }
        // The level comes from the cursor, never 25, so the final puzzle is reached only through
        // the mouse path.
        OnSelectLevel(GameContext.GetInstance.ThemeLevel, m_nSelectDoorLevel);
    }
}
