/*
 * Runs a gallery screen with three pages (music, trophies, illustrations) browsed with prev/next
 * arrows, plus selection and gamepad navigation on the trophy page. Earned states come from
 * SaveDataManager as one int per trophy: 1 makes a Trophy active, 0 inactive, and any other value
 * leaves it as it is. They are pushed in Start, when the trophy page is shown and on each
 * selection. Mouse selection comes in from Trophy as SendMessageUpwards calls to SelectTrophy and
 * DeselectTrophy. With a gamepad, Update moves a highlight over the trophies. An active
 * trophyShadow_F marks an open trophy and blocks focus moves.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrophyDisplay : MonoBehaviour {

	[SerializeField]
	public List<Trophy> l_trophies = new List<Trophy>();

	public GameObject trophyShadow_B;

	public GameObject trophyShadow_F;

	public UILabel Text_TrophyDesc;

	public UILabel Text_TrophyName;
	private int selectedTrophyIdx;

	private SaveDataManager sdm;

	private GameContext gc;
	private GameObject m_objXBoxPanel;
	/// <summary>
	/// Slot in l_trophies of the gamepad highlight; Start highlights slot 0.
	/// </summary>
	int nFocusTrophy = 0;
	#region MonoBehavior Funcs
	ControlUIPanel cUIPanel;

	public enum TrophyPage
    {
		MUSIC = 0,
		TROPHY = 1,
		ILLUST = 2,
		COUNT
    }

	public GameObject menu_Music;
	public GameObject menu_Trophies;
	public GameObject menu_Illust;
	public GameObject TropyhContainer;
	public GameObject prevButton;
	public GameObject nextButton;
	TrophyPage currentPageIndex = TrophyPage.TROPHY;
	void Start ()
	{
		gc = GameContext.GetInstance;
		sdm = SaveDataManager.GetInstance;
		cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
		var getDatas = sdm.GetTrophyGetState();
		for (int i = 0; i < l_trophies.Count; i++)
		{
			if (getDatas[i] == 1)
			{
				l_trophies[i].isActive = true;
			}
			else if (getDatas[i] == 0)
			{
				l_trophies[i].isActive = false;
			}
		}
		m_objXBoxPanel = transform.Find("XBox_HelpPanel").gameObject;
		m_objXBoxPanel.SetActive(false);
		_SetFocusTrophy(nFocusTrophy, true);
		// Start leaves the screen hidden; ShowTrophyDisplay has to be called to open it.
		HideTrophyDisplay();
	}

	void Update()
	{
		if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.TROPHY)
		{
			m_objXBoxPanel.SetActive(gc.IsGamePadConnected);
			UpdateInput_XBoxController();
			// Without a gamepad, all highlights are cleared every frame, so no focus marker shows;
			// the gamepad input above has already been read for this frame.
			if (gc.IsGamePadConnected == false)
			{
				_DeselectAllTrophy();
				return;
			}
		}
		else
		{
			m_objXBoxPanel.SetActive(false);
		}
	}
	# endregion
	# region Public Funcs
	public void ShowTrophyDisplay()
	{
		trophyShadow_B.SetActive(true);





        switch (currentPageIndex)
        {
			case TrophyPage.MUSIC:
				{
					menu_Music.SetActive(true);
					menu_Illust.SetActive(false);
					menu_Trophies.SetActive(false);
					break;
				}
			case TrophyPage.TROPHY:
				{
					menu_Music.SetActive(false);
					menu_Illust.SetActive(false);
					menu_Trophies.SetActive(true);
					TropyhContainer.SetActive(true);
					// Turns back on any colliders that Trophy's click handling turned off.
					EnableCollider();





					print("sdm : " + sdm);
					var getDatas = sdm.GetTrophyGetState();
					for (int i = 0; i < l_trophies.Count; i++)
					{
						if (getDatas[i] == 1)
						{
							l_trophies[i].isActive = true;
						}
						else if (getDatas[i] == 0)
						{
							l_trophies[i].isActive = false;
						}
					}
					gc.UIButtonController.SetButtonEnabled(true, false, 0.5f);
					trophyShadow_B.SetActive(true);
					break;
				}
			case TrophyPage.ILLUST:
				{
					menu_Music.SetActive(false);
					menu_Illust.SetActive(true);
					menu_Trophies.SetActive(false);
					break;
				}
		}

		RefreshArrows();
	}

	public void HideTrophyDisplay()
	{
		menu_Music.SetActive(false);
		menu_Illust.SetActive(false);
		menu_Trophies.SetActive(false);
		prevButton.SetActive(false);
		nextButton.SetActive(false);

		TropyhContainer.SetActive(false);


		trophyShadow_B.SetActive(false);
		// selectedTrophyIdx is used here minus one as the list slot; until a trophy has been
		// selected it is 0 and nothing is reset.
		if (selectedTrophyIdx - 1 >= 0)
		{
			if (l_trophies[selectedTrophyIdx -1] != null)
			{
				l_trophies[selectedTrophyIdx - 1].ResetSelection();
			}
		}
	}
	# endregion
	# region Callback Funcs
	private void SelectTrophy(GameObject _trophy)
	{
		var getDatas = sdm.GetTrophyGetState();
		for (int i = 0; i < l_trophies.Count; i++)
		{
			if (getDatas[i] == 1)
			{
				l_trophies[i].isActive = true;
			}
			else if (getDatas[i] == 0)
			{
				l_trophies[i].isActive = false;
			}
		}
		// The index is the first two characters of the GameObject's name: for example, a trophy
		// named "07..." gives 7. A name that does not start with two digits makes int.Parse throw.
		// The same number picks the text row, using column 1 when the trophy is inactive and
		// column 2 when it is active.
		selectedTrophyIdx = int.Parse(_trophy.name.Substring(0,2));
		trophyShadow_F.SetActive(true);
		Text_TrophyDesc.gameObject.SetActive(true);
		Text_TrophyName.gameObject.SetActive(true);
		Text_TrophyName.text = gc.trophyData.trophyTexts[selectedTrophyIdx][0];
		if (_trophy.GetComponent<Trophy>().isActive)
		{
			Text_TrophyDesc.text = gc.trophyData.trophyTexts[selectedTrophyIdx][2];
			gc.Audio.PlaySound("snd_GetKey");
			return;
		}
		Text_TrophyDesc.text = gc.trophyData.trophyTexts[selectedTrophyIdx][1];
		gc.Audio.PlaySound("snd_Anne_aha");
	}

	private void DeselectTrophy()
	{
		print("deselecte trophy");
		trophyShadow_F.SetActive(false);
		Text_TrophyDesc.gameObject.SetActive(false);
		Text_TrophyName.gameObject.SetActive(false);
		Invoke("EnableCollider", 0.01f);
	}

	/// <summary>
	/// Gamepad counterpart of DeselectTrophy: it also tweens the focused trophy back itself,
	/// because no Trophy click handler runs in this path.
	/// </summary>
	private void DeselectTrophyXBOX()
	{
		Trophy objTrophy = l_trophies[nFocusTrophy];
		if (objTrophy == null)
		{
			return;
		}
		print("deselecte trophy XBOX " + objTrophy);
		objTrophy.RayOnMouseDownCancel();
		trophyShadow_F.SetActive(false);
		Text_TrophyDesc.gameObject.SetActive(false);
		Text_TrophyName.gameObject.SetActive(false);
		Invoke("EnableCollider", 0.01f);
	}
	# endregion
	private void EnableCollider()
	{
		foreach (Trophy trophy in l_trophies)
		{
			trophy.GetComponent<Collider>().enabled = true;
		}
	}

	// Xbox Control function
	private void UpdateInput_XBoxController()
	{
		// Each direction returns early while a trophy is open, which also skips the checks after
		// it for that frame. A or Start opens the focused trophy or closes an open one; B or Back
		// only closes.
		if (XBoxController.GetInstance.IsKeyUp_DPadLeft() || XBoxController.GetInstance.IsLeftStickTilted("L"))
		{
			if (trophyShadow_F.activeSelf)
			{
				return;
			}
			_SetTrophyFocusLeft();
		}
		if (XBoxController.GetInstance.IsKeyUp_DPadRight() || XBoxController.GetInstance.IsLeftStickTilted("R"))
		{
			if (trophyShadow_F.activeSelf)
			{
				return;
			}
			_SetTrophyFocusRight();
		}
		if (XBoxController.GetInstance.IsKeyUp_DPadUp() || XBoxController.GetInstance.IsLeftStickTilted("U"))
		{
			if (trophyShadow_F.activeSelf)
			{
				return;
			}
			_SetTrophyFocusUp();
		}
		if (XBoxController.GetInstance.IsKeyUp_DPadDown() || XBoxController.GetInstance.IsLeftStickTilted("D"))
		{
			if (trophyShadow_F.activeSelf)
			{
				return;
			}
			_SetTrophyFocusDown();
		}
		if (XBoxController.GetInstance.IsKeyUp_A() || XBoxController.GetInstance.IsKeyUp_Start())
		{
			if (trophyShadow_F.activeSelf)
			{
				DeselectTrophyXBOX();
			}
			else
			{
				_SelectFocusTrophy();
			}
		}
		if (((XBoxController.GetInstance.IsKeyUp_Back() || XBoxController.GetInstance.IsKeyUp_B()) && trophyShadow_F.activeSelf))
		{
			DeselectTrophyXBOX();
		}
	}
	# region Trophy Functions
	private void _ChangeFocusTrophy(int nNewFocusTrophy)
	{
		if (nFocusTrophy == nNewFocusTrophy)
		{
			return;
		}
		gc.Audio.PlaySound("snd_UI_btnHover");
		_SetFocusTrophy(nFocusTrophy, false);
		nFocusTrophy = nNewFocusTrophy;
		_SetFocusTrophy(nFocusTrophy, true);
	}

	private void _DeselectAllTrophy()
	{
		for (int i = 0; i < l_trophies.Count; i++)
		{
			_SetFocusTrophy(i, false);
		}
	}

	/// <summary>
	/// Out-of-range indices and null slots are skipped.
	/// </summary>
	private void _SetFocusTrophy(int nTrophy, bool bIsFocused)
	{
		if (nTrophy < 0 || nTrophy >= 22)
		{
			return;
		}
		Trophy objTrophy = l_trophies[nTrophy];
		if (objTrophy == null)
		{
			return;
		}
		objTrophy.UpdateImageRenderHighLight(bIsFocused);
	}

	private void _SetTrophyFocusLeft()
	{
		// Left and right move one slot at a time, clamped to 0..20 with no wrap.
		int nNewFocusTrophy = nFocusTrophy - 1;
		if (nNewFocusTrophy < 0)
		{
			nNewFocusTrophy = 0;
		}
		print("_SetTrophyFocusLeft " + nNewFocusTrophy);
		_ChangeFocusTrophy(nNewFocusTrophy);
	}

	private void _SetTrophyFocusRight()
	{
		int nNewFocusTrophy = nFocusTrophy + 1;
		if (nNewFocusTrophy >= 21)
		{
			nNewFocusTrophy = 20;
		}
		print("_SetTrophyFocusRight " + nNewFocusTrophy);
		_ChangeFocusTrophy(nNewFocusTrophy);
	}

	/// <summary>
	/// Up and down treat the trophies as three rows: 0–5, 6–12 and 13–20. Up subtracts 7 from the
	/// bottom row and 6 from the middle row, so 15 goes to 8 and then to 2; the top row stays where
	/// it is.
	/// </summary>
	private void _SetTrophyFocusUp()
	{
		int nNewFocusTrophy = nFocusTrophy;
		if ((13 <= nNewFocusTrophy && nNewFocusTrophy <= 20))
		{
			nNewFocusTrophy -= 7;
		}
		else if ((6 <= nNewFocusTrophy && nNewFocusTrophy <= 12))
		{
			nNewFocusTrophy -= 6;
		}
		print("_SetTrophyFocusUp " + nNewFocusTrophy);
		_ChangeFocusTrophy(nNewFocusTrophy);
	}

	/// <summary>
	/// Down is the reverse: +6 from the top row and +7 from the middle row, so 2 goes to 8 and then
	/// to 15; the bottom row stays.
	/// </summary>
	private void _SetTrophyFocusDown()
	{
		int nNewFocusTrophy = nFocusTrophy;
		if ((6 <= nNewFocusTrophy && nNewFocusTrophy <= 12))
		{
			nNewFocusTrophy += 7;
		}
		else if ((0 <= nNewFocusTrophy && nNewFocusTrophy <= 5))
		{
			nNewFocusTrophy += 6;
		}
		print("_SetTrophyFocusDown " + nNewFocusTrophy);
		_ChangeFocusTrophy(nNewFocusTrophy);
	}

	/// <summary>
	/// RayOnMouseDown tweens the trophy and sends SelectTrophy up through its parents; SelectTrophy
	/// is then also called directly here.
	/// </summary>
	private void _SelectFocusTrophy()
	{
		if (nFocusTrophy < 0 || nFocusTrophy >= 21)
		{
			return;
		}
		Trophy objTrophy = l_trophies[nFocusTrophy];
		if (objTrophy == null)
		{
			return;
		}
		objTrophy.RayOnMouseDown();
		SelectTrophy(objTrophy.gameObject);
	}
	# endregion
	/// <summary>
	/// Page moves stop at the ends instead of wrapping: prev on MUSIC stays on MUSIC and next on
	/// ILLUST stays on ILLUST. Each move redraws the page and the arrows.
	/// </summary>
	public void OnClickPrev()
	{
		print("OnClickPrev");
		currentPageIndex = currentPageIndex - 1;
		if ((int)currentPageIndex < 0)
			currentPageIndex = TrophyPage.MUSIC;
		ShowTrophyDisplay();
	}
	public void OnClickNext()
	{
		print("OnClickNext");
		currentPageIndex = currentPageIndex + 1;
		if ((int)currentPageIndex >= (int)TrophyPage.COUNT)
			currentPageIndex = TrophyPage.ILLUST;
		ShowTrophyDisplay();
	}

	/// <summary>
	/// Each arrow is hidden on the page where it would lead nowhere.
	/// </summary>
	void RefreshArrows()
    {
        switch (currentPageIndex)
        {
			case TrophyPage.MUSIC:
				{
					prevButton.SetActive(false);
					nextButton.SetActive(true);
					break;
				}
			case TrophyPage.TROPHY:
				{
					prevButton.SetActive(true);
					nextButton.SetActive(true);
					break;
				}
			case TrophyPage.ILLUST:
				{
					prevButton.SetActive(true);
					nextButton.SetActive(false);
					break;
				}
		}
	}
}
