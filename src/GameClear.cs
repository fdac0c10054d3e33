/*
 * Runs the stage-clear screen: it brings in a backdrop, a level-select panel, a back button,
 * puzzle progress and a lamp bubble, then routes the player's next choice to a new stage, a story
 * cut scene, the ending or the main menu. ClearStage leads to ShowPanel, which finds the
 * milestones newly reached by comparing the progress panel before and after its update. ShowPanel
 * hands those milestones to the lamp coroutine, which re-enables UI buttons when it finishes.
 * InGameMenuButtonBack is a helper that slides one button between shown and hidden local positions
 * and swaps its label for a gamepad icon.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Not a MonoBehaviour; its owner must call OnInitialize before MoveIn, MoveOut or ShowXBoxIcon
/// have any effect.
/// </summary>
public class InGameMenuButtonBack
{
    GameObject m_objButton = null;
    GameObject m_objXBoxIcon = null;
	UILabel m_labelButtonText = null;

    Vector3  m_vPosView = Vector3.zero;
    Vector3  m_vPosHide = Vector3.zero;
	
	int _nTextIndex;

    /// <summary>
    /// Finds the button by object name, parks it at the hidden position and fills its label from
    /// the common text list at nTextIndex. The index is kept so ShowXBoxIcon can restore the text
    /// later. If the object is not found, the other methods leave everything unchanged.
    /// </summary>
    public void OnInitialize(string strObjName, Vector3 vViewPos, Vector3 vHidePos, int nTextIndex)
    {
        m_objButton = GameObject.Find(strObjName);
        m_vPosView = vViewPos;
        m_vPosHide = vHidePos;

        if (m_objButton != null)
        {
            m_objButton.transform.localPosition = m_vPosHide;
            m_labelButtonText = m_objButton.GetComponentInChildren<UILabel>();
            if (m_labelButtonText != null)
			{
				_nTextIndex = nTextIndex;
                m_labelButtonText.text = GameContext.GetInstance.UIText.GetText(m_labelButtonText.gameObject, UITextData.LIST.COMMON,
				                                                                nTextIndex);
			}

            m_objXBoxIcon = m_objButton.transform.Find("XBox_LeftArrow").gameObject;
        }
    }

    /// <summary>
    /// Slides to the view position over one second in local space; the gamepad icon is shown only
    /// if a gamepad is connected at the moment of the call.
    /// </summary>
    public void MoveIn()
    {
        if (m_objButton == null) return;       

        m_objXBoxIcon.SetActive(GameContext.GetInstance.IsGamePadConnected);

        iTween.MoveTo(m_objButton,
                      iTween.Hash("position", m_vPosView,
                                  "islocal", true,
                                  "time", 1.0f));
    }

    public void MoveOut()
    {
        if (m_objButton == null) return;       

        iTween.MoveTo(m_objButton,
                      iTween.Hash("position", m_vPosHide,
                                  "islocal", true,
                                  "time", 1.0f));

        m_objXBoxIcon.SetActive(false);
    }

    /// <summary>
    /// Last state passed to ShowXBoxIcon, so the label is rewritten only when that state changes,
    /// not on every frame.
    /// </summary>
    bool pXboxIconShow = false;
    /// <summary>
    /// While the icon is shown the label is emptied so the icon stands in for the text; when it is
    /// hidden the text is fetched again from the stored index.
    /// </summary>
    public void ShowXBoxIcon(bool bIsShow)
    {
        if (m_objXBoxIcon != null)
        {
            m_objXBoxIcon.SetActive(bIsShow);
			
			if(m_labelButtonText != null)
			{
				if(pXboxIconShow != bIsShow)
				{
					if(bIsShow)
					{
						m_labelButtonText.text = "" ;		
					}else
					{
     	             	m_labelButtonText.text = GameContext.GetInstance.UIText.GetText(m_labelButtonText.gameObject, UITextData.LIST.COMMON,
				                                                                		_nTextIndex);					
					}
				}
			}
		}

        pXboxIconShow = bIsShow;
    }
};

public class GameClear : MonoBehaviour
{
    public GameObject backdrop;
	public GameObject objInterUIPuzzle;

	
	InGameUIPanelManager uiPM;
	
    /// <summary>
    /// Local position the lamp UI moves to while its bubble is shown.
    /// </summary>
    Vector3 m_vPosLampUI = new Vector3(0.0f, -25.0f, 0.0f);

    InGameMenuButtonBack m_btnBack = new InGameMenuButtonBack();	

	private FXFactory _fxFactory;
	private FXFactory fxFactory
	{ 
		get
		{ 
			if(_fxFactory == null)
			{
				GameObject fxFactory = GameObject.Find("FXFactory");
				if(fxFactory != null)
				{
					_fxFactory = fxFactory.GetComponent<FXFactory>();
				}
			}			
			return _fxFactory;
		}
	}
	

    /// <summary>
    /// Puzzles counted across the played theme and its paired theme, filled by
    /// UpdatePuzzleProgressData.
    /// </summary>
    int m_nPuzzleCount = 0;
    /// <summary>
    /// Taken from GameContext.PuzzleCount at clear time; it drives the get-puzzle effect and picks
    /// the lamp bubble text.
    /// </summary>
    int m_nGetPuzzleCount = 0;

    UIAnimation m_aniLampUI = null;
    InterBubble m_scriptInterBubble = null;

    /// <summary>
    /// Set by UpdatePuzzleProgressData only for milestones crossed by this clear, passed to the
    /// lamp bubble, and reset at the end of ShowPanel.
    /// </summary>
    bool m_bIsShowTextEnableCostume = false;
    bool m_bIsShowTextUnLockTheme = false;
    bool m_bIsShowTextClearPerfect = false;

    EffectGetPuzzle m_scriptEffectGetPuzzle = null;

    InGamePuzzleProgressPanel m_scriptPuzzleProgressPanel = null;
	InGameLevelSelectPanel m_scriptInGameLevelSelect = null;

	public InGameUIControl uiControl;


    // Use this for initialization
    void Awake ()
    {
   	 	InitPanel();
		// Starts inactive; when something later activates the object, OnEnable runs InitPanel
		// again so references are found anew.
		gameObject.SetActive(false);
	}

	void Update()
	{
		if(m_btnBack != null)
		{
	        m_btnBack.ShowXBoxIcon(GameContext.GetInstance.IsGamePadConnected);
		}
	}

	void OnEnable()
	{
		InitPanel();
	}

	void OnDisable()
	{
	}

    /// <summary>
    /// Buttons stay disabled after this, and the switch to the main menu happens only when the
    /// current stage is a GameField.
    /// </summary>
    public void OnBtn_GoMainMenu()
    {
        GameContext gc = GameContext.GetInstance;
        gc.UIButtonController.enabled = false;

		HidePanel();
		
        GameField field = gc.stage as GameField;
        if (field != null)
        {
            field.GoToMainMenu();
        }
    }
	
	/// <summary>
	/// bIsShowEffect both marks the current level as cleared in level select and decides whether
	/// the progress, effect and lamp sequence plays. An InGameUI_Lamp must exist in the scene,
	/// since its glow emission is turned off here.
	/// </summary>
	public void ClearStage(bool bIsShowEffect = true)
	{
		m_scriptInGameLevelSelect.IsClearCurrentLevel = bIsShowEffect;
		
		FindObjectOfType<InGameUI_Lamp>().glowFX.enableEmission = false;
		
		MoveInScreen(bIsShowEffect);
	}
	
	// Called when user plays next level in stage playing
	public void DisablePanel()
	{
		MoveOutScreen();
	}
	
	/// <summary>
	/// Sound and haptic play first, then the backdrop turns on, the in-game UI moves out and the
	/// clear panel is shown; MoveOutScreen undoes these steps in reverse.
	/// </summary>
	public void MoveInScreen(bool bIsShowEffect)
	{
		GameContext gameContext = GameContext.GetInstance;
	    gameContext.Audio.PlaySound("snd_MainUI_transform");
		gameContext.gcWorker.TriggerHaptic(MoreMountains.NiceVibrations.HapticTypes.Failure);
		backdrop.SetActive(true);
		uiControl.MoveOut();
		ShowPanel(bIsShowEffect);
	}
	
	public void MoveOutScreen()
	{
        HidePanel();
	    uiControl.MoveIn();
		backdrop.SetActive(false);
	}

    /// <summary>
    /// Each lookup is by scene object name and is skipped if the object is missing, but the parent
    /// must hold an InGameUIPanelManager for later StartStage calls. The back button starts at its
    /// hidden spot with its gamepad icon off.
    /// </summary>
    private void InitPanel()
	{
		uiPM = transform.parent.GetComponent<InGameUIPanelManager>();
        GameObject objLampUI = GameObject.Find("Clear_Lamp");
        if (objLampUI != null)
        {
            m_aniLampUI = objLampUI.GetComponent<UIAnimation>();
            m_scriptInterBubble = objLampUI.GetComponentInChildren<InterBubble>();
        }

        if (objInterUIPuzzle != null)
        {
            objInterUIPuzzle.SetActive(true);
            m_scriptEffectGetPuzzle = objInterUIPuzzle.GetComponent<EffectGetPuzzle>();
        }

        GameObject objPuzzleProgress = GameObject.Find("PuzzleProgressPanel");
        if(objPuzzleProgress != null)
        {
            m_scriptPuzzleProgressPanel = objPuzzleProgress.GetComponent<InGamePuzzleProgressPanel>();
        }

        GameObject objLevelSelect = GameObject.Find("InGameLevelSelectPanel");
		if(objLevelSelect != null)
		{
			m_scriptInGameLevelSelect = objLevelSelect.GetComponent<InGameLevelSelectPanel>();
		}

        m_btnBack.OnInitialize("GoMainMenuButton", new Vector3(30.0f, -20.0f, 0.0f), new Vector3(30.0f, 50.0f, 0.0f), 17);
        m_btnBack.ShowXBoxIcon(false);
    }

    private void ShowPanel(bool bIsShowEffect)
    {
        GameContext gameContext = GameContext.GetInstance;
        // Buttons are disabled here and re-enabled either at the end of the lamp coroutine or,
        // when no effect plays, further down in this method.
        gameContext.UIButtonController.enabled = false;

        ShowLevelSelectUI(true, gameContext.PlayedThemeLevel, gameContext.PlayedStageLevel);

        if (bIsShowEffect == true)
        {
            // show Puzzle PROGRESS
            UpdatePuzzleProgressData(gameContext.PlayedThemeLevel);
            ShowPuzzleProgressPanel(true, m_nPuzzleCount);

			// play effect
            ShowEffectGetPuzzle(m_nGetPuzzleCount, gameContext.PlayedThemeLevel, gameContext.PlayedStageLevel);

			// show lamp
            ShowLampUI(m_nGetPuzzleCount, m_bIsShowTextEnableCostume, m_bIsShowTextUnLockTheme, m_bIsShowTextClearPerfect);

            // milestone icon highlight
            MilestoneIcon[] icons = FindObjectsOfType(typeof(MilestoneIcon)) as MilestoneIcon[];
            // Each icon's door name is compared after its first five characters, so those names
            // need at least five characters. An icon whose remainder equals the current stage
            // level, for example "12" for stageLevel 12, is highlighted and set ON.
            foreach (MilestoneIcon icon in icons)
            {
                string roomNumber = icon.linkedLevelDoorName.Substring(5);
                if (roomNumber == gameContext.stageLevel.ToString())
                {
					if(roomNumber == GameContext.GetInstance.stageLevel.ToString ())
					{
                    	StartCoroutine(icon.ShowHighlightEffect());
					}
                    icon.SetState(MilestoneIcon.IconState.ON);
                }
            }

            // Golden puzzle highlight
            if(gameContext.ThemeLevel == 4
                && m_scriptInGameLevelSelect.m_nCurrentLayer == 1
                && SaveDataManager.GetInstance.GetGoldenPuzzle(4, 24) != 0)
            {
                print("Show puzzle effect");
                StartCoroutine(m_scriptInGameLevelSelect.ShowPuzzleHighlightEffect());
            }
        }
        else
        {
            if (m_scriptEffectGetPuzzle != null)
            {
                m_scriptEffectGetPuzzle.OnHide();
            }

            gameContext.UIButtonController.enabled = true;
        }

        // Cleared after use; ShowLampUI already received their values as arguments, so the running
        // coroutine keeps them.
        m_bIsShowTextEnableCostume = false;
        m_bIsShowTextUnLockTheme = false;
        m_bIsShowTextClearPerfect = false;
    }

    /// <summary>
    /// Adds the puzzles of the theme that lies four away: theme 2 adds theme 6, and theme 7 adds
    /// theme 3. The panel's three flags are read before UpdatePuzzleDatas and checked after it, so
    /// each message flag turns on only for a false-to-true change caused by this update.
    /// </summary>
    private void UpdatePuzzleProgressData(int nTheme)
    {
        SaveDataManager userDataManager = SaveDataManager.GetInstance;
        GameContext gameContext = GameContext.GetInstance;

		m_nGetPuzzleCount = gameContext.PuzzleCount;
		
        m_nPuzzleCount = userDataManager.GetPuzzlesInTheme(nTheme);

        if (nTheme >= 5)
            m_nPuzzleCount += userDataManager.GetPuzzlesInTheme(nTheme - 4);
        else
            m_nPuzzleCount += userDataManager.GetPuzzlesInTheme(nTheme + 4);

        bool bEnableCostume = m_scriptPuzzleProgressPanel.IsEnableCostume;
        bool bUnLockNextTheme = m_scriptPuzzleProgressPanel.IsUnLockNextTheme;
        bool bClearPerfect = m_scriptPuzzleProgressPanel.IsClearPerfect;

        m_scriptPuzzleProgressPanel.UpdatePuzzleDatas(nTheme);

        if (bEnableCostume == false && m_scriptPuzzleProgressPanel.IsEnableCostume == true)
        {
            m_bIsShowTextEnableCostume = true;
        }
        

        if (bUnLockNextTheme == false && m_scriptPuzzleProgressPanel.IsUnLockNextTheme == true)
        {
            m_bIsShowTextUnLockTheme = true;
        }

        if(bClearPerfect == false && m_scriptPuzzleProgressPanel.IsClearPerfect == true)
        {
            m_bIsShowTextClearPerfect = true;
        }
    }

    /// <summary>
    /// For themes 1 to 4, levels 1, 21 and 22 go through the story cut scene and level 25 loads the
    /// ending. Every other theme and level starts directly through the panel manager.
    /// </summary>
    public void OnSelectNextLevel(int nTheme, int nLevel)
    {
		if(nTheme == 1 || nTheme == 2 || nTheme == 3 || nTheme == 4)
        {
            if (nLevel == 1 || nLevel == 21 || nLevel == 22)
            {
                // logo cut scene
                StartCoroutine(SelectCutSceneLevelProcess(nTheme, nLevel));
            }
			else if(nLevel == 25)
			{
				// Ending v1.0
				StartCoroutine(LoadEndingProcess());
			}
			else
			{
				StartCoroutine(SelectNextLevelProcess(nTheme, nLevel));
			}
        }
		else
        {
            StartCoroutine(SelectNextLevelProcess(nTheme, nLevel));
        }
    }

    /// <summary>
    /// After a short pause the panel starts hiding, and the one-second wait gives it time to move
    /// out before StartStage.
    /// </summary>
    private IEnumerator SelectNextLevelProcess(int nTheme, int nLevel)
    {
        yield return new WaitForSeconds(0.1f);


        HidePanel();
		
		yield return new WaitForSeconds(1.0f);
		print ("RemoveTempAnn calling");

        uiPM.StartStage(nTheme, nLevel);

        yield return new WaitForSeconds(1f);

    }

	/// <summary>
	/// Needs an object named MainHandler. Fades to black over one second while the music volume
	/// drops by 0.02 each frame, and keeps dropping it after the fade until it reaches zero. The
	/// start volume is the volume step times 0.33; for example, step 3 gives 0.99 and about 50
	/// frames of fading.
	/// </summary>
	IEnumerator LoadEndingProcess()
	{
		print ("Load Ending from InGame");
		GameContext gc = GameContext.GetInstance;
		gc.IsBackFromInGame = true;
		GameObject mainHandler = GameObject.Find("MainHandler");
		FullScreenFadeAnimation fadeAnimator = mainHandler.GetComponent<FullScreenFadeAnimation>();
		if (fadeAnimator != null)
		{
			fadeAnimator.SetScreenOverlayColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
			fadeAnimator.StartFade(new Color(0.0f, 0.0f, 0.0f, 1.0f), 1.0f);
			float fVolume = GameContext.m_nCurrBGMVolumeStep * 0.33f;
			while (fadeAnimator.IsFadeComplete == false)
			{
				fVolume -= 0.02f;
				gc.Audio.SetBGMVolume(fVolume);
				yield return 0;
			}
			while (fVolume > 0.0f)
			{
				fVolume -= 0.02f;
				gc.Audio.SetBGMVolume(fVolume);
				yield return 0;
			}
			gc.Audio.OffBGM(0.0f);
		}
		yield return new WaitForSeconds(0.1f);
		SaveDataManager udm = SaveDataManager.GetInstance;
		print ("udm.GetTotalStageClearCount() : " + udm.GetTotalStageClearCount(true));
		// At least 96 total clears, counted with the true argument, selects stage level 99 and
		// ending condition 2; fewer selects 98 and condition 1.
		if (udm.GetTotalStageClearCount(true) >= 96)
		{
			gc.stageLevel = 99;
			udm.SetEndingCondition(2);
			gc.IsBackFromInGame = false;
		}
		else
		{
			gc.stageLevel = 98;
			udm.SetEndingCondition(1);
			gc.IsBackFromInGame = false;
		}
		Application.LoadLevel("StoryCutScene");
	}

    /// <summary>
    /// Uses the same fade and music ramp as LoadEndingProcess, then stores the target theme and
    /// level and sets the loading target to INGAME before loading the cut scene.
    /// </summary>
    private IEnumerator SelectCutSceneLevelProcess(int nTheme, int nLevel)
    {
		// fade out screen and music
		GameContext gc = GameContext.GetInstance;
		gc.IsBackFromInGame = true;
		GameObject mainHandler = GameObject.Find("MainHandler");
		FullScreenFadeAnimation fadeAnimator = mainHandler.GetComponent<FullScreenFadeAnimation>();
		if (fadeAnimator != null)
		{
			fadeAnimator.SetScreenOverlayColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
			fadeAnimator.StartFade(new Color(0.0f, 0.0f, 0.0f, 1.0f), 1.0f);
			float fVolume = GameContext.m_nCurrBGMVolumeStep * 0.33f;
			while (fadeAnimator.IsFadeComplete == false)
			{
				fVolume -= 0.02f;
				gc.Audio.SetBGMVolume(fVolume);
				yield return 0;
			}
			while (fVolume > 0.0f)
			{
				fVolume -= 0.02f;
				gc.Audio.SetBGMVolume(fVolume);
				yield return 0;
			}
			gc.Audio.OffBGM(0.0f);
		}
		yield return new WaitForSeconds(0.1f);

        LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.INGAME;
		
		GameContext.GetInstance.ThemeLevel = nTheme;
		GameContext.GetInstance.stageLevel = nLevel;
		
        Application.LoadLevel("StoryCutScene");
    }

    private void HidePanel()
    {
        StartCoroutine(HidePanelProcess());
    }

    /// <summary>
    /// The level select and back button slide out and the backdrop turns off at once, while the
    /// progress panel's exit coroutine only waits.
    /// </summary>
    private IEnumerator HidePanelProcess()
    {
        ShowLevelSelectUI(false);
        GameContext.GetInstance.Audio.PlaySound("snd_MainUI_transform");
        backdrop.SetActive(false);

        ShowPuzzleProgressPanel(false);

        yield return null;
    }

    /// <summary>
    /// nCurrTheme and nCurrLevel are used only when showing.
    /// </summary>
    void ShowLevelSelectUI(bool bIsShow, int nCurrTheme = 0, int nCurrLevel = 0)
    {
		if(bIsShow)
		{
			m_btnBack.MoveIn();
			m_scriptInGameLevelSelect.MoveIn(nCurrTheme, nCurrLevel);
		}else
		{
			StartCoroutine(MoveOutLevelSelectPanel());
		}
    }

    void ShowPuzzleProgressPanel(bool bIsShow, int nPuzzleCount=0)
    {
        if (bIsShow)
			StartCoroutine(UpdatePuzzleProgressPanel(nPuzzleCount));
        else
            StartCoroutine(MoveOutPuzzleProgressPanel());
    }

	IEnumerator MoveOutLevelSelectPanel()
	{
        m_btnBack.MoveOut();
        m_scriptInGameLevelSelect.MoveOut();

		yield return new WaitForSeconds(0.5f);	
	}
	
    IEnumerator MoveOutPuzzleProgressPanel()
    {
		yield return new WaitForSeconds(0.5f);	
    }

    IEnumerator UpdatePuzzleProgressPanel(int nNextPuzzleCount)
    {
		yield return new WaitForSeconds(0.1f);
		
		m_scriptPuzzleProgressPanel.UpdateToNextPuzzleDatas(nNextPuzzleCount);
    }

    void ShowLampUI(int nPuzzleCount, bool bIsEnableCostume = false, bool bIsUnLockNextTheme = false, bool bIsClearPerfect = false)
    {
        StartCoroutine(ShowPuzzleLamp(nPuzzleCount, bIsEnableCostume, bIsUnLockNextTheme, bIsClearPerfect));
    }

    /// <summary>
    /// The bubble is held for 5 seconds when a theme unlock is shown and 3 seconds otherwise. The
    /// lamp then returns over 2 seconds, and after another 0.5 seconds the buttons are re-enabled.
    /// InterBubbleOnOff stays true for the whole time the bubble is up.
    /// </summary>
    IEnumerator ShowPuzzleLamp(int nBubbleTextIndex, bool bIsEnableCostume = false, bool bIsUnLockNextTheme = false, bool bIsClearPerfect = false)
    {
        // Only counts 1 to 3 show the lamp bubble. With any other count, buttons are
        // re-enabled at once.
        if (nBubbleTextIndex > 0 && nBubbleTextIndex <= 3)
        {
			GameContext gameContext = GameContext.GetInstance;
			gameContext.InterBubbleOnOff = true;
            
			m_aniLampUI.MoveUI(m_vPosLampUI, 2.0f, iTween.EaseType.easeOutExpo);

            m_scriptInterBubble.ShowInterText(nBubbleTextIndex, bIsEnableCostume, bIsUnLockNextTheme, bIsClearPerfect);

            if (bIsUnLockNextTheme == true)
            {
                yield return new WaitForSeconds(5.0f);
            }
            else
            {
                yield return new WaitForSeconds(3.0f);
            }

            m_aniLampUI.BackToOrinalPostion(2.0f, iTween.EaseType.easeOutExpo);
            
			gameContext.InterBubbleOnOff = false;

            yield return new WaitForSeconds(0.5f);

            GameContext.GetInstance.UIButtonController.enabled = true;
        }
        else
        {
            GameContext.GetInstance.UIButtonController.enabled = true;
        }
    }

    /// <summary>
    /// Without the effect script this returns early, so the clear is also not recorded through
    /// PlayData.OnClearStage.
    /// </summary>
    private void ShowEffectGetPuzzle(int nPuzzleCount, int nCurrTheme, int nCurrLevel)
    {
        if (m_scriptEffectGetPuzzle == null)
            return;

		print("ShowEffectGetPuzzle");
        m_scriptEffectGetPuzzle.OnStart(nPuzzleCount, nCurrTheme, nCurrLevel);
        SaveDataManager.GetInstance.PlayData.OnClearStage(nPuzzleCount);
    }
}
