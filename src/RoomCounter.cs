/*
 * Runs a two-digit rotating move counter for a puzzle room that uses up three move budgets in
 * turn. InitCounter reads the three limits from the stage and shows the first one. Each MinusCount
 * turns the ones wheel back a notch; once a budget is exceeded, it removes a golden puzzle and
 * loads the next budget, and the last budget stays pinned at zero. m_nWheelNumber is the shown
 * number shared by these paths, and a warning effect under nemo_plane is shown while it is zero.
 */
using UnityEngine;

using DG.Tweening;


public class RoomCounter : MonoBehaviour
{
	public GameObject counter_twoDigit;
	public GameObject counter_oneDigit;
	public GameObject counter_deco;

	public Material[] nomarlMaterial;

	private FXFactory _fx;

	private Transform m_fxPlaneWarning;
	private GameObject m_fxEffectWarning;

	public int m_nCurrentMoveCount;
	public int m_nTotalMoveCount;

	public int m_nPuzzleCount = 3;

	/// <summary>
	/// At 36 degrees per count, ten digits make one full turn of a wheel.
	/// </summary>
	private float m_fRotateDegreePerCount = 36f;

	private int m_nRemainMoveCount;
	public int m_nWheelNumber;

	private int m_nMoveCountStep1;
	private int m_nMoveCountStep2;
	private int m_nMoveCountStep3;

	private Transform m_transParentShow;
	private Transform m_transParentHide;

	private bool m_bIsShowEffectWarning;

	public bool isHintPopupShown = false;
	

	/// <summary>
	/// The factory is found by name on first use and then cached.
	/// </summary>
	private FXFactory fxFactory
	{
		get
		{
			if (_fx == null)
				_fx = GameObject.Find("FXFactory").GetComponent<FXFactory>();
			return _fx;
		}
	}


	public void InitCounter()
	{
		GameContext gameContext = GameContext.GetInstance;

        m_bIsShowEffectWarning = false;

		m_nMoveCountStep1 = gameContext.stage.GetLimitMoveCount(1);
		m_nMoveCountStep2 = gameContext.stage.GetLimitMoveCount(2);
		m_nMoveCountStep3 = gameContext.stage.GetLimitMoveCount(3);	

		// This running total across all three budgets is clamped at zero in MinusCount.
		m_nRemainMoveCount = m_nMoveCountStep1+ m_nMoveCountStep2+ m_nMoveCountStep3;

		UpdateCounterWheel(m_nMoveCountStep1);

		if(m_fxEffectWarning != null)
		{
			DestroyImmediate(m_fxEffectWarning);
			m_fxEffectWarning = null;
		}

		counter_oneDigit.GetComponent<Renderer>().material = nomarlMaterial[0];
		counter_twoDigit.GetComponent<Renderer>().material = nomarlMaterial[0];


		m_nPuzzleCount = 3;
		m_nCurrentMoveCount = 0;
		m_nTotalMoveCount = 0;

		isHintPopupShown = false;

		ShowEffectInfinite(false);


		GameObject objGears = GameObject.Find("gears");
		if (objGears != null)
			m_transParentShow = objGears.transform;

		GameObject objGearsHide = GameObject.Find("gears_hide_button");
		if (objGearsHide != null)
			m_transParentHide = objGearsHide.transform;
	}

	private void UpdateCounterWheel(int nCount)
	{
		m_nWheelNumber = nCount;

		// The number is split into digits; for example 27 gives tens 2 and ones 7, aiming the ones
		// wheel at 252 degrees and the tens wheel at 72.
		int e = m_nWheelNumber / 10;
		int o = m_nWheelNumber % 10;

		// Any running tween is finished first, so the angles are measured from the settled
		// rotation.
		counter_oneDigit.transform.DOComplete();
		counter_twoDigit.transform.DOComplete();

		// Quaternion.Angle is never negative, so the turn is added forward along local X; a target
		// of 0 reverses both turns.
		float fE = Quaternion.Angle(counter_oneDigit.transform.rotation, Quaternion.Euler(new Vector3(m_fRotateDegreePerCount * o, 0f, 0f)));
		float fO = Quaternion.Angle(counter_twoDigit.transform.rotation, Quaternion.Euler(new Vector3(m_fRotateDegreePerCount * e, 0f, 0f)));

        if(nCount == 0)
        {
            fE = -fE;
            fO = -fO;
        }

		counter_oneDigit.transform.DORotate(new Vector3(fE, 0, 0), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.OutCubic);
		counter_twoDigit.transform.DORotate(new Vector3(fO, 0, 0), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.OutCubic);
	}


