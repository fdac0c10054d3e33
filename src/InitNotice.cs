/*
 * A confirmation popup that wipes all progress when confirmed. OnEnable looks up its labels and
 * the settings and control panels once, then fills in the captions. With a gamepad connected it
 * disables the touch buttons and highlights Cancel, and Update then moves the highlight with the
 * D-pad or left stick while the control panel is in NOTICE state. ClickButton does the reset only
 * for "Confirm". For either button it returns the control panel to SETTING, hides the popup and
 * tells SettingPanel the notice closed.
 */
using UnityEngine;

public class InitNotice : MonoBehaviour {

  //NGUI Label
  UILabel confirmBox;
  UILabel cancelBox;
  UILabel dialogBox;
  UILabel titleBox;

  SettingPanel sPanel;
  ControlUIPanel cUIPanel;

  UIImageButton btnCancel;
  UIImageButton btnOK;

  Transform transBtnCancel;
  Transform transBtnOK;

  UISprite spriteBtnOK;
  UISprite spriteBtnCancel;

  public enum eDialogButtonType
  {
    DialogButton_OK = 0,
    DialogButton_Cancel,
  }
  /// <summary>
  /// Starting on Cancel means the first right press makes no hover sound, while the first left
  /// press does.
  /// </summary>
  private eDialogButtonType m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;

  bool extraNotice = false;


  /// <summary>
  /// cUIPanel stays null until the first OnEnable, so input is ignored until then; left maps to -1
  /// (OK) and right to 1 (Cancel).
  /// </summary>
  void Update()
  {
    if (cUIPanel == null || cUIPanel.CurrSceneState != ControlUIPanel.SceneState.NOTICE) {
            return;
    }

    if (XBoxController.GetInstance.IsKeyUp_DPadLeft() || XBoxController.GetInstance.IsLeftStickTilted("L"))
    {
      _SelectDialogButton(-1);
    }
    else if (XBoxController.GetInstance.IsKeyUp_DPadRight() || XBoxController.GetInstance.IsLeftStickTilted("R"))
    {
      _SelectDialogButton(1);
    }
  }

  /// <summary>
  /// Awake runs before OnEnable, so the button sprites exist before OnEnable's gamepad branch
  /// highlights one of them; both start as the plain "popup_btn" sprite.
  /// </summary>
  void Awake()
  {
    transBtnCancel = gameObject.transform.Find("Cancel");
    transBtnOK = gameObject.transform.Find("Confirm");

    btnCancel = transBtnCancel.gameObject.GetComponent<UIImageButton>();
    btnOK = transBtnOK.gameObject.GetComponent<UIImageButton>();

    if (transBtnCancel != null && btnCancel != null)
    {
      btnCancel.GetComponentInChildren<UISprite>();

      spriteBtnCancel = btnCancel.GetComponentInChildren<UISprite>();
			spriteBtnCancel.spriteName = "popup_btn";
    }

    if (transBtnOK != null && btnOK != null)
    {
      btnOK.GetComponentInChildren<UISprite>();

      spriteBtnOK = btnOK.GetComponentInChildren<UISprite>();
			spriteBtnOK.spriteName = "popup_btn";
    }
  }

