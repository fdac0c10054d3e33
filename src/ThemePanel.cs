/*
 * Wraps the theme screen's buttons (the previous/next theme arrows, plus the under-world and
 * trophy buttons) in plain classes that slide them on and off screen with UIAnimation and enable
 * their box colliders only while shown. ThemePanel builds the wrappers in Awake; MoveIn then
 * decides each button's visibility from the ControlUIPanel scene state and the GameContext theme
 * level and under-world flag, and MoveOut hides them all. Every frame Update shows each button's
 * gamepad icon when a pad is connected and the button object is active. UnlockAlarmUnderworld
 * plays the unlock feedback and refreshes the under-world button.
 */
using UnityEngine;
/// <summary>
/// Themeボタン
/// </summary>
public class SelectThemeButton
{
    private GameObject m_objButton = null;
    private GameObject m_objXBoxIcon = null;
    private UIAnimation m_aniButtonAnimation = null;

    /// <summary>
    /// Shown position that OnShow animates to and ResetPosition snaps to; the hidden position comes
    /// from UIAnimation instead.
    /// </summary>
    private Vector3 m_vPosition = new Vector3(0f, 0f, 0f);

    private UIAnimation.Direction m_eBounceDir;

    /// <summary>
    /// vPos is the shown position and vInitPos the starting one, applied at once. If the object is
    /// not found, every later call becomes a no-op, because each method checks the fields set here.
    /// The icon child must exist, or .gameObject throws.
    /// </summary>
    public void Initialize(string strObjectName, string strXBoxIconName, Vector3 vPos, Vector3 vInitPos, UIAnimation.Direction eBounceDir)
    {
        m_objButton = GameObject.Find(strObjectName);
        if (m_objButton != null)
        {
            m_aniButtonAnimation = m_objButton.GetComponent<UIAnimation>();
            m_vPosition = vPos;

            m_objButton.transform.localPosition = vInitPos;
            m_eBounceDir = eBounceDir;
            m_objXBoxIcon = m_objButton.transform.Find(strXBoxIconName).gameObject;
        }
    }

    public void OnShow()
    {
        if (m_aniButtonAnimation != null)
        {
            // Slides in over half a second and enables the collider right away, so the button is
            // clickable while still moving.
            m_aniButtonAnimation.MoveUI(m_vPosition, 0.5f, iTween.EaseType.easeInExpo);
            BoxCollider bCollider = m_objButton.GetComponent<BoxCollider>();
            if (bCollider != null)
                bCollider.enabled = true;
        }
    }

    public void OnHide()
    {
        if (m_aniButtonAnimation != null)
        {
            // The collider is disabled before the slide-out so the button cannot be pressed on its
            // way off screen.
            BoxCollider bCollider = m_objButton.GetComponent<BoxCollider>();
            if (bCollider != null)
                bCollider.enabled = false;
            m_aniButtonAnimation.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutExpo);
        }
    }

    public void ResetPosition()
    {
        if (m_objButton != null)
        {
            // Snaps straight to the shown position with no animation.
            m_objButton.transform.localPosition = m_vPosition;
        }
    }

    public void ShowXBoxIcon(bool bIsShow)
    {
        if (m_objXBoxIcon != null)
        {
            // An inactive button never shows its icon, whatever bIsShow says.
            if (!m_objButton.activeSelf)
            {
                m_objXBoxIcon.SetActive(false);
            }
            else
            {
                m_objXBoxIcon.SetActive(bIsShow);
            }
        }
    }
}

/// <summary>
/// Used for both the under-world and trophy buttons; the trophy is mirrored horizontally through
/// the name checks below.
/// </summary>
public class GoUnderWorldButton
{
    public GameObject m_objButton = null;
    private GameObject m_objXBox_RT = null;

    private UIAnimation m_aniButtonAnimation = null;

    /// <summary>
    /// Shown position; the hidden spot is 100 units lower, e.g. (-40, -60), and for the trophy x is
    /// negated, giving (40, 40) shown and (40, -60) hidden.
    /// </summary>
    private Vector3 m_vShowPos = new Vector3(-40f, 40f, 0f);

    public void OnInitialize(string strButtonName)
    {
        m_objButton = GameObject.Find(strButtonName);
        if (m_objButton != null)
        {
            m_aniButtonAnimation = m_objButton.GetComponent<UIAnimation>();
            // Overwrites the UIAnimation's stored original position, so BackToOrinalPostion
            // returns the button to the hidden spot below the shown one.
            m_aniButtonAnimation.originalPos = new Vector3(m_vShowPos.x, m_vShowPos.y - 100f, 0);
            if (m_objButton.name == "TrophyButton")
            {
                m_aniButtonAnimation.originalPos = new Vector3(m_vShowPos.x * -1f, m_vShowPos.y - 100f, 0);
            }
            // Starts the button off screen at the hidden position.
            m_objButton.transform.localPosition = m_aniButtonAnimation.originalPos;
            m_objXBox_RT = m_objButton.transform.Find("XBox_RT").gameObject;
        }
    }

