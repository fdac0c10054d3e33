/*
 * Drives a settings screen of OptionButton objects for music and sound-effect volume steps,
 * vibration, language, a reset notice, credits and a support page. CreateButtons builds the
 * buttons the first time OnShow runs and reuses them on later shows, so every handler that
 * dereferences them assumes OnShow has run once. Focus moves either by mouse, matching the hovered
 * NGUI object's name to a button, or by gamepad, where Update walks a fixed grid of
 * eOptionButtonType values and the A button dispatches to the same Click methods. Each change is
 * written into GameContext statics and persisted through SaveDataManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;

public class SettingPanel : MonoBehaviour
{

    /// <summary>
    /// Positions in the gamepad focus grid. The ToggleFullScreen value is the slot used for the
    /// vibration button. ToggleResolution and ToggleRatio appear as grid positions in the direction
    /// methods.
    /// </summary>
    public enum eOptionButtonType
    {
        OptionButton_Music,
        OptionButton_SE,
        OptionButton_ToggleFullScreen,
        OptionButton_Language,
        OptionButton_ToggleResolution,
        OptionButton_ToggleRatio,
        OptionButton_Reset,
        OptionButton_ToggleXBoxGuide,
        OptionButton_Credit,
        OptionButton_Support
    }

    /// <summary>
    /// Local positions passed to OptionButton.Initialize when each button is first created. They
    /// can be edited in the inspector, while the credit and support buttons use fixed positions
    /// inside their Init methods.
    /// </summary>
    public Vector3 buttonMusicPos = new Vector3(-150, 50, 50);
    public Vector3 buttonSEPos = new Vector3(-50, 50, 50);
    public Vector3 buttonLanguagePos = new Vector3(150, 50, 50);
    public Vector3 buttonVibrationPos = new Vector3(50, 50, 50);
    public Vector3 buttonResetPos = new Vector3(100, -50, 50);
    /// <summary>
    /// Shown in OnShow and hidden in OnHide without a null check, so it must be assigned in the
    /// inspector.
    /// </summary>
    public GameObject trophyShadow_B;

    private LocalizeStringData _lsd;
    /// <summary>
    /// Looks up the LocalizeStringData component on the scene object named "FontFactory" on first
    /// use and caches it. ChangeLanguage writes the UI font through it.
    /// </summary>
    LocalizeStringData LSD
    {
        get
        {
            if (_lsd == null)
            {
                _lsd = GameObject.Find("FontFactory").GetComponent<LocalizeStringData>();
            }

            return _lsd;
        }
    }

    OptionButton m_btnMusic;
    OptionButton m_btnCredit;
    OptionButton m_btnSE;
    OptionButton m_btnReset;
    OptionButton m_btnSupport;
    OptionButton m_btnLanguage;
    OptionButton m_btnToggleResolution;
    OptionButton m_btnVibration;

    /// <summary>
    /// Button currently highlighted. Mouse hover and gamepad navigation share it, and both clear
    /// the old focus before setting a new one.
    /// </summary>
    OptionButton m_btnCurrentFocused = null;
    /// <summary>
    /// Null-checked in _FindOptionButton, unlike the other buttons.
    /// </summary>
    OptionButton m_btnToggleXBoxGuide = null;
    /// <summary>
    /// Logical position in the gamepad grid. The direction methods read it to pick the neighbour,
    /// and _ClickFocusButton reads it to pick the action. It starts on Music.
    /// </summary>
    eOptionButtonType m_eCurrFocusButton = eOptionButtonType.OptionButton_Music;

    /// <summary>
    /// Full-screen dimmer found by name in CreateButtons and shown while a dialog is open.
    /// </summary>
    GameObject m_objBlackPanel = null;
    GameObject m_objXBoxPanel = null;
    /// <summary>
    /// Found in Start. Update reads no input until it exists and reports the SETTING scene state.
    /// </summary>
    ControlUIPanel m_uiPanel = null;
    GameContext gc;

    /// <summary>
    /// Maps a hovered object's name to its button by comparing against each button's GetName in a
    /// fixed order, returning null when nothing matches. Every button except the XBox guide is
    /// dereferenced unguarded, so CreateButtons must have run first.
    /// </summary>
    private OptionButton _FindOptionButton(string strName)
    {
        if (m_btnMusic.GetName() == strName)
            return m_btnMusic;
        else if (m_btnCredit.GetName() == strName)
            return m_btnCredit;
        else if (m_btnSE.GetName() == strName)
            return m_btnSE;
        else if (m_btnReset.GetName() == strName)
            return m_btnReset;
        else if (m_btnLanguage.GetName() == strName)
            return m_btnLanguage;
        else if (m_btnSupport.GetName() == strName)
            return m_btnSupport;
        else if (m_btnVibration.GetName() == strName)
            return m_btnVibration;
        else if (m_btnToggleXBoxGuide != null && m_btnToggleXBoxGuide.GetName() == strName)
            return m_btnToggleXBoxGuide;

        return null;
    }

    /// <summary>
    /// Runs while the pointer is over this panel. When the hovered NGUI object's name matches a
    /// button, focus moves to it; otherwise the current focus is left unchanged.
    /// </summary>
    void OnMouseOver()
    {
        if (UICamera.hoveredObject != null)
        {
            OptionButton optionButton = _FindOptionButton(UICamera.hoveredObject.name);

            if (optionButton != null)
            {
                if (m_btnCurrentFocused != null)
                {
                    m_btnCurrentFocused.SetFocus(false);
                }

                m_btnCurrentFocused = optionButton;

                if (m_btnCurrentFocused != null)
                {
                    m_btnCurrentFocused.SetFocus(true);
                }
            }
        }
    }

    /// <summary>
    /// Drops the highlight when the pointer leaves the panel, so no button stays focused from the
    /// mouse path.
    /// </summary>
    void OnMouseExit()
    {
        if (m_btnCurrentFocused != null)
        {
            m_btnCurrentFocused.SetFocus(false);
            m_btnCurrentFocused = null;
        }
    }
    /// <summary>
    /// Opens the support page in the system browser through Application.OpenURL.
    /// </summary>
    void ClickSupport()
    {
        Application.OpenURL("https://img.au-market.com/mapi/policy/YOUR_APP_ID");
    }
    /// <summary>
    /// Opens the initialization notice through ControlUIPanel, then dims the screen and disables
    /// the settings buttons. OnCloseNotice undoes this when the notice closes.
    /// </summary>
    void ClickInitialize()
    {
        m_uiPanel.OpenInitNotice();
        OnShowDialog();
    }
    /// <summary>
    /// Flips the global vibration flag and updates the on/off sprite. It gives a heavy haptic pulse
    /// only when switching on, so the player feels the new state, then saves the flag.
    /// </summary>
    void ClickToggleVibration()
    {
        GameContext.isVibrationOn = !GameContext.isVibrationOn;
        m_btnVibration.ToggleOnOff(GameContext.isVibrationOn);

        if (GameContext.isVibrationOn)
            gc.gcWorker.TriggerHaptic(HapticTypes.HeavyImpact);

        SaveDataManager.GetInstance.SetVibrationState(GameContext.isVibrationOn);
    }

    /// <summary>
    /// Set by CreditLoadingProcess and not cleared before the scene load, so repeated Credit clicks
    /// during the fade start no second coroutine.
    /// </summary>
    bool isFading = false;
    void ClickCredit()
    {
        if (!isFading)
            StartCoroutine(CreditLoadingProcess());

        
    }

    /// <summary>
    /// Fades the title screen to black while ramping the BGM down, then loads the Credit scene. The
    /// overlay goes from transparent to opaque black over 1 second, and each frame the volume drops
    /// by 0.02 from the current step times 0.33. Example: at step 3 the start is 0.99, so about 50
    /// frames reach silence; if the fade finishes first, the second loop keeps lowering until the
    /// value passes zero. If TitlePanel carries no FullScreenFadeAnimation, the coroutine goes
    /// straight to the short wait and the load.
    /// </summary>
    IEnumerator CreditLoadingProcess()
    {
        isFading = true;
        GameContext gc = GameContext.GetInstance;

        FullScreenFadeAnimation fadeAnimator = GameObject.Find("TitlePanel").GetComponent<FullScreenFadeAnimation>();
        if (fadeAnimator != null)
        {
            fadeAnimator.SetScreenOverlayColor(new Color(0, 0, 0, 0.0f));
            fadeAnimator.StartFade(new Color(0, 0, 0, 1f), 1.0f);

            float fVolume = GameContext.m_nCurrBGMVolumeStep * 0.33f;

            while (!fadeAnimator.IsFadeComplete)
            {
                fVolume -= 0.02f;
                gc.Audio.SetBGMVolume(fVolume);
                yield return 0f;
            }

            while (fVolume > 0f)
            {
                fVolume -= 0.02f;
                gc.Audio.SetBGMVolume(fVolume);
                yield return 0f;
            }

            // With the volume at or below zero, the BGM is switched off before the scene change.
            gc.Audio.OffBGM(0f);
        }

        // Short pause before Application.LoadLevel, which replaces the scene and ends this
        // coroutine.
        yield return new WaitForSeconds(0.1f);

        Application.LoadLevel("Credit");
    }
    /// <summary>
    /// Cycles the BGM step 0→1→2→3→0 and sets the volume to step × 0.33 (0, 0.33, 0.66, 0.99). The
    /// AudioSource starts before leaving step 0 and stops on wrapping back to 0, so silence means
    /// stopped playback rather than a track playing at zero volume. Example: from step 3 the
    /// increment gives 4, the modulo gives 0, the volume becomes 0 and playback stops.
    /// </summary>
    void ClickMusic()
    {
        if (GameContext.m_nCurrBGMVolumeStep == 0)
            GameContext.GetInstance.Audio.GetComponent<AudioSource>().Play();

        GameContext.m_nCurrBGMVolumeStep++;
        GameContext.m_nCurrBGMVolumeStep %= 4;
        GameContext.GetInstance.Audio.SetBGMVolume(GameContext.m_nCurrBGMVolumeStep * 0.33f);
        print("Music volume : " + (GameContext.m_nCurrBGMVolumeStep * 0.33f));

        // Persists the new step and moves the button sprite to the matching entry of its
        // four-sprite cycle.
        SaveDataManager.GetInstance.SetBGMState(GameContext.m_nCurrBGMVolumeStep);
        m_btnMusic.CycleSwitch(GameContext.m_nCurrBGMVolumeStep);

        if (GameContext.m_nCurrBGMVolumeStep == 0)
            GameContext.GetInstance.Audio.GetComponent<AudioSource>().Stop();
    }
    /// <summary>
    /// Uses the same 0–3 cycle as ClickMusic for sound effects, without starting or stopping
    /// playback. A sample sound plays at the new volume so the player hears the level; at step 0 it
    /// is silent.
    /// </summary>
    void ClickSE()
    {
        GameContext.CurrSEVolumeStep++;
        GameContext.CurrSEVolumeStep %= 4;
        GameContext.GetInstance.Audio.SetSEVolume(GameContext.CurrSEVolumeStep * 0.33f);
        print("SE volume : " + (GameContext.CurrSEVolumeStep * 0.33f));
        GameContext.GetInstance.Audio.PlaySound("snd_Exit_celebrate");
        SaveDataManager.GetInstance.SetSEState(GameContext.CurrSEVolumeStep);
        m_btnSE.CycleSwitch(GameContext.CurrSEVolumeStep);
    }

    /// <summary>
    /// Starts a language change. It fades the screen out, disables the shared UI buttons and every
    /// BoxCollider and UIButtonMessage under this panel, and schedules ChangeLanguage after 0.5
    /// seconds, the same duration given to SetButtonEnabled. Blocking input here keeps further
    /// clicks from landing while the switch is pending.
    /// </summary>
    void ClickLanguage()
    {
        FindObjectOfType<FullScreenFadeAnimation>().FadeOut();
        gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);
        Invoke("ChangeLanguage", 0.5f);

        foreach (BoxCollider button in gameObject.GetComponentsInChildren<BoxCollider>())
        {
            button.enabled = false;
        }
        foreach (UIButtonMessage button in gameObject.GetComponentsInChildren<UIButtonMessage>())
        {
            button.enabled = false;
        }
    }

    /// <summary>
    /// Advances the language around a fixed ring: Japanese, Simplified Chinese, Traditional
    /// Chinese, English, German, French, Spanish, Korean, then back to Japanese. Each step sets the
    /// global font scale. A new font asset loads only when the script changes, so Traditional
    /// Chinese keeps the Chinese font and German, French and Spanish keep the English one. A
    /// language outside the ring changes nothing here but still reloads text.
    /// </summary>
    void ChangeLanguage()
    {
        if (gc.currentLanguage == LanguageState.Japanese)
        {
            ScaleFont.FONT_SCALE = 1.2f;
            gc.currentLanguage = LanguageState.Chinese_Sim;
            LSD.UILabelFont = Resources.Load("Languages/font_Chinese") as GameObject;

        }
        else if (gc.currentLanguage == LanguageState.Chinese_Sim)
        {
            ScaleFont.FONT_SCALE = 1.2f;
            gc.currentLanguage = LanguageState.Chinese_Tra;
        }
        else if (gc.currentLanguage == LanguageState.Chinese_Tra)
        {
            ScaleFont.FONT_SCALE = 1f;
            gc.currentLanguage = LanguageState.English;
            LSD.UILabelFont = Resources.Load("Languages/font_English") as GameObject;
        }
        else if (gc.currentLanguage == LanguageState.English)
        {
            ScaleFont.FONT_SCALE = 1f;
            gc.currentLanguage = LanguageState.German;
        }
        else if (gc.currentLanguage == LanguageState.German)
        {
            ScaleFont.FONT_SCALE = 1f;
            gc.currentLanguage = LanguageState.French;
        }
        else if (gc.currentLanguage == LanguageState.French)
        {
            ScaleFont.FONT_SCALE = 1f;
            gc.currentLanguage = LanguageState.Spanish;
        }
        else if (gc.currentLanguage == LanguageState.Spanish)
        {
            ScaleFont.FONT_SCALE = 0.9f;
            gc.currentLanguage = LanguageState.Korean;
            LSD.UILabelFont = Resources.Load("Languages/font_Korean") as GameObject;
        }
        else if (gc.currentLanguage == LanguageState.Korean)
        {
            // Japanese gets a scale of 1.3 and a vertical font offset of 2 units.
            ScaleFont.FONT_SCALE = 1.3f;
            ScaleFont.FONT_OFFSET = new Vector3(0, 2, 0);
            gc.currentLanguage = LanguageState.Japanese;
            LSD.UILabelFont = Resources.Load("Languages/font_Japanese") as GameObject;
        }

        Debug.Log("Change Language : " + gc.currentLanguage);
        // Reloads every localized data set for the new language before the language button text is
        // read from it, then saves the choice.
        gc.UIText.ReadFileManual(gc.currentLanguage);
        gc.stageName.ReadFileManual(gc.currentLanguage);
        gc.eventData.ReadFileManual(gc.currentLanguage);
        gc.endData.ContentOptimizeManual(gc.currentLanguage);
        gc.trophyData.ContentOptimizeManual(gc.currentLanguage);
        SaveDataManager.GetInstance.SetGameLanguage(gc.currentLanguage);

        if (m_btnLanguage != null)
        {
            // The label is entry 19 of the COMMON list, read from the freshly loaded UIText.
            m_btnLanguage.SetButtonText(gc.UIText.GetText(null, UITextData.LIST.COMMON, 19));
        }

        // Refreshes ThemePanel, fades back in and re-enables all input that ClickLanguage
        // disabled. FindObjectOfType needs a ThemePanel and a FullScreenFadeAnimation in the
        // scene.
        FindObjectOfType<ThemePanel>().RefreshLanguage();
        FindObjectOfType<FullScreenFadeAnimation>().FadeIn(0.5f);
        gc.UIButtonController.SetButtonEnabled(true, false, 0.5f);
        foreach (BoxCollider button in gameObject.GetComponentsInChildren<BoxCollider>())
        {
            button.enabled = true;
        }
        foreach (UIButtonMessage button in gameObject.GetComponentsInChildren<UIButtonMessage>())
        {
            button.enabled = true;
        }
    }

    /// <summary>
    /// Shows the XBox help panel only while a gamepad is connected.
    /// </summary>
    private void _UpdateXBoxGuide()
    {
        m_objXBoxPanel.SetActive(GameContext.GetInstance.IsGamePadConnected);
    }

    /// <summary>
    /// Enables or disables input on the seven buttons built by CreateButtons.
    /// </summary>
    void SetEnableButtons(bool bIsEnable)
    {
        m_btnMusic.OnEnable(bIsEnable);
        m_btnCredit.OnEnable(bIsEnable);
        m_btnSE.OnEnable(bIsEnable);
        m_btnReset.OnEnable(bIsEnable);
        m_btnLanguage.OnEnable(bIsEnable);
        m_btnSupport.OnEnable(bIsEnable);
        m_btnVibration.OnEnable(bIsEnable);
    }

    /// <summary>
    /// Null-checked because the dimmer is found by name and may be absent.
    /// </summary>
    void ShowBlackPanel(bool bIsShow)
    {
        if (m_objBlackPanel != null)
            m_objBlackPanel.SetActive(bIsShow);
    }

    /// <summary>
    /// Prepares the screen for a modal dialog: it blanks the SE and vibration labels, disables the
    /// buttons and shows the dimmer. The label step runs only when m_btnSE exists.
    /// </summary>
    void OnShowDialog()
    {
        if (m_btnSE != null)
        {
            print("m_btnSE : " + m_btnSE);
            m_btnSE.SetButtonText("");
            m_btnVibration.SetButtonText("");
        }

        SetEnableButtons(false);
        ShowBlackPanel(true);
    }

    /// <summary>
    /// Reverses OnShowDialog, restoring the SE and vibration labels from COMMON entries 12 and 15.
    /// These are the same numbers InitButtonSE and InitButtonVibration pass to Initialize.
    /// </summary>
    void OnHideDialog()
    {
        SetEnableButtons(true);
        ShowBlackPanel(false);
        GameContext gc = GameContext.GetInstance;

        if (m_btnSE != null)
        {
            m_btnSE.SetButtonText(gc.UIText.GetText(m_btnSE.GetLabelObject(), UITextData.LIST.COMMON, 12));
            m_btnVibration.SetButtonText(gc.UIText.GetText(m_btnVibration.GetLabelObject(), UITextData.LIST.COMMON, 15));
        }
    }

    /// <summary>
    /// Builds or repositions the buttons, then shows them, with shared UI input disabled during the
    /// transition and re-enabled at the end. The music sprite is resynced to the current BGM step
    /// because the step may have changed since the button was created.
    /// </summary>
    public void OnShow()
    {
        CreateButtons();

        GameContext gc = GameContext.GetInstance;
        gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);

        m_btnMusic.CycleSwitch(GameContext.m_nCurrBGMVolumeStep);

        m_btnMusic.OnShow();
        m_btnSE.OnShow();
        m_btnReset.OnShow();
        m_btnLanguage.OnShow();
        m_btnCredit.OnShow();
        m_btnVibration.OnShow();

        // Matches the XBox help panel to the current gamepad connection; Update keeps it in sync
        // afterwards.
        m_objXBoxPanel.SetActive(GameContext.GetInstance.IsGamePadConnected);

        gc.UIButtonController.SetButtonEnabled(true, false, 0.5f);

        trophyShadow_B.SetActive(true);
    }

    /// <summary>
    /// Moves focus to the button for the given grid position and plays the hover sound. The
    /// vibration button is reached through the ToggleFullScreen value.
    /// </summary>
    public void SetFocusButton(eOptionButtonType eButtonType)
    {
        if (m_btnCurrentFocused != null)
        {
            m_btnCurrentFocused.SetFocus(false);
        }

        gc.Audio.PlaySound("snd_UI_btnHover");
        m_eCurrFocusButton = eButtonType;

        switch (m_eCurrFocusButton)
        {
            case eOptionButtonType.OptionButton_Music:
                m_btnCurrentFocused = m_btnMusic;
                break;

            case eOptionButtonType.OptionButton_SE:
                m_btnCurrentFocused = m_btnSE;
                break;

            case eOptionButtonType.OptionButton_Language:
                m_btnCurrentFocused = m_btnLanguage;
                break;

            case eOptionButtonType.OptionButton_Credit:
                m_btnCurrentFocused = m_btnCredit;
                break;

            case eOptionButtonType.OptionButton_Reset:
                m_btnCurrentFocused = m_btnReset;
                break;

            case eOptionButtonType.OptionButton_ToggleFullScreen:
                m_btnCurrentFocused = m_btnVibration;
                break;

            case eOptionButtonType.OptionButton_Support:
                m_btnCurrentFocused = m_btnSupport;
                break;
        }

        if (m_btnCurrentFocused != null)
        {
            m_btnCurrentFocused.SetFocus(true);
        }
    }

    /// <summary>
    /// Mirrors OnShow: it hides the buttons and the XBox help panel inside a disabled-input window
    /// and hides the trophy shadow. The buttons stay allocated, so the next OnShow only resets
    /// their positions.
    /// </summary>
    public void OnHide()
    {
        GameContext gc = GameContext.GetInstance;
        gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);

        m_btnMusic.OnHide();
        m_btnSE.OnHide();
        m_btnLanguage.OnHide();
        m_btnReset.OnHide();
        m_btnCredit.OnHide();
        m_btnVibration.OnHide();

        m_objXBoxPanel.SetActive(false);

        gc.UIButtonController.SetButtonEnabled(true, false, 0.5f);

        trophyShadow_B.SetActive(false);
    }

    /// <summary>
    /// Called when the notice opened by ClickInitialize closes, to restore the panel state.
    /// </summary>
    public void OnCloseNotice()
    {
        OnHideDialog();
    }

    // Use this for initialization
    void Awake()
    {
        // Caches the GameContext singleton for handlers that use gc. A child named
        // "XBox_HelpPanel" must exist; it starts hidden.
        gc = GameContext.GetInstance;

        m_objXBoxPanel = gameObject.transform.Find("XBox_HelpPanel").gameObject;
        m_objXBoxPanel.SetActive(false);
    }

    void Start()
    {
        // Looked up once; if none exists, Update never reads input.
        m_uiPanel = FindObjectOfType<ControlUIPanel>();
    }

    // Update is called once per frame
    void Update()
    {
        // Gamepad input is read only while the control panel reports the SETTING scene state.
        if (m_uiPanel == null || m_uiPanel.CurrSceneState != ControlUIPanel.SceneState.SETTING)
        {
            return;
        }

        _UpdateInput_XBoxController();
    }

    /// <summary>
    /// Polls the gamepad each frame. Each direction is tested separately, so one frame can apply
    /// more than one move in sequence, and A fires the focused action. The help panel stays visible
    /// while a pad is connected and is hidden otherwise.
    /// </summary>
    private void _UpdateInput_XBoxController()
    {
        if (GameContext.GetInstance.IsGamePadConnected == true)
        {
            if (XBoxController.GetInstance.IsKeyUp_DPadLeft() || XBoxController.GetInstance.IsLeftStickTilted("L"))
            {
                SetFocusButtonLeft();
            }

            if (XBoxController.GetInstance.IsKeyUp_DPadRight() || XBoxController.GetInstance.IsLeftStickTilted("R"))
            {
                SetFocusButtonRight();
            }

            if (XBoxController.GetInstance.IsKeyUp_DPadUp() || XBoxController.GetInstance.IsLeftStickTilted("U"))
            {
                SetFocusButtonUp();
            }

            if (XBoxController.GetInstance.IsKeyUp_DPadDown() || XBoxController.GetInstance.IsLeftStickTilted("D"))
            {
                SetFocusButtonDown();
            }

            if (XBoxController.GetInstance.IsKeyUp_A())
            {
                _ClickFocusButton();
            }

            m_objXBoxPanel.SetActive(true);
            return;
        }

        m_objXBoxPanel.SetActive(false);
    }

    /// <summary>
    /// Runs the focused button's action with a release sound. It does nothing while the shared UI
    /// buttons are disabled, such as during a language change or a show/hide transition.
    /// </summary>
    private void _ClickFocusButton()
    {
        if (gc.UIButtonController.ButtonEnabled == false)
        {
            return;
        }

        gc.Audio.PlaySound("snd_UI_btnRelease");

        switch (m_eCurrFocusButton)
        {
            case eOptionButtonType.OptionButton_Music:
                ClickMusic();
                break;

            case eOptionButtonType.OptionButton_SE:
                ClickSE();
                break;

            case eOptionButtonType.OptionButton_Language:
                ClickLanguage();
                break;

            case eOptionButtonType.OptionButton_Reset:
                ClickInitialize();
                break;

            case eOptionButtonType.OptionButton_Credit:
                ClickCredit();
                break;

            case eOptionButtonType.OptionButton_ToggleFullScreen:   // Vibration
                ClickToggleVibration();
                break;

            case eOptionButtonType.OptionButton_Support:
                ClickSupport();
                break;
        }
    }

    /// <summary>
    /// Walks left along the chain Music, SE, vibration (ToggleFullScreen), Language,
    /// ToggleResolution, ToggleRatio, Reset, Credit, Support. Music has no left neighbour, so focus
    /// stays there and the hover sound replays.
    /// </summary>
    private void SetFocusButtonLeft()
    {
        eOptionButtonType eNextButtonType = m_eCurrFocusButton;

        switch (m_eCurrFocusButton)
        {
            case eOptionButtonType.OptionButton_SE:
                eNextButtonType = eOptionButtonType.OptionButton_Music;
                break;

            case eOptionButtonType.OptionButton_ToggleFullScreen:   // Vibration
                eNextButtonType = eOptionButtonType.OptionButton_SE;
                break;

            case eOptionButtonType.OptionButton_Language:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleFullScreen;
                break;

            case eOptionButtonType.OptionButton_ToggleRatio:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleResolution;
                break;

            case eOptionButtonType.OptionButton_ToggleResolution:
                eNextButtonType = eOptionButtonType.OptionButton_Language;
                break;

            case eOptionButtonType.OptionButton_Reset:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleRatio;
                break;

            case eOptionButtonType.OptionButton_Credit:
                eNextButtonType = eOptionButtonType.OptionButton_Reset;
                break;

            case eOptionButtonType.OptionButton_Support:
                eNextButtonType = eOptionButtonType.OptionButton_Credit;
                break;
        }

        SetFocusButton(eNextButtonType);
    }

    /// <summary>
    /// Walks right along the same chain as SetFocusButtonLeft. Support is the end, so Right there
    /// keeps the focus.
    /// </summary>
    private void SetFocusButtonRight()
    {
        eOptionButtonType eNextButtonType = m_eCurrFocusButton;

        switch (m_eCurrFocusButton)
        {
            case eOptionButtonType.OptionButton_Music:
                eNextButtonType = eOptionButtonType.OptionButton_SE;
                break;

            case eOptionButtonType.OptionButton_SE:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleFullScreen;   // Vibration
                break;

            case eOptionButtonType.OptionButton_ToggleFullScreen:// Vibration
                eNextButtonType = eOptionButtonType.OptionButton_Language;
                break;

            case eOptionButtonType.OptionButton_Language:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleResolution;
                break;

            case eOptionButtonType.OptionButton_ToggleRatio:
                eNextButtonType = eOptionButtonType.OptionButton_Reset;
                break;

            case eOptionButtonType.OptionButton_ToggleResolution:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleRatio;
                break;

            case eOptionButtonType.OptionButton_Reset:
                eNextButtonType = eOptionButtonType.OptionButton_Credit;
                break;

            case eOptionButtonType.OptionButton_Credit:
                eNextButtonType = eOptionButtonType.OptionButton_Support;
                break;
        }

        SetFocusButton(eNextButtonType);
    }

    /// <summary>
    /// Upward neighbours. Music, SE, vibration and Language have no case and keep the current
    /// focus. Example: Credit goes up to ToggleRatio, and ToggleRatio goes up to SE.
    /// </summary>
    private void SetFocusButtonUp()
    {
        eOptionButtonType eNextButtonType = m_eCurrFocusButton;

        switch (m_eCurrFocusButton)
        {
            case eOptionButtonType.OptionButton_ToggleResolution:
                eNextButtonType = eOptionButtonType.OptionButton_Music;
                break;

            case eOptionButtonType.OptionButton_ToggleRatio:
                eNextButtonType = eOptionButtonType.OptionButton_SE;
                break;

            case eOptionButtonType.OptionButton_Reset:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleFullScreen;
                break;

            case eOptionButtonType.OptionButton_Credit:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleRatio;
                break;

            case eOptionButtonType.OptionButton_Support:
                eNextButtonType = eOptionButtonType.OptionButton_Reset;
                break;
        }

        SetFocusButton(eNextButtonType);
    }

    /// <summary>
    /// Downward neighbours: vibration and Language both lead to Reset, ToggleResolution and
    /// ToggleRatio both lead to Credit, and Reset leads to Support. Credit and Support have no case
    /// and keep focus.
    /// </summary>
    private void SetFocusButtonDown()
    {
        eOptionButtonType eNextButtonType = m_eCurrFocusButton;

        switch (m_eCurrFocusButton)
        {
            case eOptionButtonType.OptionButton_Music:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleRatio;
                break;

            case eOptionButtonType.OptionButton_SE:
                eNextButtonType = eOptionButtonType.OptionButton_ToggleResolution;
                break;

            case eOptionButtonType.OptionButton_ToggleFullScreen: // Vibration
            case eOptionButtonType.OptionButton_Language:
                eNextButtonType = eOptionButtonType.OptionButton_Reset;
                break;

            case eOptionButtonType.OptionButton_ToggleResolution:
            case eOptionButtonType.OptionButton_ToggleRatio:
                eNextButtonType = eOptionButtonType.OptionButton_Credit;
                break;

            case eOptionButtonType.OptionButton_Reset:
                eNextButtonType = eOptionButtonType.OptionButton_Support;
                break;
        }

        SetFocusButton(eNextButtonType);
    }




    /// <summary>
    /// Called on every OnShow. The first call finds and hides the dimmer and creates each button;
    /// later calls only reset positions, so focus and sprite state carry over.
    /// </summary>
    void CreateButtons()
    {
        if (m_objBlackPanel == null)
        {
            m_objBlackPanel = GameObject.Find("ScreenBlackPlane");
            ShowBlackPanel(false);
        }

        InitButtonMusic();
        InitButtonSE();
        InitButtonVibration();
        InitButtonLanguage();
        InitButtonReset();
        InitButtonCredit();
        InitButtonSupport();


        
    }

    /// <summary>
    /// Creates the music button with a four-sprite volume cycle indexed by the 0–3 BGM step and
    /// shows the current step. Later calls only reposition it.
    /// </summary>
    void InitButtonMusic() {
        if (m_btnMusic == null)
        {
            m_btnMusic = new OptionButton();
            m_btnMusic.Initialize("MusicButton", 11, buttonMusicPos, "setting_music_on", "setting_music_off");
            List<string> spriteCycle = new List<string> { "setting_music_v0", "setting_music_v1", "setting_music_v2", "setting_music_v3" };
            m_btnMusic.SetStrSpriteCycle(spriteCycle);
            m_btnMusic.CycleSwitch(GameContext.m_nCurrBGMVolumeStep);
        }
        else
        {
            m_btnMusic.ResetPosition();
        }
    }

    /// <summary>
    /// Follows the music button's pattern, driven by the SE step.
    /// </summary>
    void InitButtonSE()
    {
        if (m_btnSE == null)
        {
            m_btnSE = new OptionButton();
            m_btnSE.Initialize("SEButton", 12, buttonSEPos, "setting_SE_on", "setting_SE_off");
            List<string> spriteCycle = new List<string> { "setting_SE_v0", "setting_SE_v1", "setting_SE_v2", "setting_SE_v3" };
            m_btnSE.SetStrSpriteCycle(spriteCycle);
            m_btnSE.CycleSwitch(GameContext.CurrSEVolumeStep);
        }
        else
        {
            m_btnSE.ResetPosition();
        }
    }

    void InitButtonLanguage()
    {
        if (m_btnLanguage == null)
        {
            m_btnLanguage = new OptionButton();
            // Passes the same sprite for both states, so the button has no on/off look.
            m_btnLanguage.Initialize("LanguageButton", 19, buttonLanguagePos, "setting_lang", "setting_lang");
        }
        else
        {
            m_btnLanguage.ResetPosition();
        }
    }

    /// <summary>
    /// Creates the vibration button and shows the current GameContext flag.
    /// </summary>
    void InitButtonVibration()
    {
        if (m_btnVibration == null)
        {
            m_btnVibration = new OptionButton();
            m_btnVibration.Initialize("VibrationButton", 15, buttonVibrationPos, "setting_vibration_on", "setting_vibration_off");

            m_btnVibration.ToggleOnOff(GameContext.isVibrationOn);
        }
        else
        {
            m_btnVibration.ResetPosition();
        }
    }

    void InitButtonToggleResolution()
    {
        if (m_btnToggleResolution == null)
        {
            m_btnToggleResolution = new OptionButton();
            m_btnToggleResolution.Initialize("ScreenResolutionButton", 22, new Vector3(-107, -550, 50), "setting_lang", "setting_lang");

            List<string> spriteCycle = new List<string> { "setting_resolution_100", "setting_resolution_75", "setting_resolution_50" };
            m_btnToggleResolution.SetStrSpriteCycle(spriteCycle);
            m_btnToggleResolution.CycleSwitch(GameContext.m_nCurrScreenSizeStep);
        }
        else
        {
            m_btnToggleResolution.ResetPosition();
        }
    }


    /// <summary>
    /// Passes the same sprite for both states; created once and repositioned on later shows.
    /// </summary>
    void InitButtonReset()
    {
        if (m_btnReset == null)
        {
            m_btnReset = new OptionButton();
            m_btnReset.Initialize("InitializeButton", 23, buttonResetPos, "setting_Reset_off", "setting_Reset_off");
        }
        else
        {
            m_btnReset.ResetPosition();
        }
    }

    /// <summary>
    /// The credit position is fixed here rather than taken from an inspector field.
    /// </summary>
    void InitButtonCredit()
    {
        if (m_btnCredit == null)
        {
            m_btnCredit = new OptionButton();
            m_btnCredit.Initialize("CreditButton", 13, new Vector3(0, -122, 50), "terms", "terms");
        }
        else
        {
            m_btnCredit.ResetPosition();
        }
    }
    /// <summary>
    /// Positioned beside the credit button and likewise fixed here; it shares the credit button's
    /// sprite for both states.
    /// </summary>
    void InitButtonSupport()
    {
        if (m_btnSupport == null)
        {
            m_btnSupport = new OptionButton();
            m_btnSupport.Initialize("SupportButton", 14, new Vector3(70, -122, 50), "terms", "terms");
        }
        else
        {
            m_btnSupport.ResetPosition();
        }
    }
}
