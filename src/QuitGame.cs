/*
 * Runs the quit-confirmation dialog. OnEnable puts the shared ControlUIPanel into the NOTICE state
 * and fills the title, message and button labels from the UI text tables. With a gamepad
 * connected, it also disables the touch buttons and preselects Cancel. While that state holds,
 * Update turns D-pad or left-stick left and right into a highlight on OK or Cancel. ClickButton,
 * reached through ClickBackButton, either quits the application or closes the dialog and turns the
 * UI buttons back on.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
	public enum eDialogButtonType : int
	{
		DialogButton_OK = 0,
		DialogButton_Cancel = 1
	}
	/// <summary>
	/// Starts on Cancel, the same choice OnEnable preselects for gamepads.
	/// </summary>
	private eDialogButtonType m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;

	private ControlUIPanel cUIPanel;

	private UILabel title;

	private UILabel message;

	private UILabel Label_yesButton;

	private UILabel Label_noButton;

	private UIImageButton btnCancel;

	private UIImageButton btnOK;

	private UISprite spriteBtnOK;

	private UISprite spriteBtnCancel;

	private void Awake()
	{
		// Awake runs before OnEnable on this object, so every reference OnEnable uses is already
		// cached.
		cUIPanel = GameObject.Find ("ControlUIPanels").GetComponent<ControlUIPanel> ();
		title = base.transform.Find ("QuitTitle").GetComponent<UILabel> ();
		message  = base.transform.Find ("Quit").GetComponent<UILabel> ();
		Label_yesButton = base.transform.Find ("QuitConfirm").GetComponentInChildren<UILabel> ();
		Label_noButton = base.transform.Find ("QuitCancel").GetComponentInChildren<UILabel> ();
		spriteBtnOK = base.transform.Find ("QuitConfirm").GetComponentInChildren<UISprite> ();
		spriteBtnCancel = base.transform.Find ("QuitCancel").GetComponentInChildren<UISprite> ();

		print ("spriteBtnOK : " + spriteBtnOK);
		print ("spriteBtnCancel : " + spriteBtnCancel);

		btnOK = base.transform.Find ("QuitConfirm").gameObject.GetComponent<UIImageButton> ();
		btnCancel = base.transform.Find ("QuitCancel").gameObject.GetComponent<UIImageButton> ();

	}

	private void Update()
	{
		// Input is read only while the panel is in the NOTICE state, so the dialog ignores the
		// stick once another state takes over.
		if (cUIPanel == null || cUIPanel.CurrSceneState != ControlUIPanel.SceneState.NOTICE)
		{
			return;
		}

		if ( XBoxController.GetInstance.IsKeyUp_DPadLeft() || XBoxController.GetInstance.IsLeftStickTilted("L") )
		{
			_SelectDialogButton( -1 );
		}
		else if ( XBoxController.GetInstance.IsKeyUp_DPadRight() || XBoxController.GetInstance.IsLeftStickTilted ("R") )
		{
			_SelectDialogButton( 1 );
		}
	}

	void _SelectDialogButton( int _input )
	{
		// The hover sound plays only when the highlight actually changes; further presses toward
		// the same side only reassign the sprites. Values other than -1 and 1 do nothing.
		if( _input == -1)
		{
			if( m_eCurrButtonType != eDialogButtonType.DialogButton_OK )
			{
				GameContext.GetInstance.Audio.PlaySound( "snd_UI_btnHover" );
			}

			m_eCurrButtonType = eDialogButtonType.DialogButton_OK;
			spriteBtnOK.spriteName = "popup_btn_touch";
			spriteBtnCancel.spriteName = "popup_btn";
		}
		else if( _input == 1)
		{
			if( m_eCurrButtonType != eDialogButtonType.DialogButton_Cancel )
			{
				GameContext.GetInstance.Audio.PlaySound( "snd_UI_btnHover" );
			}

			m_eCurrButtonType = eDialogButtonType.DialogButton_Cancel;
			spriteBtnCancel.spriteName = "popup_btn_touch";
			spriteBtnOK.spriteName = "popup_btn";
		}
	}

	private void OnEnable()
	{
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.NOTICE, true);

		GameContext context = GameContext.GetInstance;

		title.text = context.UIText.GetText(title.gameObject, UITextData.LIST.MAINMENU, 601);
		message.text = context.UIText.GetText(message.gameObject, UITextData.LIST.POPUP, 9);
		Label_yesButton.text = context.UIText.GetText(Label_yesButton.gameObject, UITextData.LIST.COMMON, 1);
		Label_noButton.text = context.UIText.GetText(Label_noButton.gameObject, UITextData.LIST.COMMON, 2);

		if ( context.IsGamePadConnected )
		{
			// With a gamepad, the highlight is driven by Update, so the touch buttons are switched
			// off.
			btnOK.enabled = false;
			btnCancel.enabled = false;
			_SelectDialogButton( 1 );
		}
		else
		{
			btnOK.enabled = true;
			btnCancel.enabled = true;
		}
	}

	public void ClickBackButton()
	{
		this.ClickButton(btnCancel.gameObject);
	}

	private void ClickButton(GameObject btn)
	{
		// Dispatch is by the GameObject's name, so renaming QuitConfirm or QuitCancel in the scene
		// disables that branch without any error.
		switch(btn.name)
		{
		case "QuitConfirm":
			this.QuitGameProcess();
			break;
		case "QuitCancel":
			this.cUIPanel.DePopQuitNotice();
			// Mirror of the call in QuitGameProcess, turning the UI buttons back on as the dialog
			// closes.
			GameContext.GetInstance.UIButtonController.SetButtonEnabled(true, false, 0.5f);
			break;
		}
	}

	private void QuitGameProcess()
	{
		// Turns the UI buttons off before Application.Quit. In the Unity editor Application.Quit
		// has no effect, so there the buttons simply stay off.
		GameContext.GetInstance.UIButtonController.SetButtonEnabled(false, false, 0.5f);
		Application.Quit();
	}
}
