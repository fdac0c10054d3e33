/*
 * Lets the player hide or show the in-game UI by clicking a control whose arrow rotates. Each
 * frame of a started, unpaused game, a left click is raycast from the UI camera. A hit on a
 * collider tagged UI_Control flips hideshow, rotates the arrow (180 when hidden, 0 when shown) and
 * calls inGameUI.Hide. HideUI sets the same state from other code. During each one-second rotation
 * this object's tag is cleared so it cannot be retriggered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameUIControl : MonoBehaviour
{

    Transform arrow;//상하로 움직이는 버튼
    Camera uiCamera;
    string uiTag;
    InGameUI inGameUI;
    /// <summary>
    /// True means hidden, with the arrow turned to 180 degrees.
    /// </summary>
    bool hideshow = false;
    InGameUIPanelManager uiPM;
	RoomCounter m_RoomCounter;

	//사용자가 UI덮개를 닫을것인지 혹은 계속 열어놓을것인지 결정하는 값. 이값을 기준으로 숨기고 보여주기를 한다.
	public bool userWantHide = false;

	public UIAnimation m_aniUIControlButton;

    private void Awake()
    {
        Initialization();
    }

    private void Start()
    {
        MoveIn();
    }

    void Update()
    {
        CheckInput();
    }

    void CheckInput()
    {
		// game state check
		GameContext gameContext = GameContext.GetInstance;
		// Clicks are ignored until the game starts and whenever it is paused.
		if (gameContext.isGameStart == false || gameContext.IsPause == true)
			return;		
		
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            // The ray length is the depth between the camera's near and far clip planes.
            if (Physics.Raycast(ray, out hit, uiCamera.farClipPlane - uiCamera.nearClipPlane))
            {
                uiTag = hit.collider.tag;
                // UIRotation clears this object's tag for one second, so clicks on it fail this
                // test until the arrow has finished turning.
                if (uiTag.Equals("UI_Control"))
                {
                    _OnClickBackButton();
                }
            }
        }
        else
        {
            XBoxController.GetInstance.IsKeyUp_Back();
        }
    }

    void Initialization()
    {
        // Only this method sets arrow, so a non-null arrow means the lookups are done and repeat
        // calls return at once.
        if (arrow != null) return;

        arrow = transform.Find("hide_button_arrow");
        // These take the first Camera and first InGameUI found anywhere under the root.
        uiCamera = transform.root.GetComponentInChildren<Camera>();
        inGameUI = transform.root.GetComponentInChildren<InGameUI>();
        uiPM = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
		m_RoomCounter = GameObject.Find("counter").GetComponent<RoomCounter>();
    }

    // 버튼 클릭시 UI active
    void _OnClickBackButton()
    {
		GameContext gameContext = GameContext.GetInstance;

		// Clicks are dropped while the shared button controller is disabled.
		if(gameContext.UIButtonController.ButtonEnabled == false)
			return;

		// defence button spam
		gameContext.UIButtonController.SetButtonEnabled(false, true, 0.5f);
        // The component is enabled before Hide is called on it.
        inGameUI.enabled = true;

        hideshow = !hideshow;

        RotateUI(hideshow);
        inGameUI.Hide();

        // userWantHide simply follows the new hideshow value.
        if (hideshow == true)
        {
			userWantHide = true;
        }
        else
        {
			userWantHide = false;	//버튼을 눌러서 열어놨으니 사용자의 의지가 꺼진다는게 아니라 계속 열어놔라는 의미로 바꾼다.
		}

		// invoke enable button
		gameContext.UIButtonController.SetButtonEnabled(true, true, 0.5f);
    }

    void TouchShowObject()
    {

    }

    public void RotateUI(bool hs)
    {
        StartCoroutine(UIRotation(hs));
    }

    public bool GetHideState()
    {
        return hideshow;
    }

    public void InitHideState()
    {
        hideshow = false;
    }

    public void HideUI(bool hs)
    {
        // Returns without changes if already in the requested state; unlike a click, it leaves
        // userWantHide untouched.
        if (hideshow == hs) return;

        inGameUI.enabled = true;
        hideshow = hs;
        RotateUI(hideshow);
        inGameUI.Hide();
    }

    public void UnShowCounter()
    {
    }

    public void ShowCounter()
    {
    }

    public void HideCounter()
    {
        // Only the flag is reset here; the arrow is not rotated back.
        hideshow = false;
    }

    public void MoveIn()
    {
		// Slides the control button to local (0, 0, 13) over one second.
		m_aniUIControlButton.MoveUI(new Vector3(0, 0, 13), 1.0f, iTween.EaseType.easeOutExpo);
    }

    public void MoveOut()
    {
		m_aniUIControlButton.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutExpo);
    }

    IEnumerator UIRotation(bool hs)
    {
        float value = 0.0f;
        if (hs)
        {
            value = 180.0f;
        }

        // The tag is cleared for the rotation and always restored to UI_Control afterwards,
        // whatever it was before.
        transform.tag = "Untagged";
        // The rotation goes to an absolute z angle, so repeating the same state leaves the arrow
        // where it is.
        iTween.RotateTo(arrow.gameObject, iTween.Hash(
                "z", value,
                "time", 1.0f));
        yield return new WaitForSeconds(1.0f);
        transform.tag = "UI_Control";
    }
}
