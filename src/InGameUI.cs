/*
 * Drives the in-game gear panel. It slides the panel with iTween between an inside position, taken
 * from its scene position in Awake, and an outside position 65 units to the left, and moves a
 * child named "show" the opposite way. At stage start, ResetUI clears counters, keys and events,
 * moves the UI controls in, and one second later shows the level name, slides the panel in and
 * shows the item panel through the panel manager pm. The slide-in coroutine sets pm back to PLAY
 * once the tween has had time to finish. ViewMap toggles a map view that hides walls and swaps
 * room backgrounds, while Update fades the lightMesh tint alpha toward a bound chosen by
 * mHelpview.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class InGameUI : MonoBehaviour
{
    /// <summary>
    /// Local target for the "show" child while the main panel is out; InsideShow moves it here over
    /// 2.5 seconds.
    /// </summary>
    Vector3 insideShowPosition = new Vector3(15, 2.85f, 0);

    // 인게임 ui를 보여주는 기능을 위해서 필요한 인게임 UI를 컨트롤 할 스크립트나 객체들이다.
    LevelNamePanel levelNamePanel;

    #region Variables


    /// <summary>
    /// Hide flips this on each call, and ResetUI clears it, so the first Hide after a stage start
    /// always hides the panel.
    /// </summary>
    bool _hide = false;

    Transform lastHit;
    #endregion

    public bool uiShow = true;

    /// <summary>
    /// Assigned in Start, so it stays null until this object's Start has run.
    /// </summary>
    public static InGameUI main;

    public Camera uiCamera;
    public GameObject buttonLamp;
	
    public KeyHolder uiKeyHolder;
    public RoomCounter uiCouter;
	public Renderer lightMesh;
	
    public InGameUIPanelManager pm;
	public GoldenPuzzle gPuzzle;

	public InGameUIControl uiControl;


    private bool mHelpview = false;

    /// <summary>
    /// Alpha bounds for the lightMesh tint: in map view Update raises alpha toward the upper bound,
    /// otherwise lowers it toward the lower one.
    /// </summary>
    float maxbrightness = 0.5882353f;
    float minbrightness = 0.11764706f;
        
    #region Public Methods

	public void StageStart()
	{
		StartCoroutine(ResetUI());
		// Re-enables Update, which OutsideMove switches off, so the tint fading resumes.
		enabled = true;
		
		GameContext gameContext = GameContext.GetInstance;
        if (gameContext.stage != null)
            gameContext.stage.OnStageStart();
    }

    Vector3 insidePosition;
    Vector3 outsidePosition;

    Transform myTransform;

	public void OutsideMove()
	{
        // Disabling the component stops Update, and with it the tint fade, while the panel is out.
        enabled = false;
        iTween.MoveTo(gameObject, iTween.Hash("position", outsidePosition, "time", 2f, "islocal", true, "esaeType", iTween.EaseType.easeOutExpo));
    }

	public void InsideShow()
	{
		// Only the first child UIAnimation named "show" is moved; if there is none, nothing
		// happens.
		foreach ( UIAnimation uiTween in gameObject.GetComponentsInChildren<UIAnimation>())
		{
			if ( uiTween.name.Equals("show"))
			{
				uiTween.MoveUI(insideShowPosition, 2.5f, iTween.EaseType.easeOutExpo, 0f, "");
				return;
			}
		}
	}

	public void OutsideShow()
	{
		foreach ( UIAnimation uiTween in gameObject.GetComponentsInChildren<UIAnimation>())
		{
			if ( uiTween.name.Equals("show"))
			{
				uiTween.BackToOrinalPostion(2.0f, iTween.EaseType.easeOutQuint);
				return;
			}
		}
	}
    
    public void StageEnd()
    {
        GameContext gameContext = GameContext.GetInstance;
        if (gameContext.stage != null)
            gameContext.stage.OnStageEnd();
        OutsideMove();
    }
	#endregion

	#region Private Methods

	void RemoveAllItweens()
	{
		// Destroying every iTween on this object cancels a slide still running, so the new MoveTo
		// does not compete with it.
		foreach (iTween item in gameObject.GetComponents<iTween>())
		{
			Destroy(item);
		}
	}

	/// <summary>
	/// With shouldWait the slide starts after 2 seconds, as in the first call from Start.
	/// </summary>
	public void InsideMove(bool shouldWait = false)
	{
        StartCoroutine(_InsideMoveProcess(shouldWait));
    }

    IEnumerator _InsideMoveProcess(bool shouldWait = false)
    {
        RemoveAllItweens();
        if (shouldWait)
        {
            yield return new WaitForSeconds(2);
        }
        iTween.MoveTo(gameObject, iTween.Hash("position", insidePosition, "time", 2f, "islocal", true, "esaeType", iTween.EaseType.easeOutExpo));
        // Waits for the 2-second tween to finish before pm returns to PLAY.
        yield return new WaitForSeconds(2);
        pm.state = InGameUIPanelManager.UIState.PLAY;

        yield return null;
    }

    public void Hide()
    {
        // After a reset, the first call hides (panel out, "show" tab in) and the next one restores
        // both.
        _hide = !_hide;

        if (_hide)
        {
            uiShow = false;
            OutsideMove();
            InsideShow();
        }
        else
        {
            uiShow = true;
            InsideMove();
            OutsideShow();
        }



    }

    /// <summary>
    /// Unlike Hide, these two set the view directly without touching _hide, and they also hide or
    /// show the counter.
    /// </summary>
    public void UnShowUI()
    {
        uiShow = false;
        OutsideMove();
        InsideShow();
        uiControl.UnShowCounter();
    }

    public void ShowUI()
    {
        uiShow = true;

        InsideMove();
        OutsideShow();
        uiControl.ShowCounter();
    }

    public void Escape()
    {
        pm.Escape();
    }

	public void Pause()
	{
        GameContext gc = GameContext.GetInstance;
		
		// Buttons stay locked while pausing. The pause call can return early when there is no
		// character, or when it is exiting or cleared, but the controls and level name are still
		// hidden.
		gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);

        pm.CallMessageFromaGearScript();
        uiControl.HideUI(true);
        uiControl.MoveOut();
		levelNamePanel.HideNamePanel();
		
		gc.UIButtonController.SetButtonEnabled(true, true, 0.5f);
	}

	public void ViewMap(bool viewOnOff)
	{
		// 어두워지는 화면을 보여주며 플레이어 입장에서 볼 때는 램프를 들고 비춰 주거나 Idle 상태로 들고 있는 모션을 보여주는 역할을 함.
		if(viewOnOff == mHelpview) return;

		GameContext gc = GameContext.GetInstance;
		gc.Audio.PlaySound("snd_Lamp_use");
		Character mainChar = gc.stage.mainCharacter;
		RoomManager rm = RoomManager.GetInstance;

		if(viewOnOff)       // 맵 보기 모드일 때
		{
			// The start clip and the lamp log run only when the stay loop isn't already playing;
			// the stay loop is queued every time so that it follows the start clip.
			if(!buttonLamp.GetComponent<Animation>().IsPlaying("illuminate_stay"))
			{
				buttonLamp.GetComponent<Animation>().Rewind("illuminate_start");
                buttonLamp.GetComponent<Animation>().CrossFade("illuminate_start");
																													// 로그 송신

				mainChar.LampShaderChange(true);
				
				gc.playLog.UseLamp();
			}

			buttonLamp.GetComponent<Animation>().CrossFadeQueued("illuminate_stay");
		}
		else
		{
            buttonLamp.GetComponent<Animation>().CrossFade("idle");
			mainChar.LampShaderChange(false);
		}
	
		// The character is always stopped, but its rotation and lamp animation are reset only from
		// these resting states.
		mainChar.StopMove();

		if(mainChar.State == CharacterState.Idle || mainChar.State == CharacterState.UseLamp ||
            mainChar.State == CharacterState.Browse || mainChar.State == CharacterState.Stop
            || mainChar.State == CharacterState.LadderMiss)
		{
			mainChar.transform.rotation = Quaternion.identity;
				
			mainChar.SetLampAnimation(viewOnOff);
		}
			
		InappBomb.HideOnOff(!viewOnOff);
		CellPhone.HideOnOff(!viewOnOff);

		foreach(Room rm_r in rm._pool.Values)
		{
			rm_r.WallAndObjectHidden(!viewOnOff);

			Transform[] trs = rm_r.GetComponentsInChildren<Transform>();
            rm_r.gameHint.SetGuideBG(viewOnOff, new POINT(rm_r.positionX, rm_r.positionY), rm_r.goalPoint);

			foreach (Transform tr in trs)
			{
				// Only rooms holding an exit clone swap backgrounds: map view shows room_bg and
				// hides room_bg_exit, normal view does the reverse. The break stops the search at
				// the first exit found.
				if (tr.name.Equals("Obj_Exit(Clone)"))
				{
					// 출구가 있을 때 작동한다
					foreach (Transform childTr in rm_r.transform.GetChild(0).GetComponentsInChildren<Transform>())
					{
						if (viewOnOff)
						{
							if (childTr.name.Equals("room_bg"))
							{
								childTr.GetComponent<Renderer>().enabled = true;
							}
							else if (childTr.name.Equals("room_bg_exit"))
							{
								childTr.GetComponent<Renderer>().enabled = false;
							}
						}
						else
						{
							if (childTr.name.Equals("room_bg"))
							{
								childTr.GetComponent<Renderer>().enabled = false;
							}
							else if (childTr.name.Equals("room_bg_exit"))
							{
								childTr.GetComponent<Renderer>().enabled = true;
							}
						}
					}
					break;
				}
			}
		}

		// Stored last, so from the next frame Update fades the tint toward the new mode's bound.
		mHelpview = viewOnOff;
	}	
	
    public bool GetHelpViewState()
	{
		return mHelpview;
	}	
	#endregion
	
    IEnumerator ResetUI()
    {
        uiCouter.InitCounter();
        gPuzzle.ResetPuzzleCount();
        uiKeyHolder.ResetKeyHolder();
        _hide = false;

        //========================= 초기화 처리 =============================
        GetComponent<EventManager>().ResetEvent();
        uiControl.RotateUI(false);
        //==================================================================
        uiControl.MoveIn();
        yield return new WaitForSeconds(1.0f);

        levelNamePanel.ShowLevelName();
        InsideMove();

		pm.OnShowItemUsePanel(true);
    }

    IEnumerator RemoveBubble()
    {
        GameObject bub = GameObject.Find("talk_bubble");
        yield return new WaitForSeconds(2);
        iTween.ScaleTo(bub, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.3f, "easeType", iTween.EaseType.easeInQuint));
    }
	
	#region Mono Methods
	
    void Awake()
    {
        myTransform = transform;
        // The scene position becomes the inside target, and the panel starts parked outside.
        // Example: inside (10,0,0) gives outside (-55,0,0).
        insidePosition = myTransform.localPosition;
        outsidePosition = insidePosition - new Vector3(65, 0, 0);
        this.gameObject.transform.localPosition = outsidePosition;
        // Searches everything under the hierarchy root, not only this object's own children.
        levelNamePanel = myTransform.root.GetComponentInChildren<LevelNamePanel>();
            
    }

    void Start()
    {
        main = this;
        uiCouter.InitCounter();
        levelNamePanel.ShowLevelName();
        InsideMove(true);
		StageStart();
	}
	
    void Update()
    {

        if (mHelpview)
        {
            var intensity = lightMesh.material.GetColor("_TintColor");

            if (intensity.a < maxbrightness)
            {
                // Alpha changes by Time.deltaTime each frame, i.e. 1 per second, so going from the
                // lower bound to the upper one (a difference of about 0.47) takes roughly half a
                // second. The last step can pass the bound by up to one frame's change.
                intensity.a += Time.deltaTime;
                lightMesh.material.SetColor("_TintColor", intensity);
            }
        }
        else
        {
            var intensity = lightMesh.material.GetColor("_TintColor");

            if (intensity.a > minbrightness)
            {
                intensity.a -= Time.deltaTime;
                lightMesh.material.SetColor("_TintColor", intensity);
            }
        }
    }
	#endregion
}