	private void MinusCounterWheel()
	{
		m_nWheelNumber--;
		// Once the count is at zero, it stays there and the wheel does not turn.
		if (m_nWheelNumber < 0)
		{
			m_nWheelNumber = 0;
			return;
		}
		ShowEffectWarning(m_nWheelNumber == 0);

		float fRotation = m_fRotateDegreePerCount;

		counter_oneDigit.transform.DOComplete();
		counter_oneDigit.transform.DORotate(new Vector3(-fRotation, 0f, 0f), 0.5f, RotateMode.LocalAxisAdd);

		// A borrow, such as 20 going to 19, also turns the tens wheel back one step.
		if (m_nWheelNumber % 10 == 9)
		{
			counter_twoDigit.transform.DOComplete();
			counter_twoDigit.transform.DORotate(new Vector3(-m_fRotateDegreePerCount, 0f, 0f), 0.5f, RotateMode.LocalAxisAdd);
		}
	}


	private void ShowHintText()
	{
		print ("Show Hint message");
		string hintStr = GameContext.GetInstance.UIText.GetText(UITextData.LIST.INGAME, 22);
		Room2Action action = new Room2Action();
		action.ShowDialogLamp (hintStr, 3);
		PlayStateManager.Instance.SetHintReady ();
	}

	//current 현재 cycle 내에서 실행된 횟수, total 실행 전체 횟수

	//calcuate total cousnt and curernt count
	public bool MinusCount()
	{
		// Both counts rise on every call, even after the budgets are spent, and every path returns
		// false.
		m_nCurrentMoveCount++;
		m_nTotalMoveCount++;

		if (m_nPuzzleCount <= 0)
		{
			return false;
		}
			
		m_nRemainMoveCount--;
		if (m_nRemainMoveCount < 0)
			m_nRemainMoveCount = 0;

		switch (m_nPuzzleCount)
		{
			case 3:
				// With a first budget of 5, moves 1 to 5 count the wheel down from 5 to 0, and the
				// fifth raises the warning. Move 6 exceeds the budget, removes a puzzle, resets
				// the cycle count and shows the second budget.
				if (m_nCurrentMoveCount > m_nMoveCountStep1)
				{
					m_nPuzzleCount--;
					RemovePuzzle();
					m_nCurrentMoveCount = 0;
					UpdateCounterWheel(m_nMoveCountStep2);
					ShowEffectWarning(m_nWheelNumber == 0);
				}
				else
					MinusCounterWheel();
			break;

			case 2:
				if (m_nCurrentMoveCount > m_nMoveCountStep2)
				{
					m_nPuzzleCount--;
					RemovePuzzle();
					m_nCurrentMoveCount = 0;
					UpdateCounterWheel(m_nMoveCountStep3);
					ShowEffectWarning(m_nWheelNumber == 0);
				}
				else
					MinusCounterWheel();
			break;

			case 1:
				// The puzzle count never drops below 1 here; at zero the wheel is reset to 0 and
				// the ones digit shakes.
				if (m_nWheelNumber == 0)
				{
					print("No More");
					m_nCurrentMoveCount = 0;
					UpdateCounterWheel(0);
					counter_oneDigit.transform.DOComplete();
					counter_oneDigit.transform.DOShakeRotation(0.3f, new Vector3(15f, 0f, 0f), 10, 90, true);
				}
				else
					MinusCounterWheel();
			break;

		}

		return false;
	}
		
	public void OnClearLevel()
	{

	}

	private void RemovePuzzle()
	{
		print("<color=yellow>RemovePuzzle!</color> : " + m_nPuzzleCount);

		GoldenPuzzle goldenPuzzle = GameObject.FindObjectOfType<GoldenPuzzle>();
		if (goldenPuzzle != null)
			goldenPuzzle.OnRemovePuzzle();
	}

    /// <summary>
    /// The effect is created at most once while shown, and its parent is detached before it is
    /// destroyed.
    /// </summary>
    private void ShowEffectWarning(bool bIsShow)
    {
        m_bIsShowEffectWarning = bIsShow;

        if (m_bIsShowEffectWarning)
        {
            if(m_fxEffectWarning == null)
            {
                m_fxEffectWarning = Instantiate(this.fxFactory.InGameUIEffects[2], this.m_fxPlaneWarning.position, Quaternion.identity);
                m_fxEffectWarning.transform.parent = m_fxPlaneWarning;
            }
        }
        else
        {
            if(m_fxEffectWarning != null)
            {
                m_fxEffectWarning.transform.parent = null;
                DestroyImmediate(m_fxEffectWarning);
                m_fxEffectWarning = null;
            }
        }
    }

	private void ShowEffectInfinite(bool bIsShow)
	{
		Transform trans = this.transform.Find ("movefree");

		if (trans != null)
			trans.gameObject.SetActive (bIsShow);

	}

    void Awake()
    {
        if (this.m_fxPlaneWarning == null)
            this.m_fxPlaneWarning = this.transform.Find("nemo_plane");
    }

	public void RevertCount()
	{
		Debug.LogFormat("<color=orange>[RoomCounter] RevertCount : {0}, {1}, {2}</color>", m_nWheelNumber, m_nTotalMoveCount, m_nPuzzleCount);
		// This re-aims the wheels at the stored number and pushes the stored puzzle count back to
		// GoldenPuzzle.
		UpdateCounterWheel(m_nWheelNumber);
		FindObjectOfType<GoldenPuzzle>().SetPuzzleCount(m_nPuzzleCount);
	}
}
