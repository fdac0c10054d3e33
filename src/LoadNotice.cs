/*
 * A popup offering to replace local progress with the cloud save. On enable it reads the cloud
 * save date: with no cloud save it hides OK and centres Cancel. Otherwise it lists the date and
 * the cloud and local gold puzzle totals and shows both buttons. Confirm reloads the game only
 * when the cloud total is higher; otherwise it refuses and leaves the popup open. Update is empty,
 * so with a gamepad the highlight stays on Cancel.
 */
using UnityEngine;

public class LoadNotice : MonoBehaviour {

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
	/// Starts on Cancel, matching the button pre-highlighted for a gamepad.
	/// </summary>
	private eDialogButtonType m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;

	SaveDataManager SDM;
	GameContext GC;


	bool extraNotice = false;


	void Update() {

	}

	/// <summary>
	/// SDM and GC are cached here because Awake runs before OnEnable, which uses both immediately.
	/// </summary>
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
	/// -1 selects OK, 1 selects Cancel, and other values do nothing; the hover sound plays only
	/// when the selection changes.
	/// </summary>
	private void _SelectDialogButton(int _input)
	{
			if (_input == -1)
			{
					if (m_eCurrButtonType != eDialogButtonType.DialogButton_OK)
					{
                        GC.Audio.PlaySound("snd_UI_btnHover");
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
                        GC.Audio.PlaySound("snd_UI_btnHover");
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
		// dialogBox being null marks that the lookups have not run yet, so they run on the first
		// enable only.
		if (dialogBox == null)
		{
			dialogBox = transform.Find("DialogBox").GetComponent<UILabel>();
			confirmBox = transform.Find("Confirm/DialogBox").GetComponent<UILabel>();
			cancelBox = transform.Find("Cancel/DialogBox").GetComponent<UILabel>();
			titleBox = transform.Find("Title").GetComponent<UILabel>();

			sPanel = GameObject.Find("SettingPanel").GetComponent<SettingPanel>();
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
		}

		
		confirmBox.text = GC.UIText.GetText(confirmBox.gameObject, UITextData.LIST.COMMON, 1);
		// The Cancel caption is reset to COMMON 2 each time because the no-cloud path and a
		// refused Confirm relabel it with COMMON 1.
		cancelBox.text = GC.UIText.GetText(cancelBox.gameObject, UITextData.LIST.COMMON, 2);
		
		titleBox.text = "\n" + GC.UIText.GetText(titleBox.gameObject, UITextData.LIST.COMMON, 200);


		// DateTime.MinValue is read as "no cloud save exists".
		System.DateTime cloudSaveDataTime = SDM.GetLastSaveDateFromCloud();
		if (cloudSaveDataTime == System.DateTime.MinValue)
		{
			dialogBox.text = GC.UIText.GetText(dialogBox.gameObject, UITextData.LIST.COMMON, 202);
			
			// OK 버튼을 끄고
			transBtnOK.gameObject.SetActive(false);

			// Cancel 버튼의 위치와 이름을 조정
			cancelBox.text = GC.UIText.GetText(cancelBox.gameObject, UITextData.LIST.COMMON, 1);
			// Alone, Cancel is centred at x = 0; the other branch puts it back at x = 67.46766
			// beside OK.
			transBtnCancel.localPosition = new Vector3(0f, -64.58246f, 0f);
		}
		else
		{
			dialogBox.text = GC.UIText.GetText(dialogBox.gameObject, UITextData.LIST.COMMON, 201);
			
			// The date is appended with DateTime.ToString, so its format follows the current
			// culture.
			dialogBox.text += "\n" + cloudSaveDataTime.ToString();

			dialogBox.text += "\n" + GC.UIText.GetText(dialogBox.gameObject, UITextData.LIST.COMMON, 105) + SDM.GetTotalGoldPuzzleFromCloud();
			dialogBox.text += "\n" + GC.UIText.GetText(dialogBox.gameObject, UITextData.LIST.COMMON, 106) + SDM.GetTotalGoldPuzzle();

			// OK is re-shown because an earlier no-cloud enable or refused Confirm may have hidden
			// it.
			transBtnOK.gameObject.SetActive(true);
			transBtnCancel.localPosition = new Vector3(67.46766f, -64.58246f, 0f);
		}
		
		
			

		// With a gamepad the image buttons stop taking clicks and Cancel is highlighted.
		if (GC.IsGamePadConnected)
		{
			btnOK.enabled = false;
			btnCancel.enabled = false;

			_SelectDialogButton(1);

		}

		else
		{
			btnOK.enabled = true;
			btnCancel.enabled = true;
		}
	}

	public void ClickBackButton()
	{
		ClickButton(btnCancel.gameObject);
	}

	void ClickButton(GameObject btn)
	{
		print("ClickButton : " + btn.name);

		switch (btn.name)
		{
        case "Confirm": {

			int localGold = SDM.GetTotalGoldPuzzle();
			int cloudGold = SDM.GetTotalGoldPuzzleFromCloud();


			// Equal totals are refused too. Example: local 12 and cloud 12 give the warning, and
			// only cloud 13 would reload.
			if (localGold >= cloudGold)
			{
				// 경고창 출력
				GC.Audio.PlaySound("snd_Door_block");
				iTween.ShakeRotation(gameObject, iTween.Hash("z", 5f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
				GC.gcWorker.TriggerHaptic (MoreMountains.NiceVibrations.HapticTypes.Failure);
				dialogBox.text = GC.UIText.GetText(dialogBox.gameObject, UITextData.LIST.COMMON, 205);

				// OK 버튼을 끄고
				transBtnOK.gameObject.SetActive(false);

				// Cancel 버튼의 위치와 이름을 조정
				cancelBox.text = GC.UIText.GetText(cancelBox.gameObject, UITextData.LIST.COMMON, 1);
				transBtnCancel.localPosition = new Vector3(0f, -64.58246f, 0f);
				// Returning skips the closing steps, so the popup stays up showing the refusal and
				// a lone centred Cancel.
				return;
                } else {

                    GC.Audio.PlaySound("snd_ROOM_fit");
                    
                    // The reload coroutine runs on the GameContext worker, so deactivating this
                    // popup just below does not stop it.
                    GC.gcWorker.StartCoroutine(GC.gcWorker.ReloadGame());
				}

				break;
			}// case ConFirm
			
			case "Cancel":
			break;
		}

		// Both a Cancel and a successful Confirm end here: scene state back to SETTING, back
		// button moved in, popup hidden, then SettingPanel, if found by name, is notified.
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
	/// Replaces dialog and title with POPUP entries 47 and 46; the labels must already be cached by
	/// an earlier OnEnable.
	/// </summary>
	public void ShowExtraNotice()
	{
		extraNotice = true;

		GameContext gc = GameContext.GetInstance;

        dialogBox.text = gc.UIText.GetText(UITextData.LIST.POPUP, 47);
        titleBox.text = gc.UIText.GetText(UITextData.LIST.POPUP, 46);
	}
}
