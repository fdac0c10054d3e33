/*
 * Holds the in-game UI state (UIState) and switches panels from it. Escape pauses from PLAY and
 * resumes from PAUSE; the end of a stage opens the clear panel or replays at once; the pause menu
 * leads to restart, resume, level select or theme select. It extends UIPanelManager, whose
 * uiPanels dictionary supplies the pause and clear panels in Awake, and it publishes itself as
 * GetInstance. Most flows read and write the shared GameContext (pause flag, stage level,
 * game-start flag) and wrap their work between disabling and re-enabling buttons through
 * UIButtonController. Update sets the mouse cursor, turns Escape or gamepad Start/Back into Escape
 * while a game runs, and shows gamepad guides.
 */
using UnityEngine;
using DG.Tweening;

public class InGameUIPanelManager : UIPanelManager
{
    /// <summary>
    /// Escape acts only in PLAY and PAUSE; POPUP makes ClickBackMenu and PauseMenuResume return
    /// without doing anything.
    /// </summary>
    public enum UIState
    {
        PLAY,
        PAUSE,
        STAGESELECT,
        CLEARMENU,
        CLEARSTAGESELECT,
        FAILED,
        POPUP,
        SHOP
    }
	
	private ItemUsePanel m_ItemUsePanel;
	
    public static InGameUIPanelManager GetInstance;

    public InGameUI gearUI;
    InGameUIControl uiControl;
	
	int firstReview;
    UILabel backBox;

    // Mouse Cursor
    public Texture2D m_MouseCursorNormal;
    public Texture2D m_MouseCursorDown;
	
	private InGamePauseButton m_PauseButton = null;

	/// <summary>
	/// Set by PaseMenuLevelSelect and cleared by EndStage when it sends a failure to the clear
	/// panel.
	/// </summary>
	bool m_bIsShowLevelSelectPanel = false;

    // XBOX guide for costume item
    public GameObject m_objXBoxGuideSelectTarget;

    // XBOX guide for costume room
    public GameObject m_objXBoxGuideSelectRoom;

    GameClear ClearMenuUI;
    GameObject PauseMenuUI;

    /// <summary>
    /// Written here and by InGameUI, which sets it to PLAY after sliding its panel in.
    /// </summary>
    public UIState state;
    public UIState savedState;

    public override void Escape()
    {
        switch (this.state)
        {
            case UIState.PLAY:
				m_PauseButton.SetEnable(false);
                gearUI.Pause();
                break;

            case UIState.PAUSE:
				m_PauseButton.SetEnable(true);
                PauseMenuResume();
                break;
            case UIState.CLEARMENU:
                break;
            case UIState.CLEARSTAGESELECT:
            case UIState.STAGESELECT:
                break;
            case UIState.FAILED:
                break;
        }
    }
	
	public void OnShowItemUsePanel(bool bIsShow)
	{
		if(m_ItemUsePanel != null)
		{
			if(bIsShow)
			{
				m_ItemUsePanel.ShowPanel();
			}
			else
			{
				m_ItemUsePanel.HidePanel();
			}
		}
	}
	
    public void CallMessageFromaGearScript()
    {
        GameContext gc = GameContext.GetInstance;

        // No pause without a character, or while it is exiting or cleared.
        if (gc.stage.mainCharacter == null ||
            gc.stage.mainCharacter.State == CharacterState.Exit ||
            gc.stage.mainCharacter.State == CharacterState.Clear)
        {
            return;
        }
        gc.Audio.PlaySound("snd_UI_btnRelease");

        // Pauses camera iTweens and sets the pause flag, hides the item bar, opens the pause menu,
        // disables the character and slides the gear panel out.
        iTween.Pause(Camera.main.gameObject);
        gc.IsPause = true;
		
		OnShowItemUsePanel(false);
		
        ActivateUiPanel("PauseMenuPanel");
        state = UIState.PAUSE;
        gc.stage.mainCharacter.enabled = false;
        gearUI.OutsideMove();
    }

