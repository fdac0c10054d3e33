/*
 * Shows a support notice with contact details and handles closing it and gamepad selection.
 * OnEnable fills a localized title and confirm label plus three fixed contact lines. On a
 * connected gamepad it also disables the OK button component and selects Cancel. Update reacts to
 * left/right input only while the ControlUIPanel found in OnEnable is in the NOTICE state.
 * ClickButton runs the chosen action (sending mail or opening one of two web pages), then returns
 * the panel to SETTING, hides this object and informs the SettingPanel.
 */
using UnityEngine;
using System;

public class SupportNotice : MonoBehaviour {

    public UILabel confirmBox;   
    public UILabel titleBox;
    public UILabel dialogBox1, dialogBox2, dialogBox3;

    private SettingPanel	sPanel = null;
    private ControlUIPanel	cUIPanel = null;
    public UIImageButton	btnOK;
    public UISprite			spriteBtnOK;

    public enum eDialogButtonType
    {
        DialogButton_OK = 0,
        DialogButton_Cancel
    }
    /// <summary>
    /// On the first enable the state is already Cancel, so the +1 selection made there plays no
    /// hover sound; the value carries over to later enables.
    /// </summary>
    private eDialogButtonType m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;

    void Update()
    {
        // cUIPanel is set in OnEnable, so input is ignored before the first enable, when no
        // ControlUIPanel exists, or in any other scene state.
        if (cUIPanel == null || cUIPanel.CurrSceneState != ControlUIPanel.SceneState.NOTICE)
            return;

        // Left (D-pad release or stick) picks OK and right picks Cancel; left is checked first, so
        // if both fire in one frame only OK is selected.
        if (XBoxController.GetInstance.IsKeyUp_DPadLeft() || XBoxController.GetInstance.IsLeftStickTilted("L"))
        {
            _SelectDialogButton(-1);
            return;
        }
        else if (XBoxController.GetInstance.IsKeyUp_DPadRight() || XBoxController.GetInstance.IsLeftStickTilted("R"))
        {
            _SelectDialogButton(+1);
            return;
        }
    }

    /// <summary>
    /// An _input of -1 selects OK and +1 selects Cancel; any other value changes nothing, and the
    /// hover sound plays only when the selection actually changes.
    /// </summary>
    private void _SelectDialogButton(int _input)
    {
        if (_input == -1)
        {
            if(m_eCurrButtonType != eDialogButtonType.DialogButton_OK)
                GameContext.GetInstance.Audio.PlaySound("snd_UI_btnHover");
            m_eCurrButtonType = eDialogButtonType.DialogButton_OK;
            if (btnOK != null)
            {
                // Only the OK branch switches a sprite to its highlighted look; the Cancel branch
                // changes no sprite.
                spriteBtnOK.spriteName = "popup_btn_touch";
                return;
            }
        }
        else if (_input == +1)
        {
            if (m_eCurrButtonType != eDialogButtonType.DialogButton_Cancel)
                GameContext.GetInstance.Audio.PlaySound("snd_UI_btnHover");
            m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;
        }
    }

    void OnEnable()
    {
        // The child labels are looked up only while dialogBox1 is unassigned, so later enables
        // reuse them.
        if (dialogBox1 == null) {
            dialogBox1 = transform.Find("DialogBox").GetComponent<UILabel>();
            confirmBox = transform.Find("Confirm/DialogBox").GetComponent<UILabel>();
            titleBox = transform.Find("Title").GetComponent<UILabel>();
        }

        sPanel = FindObjectOfType<SettingPanel>();
        cUIPanel = FindObjectOfType<ControlUIPanel>();

        GameContext gameContext = GameContext.GetInstance;

        // Text comes from the COMMON list: entry 1 for the confirm label and entry 14 for the
        // title.
        confirmBox.text = gameContext.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);

        dialogBox1.text = "contact@selrilor.example";
        dialogBox2.text = "fb.me/SelriLor";
        dialogBox3.text = "@SelriLor";
		titleBox.text = gameContext.UIText.GetText(dialogBox1.gameObject, UITextData.LIST.COMMON, 14);

        // With a gamepad the OK button component is disabled and Cancel is preselected, so
        // selection is driven by the input read in Update.
        if (gameContext.IsGamePadConnected)
        {
            btnOK.enabled = false;
            _SelectDialogButton(+1);
        }
        else
        {
            btnOK.enabled = true;
        }
    }


    // The back button closes the dialog the way Confirm does (ControlUIPanel sends it to every notice).
    public void ClickBackButton()
    {
        ClickButton(btnOK.gameObject);
    }

    /// <summary>
    /// Every button name, including Confirm, Cancel and any unmatched name, ends in the same
    /// closing steps below.
    /// </summary>
    void ClickButton(GameObject btn)
    {
        switch (btn.name)
        {
            case "Open1":
                    SendMail();
                    break;
            case "Open2":
                    Application.OpenURL("https://www.facebook.com/selrilor");
                    break;
            case "Open3":
                    Application.OpenURL("https://twitter.com/SelriLor");
                    break;
            case "Confirm":
                    break;
            case "Cancel":
                    break;
        }

        // Closing order: the scene state goes back to SETTING, the back button is moved in, this
        // notice is deactivated, and then the SettingPanel object found by name, if any, is told
        // the notice closed.
        cUIPanel.SetSceneState(ControlUIPanel.SceneState.SETTING, true);

        cUIPanel.MoveInBackBtn();
        gameObject.SetActive(false);

        GameObject settingPanel = GameObject.Find("SettingPanel");
        if (settingPanel != null)
        {
            settingPanel.GetComponent<SettingPanel>().OnCloseNotice();
        }
    }

    public void SendMail()
    {
        GameContext gameContext = GameContext.GetInstance;

        string email = "contact@selrilor.example";
        string subject = EscapeURL(gameContext.UIText.GetText(UITextData.LIST.COMMON, 29));
        // The body is localized COMMON entry 30 followed by a separator block holding the device
        // model and OS, so the message carries the sender's device details.
        string body = EscapeURL(gameContext.UIText.GetText(UITextData.LIST.COMMON, 30)
            + "\n\n\n\n________\n\n"
            + "Device Model : " + SystemInfo.deviceModel + "\n\n"
            + "Device OS : " + SystemInfo.operatingSystem + "\n"
            + "________");

        // Builds a mailto URI with the escaped subject and body as query parameters and hands it
        // to the OS through Application.OpenURL.
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string EscapeURL(string url)
    {
        // UnityWebRequest.EscapeURL encodes spaces as '+', which a mailto link does not read as a
        // space, so each '+' becomes %20; a literal plus in the text was already escaped to %2B
        // and is untouched.
        return UnityEngine.Networking.UnityWebRequest.EscapeURL(url).Replace("+", "%20");
    }
}
