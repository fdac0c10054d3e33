/*
 * Drives the title screen. On first enable, OnShow finds its children and checks for trophies.
 * When returning from a game it hands control to ControlUIPanel. Otherwise it checks for newly
 * earned trophies and either shows the title right away or shows an alarm, whose callback shows
 * the title afterwards. OnShowNow starts the looping blink of the touch image, slides the quit and
 * option buttons up from 100 units below, sets sprites for the current language and fades the
 * title in. OnHide reverses this. Button input stays disabled through UIButtonController while
 * these transitions run.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RoomsTitle : MonoBehaviour
{
	/// <summary>
	/// Cleared only when a trophy alarm postpones the title. Later enables then skip OnShow,
	/// Initialization and the trophy check, and go straight to OnShowNow.
	/// </summary>
	private bool m_bIsFirstRun = true;

	private Transform m_transBtnTitle;

	private UIImageButton m_btnTitle;

	private UIAnimation m_aniOption;

	private UIAnimation m_aniBtnQuit;

	public GameObject m_objCopyRight;

	private GameObject m_XBoxIcon_LT;

	private GameObject m_XBoxIcon_RT;

	private GameContext gc;

	public Image m_titleImage;

	public Image m_subtitleImage;

	public Image m_touchImage;

	public Sprite[] subtitleImages;

	public Sprite[] touchImages;

	public Transform transBtnQuit;

	public Transform transBtnOption;

	/// <summary>
	/// Resting positions of the two buttons; the hidden spot is 100 lower, e.g. quit hides at (40,
	/// -60, 0).
	/// </summary>
	private Vector3 m_vPosBtnQuit = new Vector3(40f, 40f, 0f);

	private Vector3 m_vPosBtnOption = new Vector3(-40f, 40f, 0f);

	/// <summary>
	/// Built in Awake to point at CallOnShowNow, so invoking it after the trophy alarm brings up
	/// the title.
	/// </summary>
	public GameField.TrophyAlarmDelegate mainCallback;

	public void OnClick_QuitGame()
	{
		Object.FindObjectOfType<ControlUIPanel>().PopupQuitNotice(false);
	}

	public void OnShow()
	{
		Cursor.visible = true;
		// Must run before any step that uses the title transform or the button animations.
		Initialization();

		gc =GameContext.GetInstance;
		// This path returns early, skipping the trophy check and the title show. The flags are
		// cleared only if the panel object exists.
		if (gc.IsBackFromInGame)
		{
			GameObject gameObject = GameObject.Find("ControlUIPanels");
			if (gameObject != null)
			{
				gc.IsBackFromInGame = false;
				gc.IsUnderWorld = false;
				gameObject.GetComponent<ControlUIPanel>().OnBackFromInGame();
				return;
			}
		}

		//새로운 트로피 체크
		var newTrophyCount = gc.trophyData.RefreshTrophyGetState();
		Debug.Log("newTrophyCount : " + newTrophyCount.Count);
		foreach (var trophy in newTrophyCount)
		{
			Debug.Log("newTrophyIndex : " + trophy);
		}
		if(newTrophyCount.Count != 0)
		{
			FindObjectOfType<TrophyAlarm>().InvokeTrophyAlarm(newTrophyCount, mainCallback, false);
		}
		
		if (newTrophyCount.Count == 0)
        {
			OnShowNow();
		}
		else
		{
			m_bIsFirstRun = false;
		}
	}

	/// <summary>
	/// The bool is ignored; the parameter exists only to match the delegate's signature.
	/// </summary>
	public void CallOnShowNow(bool value)
    {
		OnShowNow();
    }

	public void OnShowNow()
	{
		// Stops any running blink or hide coroutine, so two blink loops never run at once.
		StopAllCoroutines();
		StartCoroutine(TwinkleSprite());

		GameContext instance = GameContext.GetInstance;
		instance.UIButtonController.SetButtonEnabled(false, false, 0.5f);
		MoveIn();
		SetTitleImage(GameContext.GetInstance.currentLanguage);
		ShowTitleButtonNow();
		ShowStartButton(true);
		instance.UIButtonController.SetButtonEnabled(true, false, 0.5f);
	}

	private void ShowTitleButtonNow()
	{
		StartCoroutine(ShowTitleProcess());
		// HideTitleProcess turns this collider off again.
		m_transBtnTitle.GetComponent<Collider>().enabled = true;
	}

	private void ShowStartButton(bool bIsShow)
	{
	}

	/// <summary>
	/// Waits 0.1 s after restarting the slide, fades both title images to full over 0.5 s, then
	/// waits 0.1 s more before enabling buttons again.
	/// </summary>
	private IEnumerator ShowTitleProcess()
	{
		GameContext gameContext = GameContext.GetInstance;
		gameContext.UIButtonController.SetButtonEnabled(false, false, 0.5f);
		MoveIn();
		yield return new WaitForSeconds(0.1f);
		SetTitleImage(GameContext.GetInstance.currentLanguage);
		m_titleImage.DOKill();
		m_titleImage.DOFade(1f, 0.5f);
		m_subtitleImage.DOKill();
		m_subtitleImage.DOFade(1f, 0.5f);
		yield return new WaitForSeconds(0.1f);
		ShowStartButton(true);
		gameContext.UIButtonController.SetButtonEnabled(true, false, 0.5f);
	}

	private IEnumerator TitleFadeIn()
	{
		UIAnimation buttonAni = m_titleImage.GetComponent<UIAnimation>();
		buttonAni.FadeUI(UIAnimation.Fade.IN);
		m_subtitleImage.GetComponent<UIAnimation>().FadeUI(UIAnimation.Fade.IN);
		// Only the title's fade is awaited; the subtitle fade is started but not checked.
		while (!buttonAni.IsFinishFade(UIAnimation.Fade.IN))
		{
			yield return 0;
		}
		yield return 0;
	}

	private void MoveIn()
	{
		// Buttons jump to the hidden spot, and that spot is saved as originalPos, so MoveOut and
		// UIAnimation return there.
		transBtnQuit.localPosition = new Vector3(m_vPosBtnQuit.x, m_vPosBtnQuit.y - 100f, 0f);
		transBtnOption.localPosition = new Vector3(m_vPosBtnOption.x, m_vPosBtnOption.y - 100f, 0f);
		m_aniBtnQuit.originalPos = new Vector3(m_vPosBtnQuit.x, m_vPosBtnQuit.y - 100f, 0f);
		m_aniOption.originalPos = new Vector3(m_vPosBtnOption.x, m_vPosBtnOption.y - 100f, 0f);

		MoveInBtnQuit();
		MoveInBtnOption();
		m_objCopyRight.SetActive(true);
	}

	private void MoveInBtnQuit()
	{
		transBtnQuit.DOKill();
		// Starts after a 0.2 s delay and lasts 0.5 s; OutBack overshoots slightly before settling.
		transBtnQuit.DOLocalMove(m_vPosBtnQuit, 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f);
	}

	private void MoveInBtnOption()
	{
		transBtnOption.DOKill();
		transBtnOption.DOLocalMove(m_vPosBtnOption, 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f);
	}

	public void OnHide()
	{
		StopAllCoroutines();
		StartCoroutine(HideTitleProcess());
	}

	private IEnumerator HideTitleProcess()
	{
		GameContext gameContext = GameContext.GetInstance;
		gameContext.UIButtonController.SetButtonEnabled(false, false, 0.5f);
		m_transBtnTitle.GetComponent<Collider>().enabled = false;
		MoveOut();

		StopCoroutine(TwinkleSprite());
		// Fades the touch image out in 0.1 alpha steps, about ten frames from fully opaque.
		StartCoroutine(FadeSprite(true));

		yield return new WaitForSeconds(0.1f);
		m_titleImage.DOKill();
		m_titleImage.DOFade(0f, 0.5f);
		m_subtitleImage.DOKill();
		m_subtitleImage.DOFade(0f, 0.5f);
		yield return new WaitForSeconds(0.1f);
		ShowStartButton(false);
		gameContext.UIButtonController.SetButtonEnabled(true, false, 0.5f);
	}

	private IEnumerator TitleFadeOut()
	{
		UIAnimation buttonAni = m_titleImage.GetComponent<UIAnimation>();
		buttonAni.FadeUI(UIAnimation.Fade.OUT);
		m_subtitleImage.GetComponent<UIAnimation>().FadeUI(UIAnimation.Fade.OUT);
		while (!buttonAni.IsFinishFade(UIAnimation.Fade.OUT))
		{
			yield return 0;
		}
		yield return 0;
	}

	private void MoveOut()
	{
		// Sets the same hidden spot that MoveIn used, so showing and hiding mirror each other.
		m_aniBtnQuit.originalPos = new Vector3(m_vPosBtnQuit.x, m_vPosBtnQuit.y - 100f, 0f);
		m_aniOption.originalPos = new Vector3(m_vPosBtnOption.x, m_vPosBtnOption.y - 100f, 0f);
		transBtnQuit.DOKill();
		transBtnQuit.DOLocalMove(m_aniBtnQuit.originalPos, 0.5f).SetEase(Ease.OutBack);
		transBtnOption.DOKill();
		transBtnOption.DOLocalMove(m_aniOption.originalPos, 0.5f).SetEase(Ease.OutBack);
		m_objCopyRight.SetActive(false);
	}

	private void Awake()
	{
		if(null != transBtnQuit)
        {
			m_XBoxIcon_LT = transBtnQuit.Find("XBox_LT").gameObject;
        }
		if (null != transBtnOption)
		{
			m_XBoxIcon_RT = transBtnOption.Find("XBox_RT").gameObject;
		}

		gc = GameContext.GetInstance;

		mainCallback = new GameField.TrophyAlarmDelegate(CallOnShowNow);
	}

	private void Update()
	{
		GameObject gameObject = GameObject.Find("ControlUIPanels");
		if (gameObject == null)
			return;

        ControlUIPanel controlUIPanel = gameObject.GetComponent<ControlUIPanel>();
        if (controlUIPanel != null)
        {
			_ = controlUIPanel.CurrSceneState;
        }
    }

	void _UpdateXBoxIcons()
	{
		// The LT and RT icons show only while a gamepad is connected. Icons not found in Awake are
		// skipped.
		if(null != m_XBoxIcon_LT)
        {
			m_XBoxIcon_LT.SetActive(GameContext.GetInstance.IsGamePadConnected);
		}
		if (null != m_XBoxIcon_RT)
		{
			m_XBoxIcon_RT.SetActive(GameContext.GetInstance.IsGamePadConnected);
		}
	}

	private void OnEnable()
	{
		if (m_bIsFirstRun)
		{
			OnShow();
			return;
		}

		OnShowNow();
	}

	private void SetTitleImage(LanguageState state)
	{
		// The language value is used as an index, so both arrays need one sprite per language, in
		// the enum's order.
		m_subtitleImage.sprite = subtitleImages[(int)state];
		m_touchImage.sprite = touchImages[(int)state];
	}

	private void Initialization()
	{
		m_transBtnTitle = base.transform.Find("Title");
		m_btnTitle = m_transBtnTitle.GetComponent<UIImageButton>();
		m_aniOption = transBtnOption.GetComponent<UIAnimation>();
		m_aniBtnQuit = transBtnQuit.GetComponent<UIAnimation>();
	}

	/// <summary>
	/// Loops until stopped. Alpha moves by 0.03 per pass, so going from 1 to 0 takes 34 passes,
	/// each waiting one frame plus end of frame.
	/// </summary>
	IEnumerator TwinkleSprite()
    {
		bool b = true;
		int delayCnt = 0;
		int currCnt = 0;
		while (true)
        {
			yield return 0;

			if (b)
            {
				Color result = m_touchImage.color;
				result.a -= 0.03f;

				if (result.a <= 0f)
				{
					b = false;
					result.a = 0f;

					// Counts completed fade-outs; a change triggers the extra wait below.
					int tmp = currCnt;
					currCnt = ++tmp;
				}
				m_touchImage.color = result;
				yield return new WaitForEndOfFrame();
			}
			else
            {
				Color result = m_touchImage.color;
				result.a += 0.03f;

				if (result.a >= 1f)
				{
					b = true;
					result.a = 1f;
				}
				m_touchImage.color = result;
				yield return new WaitForEndOfFrame();
			}
			
			// Adds one end-of-frame wait after each fade-out reaches zero.
			if(delayCnt != currCnt)
            {
				yield return new WaitForEndOfFrame();
				delayCnt = currCnt;
			}

		}
    }

	/// <summary>
	/// Steps alpha by 0.1 and clamps it, then ends once it hits the bound. Starting at 0.65, it
	/// takes seven steps to reach 0.
	/// </summary>
	IEnumerator FadeSprite(bool fadeOut)
	{
		while (true)
		{
			if (fadeOut)
			{
				Color result = m_touchImage.color;
				result.a -= 0.1f;
				if (result.a <= 0f)
				{
					result.a = 0f;
				}
				m_touchImage.color = result;
				if (m_touchImage.color.a == 0)
				{
					yield break;
				}
			}
			else
			{
				Color result = m_touchImage.color;
				result.a += 0.1f;
				if (result.a >= 1f)
				{
					result.a = 1f;
				}
				m_touchImage.color = result;
				print(m_touchImage.color.a);
				if (m_touchImage.color.a == 1f)
				{
					yield break;
				}
			}

			yield return new WaitForEndOfFrame();
		}
	}

}
