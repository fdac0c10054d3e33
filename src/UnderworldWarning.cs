/*
 * Shows the underworld warning popup with Confirm and Cancel, driven by mouse or gamepad. Awake
 * caches the two child buttons and their sprites. OnEnable fills the localized texts and, on a
 * gamepad, disables the button components and preselects Cancel. While ControlUIPanel is in
 * NOTICE, Update moves the selection with left/right and fires it with A. ClickButton either calls
 * SaveDataManager.SetUnderworldWarningLock for the current theme and rings a bell, or switches
 * back to the normal world; 0.1 s later ResetState returns the panel to THEME and hides the popup.
 */
using UnityEngine;

public class UnderworldWarning : MonoBehaviour {

    private UILabel confirmBox, cancelBox, dialogBox, titleBox;
    private ControlUIPanel cUIPanel;
    private UIImageButton btnCancel, btnOK;
    private Transform transBtnCancel, transBtnOK;
    private UISprite spriteBtnOK, spriteBtnCancel;
    private bool extraNotice = false;
    public enum eDialogButtonType
    {
        DialogButton_OK = 0,
        DialogButton_Cancel
    }
    /// <summary>
    /// Carries over between enables and starts at Cancel.
    /// </summary>
    private eDialogButtonType m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;

    void Update()
    {
        // cUIPanel is found in OnEnable, so input is ignored until then and whenever another scene
        // state is active.
        if (cUIPanel == null || cUIPanel.CurrSceneState != ControlUIPanel.SceneState.NOTICE)
            return;

        if (XBoxController.GetInstance.IsKeyUp_DPadLeft() || XBoxController.GetInstance.IsLeftStickTilted("L"))
        {
            _SelectDialogButton(-1);
        }
        else if (XBoxController.GetInstance.IsKeyUp_DPadRight() || XBoxController.GetInstance.IsLeftStickTilted("R"))
        {
            _SelectDialogButton(+1);
        }

        // A is read in the same frame as the direction, so a frame with both a direction and A
        // fires the newly selected button.
        if (XBoxController.GetInstance.IsKeyUp_A())
        {
            switch (m_eCurrButtonType)
            {
                case eDialogButtonType.DialogButton_OK:
                    ClickButton(transBtnOK.gameObject);
                    return;
                case eDialogButtonType.DialogButton_Cancel:
                    ClickButton(transBtnCancel.gameObject);
                    return;
            }
        }
    }

    void Awake()
    {
        // The child names Cancel and Confirm must match the names ClickButton switches on.
        transBtnCancel = gameObject.transform.Find("Cancel");
        transBtnOK = gameObject.transform.Find("Confirm");
        btnCancel = transBtnCancel.gameObject.GetComponent<UIImageButton>();
        btnOK = transBtnOK.gameObject.GetComponent<UIImageButton>();
        // Both sprites start in their unhighlighted look.
        if (transBtnCancel != null && btnCancel != null)
        {
            btnCancel.GetComponentInChildren<UISprite>();
            spriteBtnCancel = btnCancel.GetComponentInChildren<UISprite>();
            spriteBtnCancel.spriteName = "popup_btn";
        }
        if(transBtnOK != null && btnOK != null)
        {
            btnOK.GetComponentInChildren<UISprite>();
            spriteBtnOK = btnOK.GetComponentInChildren<UISprite>();
            spriteBtnOK.spriteName = "popup_btn";
        }
    }

    /// <summary>
    /// -1 highlights OK and unhighlights Cancel, +1 does the reverse; the hover sound plays only
    /// when the selection actually changes.
    /// </summary>
    private void _SelectDialogButton(int _input)
    {
        if (_input == -1)
        {
            if (m_eCurrButtonType != eDialogButtonType.DialogButton_OK)
                GameContext.GetInstance.Audio.PlaySound("snd_UI_btnHover");
            m_eCurrButtonType = eDialogButtonType.DialogButton_OK;
            if (btnOK != null)
            {
                spriteBtnOK.spriteName = "popup_btn_touch";
                spriteBtnCancel.spriteName = "popup_btn";
                return;
            }
        }
        else if (_input == +1)
        {
            if (m_eCurrButtonType != eDialogButtonType.DialogButton_Cancel)
                GameContext.GetInstance.Audio.PlaySound("snd_UI_btnHover");
            m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;
            if (btnCancel != null)
            {
                spriteBtnCancel.spriteName = "popup_btn_touch";
                spriteBtnOK.spriteName = "popup_btn";
            }
        }

    }

    void OnEnable()
    {
        // The labels and the panel are looked up once, on the first enable, by child name and
        // object name.
        if(dialogBox == null) {
            dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
            confirmBox = transform.Find("Confirm/DialogBox").GetComponent<UILabel>();
            cancelBox = transform.Find("Cancel/DialogBox").GetComponent<UILabel>();
            titleBox = transform.Find("Title").GetComponent<UILabel>();
            cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
        }

        GameContext gameContext = GameContext.GetInstance;

        // COMMON entries 1 and 2 label the buttons; POPUP entries 46 and 47 give the title and the
        // body.
        confirmBox.text = gameContext.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
        cancelBox.text = gameContext.UIText.GetText(cancelBox.gameObject, UITextData.LIST.COMMON, 2);
        titleBox.text = gameContext.UIText.GetText(titleBox.gameObject, UITextData.LIST.POPUP, 46);
        dialogBox.text = gameContext.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 47);

        // With a gamepad the button components are disabled so selection runs only through Update,
        // and Cancel is preselected.
        if (gameContext.IsGamePadConnected)
        {
            btnOK.enabled = false;
            btnCancel.enabled = false;
            _SelectDialogButton(+1);
        }
        else
        {
            btnOK.enabled = true;
            btnCancel.enabled = true;
        }
    }

    /// <summary>
    /// Back acts as Cancel, switching to the normal world.
    /// </summary>
    public void ClickBackButton()
    {
        ClickButton(transBtnCancel.gameObject);
    }

    void ClickButton(GameObject btn)
    {
        print("ClickButton : " + btn.name);

        GameContext gameContext = GameContext.GetInstance;

        switch (btn.name)
        {
            case "Confirm":
                // The lock index is the theme level minus 4, so theme level 6 writes index 2 with
                // a value of 0.
                SaveDataManager.GetInstance.SetUnderworldWarningLock((gameContext.ThemeLevel - 4), 0);
                gameContext.Audio.PlaySound("snd_Bell");
                break;
            case "Cancel":
                FindObjectOfType<ThemeSelect>().ChangeToNormalWorld();
                break;
        }

        // CancelInvoke drops any reset still pending, so two clicks within 0.1 s lead to a single
        // ResetState.
        CancelInvoke();
        Invoke("ResetState", 0.1f);
    }
    /// <summary>
    /// Runs after the delay: the scene state goes back to THEME, the back button is moved in, and
    /// the popup is deactivated.
    /// </summary>
    void ResetState()
    {
        cUIPanel.SetSceneState(ControlUIPanel.SceneState.THEME, true);

        cUIPanel.MoveInBackBtn();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Sets extraNotice and reloads the same POPUP title and body entries that OnEnable uses.
    /// </summary>
    public void Logout()
    {
        extraNotice = true;
        GameContext gameContext = GameContext.GetInstance;
        titleBox.text = gameContext.UIText.GetText(UITextData.LIST.POPUP, 46);
        dialogBox.text = gameContext.UIText.GetText(UITextData.LIST.POPUP, 47);
    }
}
