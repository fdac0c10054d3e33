/*
 * Shows the cloud-save confirmation dialog. OnEnable fills the labels; when a cloud save date
 * exists, it also lists the local and cloud gold-puzzle totals. With a gamepad, OnEnable disables
 * the image buttons and preselects Cancel. ClickButton saves on Confirm, and on either button it
 * returns the control panel to the settings state, hides the dialog and tells SettingPanel that
 * the notice closed.
 */
using UnityEngine;

public class SaveNotice : MonoBehaviour {

	public enum eDialogButtonType
	{
		DialogButton_OK,
		DialogButton_Cancel,
	}

	eDialogButtonType m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;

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

	SaveDataManager SDM;
	GameContext GC;

	bool extraNotice;

	void Update ()
	{
	}

	void Awake()
	{
		transBtnCancel = gameObject.transform.Find("Cancel");
		transBtnOK = gameObject.transform.Find("Confirm");

		btnCancel = transBtnCancel.gameObject.GetComponent<UIImageButton>();
		btnOK = transBtnOK.gameObject.GetComponent<UIImageButton>();

		SDM = SaveDataManager.GetInstance;
		GC = GameContext.GetInstance;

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
	/// An input of -1 selects Confirm and 1 selects Cancel; other values do nothing. The hover
	/// sound plays only when the selection changes, and the chosen button gets the touch sprite
	/// while the other is reset.
	/// </summary>
	void _SelectDialogButton(int _input)
	{
		if(_input == -1)
		{
			if(m_eCurrButtonType != eDialogButtonType.DialogButton_OK)
				GC.Audio.PlaySound("snd_UI_btnHover");

			m_eCurrButtonType = eDialogButtonType.DialogButton_OK;
			if (btnOK != null)
			{
				spriteBtnOK.spriteName = "popup_btn_touch";
				spriteBtnCancel.spriteName = "popup_btn";
			}
		}
		else if(_input == 1)
		{
			if(m_eCurrButtonType != eDialogButtonType.DialogButton_Cancel)
				GC.Audio.PlaySound("snd_UI_btnHover");

			m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;
			if (btnCancel != null)
			{
				spriteBtnCancel.spriteName = "popup_btn_touch";
				spriteBtnOK.spriteName = "popup_btn";
			}
		}
	}

	void OnEnable ()
	{

		// dialogBox doubles as a first-run marker, so the labels and panels are found once and
		// then reused.
		if (dialogBox == null) 
		{
			dialogBox = transform.Find ("DialogBox").GetComponent<UILabel>();
			confirmBox = transform.Find ("Confirm/DialogBox").GetComponent<UILabel>();
			cancelBox = transform.Find ("Cancel/DialogBox").GetComponent<UILabel>();
			titleBox = transform.Find ("Title").GetComponent<UILabel>();
			
			sPanel = GameObject.Find ("SettingPanel").GetComponent<SettingPanel>();
			cUIPanel = GameObject.Find ("ControlUIPanels").GetComponent<ControlUIPanel>();
		}

		confirmBox.text = GC.UIText.GetText (confirmBox.gameObject, UITextData.LIST.COMMON, 1);
		cancelBox.text = GC.UIText.GetText (cancelBox.gameObject, UITextData.LIST.COMMON, 2);

		titleBox.text = "\n" + GC.UIText.GetText (dialogBox.gameObject, UITextData.LIST.COMMON, 100);

		System.DateTime latestDate = SDM.GetLastSaveDateFromCloud ();
		// DateTime.MinValue from the cloud means no save is recorded there, so only the no-save
		// message is shown.
		if(latestDate == System.DateTime.MinValue)
			dialogBox.text = GC.UIText.GetText (dialogBox.gameObject, UITextData.LIST.COMMON, 101);
		else
		{
			dialogBox.text = GC.UIText.GetText (dialogBox.gameObject, UITextData.LIST.COMMON, 102);
			dialogBox.text += "\n" + latestDate; 
			dialogBox.text += "\n" + GC.UIText.GetText (dialogBox.gameObject, UITextData.LIST.COMMON, 106) + SDM.GetTotalGoldPuzzle();
			dialogBox.text += "\n" + GC.UIText.GetText (dialogBox.gameObject, UITextData.LIST.COMMON, 105) + SDM.GetTotalGoldPuzzleFromCloud();
		}

		if(GC.IsGamePadConnected == true)
		{
			btnOK.GetComponent<UIImageButton>().enabled = false;
			btnCancel.GetComponent<UIImageButton>().enabled = false;
			_SelectDialogButton(1);
		}
		else
		{
			btnOK.GetComponent<UIImageButton>().enabled = true;
			btnCancel.GetComponent<UIImageButton>().enabled = true;
		}
	}

	public void ClickBackButton ()
	{
		// Back goes through the Cancel path, so nothing is saved.
		ClickButton(transBtnCancel.gameObject);
	}

	void ClickButton (GameObject btn)
	{
		print ("ClickButton : " + btn.name);

		// Dispatch is by the button's object name, so the children must keep the names Confirm and
		// Cancel.
		switch(btn.name)
		{
		case "Confirm":
			GC.Audio.PlaySound("snd_ROOM_fit");

			// The save date and gold-puzzle total are recorded before the save data string is
			// built.
			SaveDataManager.GetInstance.SetLastSaveDate();
			SaveDataManager.GetInstance.SetTotalGoldPuzzle();
			string saveData = SDM.GetUserSaveData();
			print ("saveData : " + saveData);

			break;

		case "Cancel":
			break;
		}

		cUIPanel.SetSceneState (ControlUIPanel.SceneState.SETTING, true);
		cUIPanel.MoveInBackBtn ();

		this.gameObject.SetActive (false);

		GameObject go = GameObject.Find ("SettingPanel");
		if (go != null)
			go.GetComponent<SettingPanel>().OnCloseNotice();
	}


	public void Logout ()
	{
		// Logout needs OnEnable to have run once so titleBox is found, and a later OnEnable
		// overwrites these texts.
		extraNotice = true;

		titleBox.text = GC.UIText.GetText (UITextData.LIST.POPUP, 46);
		dialogBox.text = GC.UIText.GetText (UITextData.LIST.POPUP, 47);
	}
}