    public void OnShow()
    {
        SaveDataManager.GetInstance.GetUnderworldWarningLock(GameContext.GetInstance.ThemeLevel);
        if (m_objButton != null)
        {
            // The collider is enabled before the early return, so a button that is already shown
            // stays clickable.
            BoxCollider bCollider = m_objButton.GetComponent<BoxCollider>();
            if (bCollider != null)
                bCollider.enabled = true;

            // A world-space y above -130 is treated as already on screen, so the slide-in is not
            // restarted.
            if (m_aniButtonAnimation.transform.position.y > -130f)
            {
                Debug.Log("already shown, return");
                return;
            }
            else
            {
                // Re-applies the hidden origin and snaps there, so each slide-in starts from the
                // same place.
                m_aniButtonAnimation.originalPos = new Vector3(m_vShowPos.x, m_vShowPos.y - 100f, 0);
                if (this.m_objButton.name == "TrophyButton")
                {
                    m_aniButtonAnimation.originalPos = new Vector3(m_vShowPos.x * -1f, m_vShowPos.y - 100f, 0f);
                }
                m_objButton.transform.localPosition = m_aniButtonAnimation.originalPos;
                if (m_objButton != null)
                {
                    if (m_objButton.name == "TrophyButton")
                    {
                        // The trophy slides to the mirrored show position, e.g. (40, 40), and
                        // returns early so the default move below does not also run.
                        m_aniButtonAnimation.MoveUI(new Vector3(m_vShowPos.x * -1f, m_vShowPos.y, m_vShowPos.z), 1.0f, iTween.EaseType.easeOutExpo);
                        return;
                    }
                    m_aniButtonAnimation.MoveUI(m_vShowPos, 1.0f, iTween.EaseType.easeOutExpo);
                }
            }
        }
    }

    public void OnHide()
    {
        if (m_objButton != null)
        {
            BoxCollider bCollider = m_objButton.GetComponent<BoxCollider>();
            if (bCollider != null)
                bCollider.enabled = false;
            // Takes a second to slide back, matching the one-second slide-in, and hides the RT
            // icon right away. OnInitialize must have found the button, since the animation and
            // icon are dereferenced here.
            m_aniButtonAnimation.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutExpo);
            m_objXBox_RT.SetActive(false);
        }
    }

    public void ShowXBoxIcon(bool bIsShow)
    {
        if (m_objXBox_RT != null)
        {
            // Same rule as SelectThemeButton: no icon on an inactive button.
            if (!m_objButton.activeSelf)
            {
                m_objXBox_RT.SetActive(false);
            }
            else
            {
                m_objXBox_RT.SetActive(bIsShow);
            }
        }
    }
}

/// <summary>
/// テーマ画面全体を指し示す
/// </summary>
public class ThemePanel : MonoBehaviour
{
    SelectThemeButton m_btnSelectThemePrev = null;
    SelectThemeButton m_btnSelectThemeNext = null;
    public GoUnderWorldButton m_btnGoUnderWorld = null;
    GoUnderWorldButton m_btnTrophy = null;

    private readonly int firstThemeLevel = 1;
    private readonly int lastThemeLevel = 4;
    private UIAnimation ani_BtnUnder = null;
    private ParticleSystem ps = null;

    private GameContext gc;

    /// <summary>
    /// Builds the wrappers once, when the component is first loaded, rather than on each enable.
    /// </summary>
    void Awake()
    {
        Initialization();
    }

    void Update()
    {
        if (m_btnSelectThemePrev != null)
            m_btnSelectThemePrev.ShowXBoxIcon(GameContext.GetInstance.IsGamePadConnected);
        if (m_btnSelectThemeNext != null)
            m_btnSelectThemeNext.ShowXBoxIcon(GameContext.GetInstance.IsGamePadConnected);
        // The trophy is created alongside the under-world button in Initialization, so the one
        // null check covers both.
        if (m_btnGoUnderWorld != null)
        {
            m_btnGoUnderWorld.ShowXBoxIcon(GameContext.GetInstance.IsGamePadConnected);
            m_btnTrophy.ShowXBoxIcon(GameContext.GetInstance.IsGamePadConnected);
        }
    }

    public void MoveIn()
    {
        OnUpdateThemePanel();
    }

	/// <summary>
	/// Hides every button; the arrows go through the Show methods, which skip a missing wrapper.
	/// </summary>
	public void MoveOut()
	{
        ShowNextThemeButton(false);
        ShowPrevThemeButton(false);

        m_btnGoUnderWorld.OnHide();
        m_btnTrophy.OnHide();
	}

    public void OnUpdateThemePanel()
    {
        // If no ControlUIPanels object is found, nothing is shown or hidden.
        GameObject objControlUIPanel = GameObject.Find("ControlUIPanels");
        if (objControlUIPanel != null)
        {
            ControlUIPanel.SceneState eState = objControlUIPanel.GetComponent<ControlUIPanel>().GetSceneState();
            this.UpdatePrevThemeButton(eState);
            this.UpdateNextThemeButton(eState);
            this.UpdateGoUnderWorldButton();
        }
    }