    public void EndStage(bool isClear)
    {
        // A clear opens the clear panel. A failure after level select was chosen from pause also
        // opens it, as not cleared, and uses up the flag. Any other failure replays at once.
        if (isClear)
        {
            ClearStage(isClear);
            return;
        }

        if (m_bIsShowLevelSelectPanel)
        {
            m_bIsShowLevelSelectPanel = false;
            ClearStage(isClear);
            return;
        }
        
        FailedStage();
    }


    public void ClearStage(bool isClear)
    {
        GameContext gc = GameContext.GetInstance;

        // Copies the current theme and stage into the played fields before the clear panel opens.
        gc.PlayedStageLevel = gc.stageLevel;
        gc.PlayedThemeLevel = gc.ThemeLevel;

        state = UIState.CLEARMENU;

        OnShowItemUsePanel(false);
        ActivateUiPanel("ClearPanel");
        // GameObject.Find returns only active objects, so the lookup comes after ActivateUiPanel;
        // if the panel is not found, ClearStage isn't forwarded.
        var pause = GameObject.Find("ClearPanel");
        if (pause != null)
        {
            pause.GetComponent<GameClear>().ClearStage(isClear);
        }
    }

    public void FailedStage()
    {
        state = UIState.FAILED;
        // ReplayStage resets the field and leaves both state and savedState at PLAY.
        ReplayStage();
    }

    // 스테이지 클리어 후에 뜨는 Back 버튼을 누를 때 호출된다.
    public void ClickBackMenu()
    {
        GameContext gc = GameContext.GetInstance;
		// Ignored while a popup is up or buttons are locked.
		if(state == UIState.POPUP || !gc.UIButtonController.ButtonEnabled) return;
		
		gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);
		
		OnShowItemUsePanel(false);

        // STAGESELECT returns to the pause menu, and CLEARSTAGESELECT reruns the clear menu as not
        // cleared; in other states only the item bar is hidden.
        if (state == UIState.STAGESELECT)
        {
            ActivateUiPanel("PauseMenuPanel");

            state = UIState.PAUSE;
        }
        else if (state == UIState.CLEARSTAGESELECT)
        {
            ClearMenuUI.ClearStage(false);
            state = UIState.CLEARMENU;
        }
		
