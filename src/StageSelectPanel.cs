/*
 * Drives the two arrow buttons that switch the stage-select screen between stage layer 1 and layer
 * 2, either by click or by the gamepad LB/RB buttons while the parent ControlUIPanel is in the
 * STAGES state. A layer switch refills the stage list through StageSelectNew, stores the new layer
 * in the shared GameContext, slides in the arrow leading back and slides out the arrow just used.
 * Button input is locked while the switch runs. Initialization must run, via OnEnable, before
 * Update, MoveIn or MoveOut, because they dereference the objects it looks up.
 */
using UnityEngine;

public class StageSelectPanel : MonoBehaviour 
{
    private UIAnimation ani_NextLayer;
    private UIAnimation ani_PrevLayer;

    /// <summary>
    /// On-screen targets for MoveUI; hiding goes back to each UIAnimation's own stored position
    /// instead, so these only set where the arrows appear.
    /// </summary>
    private Vector3 pos_NextLayer = new Vector3(-40, 15, 0);
    private Vector3 pos_PrevLayer = new Vector3(40, 15, 0);

    private readonly int firstThemeLevel = 1;
    private readonly int lastThemeLevel = 4;

    private StageSelectNew stageSelectNew;
    private ControlUIPanel cUIPanel;

    private GameObject m_objXBoxHelpPanel = null;
    private GameObject m_objXBoxLB = null;
    private GameObject m_objXBoxRB = null;

    void OnEnable()
    {
        Initialization();
    }