    private void UpdatePrevThemeButton(ControlUIPanel.SceneState eState)
    {
        // Outside the THEME state the arrow is always hidden.
        if (eState != ControlUIPanel.SceneState.THEME)
        {
            this.ShowPrevThemeButton(false);
            return;
        }
        GameContext gContext = GameContext.GetInstance;

        bool isShowButton = true;
        // No previous arrow at theme 1 or theme 5; e.g. theme 2 shows it and theme 5 hides it.
        if (gContext.ThemeLevel == this.firstThemeLevel || gContext.ThemeLevel == 5)
            isShowButton = false;

        this.ShowPrevThemeButton(isShowButton);
    }

    private void ShowPrevThemeButton(bool bIsShow)
    {
        if (m_btnSelectThemePrev == null)
            return;

        if (bIsShow)
            m_btnSelectThemePrev.OnShow();
        else
            m_btnSelectThemePrev.OnHide();
    }

    private void UpdateNextThemeButton(ControlUIPanel.SceneState eState)
    {
        if (eState != ControlUIPanel.SceneState.THEME)
        {
            this.ShowNextThemeButton(false);
            return;
        }

        GameContext gContext = GameContext.GetInstance;
        SaveDataManager sdManager = SaveDataManager.GetInstance;

        bool isShowButton = true;

        // No next arrow at theme 4 or theme 8; e.g. theme 3 shows it and theme 4 hides it.
        if (gContext.ThemeLevel == this.lastThemeLevel || gContext.ThemeLevel == 8)
            isShowButton = false;

        this.ShowNextThemeButton(isShowButton);
    }

    private void ShowNextThemeButton(bool bIsShow)
    {
        if (m_btnSelectThemeNext == null)
            return;

        if (bIsShow)
            m_btnSelectThemeNext.OnShow();
        else
            m_btnSelectThemeNext.OnHide();
    }

    public void UpdateGoUnderWorldButton()
    {
        if (m_btnGoUnderWorld == null) return;
        // In the under-world only the under-world button is hidden and the trophy is left as it
        // was; otherwise both slide in.
        if (GameContext.GetInstance.IsUnderWorld)
        {
            m_btnGoUnderWorld.OnHide();
        }

        else
        {
            m_btnGoUnderWorld.OnShow();
            m_btnTrophy.OnShow();
        }
    }

    public void Initialization()
    {
        gc = GameContext.GetInstance;

        // On a repeat call the existing arrows snap to their shown positions instead of being
        // rebuilt.
        if (m_btnSelectThemePrev == null)
        {
            m_btnSelectThemePrev = new SelectThemeButton();
            m_btnSelectThemePrev.Initialize("PrevButton", "XBox_LB", new Vector3(40.0f, 15.0f, 0.0f), new Vector3(-40.0f, 15.0f, 0.0f), UIAnimation.Direction.LEFT);
        }
        else
        {
            m_btnSelectThemePrev.ResetPosition();
        }

        if (m_btnSelectThemeNext == null)
        {
            m_btnSelectThemeNext = new SelectThemeButton();
            m_btnSelectThemeNext.Initialize("NextButton", "XBox_RB", new Vector3(-40.0f, 15.0f, 0.0f), new Vector3(40.0f, 15.0f, 0.0f), UIAnimation.Direction.RIGHT);
        }
        else
        {
            m_btnSelectThemeNext.ResetPosition();
        }

        // The under-world and trophy wrappers are created only once; RefreshLanguage re-runs their
        // lookup and positioning.
        if (m_btnGoUnderWorld == null)
        {
            m_btnGoUnderWorld = new GoUnderWorldButton();
            m_btnGoUnderWorld.OnInitialize("GoUnderWorldButton");
        }

        if (m_btnTrophy == null)
        {
            m_btnTrophy = new GoUnderWorldButton();
            m_btnTrophy.OnInitialize("TrophyButton");
        }

        ani_BtnUnder = GameObject.Find("GoUnderWorldButton").GetComponent<UIAnimation>();
    }

    public void RefreshLanguage()
    {
        // Re-finds the button and snaps it back to its hidden position below the screen.
        m_btnGoUnderWorld.OnInitialize("GoUnderWorldButton");
    }

    public void UnlockAlarmUnderworld()
    {
        // Emits 300 particles only when a particle system has been set.
        if (ps != null)
            ps.Emit(300);
        gc.Audio.PlaySound("snd_Door_unlock");
        gc.Audio.PlaySound("snd_Exit_celebrate");
        // Clears the shared flag before refreshing the button, so the refresh sees the unlocked
        // state.
        gc.ShowUnderworldBtnEffect = false;
        UpdateGoUnderWorldButton();
        // Shakes the main camera vertically by up to 2 units for 0.75 seconds.
        iTween.ShakePosition(Camera.main.transform.gameObject, iTween.Hash("y", 2.0f, "time", 0.75f));
    }
}