		gc.UIButtonController.SetButtonEnabled(true, true, 0.5f);
    }

    void ReplayStage()
    {
        GameContext gc = GameContext.GetInstance;
        GameField gf = gc.stage as GameField;

        gc.InterBubbleOnOff = true;
        gc.isGameStart = false;

        gf.ResetGame(false);
        state = UIState.PLAY;
        savedState = UIState.PLAY;
    }

    void NextStage()
    {
        GameContext gc = GameContext.GetInstance;
        
		// Does nothing while buttons are locked.
		if(!gc.UIButtonController.ButtonEnabled) return;
		
		gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);
		
        SaveDataManager sdm = SaveDataManager.GetInstance;

        // Most stages advance by one, but some are followed by an inserted stage: 5→21→6,
        // 10→22→11, 15→23→16, 20→24→25. Example: stageLevel 21 becomes 6 and 24 becomes 25.
        if (gc.stageLevel == 5)  
        {
            gc.stageLevel = 21;
        }
        else if (gc.stageLevel == 21)
        {
            gc.stageLevel = 6;
        }
        else if (gc.stageLevel == 10)
        {
            gc.stageLevel = 22;
        }
        else if (gc.stageLevel == 22)
        {
            gc.stageLevel = 11;
        }
        else if (gc.stageLevel == 15)
        {
            gc.stageLevel = 23;
        }
        else if (gc.stageLevel == 23)
        {
            gc.stageLevel = 16;
        }
        else if (gc.stageLevel == 20)
        {
            gc.stageLevel = 24;
        }
        else if (gc.stageLevel == 24)
        {
            gc.stageLevel = 25;
        }
        else
        {
            gc.stageLevel++;
        }
        var stage = gc.stage;

        gc.isGameStart = false;
        
        state = UIState.PLAY;
        savedState = UIState.PLAY;
		
        // Opens the clear panel in CLEARSTAGESELECT with the new stageLevel already stored.
        SelectStage();
		
		gc.UIButtonController.SetButtonEnabled(true, true, 0.5f);

    }

    public void StartStage(int nTheme, int nLevel)
    {
        GameContext gc = GameContext.GetInstance;
        gc.ThemeLevel = nTheme;
        gc.stageLevel = nLevel;

        SaveDataManager sm = SaveDataManager.GetInstance;
        // Saves the theme and level just stored as the last ones played, then restarts through
        // GameContext.
        sm.SetLastPlayThemeAndLevel();

        gc.RestartStage();
		
		gc.UIButtonController.SetButtonEnabled(true, true, 0.5f);
    }

    void RestartPopup()
    {
    }

    public void RestartStage()
    {
        GameContext gc = GameContext.GetInstance;

        gearUI.uiShow = true;
        uiControl.HideCounter();
        DeactivateUiPanel("PauseMenuPanel");

        // Left as FAILED, which Escape ignores.
        state = UIState.FAILED;

        // Arrows for the engineer or scientist costume are switched off before the restart.
        if (gc.stage.GetMapCostume() == HeroCostume.ENGINEER)
        {
            gc.stage.ShowEngineerArrow(false);
        }

        if (gc.stage.GetMapCostume() == HeroCostume.SCIENTIST)
        {
            gc.stage.ShowScientistArrow(false);
        }

        GameObject.Find("Backdrop").SetActive(false);
		
		var gf = gc.stage as GameField;
		
		gc.InterBubbleOnOff = true;
        gc.isGameStart = false;
		// Clears the pause flag that CallMessageFromaGearScript set.
		gc.IsPause = false;
		
        gf.RestartStage(false);
		
    }

    public void SelectStage()
    {
        state = UIState.CLEARSTAGESELECT;
        ActivateUiPanel("ClearPanel");
    }

    public void PauseMenuSelectTheme()
    {
        GameContext gc = GameContext.GetInstance;

        // The pause menu is activated before the message is sent to it.
        PauseMenuUI.SetActive(true);
        PauseMenuUI.SendMessage("ReturnToMainMenu", SendMessageOptions.DontRequireReceiver);
        state = UIState.CLEARSTAGESELECT;
        gc.NotFirstPlayed = false;

        gc.InterBubbleOnOff = true;
    }

    public void PauseMenuResume()
    {
		GameContext gc = GameContext.GetInstance;
		if(state == UIState.POPUP || !gc.UIButtonController.ButtonEnabled) return;
		
		gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);

        // Clears this object's iTweens, tells the pause menu to resume and brings the UI controls
        // back; the pause button is re-enabled last.
        RemoveAllItweens();
        PauseMenuUI.SendMessage("ResumeCurrentGame", SendMessageOptions.DontRequireReceiver);
        uiControl.HideUI(false);
        uiControl.MoveIn();
        state = UIState.PLAY;
		
		gc.UIButtonController.SetButtonEnabled(true, true, 0.5f);
        m_PauseButton.SetEnable(true);
    }

    void RemoveAllItweens()
    {
        foreach (iTween item in gameObject.GetComponents<iTween>())
        {
            Destroy(item);
        }
    }

    public void PaseMenuLevelSelect()
    {
        // Makes the next EndStage(false) open the clear panel instead of replaying.
        m_bIsShowLevelSelectPanel = true;

        gearUI.uiShow = true;
        uiControl.HideCounter();
        DeactivateUiPanel("PauseMenuPanel");

        GameObject.Find("Backdrop").SetActive(false);
		(GameContext.GetInstance.stage as GameField).EndGame(false, false);
    }

    public void PopupReplay()
    {
        RestartStage();
    }

    #region Mono Methods

    protected override void Awake()
    {
        // base.Awake runs before uiPanels is read.
        base.Awake();
        
        GetInstance = this;

        Transform tr = null;
        // PauseMenuPanel is read without a check, while ClearPanel is optional and leaves
        // ClearMenuUI null when missing.
        uiPanels.TryGetValue("PauseMenuPanel", out tr);
        PauseMenuUI = tr.gameObject;

        if (uiPanels.TryGetValue("ClearPanel", out tr))
        {
            ClearMenuUI = tr.GetComponent<GameClear>();
        }

        // These Find calls need the named objects to be active in the scene when Awake runs.
        uiControl = GameObject.Find("gears_hide_button").GetComponent<InGameUIControl>();

        SaveDataManager sm = SaveDataManager.GetInstance;

        m_ItemUsePanel= GameObject.Find("ItemUsePanel").GetComponent<ItemUsePanel>();
		
		if(!GameContextWorker.isRecordingArtAsset)
		{
	        _InitMouseCursor();
		}

        if (m_objXBoxGuideSelectTarget != null)
        {
            m_objXBoxGuideSelectTarget.SetActive(false);
        }

        if (m_objXBoxGuideSelectRoom != null)
        {
            m_objXBoxGuideSelectRoom.SetActive(false);
        }
		
		m_PauseButton = GameObject.Find("pause").GetComponent<InGamePauseButton>();
    }
		
    void _InitMouseCursor()
    {
    }

    void Update()
    {
		// While not recording art assets, the cursor shows the down texture each frame the left
		// button is held and the normal texture otherwise.
		if(!GameContextWorker.isRecordingArtAsset)
		{
	        // change mouse cursor
	        if (Input.GetMouseButton(0) == true)
	        {
	            // set texture Down
	            Cursor.SetCursor(m_MouseCursorDown, Vector2.zero, CursorMode.Auto);
	        }
	        else
	        {
	            // set texture Normal
	            Cursor.SetCursor(m_MouseCursorNormal, Vector2.zero, CursorMode.Auto);
	        }
		}

        if (Input.GetKeyUp(KeyCode.Escape) || XBoxController.GetInstance.IsKeyUp_Start() || XBoxController.GetInstance.IsKeyUp_Back())
        {
            GameContext gc = GameContext.GetInstance;
            // Input is ignored until the game has started; the release sound plays after Escape.
            if (!gc.isGameStart)
            {
                return;
            }

            Escape();

            gc.Audio.PlaySound("snd_UI_btnRelease");
        }

        if (GameContext.GetInstance.stage != null)
        {
            GameContext.GetInstance.stage.Update_XBoxController();
        }

        _UpdateXBoxGuide();
    }

    void _UpdateXBoxGuide()
    {
        // The target guide shows only while a game runs unpaused, with a gamepad connected and a
        // costume effect active; the room guide needs the ENGINEER costume instead. Otherwise both
        // are hidden.
        if (m_objXBoxGuideSelectTarget != null && GameContext.GetInstance.stage != null)
        {
            if (GameContext.GetInstance.isGameStart == true && GameContext.GetInstance.IsPause == false)
            {
                bool bCostumeEffect = GameContext.GetInstance.stage.IsActiveCostumeEffect;
                m_objXBoxGuideSelectTarget.SetActive((GameContext.GetInstance.IsGamePadConnected) && bCostumeEffect);
            }
            else
            {
                m_objXBoxGuideSelectTarget.SetActive(false);
            }
        }

        if (m_objXBoxGuideSelectRoom != null && GameContext.GetInstance.stage != null)
        {
            if (GameContext.GetInstance.isGameStart == true && GameContext.GetInstance.IsPause == false)
            {
                bool bCanUse = false;

                HeroCostume nCostume = GameContext.GetInstance.stage.GetMapCostume();
                if (nCostume == HeroCostume.ENGINEER)
                {
                    bCanUse = true;
                }

                m_objXBoxGuideSelectRoom.SetActive((GameContext.GetInstance.IsGamePadConnected) && bCanUse);
            }
            else
            {
                m_objXBoxGuideSelectRoom.SetActive(false);
            }
        }
    }
	#endregion

    Vector2 hideAnchorOffset_Origin = new Vector2(0.067f, -0.195f);
    Vector2 hideAnchorOffset_Outside = new Vector2(2.0f, -0.195f);


}
