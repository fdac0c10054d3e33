/*
 * Runs the in-game pause panel. Awake localizes the four button labels and sizes the bottom bar
 * for the screen shape. OnEnable shows the backdrop, hides the stage talk bubble and resets the
 * gamepad cursor to Resume. Each frame, Update moves that cursor with the D-pad or left stick,
 * activates the chosen entry with A, and resumes play on Escape. m_objSelectMenu is the shared
 * cursor: the select methods move it, _HighLightSelectMenu swaps the matching button sprite, and
 * _SelectMenuByPad hands the choice to the parent InGameUIPanelManager or to ReturnToMainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour {

    public InGameUI UI_GearScript;
    public GameObject backdrop;

    /// <summary>
    /// The panel manager on the parent transform receives the pad choices, and its state gates the
    /// leave and resume paths.
    /// </summary>
    InGameUIPanelManager uiPM;

    public UILabel resumeBox;
    public UILabel restartBox;
    public UILabel levelselectBox;
    public UILabel themeselectBox;

    /// <summary>
    /// The gamepad cursor holds the gameObject of one of the four labels, which stand in as
    /// identities for the buttons whose sprites are swapped.
    /// </summary>
    GameObject m_objSelectMenu;


    void Awake()
    {
        // The pause panel must sit directly under the object that carries InGameUIPanelManager.
        uiPM = transform.parent.GetComponent<InGameUIPanelManager>();

        Transform bottomBar = transform.Find("BottomBar");

        SetButtonLanguages();

        // Width times 3 over height is computed in integer math, so 1024x768 gives 4 and gets the
        // narrow 256 bar, while 1920x1080 gives 5 and gets 410.
        if (GetRes4_3(Screen.height, Screen.width))
            bottomBar.localScale = new Vector3(256, 64, 1);
        else
            bottomBar.localScale = new Vector3(410, 64, 1);

        m_objSelectMenu = resumeBox.gameObject;
    }

    void Update()
    {
        if (XBoxController.GetInstance.IsKeyUp_DPadUp() || XBoxController.GetInstance.IsLeftStickTilted("U"))
        {
            GameContext.GetInstance.Audio.PlaySound("snd_UI_btnHover");
            _SelectUpperMenu();
        }

        if (XBoxController.GetInstance.IsKeyUp_DPadDown() || XBoxController.GetInstance.IsLeftStickTilted("D"))
        {
            GameContext.GetInstance.Audio.PlaySound("snd_UI_btnHover");
            _SelectLowerMenu();
        }
        
        if (XBoxController.GetInstance.IsKeyUp_A())
        {
            GameContext.GetInstance.Audio.PlaySound("snd_UI_btnRelease");
            _SelectMenuByPad();
        }

        // Escape goes straight to ResumeCurrentGame, while the pad's Resume entry goes through
        // uiPM.Escape.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ResumeCurrentGame();
        }
    }


    /// <summary>
    /// The order is Resume, Restart, Level select, Theme select, and moving up from Resume leaves
    /// the cursor in place with no wrap. The old sprite is cleared first so only the new entry
    /// shows the touch sprite, and a null cursor falls back to Resume.
    /// </summary>
    void _SelectUpperMenu()
    {
        _HighLightSelectMenu(false);

        if (m_objSelectMenu == null)
        {
            m_objSelectMenu = resumeBox.gameObject;
        }
        else if (m_objSelectMenu == restartBox.gameObject)
        {
            m_objSelectMenu = resumeBox.gameObject;
        }
        else if (m_objSelectMenu == levelselectBox.gameObject)
        {
            m_objSelectMenu = restartBox.gameObject;
        }
        else if (m_objSelectMenu == themeselectBox.gameObject)
        {
            m_objSelectMenu = levelselectBox.gameObject;
        }

        _HighLightSelectMenu(true);
    }


    /// <summary>
    /// This mirrors _SelectUpperMenu: for example Restart moves down to Level select, and Theme
    /// select stays where it is.
    /// </summary>
    void _SelectLowerMenu()
    {
        _HighLightSelectMenu(false);

        if (m_objSelectMenu == null)
        {
            m_objSelectMenu = resumeBox.gameObject;
        }
        else if (m_objSelectMenu == resumeBox.gameObject)
        {
            m_objSelectMenu = restartBox.gameObject;
        }
        else if (m_objSelectMenu == restartBox.gameObject)
        {
            m_objSelectMenu = levelselectBox.gameObject;
        }
        else if (m_objSelectMenu == levelselectBox.gameObject)
        {
            m_objSelectMenu = themeselectBox.gameObject;
        }

        _HighLightSelectMenu(true);
    }


    void _SelectMenuByPad()
    {
        if (m_objSelectMenu != null)
        {
            if (m_objSelectMenu == resumeBox.gameObject)
            {
                print("escape called");
                uiPM.Escape();
            }
                
            if (m_objSelectMenu == restartBox.gameObject)
                uiPM.RestartStage();

            if (m_objSelectMenu == levelselectBox.gameObject)
                uiPM.PaseMenuLevelSelect();

            if (m_objSelectMenu == themeselectBox.gameObject)
                ReturnToMainMenu();
        }
    }
   

    /// <summary>
    /// Each call looks up the matching button child by name, so renaming Resume_button,
    /// Restart_button, Levels_button or SelectThemeButton stops its highlight from changing.
    /// </summary>
    void _HighLightSelectMenu(bool bIsHighLight)
    {
        if(m_objSelectMenu != null)
        {
            if (m_objSelectMenu == resumeBox.gameObject)
            {
				UISprite btnResume = transform.Find ("Resume_button").GetComponentInChildren<UISprite> ();

                if (bIsHighLight)
					btnResume.spriteName = "pmenu_Resume_touch";
                else
					btnResume.spriteName = "pmenu_Resume";
            }

            if (m_objSelectMenu == restartBox.gameObject)
            {
				UISprite btnReplay = transform.Find("Restart_button").GetComponentInChildren<UISprite>();

                if (bIsHighLight)
                    btnReplay.spriteName = "endStage_replay_touch";
                else
					btnReplay.spriteName = "endStage_replay";
            }

            if (m_objSelectMenu == levelselectBox.gameObject)
            {
				UISprite btnReplay = transform.Find("Levels_button").GetComponentInChildren<UISprite>();

                if (bIsHighLight)
					btnReplay.spriteName = "Pmenu_LevelSelect_touch";
                else
					btnReplay.spriteName = "Pmenu_LevelSelect";
            }

            if (m_objSelectMenu == themeselectBox.gameObject)
            {
				UISprite btnReplay = transform.Find("SelectThemeButton").GetComponentInChildren<UISprite>();

                if (bIsHighLight)
					btnReplay.spriteName = "Pmenu_LevelSelect_touch";
                else
					btnReplay.spriteName = "Pmenu_LevelSelect";
            }
        }
    }

    /// <summary>
    /// This runs on every show, so the cursor starts at Resume each time; the highlight is drawn
    /// only when a controller is enabled.
    /// </summary>
    void OnEnable()
    {
        backdrop.SetActive(true);

        m_objSelectMenu = resumeBox.gameObject;

        GameContext.GetInstance.stage.SetTalkBubbleActive(false);

        if (XBoxController.GetInstance.IsEnableController())
        {
            _HighLightSelectMenu(true);
        }
    }

    void SetButtonLanguages()
    {
        GameContext gameContext = GameContext.GetInstance;

        // Ids 13, 11, 10 and 15 index the INGAME list and are read only in Awake, so a later
        // language change does not relabel these buttons here.
        resumeBox.text = gameContext.UIText.GetText(resumeBox.gameObject, UITextData.LIST.INGAME, 13);
        restartBox.text = gameContext.UIText.GetText(restartBox.gameObject, UITextData.LIST.INGAME, 11);
        levelselectBox.text = gameContext.UIText.GetText(levelselectBox.gameObject, UITextData.LIST.INGAME, 10);
        themeselectBox.text = gameContext.UIText.GetText(themeselectBox.gameObject, UITextData.LIST.INGAME, 15);
    }

    void ReturnToMainMenu()
    {
        // The call is ignored while a popup is up; otherwise the stage handles the move, and this
        // panel and the gear UI are turned off.
        if (uiPM.state == InGameUIPanelManager.UIState.POPUP) return;

        GameField level = GameContext.GetInstance.stage as GameField;
        level.GoToMainMenu();
        
        this.gameObject.SetActive(false);
        this.UI_GearScript.enabled = false;        
        level.SetTalkBubbleActive(true);


    }

    /// <summary>
    /// This takes the same steps as ReturnToMainMenu: the popup guard, the stage's GoToMainMenu,
    /// then hiding this panel and the gear UI.
    /// </summary>
    void ReturnToLevelSelect()
    {
        if (uiPM.state == InGameUIPanelManager.UIState.POPUP) return;

        GameField level = GameContext.GetInstance.stage as GameField;
        level.GoToMainMenu();

        this.gameObject.SetActive(false);
        this.UI_GearScript.enabled = false;
        level.SetTalkBubbleActive(true);
    }

    void ResumeCurrentGame()
    {
        // The pause is undone in order: clear IsPause, resume iTween motion on the main camera,
        // slide the gear UI back, set PLAY, show the item panel, re-enable the character, then
        // hide the panel and backdrop.
        if (uiPM.state == InGameUIPanelManager.UIState.POPUP) return;

        GameContext gameContext = GameContext.GetInstance;

        gameContext.IsPause=false;
        iTween.Resume(Camera.main.gameObject);

        this.UI_GearScript.InsideMove(false);
        uiPM.state = InGameUIPanelManager.UIState.PLAY;

        uiPM.OnShowItemUsePanel(true);

        CharacterInputInLevelSelect(true);

        this.gameObject.SetActive(false);
        this.backdrop.SetActive(false);

        gameContext.stage.SetTalkBubbleActive(true);

    }

    void CharacterInputInLevelSelect(bool onoff)
    {
        GameContext gameContext = GameContext.GetInstance;

        // Without a stage or character, the toggle is skipped quietly.
        if (gameContext.stage != null && gameContext.stage.mainCharacter != null)
        {
            gameContext.stage.mainCharacter.enabled = onoff;
        }
    }

    bool GetRes4_3(int height, int width)
    {
        // Integer division truncates, so any ratio from 4:3 up to just under 5:3 passes; for
        // example 1400x1000 gives 4200/1000 = 4.
        if ((width * 3 / height) == 4)
            return true;
        else
            return false;
    }
}
