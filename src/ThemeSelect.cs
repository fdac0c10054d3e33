/*
 * Drives the main menu's theme selection screen. It slides a strip of four theme mansions left and
 * right, enters a theme's stage selection, and switches to and from the under world view. Mouse
 * swipes, taps raycast on the UI3 layer and XBox controller buttons all lead into MoveToTheme,
 * ChangeThemeByClick or ChangeToUnderWorld. currentTheme and GameContext.ThemeLevel are kept in
 * step, and UIButtonController's button lock is turned off before each transition and back on
 * after it. Initialization runs in Awake because Start, Update and the public methods all use the
 * panels it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThemeSelect : MonoBehaviour {
	private Vector3 touchOldPosition = Vector3.zero;
	private Vector3 touchDeltaPosition = Vector3.zero;
	private float totalMoveDistance = 0.0f;
	
	private float themeMoveSpeed = -500.0f;
	
	private Transform myTransform;
	private UIAnimation myAnimation;

	/// <summary>
	/// X positions of the strip step by 350 units per theme: theme n sits at -350 * (n - 1), so
	/// theme 3 is at -700.
	/// </summary>
	private float theme2PosValue = -350.0f;
	private float theme3PosValue = -700.0f;
	private float theme4PosValue = -1050.0f;
	private float theme1PosValue = 0.0f;
	
	private float midValue = 175.0f;
	private float themeUnderWorldPosValue = 350.0f;
	private float moveAniTime = 0.7f;
	
	/// <summary>
	/// The centred theme, from 1 to 4; it starts at 1, so Start highlights the first theme.
	/// </summary>
	private int currentTheme = 1;
	private readonly int firstThemeLevel = 1;
	private readonly int lastThemeLevel = 4;

	/// <summary>
	/// The EnableMansion methods index this by theme minus one, so it needs at least four entries;
	/// MoveToTheme and ChangeToUnderWorld hide every entry.
	/// </summary>
	public GameObject[] GO_mansions;
	
	private ControlUIPanel cUIPanel;
	private StageSelectNew selectStage;
	private GameContext GC;

	private ThemePanel themePanel;
	private StageSelectPanel stageSelectPanel;
	private UnderWorldPanel m_scriptUnderWorldPanel;

	private void Awake() {
		// Caches the scene panels here so that Start and Update can use them.
		Initialization();

		GC = GameContext.GetInstance;
	}

	private void Start() {
		// Highlights the starting theme; this runs after every Awake, so the panels found in
		// Initialization already exist.
		CheckSelectedTheme(currentTheme);
	}

	public float rayDist;
	public LayerMask layerMask;

	void Update() {
		// Mouse and shoulder-button input runs every frame, before the scene check below; Input_PC
		// does its own scene-state checks.
		Input_PC();

		// The panel is looked up again each frame; if it is missing, or the scene is not in the
		// THEME state, controller input is ignored.
		GameObject UIObj = GameObject.Find("ControlUIPanels");
		if (UIObj == null) {
			return;
		}

		ControlUIPanel scriptUIPanel = UIObj.GetComponent<ControlUIPanel>();
		if (scriptUIPanel == null || scriptUIPanel.CurrSceneState != ControlUIPanel.SceneState.THEME) {
			return;
		}

		if (XBoxController.GetInstance.IsKeyUp_RightTrigger()) {
			CheckUnderworldLock();
		}

		if (XBoxController.GetInstance.IsKeyUp_A() || XBoxController.GetInstance.IsKeyUp_Start()) {
			if (GameContext.GetInstance.IsUnderWorld == false) {
				// Builds the collider name a tap would hit (theme 3 gives Theme03_exterior), so
				// the A and Start buttons reuse the tap path in ChangeThemeByClick.
				string name = "Theme" + currentTheme.ToString("00") + "_exterior";
				print("[ThemeSelect] Enter : " + name);
				ChangeThemeByClick(name);
			}
		}
	}

	/// <summary>
	/// Snaps the strip to the theme of the last played stage without animation. A pending
	/// AutoSelectingMansion wins and is cleared; otherwise finishing stage 24 advances the theme.
	/// For example, theme 4 stage 24 gives theme 5, and the clamp below turns that back into 4. The
	/// chosen theme is then highlighted and stored as ThemeLevel with layer 1, and the panel is
	/// sent to the theme view.
	/// </summary>
	public void NextStageProcess()
	{
		GameContext gc = GameContext.GetInstance;
		SaveDataManager saveData = SaveDataManager.GetInstance;
		
		if (gc.AutoSelectingMansion != 0) {
			gc.PlayedThemeLevel = gc.AutoSelectingMansion;
			gc.AutoSelectingMansion = 0;
		}
		else if (gc.PlayedStageLevel == 24) {
			gc.PlayedThemeLevel += 1;
			// Stage level resets to 1 only when the new theme is not past the last one; after the
			// last theme it is left at 24.
			if (gc.PlayedThemeLevel <= lastThemeLevel)
				gc.PlayedStageLevel = 1;
		}

		if (gc.PlayedThemeLevel > lastThemeLevel)
			gc.PlayedThemeLevel = lastThemeLevel;
		
		switch (gc.PlayedThemeLevel)
		{
		case 1:
			// Sets the position directly instead of animating through MoveUI, and keeps the
			// original y and z.
			myAnimation.transform.position = new Vector3(theme1PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
			break;
		case 2:
			myAnimation.transform.position = new Vector3(theme2PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
			break;
		case 3:
			myAnimation.transform.position = new Vector3(theme3PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
			break;
		case 4:
			myAnimation.transform.position = new Vector3(theme4PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
			break;
		default:
			break;
		}
		CheckSelectedTheme(gc.PlayedThemeLevel);

		currentTheme = gc.PlayedThemeLevel;
		gc.ThemeLevel = currentTheme;
		gc.LayerLevel = 1;

		SetNextTheme(currentTheme);
		
		themePanel.OnUpdateThemePanel();
	}

	private void ClickNextTheme() {
		print("<color=cyan>ClickNextTheme</color>");

		if (GameContext.GetInstance.IsUnderWorld)
			return;

		// Stops at the end: from theme 4 the next would be 5, so nothing happens. The under world
		// view also blocks the move.
		int themeLevel = this.currentTheme + 1;
		if (themeLevel <= 0 || themeLevel > lastThemeLevel) {
			return;
		}

		MoveToTheme(this.currentTheme = currentTheme + 1);
	}

	private void ClickPrevTheme() {
		print("<color=cyan>ClickPrevTheme</color>");

		if (GameContext.GetInstance.IsUnderWorld)
			return;

		// From theme 1 the previous would be 0, so the move is refused.
		int themeLevel = this.currentTheme - 1;
		if (themeLevel <= 0 || themeLevel > lastThemeLevel) {
			return;
		}

		MoveToTheme(this.currentTheme = currentTheme - 1);
	}

	/// <summary>
	/// Switches to the under world only when the current theme is unlocked; a locked theme shakes
	/// the mansion's locks instead.
	/// </summary>
	public void CheckUnderworldLock() {
		if (GC.IsUnderWorld)
			return;

		if( SaveDataManager.GetInstance.IsUnLockTheme(GC.ThemeLevel) == false) {
			cUIPanel.mainManion.ShakeLocks();
			return;
		}

		ChangeToUnderWorld();
	}

	/// <summary>
	/// Hides the theme panel and every mansion, shows the under world panel if one was found, and
	/// sets IsUnderWorld, which blocks theme changes and the A or Start entry.
	/// </summary>
	public void ChangeToUnderWorld() {

		GC.UIButtonController.SetButtonEnabled(false, false, 0.5f);
				
		themePanel.MoveOut();
		
		if (m_scriptUnderWorldPanel != null)
			m_scriptUnderWorldPanel.OnShow();
		
		GC.Audio.PlaySound("snd_UI_btnRelease");

		GC.IsUnderWorld = true;

		GC.UIButtonController.SetButtonEnabled(false, false, 0.5f);

		foreach (GameObject mansion in GO_mansions) {
			mansion.SetActive(false);
		}
	}

	/// <summary>
	/// Reverses ChangeToUnderWorld. One second later the current theme's mansion reappears, through
	/// the EnableMansion method whose name matches GC.ThemeLevel.
	/// </summary>
	public void ChangeToNormalWorld() {

		if (GC.IsUnderWorld == false) {
			return;
		}
		
		GC.UIButtonController.SetButtonEnabled(false, false, 0.5f);

		if (m_scriptUnderWorldPanel != null) 
			m_scriptUnderWorldPanel.OnHide();
		
		GC.IsUnderWorld = false;
		
		switch (GC.ThemeLevel)
		{
		case 1:
			Invoke("EnableMansion1", 1.0f);
			break;
		case 2:
			Invoke("EnableMansion2", 1.0f);
			break;
		case 3:
			Invoke("EnableMansion3", 1.0f);
			break;
		case 4:
			Invoke("EnableMansion4", 1.0f);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Returns true only when the theme is unlocked, no notice is showing and the UI buttons are
	/// enabled.
	/// </summary>
	private bool IsEnableChangeTheme(int nTheme) {

		bool isUnLock = SaveDataManager.GetInstance.IsUnLockTheme(nTheme);
		if (isUnLock == false) {
			return false;
		}
		
		GameContext gc = GameContext.GetInstance;

		if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE || gc.UIButtonController.ButtonEnabled == false) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Moves to theme 1 without refreshing the theme panel and without the checks in
	/// IsEnableChangeTheme.
	/// </summary>
	private void ChangeToTheme1Init() {
		MoveToTheme(1, true);
	}

	private void ChangeToTheme1() {
		if (IsEnableChangeTheme(1)) {
			MoveToTheme(1);
		}
	}

	private void ChangeToTheme2() {
		if (IsEnableChangeTheme(2)) {
			MoveToTheme(2);
		}
	}

	private void ChangeToTheme3() {
		if (IsEnableChangeTheme(3)) {
			MoveToTheme(3);
		}
	}

	private void ChangeToTheme4() {
		if (IsEnableChangeTheme(4)) {
			MoveToTheme(4);
		}
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so ControlUIPanels, Stages and StageSelectPanel
	/// must be active at Awake. themePanel comes from this object's parent. The under world panel
	/// is optional and stays null when it is absent.
	/// </summary>
	private void Initialization() {
		myTransform = transform;
		myAnimation = gameObject.GetComponent<UIAnimation>();

		if (cUIPanel == null)
		{
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
			selectStage = GameObject.Find("Stages").GetComponent<StageSelectNew>();
			themePanel = myTransform.parent.GetComponent<ThemePanel>();
			stageSelectPanel = (GameObject.Find("StageSelectPanel")).GetComponent<StageSelectPanel>();
		}

		if (m_scriptUnderWorldPanel == null) {
			GameObject objWorldPanel = GameObject.Find("LevelSelectUnderWorldPanel");
			if (objWorldPanel != null) {
				m_scriptUnderWorldPanel = objWorldPanel.GetComponent<UnderWorldPanel>();
			}
		}
	}

	private void Input_PC() {

		if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
			return;
		}
		
		Input.GetMouseButtonUp(0);
			
		// Shoulder buttons and swipes move the strip only in the THEME state; a showing notice
		// blocks everything above.
		if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.THEME) {
			
			if (XBoxController.GetInstance.IsKeyUp_LB()) {
				GameContext.GetInstance.Audio.PlaySound("snd_UI_btnRelease");
				ClickPrevTheme();
			}
			
			if (XBoxController.GetInstance.IsKeyUp_RB()) {
				GameContext.GetInstance.Audio.PlaySound("snd_UI_btnRelease");
				ClickNextTheme();
			}

			DetectSwipe();
		}
	}
	
	/// <summary>
	/// Enters stage selection only when the named mansion is the centred one; a name for any other
	/// theme disables the buttons and does nothing else. The call is rejected outside THEME, while
	/// the centred theme's collider is off, or while buttons are disabled.
	/// </summary>
	private void ChangeThemeByClick(string colliderName) {
		
		GameContext gc = GameContext.GetInstance;

		if (cUIPanel.GetSceneState() != ControlUIPanel.SceneState.THEME
			|| cUIPanel.GetTheme(currentTheme).GetComponent<Collider>().enabled == false
			|| gc.UIButtonController.ButtonEnabled == false) {
			return;
		}
		
		// gc.ThemeLevel equals currentTheme here because MoveToTheme and CheckSelectedTheme both
		// write it.
		if (SaveDataManager.GetInstance.IsUnLockTheme(gc.ThemeLevel) == false) {
			cUIPanel.mainManion.ShakeLocks();
			return;
		}

		gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);

		switch (colliderName)
		{
			case "Theme01_exterior":
				if (currentTheme == 1)
					CallStageSelect(1);
				break;
			case "Theme02_exterior":
				if (currentTheme == 2)
					CallStageSelect(2);
				break;
			case "Theme03_exterior":
				if (currentTheme == 3)
					CallStageSelect(3);
				break;
			case "Theme04_exterior":
				if (currentTheme == 4)
					CallStageSelect(4);
				break;
			default:
				break;
		}
	}

	private void EnableMansion1() {
		GO_mansions[0].SetActive(true);
	}
	
	private void EnableMansion2() {
		GO_mansions[1].SetActive(true);
	}
	
	private void EnableMansion3() {
		GO_mansions[2].SetActive(true);
	}
	
	private void EnableMansion4() {
		GO_mansions[3].SetActive(true);
	}
	
	/// <summary>
	/// Animates the strip to a theme over moveAniTime seconds and shows its mansion when the slide
	/// ends. A value above 4 wraps by one subtraction, so 5 becomes theme 1; zero and below are
	/// ignored. Buttons are disabled during setup and enabled again at the end.
	/// </summary>
	public void MoveToTheme(int themeNum, bool dontShowUI = false) {
		print("<color=cyan>[MoveToTheme] themeNum : </color>" + themeNum);

		if (themeNum <= 0) {
			return;
		}
		if (themeNum > lastThemeLevel) {
			themeNum -= lastThemeLevel;
		}

		GameContext gc = GameContext.GetInstance;

		gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);

		currentTheme = themeNum;
		gc.ThemeLevel = themeNum;
		gc.LayerLevel = 1;

		print("<color=cyan>[ThemeSelect] MoveToTheme : </color>" + gc.ThemeLevel + " , " + dontShowUI.ToString());

		foreach (GameObject mansion in GO_mansions) {
			mansion.SetActive(false);
		}

		// CancelInvoke clears every pending invoke on this component, so a mansion queued by an
		// earlier move or world switch cannot appear during this slide.
		CancelInvoke();
		
		switch (themeNum)
		{
		case 1:
			myAnimation.MoveUI(new Vector3(theme1PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z), moveAniTime, iTween.EaseType.easeInExpo, 0, "snd_MainUI_transform");
			Invoke("EnableMansion1", moveAniTime);
			break;
		case 2:
			myAnimation.MoveUI(new Vector3(theme2PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z), moveAniTime, iTween.EaseType.easeInExpo, 0, "snd_MainUI_transform");
			Invoke("EnableMansion2", moveAniTime);
			break;
		case 3:
			myAnimation.MoveUI(new Vector3(theme3PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z), moveAniTime, iTween.EaseType.easeInExpo, 0, "snd_MainUI_transform");
			Invoke("EnableMansion3", moveAniTime);
			break;
		case 4:
			myAnimation.MoveUI(new Vector3(theme4PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z), moveAniTime, iTween.EaseType.easeInExpo, 0, "snd_MainUI_transform");
			Invoke("EnableMansion4", moveAniTime);
			break;
		default:
			break;
		}

		if (dontShowUI == false) {
			themePanel.OnUpdateThemePanel();
		}

		CheckSelectedTheme(themeNum);
		
		gc.UIButtonController.SetButtonEnabled(true, false, 0.5f);
		
		cUIPanel.mainManion.CallRotateMansion();
	}

	void SetNextTheme(int theme)
	{
		cUIPanel.GoToTheme();
	}

	/// <summary>
	/// Stores the theme as ThemeLevel and updates the plane_back renderers of all four themes. For
	/// the selected theme, the back is drawn only when GetThemeOpen returns 0; every other theme
	/// has its back drawn and its plane_glow hidden. For example, selecting an open theme 2 hides
	/// theme 2's back and shows the backs of 1, 3 and 4.
	/// </summary>
	void CheckSelectedTheme(int themeNum)
	{
		GameContext.GetInstance.ThemeLevel = themeNum;
		
		for (int i = firstThemeLevel; i <= lastThemeLevel; i++) {

			Transform[] children = cUIPanel.GetTheme(i).GetComponentsInChildren<Transform>();
			
			foreach (Transform child in children)
			{
				if (child.name.Equals("plane_back") == true)
				{
					if (i == themeNum)
					{
						if (SaveDataManager.GetInstance.GetThemeOpen(themeNum) == 0)
						{
							child.GetComponent<Renderer>().enabled = true;
						}
						else
						{
							child.GetComponent<Renderer>().enabled = false;
						}
					}
					else
					{
						child.GetComponent<Renderer>().enabled = true;
						cUIPanel.GetTheme(i).transform.Find("plane_glow").GetComponent<Renderer>().enabled = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Switches from the theme view to stage selection for themeNum. It hides the theme panel,
	/// picks layer 1 or 2, slides the matching layer arrows, sets the STAGES state, zooms the
	/// camera and fills the stage list. Buttons come back half a second later through
	/// CallSetButtonEnabled.
	/// </summary>
	void CallStageSelect(int themeNum) {

		if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE) {
			return;
		}

		GameContext gc = GameContext.GetInstance;
		
		themePanel.MoveOut();
		
		gc.ThemeLevel = themeNum;
		if (gc.LayerLevel == 0) {
			gc.LayerLevel = 1;
		}

		print((gc.PlayedThemeLevel == gc.ThemeLevel) + " : "
					+ selectStage.isInLayer(2, gc.PlayedStageLevel) + " : " 
					+ gc.PlayedStageLevel);
		
		// If this is the last played theme and isInLayer puts the last played stage in layer 2,
		// the stage list opens on layer 2; otherwise the layer set above is kept.
		if (gc.PlayedThemeLevel == gc.ThemeLevel && selectStage.isInLayer(2, gc.PlayedStageLevel))
			gc.LayerLevel = 2;
		
		// Layer 1 shows only the NextLayer arrow and layer 2 only PrevLayer; both bottom arrows
		// are shown either way.
		if (gc.LayerLevel == 1) {
			
			stageSelectPanel.MoveInByName("NextLayer");
			stageSelectPanel.MoveOutByName("PrevLayer");
			
		} else if (gc.LayerLevel == 2) {
			
			stageSelectPanel.MoveInByName("PrevLayer");
			stageSelectPanel.MoveOutByName("NextLayer");
		}
		
		stageSelectPanel.MoveInByName("BotNextLayer");
		stageSelectPanel.MoveInByName("BotPrevLayer");

		if (gc.stageLevel == 0)
			gc.stageLevel = 1;
		
		cUIPanel.SetSceneState(ControlUIPanel.SceneState.STAGES, true);

		cUIPanel.CameraZoom(true);
		cUIPanel.SetThemeFade(themeNum, true);

		gc.Audio.PlaySound("snd_MainUI_enter");

		FindObjectOfType<HeroInMainMenu>().SetAnnePosition(gc.PlayedThemeLevel, gc.PlayedStageLevel);

		selectStage.PopulateSelectStage(themeNum, gc.LayerLevel);
		selectStage.RefreshLayer();

		cUIPanel.mainManion.ChangeState(MainMansion.MainMenuState.Fade);

		cUIPanel.subCamera.enabled = true;
		Invoke("CallSetButtonEnabled", 0.5f);
	}

	void CallSetButtonEnabled() {
		 GameContext.GetInstance.UIButtonController.SetButtonEnabled(true, false, 0.5f);
	}

	/// <summary>
	/// Blinks the light of the door that follows the last played stage, then enables buttons again.
	/// If no object has the built name, buttons are enabled at once.
	/// </summary>
	IEnumerator SetNewStageLight() {
		GameContext gc = GameContext.GetInstance;

		string prefix = "";
		int StageNum = 0;

		gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);
		
		// After stages 5, 10, 15 and 20 comes door 21 to 24 in turn; after 21, 22 and 23 comes 6,
		// 11 and 16; otherwise the next number follows. Stage 24 leaves StageNum at 0.
		switch (gc.PlayedStageLevel) {
			case 5:	StageNum = 21;		break;
			case 10: StageNum = 22;		break;
			case 15: StageNum = 23;		break;
			case 20: StageNum = 24;		break;
			case 21: StageNum = 6;		break;
			case 22: StageNum = 11;		break;
			case 23: StageNum = 16;		break;
			case 24: 					break;
			default:
				StageNum = gc.PlayedStageLevel + 1;
				break;
		}

		// Doors up to 20 use the prefix T and doors 21 to 24 use TB. On theme 2, stage 5 leads to
		// TB02S21 and stage 7 to T02S08.
		if (StageNum <= 20) {
			prefix = "T";
		} else if (StageNum > 20 && StageNum <= 24) {
			prefix = "TB";
		}
		
		prefix += gc.PlayedThemeLevel.ToString("00") + "S" + StageNum.ToString("00");

		if( GameObject.Find(prefix) != null) {
			Transform[] allChildren = (GameObject.Find(prefix).transform).GetComponentsInChildren<Transform>();
			Transform nextDoorLight = null;
			// If several children end in _light, the last one found is used.
			foreach (Transform child in allChildren)
			{
				if (child.name.EndsWith("_light"))
				{
					nextDoorLight = child;
				}
			}

			// Six 0.2-second steps, starting from off, give three off-on blinks, and then the
			// light is left on; the whole sequence takes 1.4 seconds.
			int blinkCount = 6;
			bool blink = false;
			for (int i=0; i<blinkCount; i++)
			{
				nextDoorLight.gameObject.SetActive(blink);
				blink = !blink;
				yield return new WaitForSeconds(0.2f);
			}

			yield return new WaitForSeconds(0.1f);

			nextDoorLight.gameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);

			gc.UIButtonController.SetEnabledTrue();
		}
		else {
			gc.UIButtonController.SetEnabledTrue();
		}
	}

	// Detects Swipe and
	// and tells if it was a swipe or just a short tap

	private Vector2 firstPressPos;
	/// <summary>
	/// Press position and start time are kept from the frame of the press until the frame of the
	/// release.
	/// </summary>
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;
	private float swipeStartTime;

	/// <summary>
	/// Counts a release as a swipe when it travelled more than minSwipeCm centimetres, with pixels
	/// converted through DPCM, within maxSwipeTime seconds. Any other release is treated as a tap
	/// and raycast into the scene.
	/// </summary>
	public void DetectSwipe() {
		
		if(Input.GetMouseButtonDown(0)) {
			firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			swipeStartTime = Time.time;
		} 
		
		if(Input.GetMouseButtonUp(0)) {
			secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

			float swipePixelDist = currentSwipe.magnitude;
			float swipeDistCm = swipePixelDist / GC.gcWorker.DPCM;

			// After normalising, a component below 0.5 in size puts the swipe within 30 degrees of
			// the other axis. For example, a drag of (-300, 100) pixels becomes about (-0.95,
			// 0.32), a left swipe that shows the previous theme. Diagonals between 30 and 60
			// degrees match no branch.
			currentSwipe.Normalize();
			float swipeDuration = Time.time - swipeStartTime;

			if( swipeDistCm > GC.gcWorker.minSwipeCm && swipeDuration <= GC.gcWorker.maxSwipeTime ) {
				// Mostly vertical swipes land in these first two branches and change nothing.
				if( currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f ) {
				}
				else if( currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f ) {
				}
				else if( currentSwipe.x < 0f && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f ) {
					ClickPrevTheme();
				}
				else if( currentSwipe.x > 0f && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f ) {
					ClickNextTheme();
				}
			}
			else {
				UICamera arCamera = FindObjectOfType<UICamera>();
				UnityEngine.Camera theCamera = arCamera.GetComponent<Camera>();
				RaycastHit hit;
				// The ray is as long as the camera's clip range and hits only colliders on the UI3
				// layer. Arrow buttons step the strip, and mansion exteriors go through the tap
				// check.
				if (Physics.Raycast(theCamera.ScreenPointToRay(Input.mousePosition), out hit, ((theCamera.farClipPlane - theCamera.nearClipPlane)), (1 << LayerMask.NameToLayer("UI3")))) { 
					print("UIHIt : " + hit.collider.gameObject.name);

					string objectName = hit.collider.gameObject.name;
					switch (objectName) {
						case "NextButton":
							ClickNextTheme();
							break;
						case "PrevButton":
							ClickPrevTheme();
							break;
						case "Theme01_exterior":
						case "Theme02_exterior":
						case "Theme03_exterior":
						case "Theme04_exterior":
							ChangeThemeByClick(hit.collider.name);
							break;
						default:
							break;
					}
				}
			}
		}  
	}
}