  /// <summary>
  /// Values other than -1 and 1 change nothing. The hover sound plays only when the selection
  /// actually changes, and the chosen button gets "popup_btn_touch" while the other is set back to
  /// "popup_btn", so exactly one looks highlighted.
  /// </summary>
  private void _SelectDialogButton(int _input)
  {
    if (_input == -1)
    {
      if (m_eCurrButtonType != eDialogButtonType.DialogButton_OK)
      {
        GameContext.GetInstance.Audio.PlaySound("snd_UI_btnHover");
      }

      m_eCurrButtonType = eDialogButtonType.DialogButton_OK;

      if (btnOK != null)
      {
        spriteBtnOK.spriteName = "popup_btn_touch";
        spriteBtnCancel.spriteName = "popup_btn";
      }
    }
    else if (_input == 1)
    {
      if (m_eCurrButtonType != eDialogButtonType.DialogButton_Cancel)
      {
        GameContext.GetInstance.Audio.PlaySound("snd_UI_btnHover");
      }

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
    // dialogBox being null marks that the child and scene lookups have not run yet, so they happen
    // on the first enable only and are reused afterwards.
    if (dialogBox == null)
    {
      dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
      confirmBox = transform.Find("Confirm/DialogBox").GetComponent<UILabel>();
      cancelBox = transform.Find("Cancel/DialogBox").GetComponent<UILabel>();
      titleBox = transform.Find("Title").GetComponent<UILabel>();

      sPanel = GameObject.Find("SettingPanel").GetComponent<SettingPanel>();
      cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
    }

    GameContext gc = GameContext.GetInstance;

    // Captions are re-read from COMMON entries 1 and 2 on every enable, so a language change shows
    // up the next time the popup opens.
    confirmBox.text = gc.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
    cancelBox.text = gc.UIText.GetText(cancelBox.gameObject, UITextData.LIST.COMMON, 2);

    // Both branches set the same dialog and title text; they differ only in whether the image
    // buttons take clicks and whether Cancel is pre-highlighted for the pad.
    if (gc.IsGamePadConnected)
    {
      btnOK.enabled = false;
      btnCancel.enabled = false;
      dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 45);
      titleBox.text = "\n" + gc.UIText.GetText(titleBox.gameObject, UITextData.LIST.COMMON, 23);

      _SelectDialogButton(1);
    }

    else
    {
      btnOK.enabled = true;
      btnCancel.enabled = true;
      dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.POPUP, 45);
      titleBox.text = "\n" + gc.UIText.GetText(titleBox.gameObject, UITextData.LIST.COMMON, 23);
    }
  }

  /// <summary>
  /// The back action is treated exactly as a Cancel press.
  /// </summary>
  public void ClickBackButton()
  {
    ClickButton(btnCancel.gameObject);
  }

  /// <summary>
  /// Buttons are told apart by GameObject name; any name other than "Confirm" skips the reset but
  /// still runs the closing steps below.
  /// </summary>
  void ClickButton(GameObject btn)
  {
    print("ClickButton : " + btn.name);

    switch (btn.name)
    {
      // The StageSelectNew result is dereferenced directly, so one must exist in the scene when
      // Confirm is pressed.
      case "Confirm":
        GameContext.GetInstance.Audio.PlaySound("snd_Bell");

		SaveDataManager.GetInstance.ResetAllData(true);


		GameContext.GetInstance.ResetPlayedStageInfo();

		(FindObjectOfType(typeof(StageSelectNew)) as StageSelectNew).ResetSelectStagePanel();
		FindObjectOfType(typeof(ThemePanel));

		break;
      case "Cancel":
        break;
    }
  
    // Closing runs in this order: scene state back to SETTING, back button moved in, popup
    // deactivated, then SettingPanel, found again by name and skipped if absent, is notified.
    cUIPanel.SetSceneState(ControlUIPanel.SceneState.SETTING, true);
    cUIPanel.MoveInBackBtn();
    gameObject.SetActive(false);

    GameObject settingPanel = GameObject.Find("SettingPanel");
    if (settingPanel != null)
    {
      SettingPanel sp = settingPanel.GetComponent<SettingPanel>();
      sp.OnCloseNotice();
    }
  }

	/// <summary>
	/// Overwrites title and dialog with POPUP entries 46 and 47 without the leading newline that
	/// OnEnable adds; it needs the labels cached, so OnEnable must have run once.
	/// </summary>
	public void Logout()
	{
		extraNotice = true;

		GameContext gc = GameContext.GetInstance;
		titleBox.text = gc.UIText.GetText(UITextData.LIST.POPUP, 46);
		dialogBox.text = gc.UIText.GetText(UITextData.LIST.POPUP, 47);
	}
}