    void Update()
    {
        // Gamepad input and help icons are handled only in the STAGES state, so LB/RB do nothing
        // on other screens.
        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.STAGES)
        {
            if (XBoxController.GetInstance.IsKeyUp_LB() == true)
                ClickPrevLayer();

            if (XBoxController.GetInstance.IsKeyUp_RB() == true)
                ClickNextLayer();

            // Re-evaluated every frame so the help icons follow a gamepad being plugged in or
            // removed.
            ShowXBoxHelpObject(m_objXBoxHelpPanel);
            ShowXBoxHelpObject(m_objXBoxLB);
            ShowXBoxHelpObject(m_objXBoxRB);
        }
    }

    private void ShowXBoxHelpObject(GameObject objHelp)
    {
        if (objHelp != null)
        {
            objHelp.SetActive(GameContext.GetInstance.IsGamePadConnected);
        }
    }

    public void MoveIn()
    {
        GameContext gContext = GameContext.GetInstance;

        // Layer 1 shows only the arrow to layer 2, and layer 2 shows only the arrow back; any
        // other layer value moves neither arrow.
        if (gContext.LayerLevel == 1)
            ani_NextLayer.MoveUI(pos_NextLayer, 0.5f, iTween.EaseType.easeOutExpo);

        else if (gContext.LayerLevel == 2)
            ani_PrevLayer.MoveUI(pos_PrevLayer, 0.5f, iTween.EaseType.easeOutExpo);
        ShowXBoxHelpObject(m_objXBoxHelpPanel);
        ShowXBoxHelpObject(m_objXBoxLB);
        ShowXBoxHelpObject(m_objXBoxRB);
    }

    public void MoveOut()
    {
        // Both arrows are sent back whatever the current layer, so calling this when one is
        // already hidden is harmless.
        ani_NextLayer.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutExpo);
        ani_PrevLayer.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutExpo);

        m_objXBoxHelpPanel.SetActive(false);
        m_objXBoxLB.SetActive(false);
        m_objXBoxRB.SetActive(false);
    }

    public void MoveInByName(string name)
    {
        switch (name)
        {
            case "NextLayer":
                ani_NextLayer.MoveUI(pos_NextLayer, 0.5f, iTween.EaseType.easeOutExpo);
                // The bounce runs after the slide-in starts, pushing the arrow in the direction it
                // points (right for next, left for prev).
                ani_NextLayer.BounceUI(UIAnimation.Direction.RIGHT, 5.0f, 0.1f);
                break;
            case "PrevLayer":
                ani_PrevLayer.MoveUI(pos_PrevLayer, 0.5f, iTween.EaseType.easeOutExpo);
                ani_PrevLayer.BounceUI(UIAnimation.Direction.LEFT, 5.0f, 0.1f);
                break;
        }
    }

    public void HidePanel()
    {
        m_objXBoxHelpPanel.SetActive(false);
        m_objXBoxLB.SetActive(false);
        m_objXBoxRB.SetActive(false);

        MoveOutByName("NextLayer");
        MoveOutByName("PrevLayer");
        MoveOutByName("BotNextLayer");
        MoveOutByName("BotPrevLayer");
    }

    public void MoveOutByName(string name)
    {
        // Names without a matching case, such as the two "Bot" names passed by HidePanel, fall
        // through with no effect.
        switch (name)
        {
            case "NextLayer":
                ani_NextLayer.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutExpo);
                break;
            case "PrevLayer":
                ani_PrevLayer.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutExpo);
                break;
        }
    }

    void ClickNextLayer()
    {
        GameContext gContext = GameContext.GetInstance;

        // Ignores the click while a notice is up or buttons are globally disabled, which also
        // stops a second press while a switch is still animating.
        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE ||
            gContext.UIButtonController.ButtonEnabled == false)
            return;

        if (gContext.LayerLevel == 2)
            return;

        // Theme levels of 5 and above never switch layers here.
        if (gContext.ThemeLevel >= 5)
            return;

        // Locks all buttons before the stage list is rebuilt and the arrows animate, then unlocks
        // them at the end of the method.
        gContext.UIButtonController.SetButtonEnabled(false, false, 0.5f);

        stageSelectNew.PopulateSelectStage(gContext.ThemeLevel, 2);
        stageSelectNew.DropDownSelectStage(1);

        // The layer is stored before SetLayerChange so that call receives the new value, e.g.
        // ThemeLevel 3 moving up passes (3, 2).
        gContext.LayerLevel = 2;
        MoveInByName("PrevLayer");
        MoveOutByName("NextLayer");

        cUIPanel.SetLayerChange(gContext.ThemeLevel, gContext.LayerLevel);

        gContext.Audio.PlaySound("snd_UI_levelSelect_AnneWalk");
        gContext.UIButtonController.SetButtonEnabled(true, false, 0.5f);

        stageSelectNew.OnLayerChanged();
    }

    void ClickPrevLayer()
    {
        GameContext gContext = GameContext.GetInstance;

        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE ||
            gContext.UIButtonController.ButtonEnabled == false)
            return;

        if (gContext.LayerLevel == 1)
            return;

        if (gContext.ThemeLevel >= 5)
            return;

        gContext.UIButtonController.SetButtonEnabled(false, false, 0.5f);

        // Mirror of ClickNextLayer: the list is rebuilt for layer 1, and DropDownSelectStage gets
        // 2, the other layer number.
        stageSelectNew.PopulateSelectStage(gContext.ThemeLevel, 1);
        stageSelectNew.DropDownSelectStage(2);

        gContext.LayerLevel = 1;
        MoveInByName("NextLayer");
        MoveOutByName("PrevLayer");

        cUIPanel.SetLayerChange(gContext.ThemeLevel, gContext.LayerLevel);

        gContext.Audio.PlaySound("snd_UI_levelSelect_AnneWalk");
        gContext.UIButtonController.SetButtonEnabled(true, false, 0.5f);

        stageSelectNew.OnLayerChanged();
    }

    void Initialization()
    {
        // Lookups run only on the first enable; later OnEnable calls reuse the cached references.
        if (this.ani_NextLayer == null)
        {
            // GameObject.Find only finds active objects, so NextLayer, PrevLayer and Stages must
            // be active when this panel is first enabled.
            this.ani_NextLayer = GameObject.Find("NextLayer").GetComponent<UIAnimation>();
            this.ani_PrevLayer = GameObject.Find("PrevLayer").GetComponent<UIAnimation>();

            this.stageSelectNew = GameObject.Find("Stages").GetComponent<StageSelectNew>();

            // The parent must carry a ControlUIPanel, since Update and both click handlers query
            // it without a null check.
            this.cUIPanel = this.transform.parent.GetComponent<ControlUIPanel>();

            m_objXBoxHelpPanel = this.transform.Find("XBox_HelpPanel").gameObject;
            m_objXBoxHelpPanel.SetActive(false);   

            // transform.Find searches children by name, so the LB and RB icons live under the
            // arrow they belong to.
            m_objXBoxLB = GameObject.Find("PrevLayer").transform.Find("XBox_LB").gameObject;
            m_objXBoxLB.SetActive(false);

            m_objXBoxRB = GameObject.Find("NextLayer").transform.Find("XBox_RB").gameObject;
            m_objXBoxRB.SetActive(false);
        }
    }
}
