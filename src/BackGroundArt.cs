/*
 * Moves the background wall frame and four in-game gears with iTween to open, fit and close the
 * play area around the stage grid. Awake caches the BGWall_L/R/U/D children of each BGWalls layer,
 * puts every panel at the stretched offsets and pushes each gear to twice those offsets, so it
 * must run before any other call here. SetFrameSize pulls the panels in to fit the stage, brings
 * the gears back and then sets isGameStart. ClearStage, FailedStage and RestartStage stretch the
 * frame out again, slide rooms back in reverse slide order and then clear them. ClearStage and
 * FailedStage then report the result to ControlPanels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using DG.Tweening;

public class BackGroundArt : MonoBehaviour
{
	/// <summary>
	/// Seconds each panel and gear tween lasts, and also how long SetFrame waits before it sets
	/// isGameStart.
	/// </summary>
	private readonly float setFrameTime = 3.0f;
	/// <summary>
	/// Horizontal offset of the left and right panels when the frame is fully open; the left and
	/// right gears hide at twice this distance.
	/// </summary>
	private readonly float stretchFrameWidth = 69.0f;
	/// <summary>
	/// Vertical offset of the up and down panels when the frame is fully open; the up and down
	/// gears hide at twice this distance.
	/// </summary>
	private readonly float stretchFrameHeight = 50.0f;

    /// <summary>
    /// Only while this is true does Update let a held mouse button run the game at triple speed;
    /// SetIsMovingFalse clears it and resets the time scale.
    /// </summary>
    public bool isMoving;

	//벽위치이동기어 처음 위치 저장할 곳
	private Vector3 InGameGearLOriginalPos = Vector3.zero;
	/// <summary>
	/// Read in Awake before the gears are pushed off screen, and used as the targets when
	/// RearrangeInGameGears brings the gears back in.
	/// </summary>
	private Vector3 InGameGearROriginalPos = Vector3.zero;
	private Vector3 InGameGearUOriginalPos = Vector3.zero;
	private Vector3 InGameGearDOriginalPos = Vector3.zero;

	public Transform[] BGWalls;
	/// <summary>
	/// Local z of each layer, saved in Awake, so ForwardBackGroundWalls can put layers back at
	/// their starting depth.
	/// </summary>
	private float[] BGWallsDepth;
	//벽 위치이동기어 - 벽 조정하는 것들
	private Transform[] BGWallsL;
	/// <summary>
	/// Parallel to BGWalls by index: entry i is the named child panel of BGWalls[i].
	/// </summary>
	private Transform[] BGWallsR;
	private Transform[] BGWallsU;
	private Transform[] BGWallsD;
	//기어 - 위치 옮기기
	private Transform InGameGearL;
	/// <summary>
	/// Found by path under Ingame_gears in Awake.
	/// </summary>
	private Transform InGameGearR;
	private Transform InGameGearU;
	private Transform InGameGearD;
	// Use this for initialization
	void Start ()
	{
        isMoving = false;
	}

	public void ClearStage()
	{ 
		// Runs the same closing sequence as RestartStage, then sends EndStage with true.
		StartCoroutine(ProceedToPlayEnd(true));
	}
	public void FailedStage()
	{ 
		StartCoroutine(ProceedToPlayEnd(false));
	}
	public void RestartStage()
	{
        isMoving = true;//빠른 bgm
		// Unlike ClearStage and FailedStage, this path ends after ClearRoom and sends no EndStage
		// message.
		StartCoroutine(FrameArrangeToOriginalPosition());
	}
	/// <summary>
	/// 프레임 달팽이 모양으로 해주기.
	/// </summary>
	public void SetFrameSize(int width, int height, float waitTime)
	{
        //start
		StartCoroutine(SetFrame(width, height, waitTime));
	}

	/// <summary>
	/// 벽 프레임을 최대값으로 늘려준다. 게임 클리어나 실패 할 때는 프시레임이 원래대로 돌아가며 클리어.실패UI가 표출된다.
	/// </summary>
	private void StretchFrameMaxSize()
	{
		// Started without waiting, so the gears, the sound and the caller's room slide-back all
		// run alongside the panel tweens.
		StartCoroutine(ArrangeBGWalls(true,
					  new Vector3(-stretchFrameWidth, 0.0f, 0.0f),
					  new Vector3(stretchFrameWidth, 0.0f, 0.0f),
					  new Vector3(0.0f, stretchFrameHeight, 0.0f),
					  new Vector3(0.0f, -stretchFrameHeight, 0.0f)));
		StartCoroutine(RearrangeInGameGears(false, setFrameTime));

		GameContext.GetInstance.Audio.PlaySound("snd_BGWall_move"); //넘어가는 소리
	}

	/// <summary>
	/// Waits waitTime, then moves panels to a box sized from the grid. For width 4, the left
	/// panel's x is -18 - 2*ROOMWIDTH - 1. For height 2, the up panel's y is 12 + ROOMHEIGHT.
	/// </summary>
	private IEnumerator SetFrame(int width, int height, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		StartCoroutine(ArrangeBGWalls(false,
					  new Vector3(-18.0f - Room.ROOMWIDTH * ((float)width / 2.0f) - 1.0f, 0.0f, 0.0f),
					  new Vector3(18.0f + Room.ROOMWIDTH * ((float)width / 2.0f) + 1,0.0f, 0.0f),
					  new Vector3(0.0f, 12.0f + Room.ROOMHEIGHT * ((float)height / 2.0f), 0.0f),
					  new Vector3(0.0f, -12.0f - Room.ROOMHEIGHT * ((float)height / 2.0f), 0.0f)));
		StartCoroutine(RearrangeInGameGears(true, setFrameTime));

		GameContext gc = GameContext.GetInstance;
		gc.Audio.PlaySound("snd_BGWall_move"); //넘어가는 소리

		// Waits one tween length. With more than one layer, later layers start 0.3 s apart, so
		// they can still be moving when isGameStart turns true.
		yield return new WaitForSeconds(setFrameTime);
		gc.isGameStart = true;

	}
    
		private IEnumerator FrameArrangeToOriginalPosition()
	{
		StretchFrameMaxSize();

		GameContext gc = GameContext.GetInstance;
		Stage stage = gc.stage;
		SildeData[] sd = gc.slideRooms.GetSlide(stage.Width, stage.Height, stage.roomArrangType);

		int temp = 0;
		RoomManager rm = RoomManager.GetInstance;
		// temp holds the sum of waitFrame for the entries already passed. For waitFrames [2,3,4],
		// the last room starts at 0, the middle one at 4 and the first at 7, and temp ends at 9.
		for (int i = (sd.Length - 1); i >= 0; i--)//마지막 방부터 슬라이드 된다.
		{
			SildeData s = sd[i];
			// Room numbers are 1-based and row-major. With Width 3, room 5 maps to column 1 and
			// row 1.
			int width = (s.roomNumber - 1) % gc.stage.Width;
			int height = (s.roomNumber - 1) / gc.stage.Width;

			// The stage grid is indexed [column, row] and holds room numbers. The RoomManager
			// indexer can give null for a cell, and such cells are skipped.
			Room room = rm[stage.rooms[width, height]];
			if (room != null)
			{
				room.BackPosition(s.slideDirection, temp);
			}
			temp += s.waitFrame;
		}

		// Counts each wait frame as 0.0333 s and adds one second of margin. temp 9 gives about 1.3
		// s. WaitForSeconds follows Time.timeScale, so holding the mouse at 3x shortens this in
		// real time.
		yield return new WaitForSeconds(temp * 0.0333f + 1.0f);

		rm.ClearRoom();
	}
    
	private IEnumerator ProceedToPlayEnd(bool isClear)
	{
		StretchFrameMaxSize();

		GameContext gc = GameContext.GetInstance;
		Stage stage = gc.stage;
		SildeData[] sd = gc.slideRooms.GetSlide(stage.Width, stage.Height, stage.roomArrangType);

		int temp = 0;
		RoomManager rm = RoomManager.GetInstance;
		for (int i = (sd.Length - 1); i >= 0; i--)//마지막 방부터 슬라이드 된다.
		{
			SildeData s = sd[i];
			int width = (s.roomNumber - 1) % gc.stage.Width;
			int height = (s.roomNumber - 1) / gc.stage.Width;

			Room room = rm[stage.rooms[width, height]];
			if (room != null)
			{
				room.BackPosition(s.slideDirection, temp);
			}
			temp += s.waitFrame;
		}

		yield return new WaitForSeconds(temp * 0.0333f + 1.0f);

		rm.ClearRoom();

		// GameObject.Find looks the object up by name, and SendMessage calls its EndStage method
		// with the clear flag.
		GameObject.Find("ControlPanels").SendMessage("EndStage", isClear);

		yield return 0;
	}
    
	/// <summary>
	/// 배경 벽 정렬
	/// </summary>
	private IEnumerator ArrangeBGWalls(bool frontToBack, Vector3 leftPosition, Vector3 rightPosition, Vector3 upPosition, Vector3 dwonPosition)
	{
		// Opening walks the layers from index 0 upward, and closing walks them in reverse. Each
		// layer's four panels start together, and the next layer starts 0.3 s later, so n layers
		// finish after (n-1)*0.3 + setFrameTime seconds.
		if (frontToBack == true)//프레임 최대로 늘려서 인터루드 화면 삼아 나옴. 
		{
			for (int backSceneIndex = 0; backSceneIndex < BGWalls.Length; backSceneIndex++)
			{
				iTween.MoveTo(BGWallsL[backSceneIndex].gameObject,
							  iTween.Hash("position", leftPosition, "time", setFrameTime, "islocal", true));
				iTween.MoveTo(BGWallsR[backSceneIndex].gameObject,
							  iTween.Hash("position", rightPosition, "time", setFrameTime, "islocal", true));
				iTween.MoveTo(BGWallsU[backSceneIndex].gameObject,
							  iTween.Hash("position", upPosition, "time", setFrameTime, "islocal", true));
				iTween.MoveTo(BGWallsD[backSceneIndex].gameObject,
							  iTween.Hash("position", dwonPosition, "time", setFrameTime, "islocal", true));
				yield return new WaitForSeconds(0.3f);
			}
		}
		else//원래대로.
		{
			for (int backSceneIndex = BGWalls.Length - 1; backSceneIndex >= 0; backSceneIndex--)
			{
				iTween.MoveTo(BGWallsL[backSceneIndex].gameObject,
							  iTween.Hash("position", leftPosition, "time", setFrameTime, "islocal", true));
				iTween.MoveTo(BGWallsR[backSceneIndex].gameObject,
							  iTween.Hash("position", rightPosition, "time", setFrameTime, "islocal", true));
				iTween.MoveTo(BGWallsU[backSceneIndex].gameObject,
							  iTween.Hash("position", upPosition, "time", setFrameTime, "islocal", true));
				iTween.MoveTo(BGWallsD[backSceneIndex].gameObject,
							  iTween.Hash("position", dwonPosition, "time", setFrameTime, "islocal", true));
				yield return new WaitForSeconds(0.3f);
			}
		}
		yield return null;
	}

	/// <summary>
	/// 인게임 기어들 재배열
	/// </summary>
	private IEnumerator RearrangeInGameGears(bool inoutState, float delay)
	{
		// True returns the gears to the positions saved in Awake. False sends them out to twice
		// the stretch offsets and keeps each gear's current z.
		if (inoutState == true)
		{
			iTween.MoveTo(InGameGearD.gameObject,
						  iTween.Hash("position", InGameGearDOriginalPos, "time", delay, "islocal", true));
			iTween.MoveTo(InGameGearU.gameObject,
						  iTween.Hash("position", InGameGearUOriginalPos, "time", delay, "islocal", true));
			iTween.MoveTo(InGameGearL.gameObject,
						  iTween.Hash("position", InGameGearLOriginalPos, "time", delay, "islocal", true));
			iTween.MoveTo(InGameGearR.gameObject,
						  iTween.Hash("position", InGameGearROriginalPos, "time", delay, "islocal", true));
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			iTween.MoveTo(InGameGearD.gameObject,
						  iTween.Hash("position", new Vector3(0.0f, -stretchFrameHeight*2 + 0, InGameGearD.localPosition.z), "time", delay, "islocal", true));
			iTween.MoveTo(InGameGearU.gameObject, 
						  iTween.Hash("position", new Vector3(0.0f, stretchFrameHeight * 2, InGameGearU.localPosition.z), "time", delay, "islocal", true));
			iTween.MoveTo(InGameGearL.gameObject,
						  iTween.Hash("position", new Vector3(-stretchFrameWidth * 2, 0.0f, InGameGearL.localPosition.z), "time", delay, "islocal", true));
			iTween.MoveTo(InGameGearR.gameObject,
						  iTween.Hash("position", new Vector3(stretchFrameWidth * 2, 0.0f, InGameGearR.localPosition.z), "time", delay, "islocal", true));
			yield return new WaitForSeconds(0.3f);
		}
		yield return null;
	}
	/// <summary>
	/// Polls once per frame until the layer's local z drops below -5. It then adds 120 to the world
	/// z, not the local z, which carries the layer back behind the others.
	/// </summary>
	private IEnumerator RewindWallPosition(Transform moveTrans)
	{
		while (moveTrans.localPosition.z >= -5)
			yield return 0;

		moveTrans.position += new Vector3(0, 0, 120); //이미지 높이.
		yield return 0;
	}
	//이미지 왔다갔다.
	private IEnumerator ForwardBackGroundWalls()
	{
		// Each layer gets a 4-second relative move of -120 on z, plus a watcher coroutine that
		// wraps it back once it passes the threshold.
		for (int i = 0; i < BGWalls.Length; i++)
		{
			iTween.MoveAdd(BGWalls[i].gameObject, new Vector3(0, 0, -120), 4.0f);//카메라 넘어감, 
			StartCoroutine(RewindWallPosition(BGWalls[i]));
		}
		for (int i = 0; i < BGWalls.Length; i++)
		{
			// Runs in the same frame as the tween starts above. It zeroes local x and y and
			// restores the depth saved in Awake.
			BGWalls[i].transform.localPosition = new Vector3(0f, 0, BGWallsDepth[i]);
		}

		yield return 0;
	}

	public void BGForward()
	{
		StartCoroutine(NextStage());
	}
	/// <summary>
	/// The 4-second wait matches the MoveAdd duration in ForwardBackGroundWalls before the context
	/// moves to the next stage.
	/// </summary>
	private IEnumerator NextStage()
	{
		GameContext gc = GameContext.GetInstance;

		gc.Audio.PlaySound("snd_BGWall_moveForward");//넘어가는 소리
		StartCoroutine(ForwardBackGroundWalls());
		//4초
		yield return new WaitForSeconds(4.0f);
		gc.NextStage();
	}


    public void SetIsMovingFalse()
    {
        // Also resets Time.timeScale, so a speed-up left on by a held button does not carry past
        // this point.
        isMoving = false;
        //시간 한배로 돌리기 
		Time.timeScale = 1.0f;
    }
	void Awake()
	{
		// Reads every BGWalls entry's localPosition, so a null slot in the inspector array throws
		// here.
		BGWallsDepth = new float[BGWalls.Length];
		for (int i = 0; i < BGWalls.Length; i++)
			BGWallsDepth[i] = BGWalls[i].localPosition.z;

		BGWallsL = new Transform[BGWalls.Length];
		BGWallsR = new Transform[BGWalls.Length];
		BGWallsU = new Transform[BGWalls.Length];
		BGWallsD = new Transform[BGWalls.Length];

		for (int i = 0; i < BGWalls.Length; i++)
		{
			// Transform.Find returns null when a child name is missing, and the next block would
			// then throw.
			BGWallsL[i] = BGWalls[i].Find("BGWall_L");
			BGWallsR[i] = BGWalls[i].Find("BGWall_R");
			BGWallsU[i] = BGWalls[i].Find("BGWall_U");
			BGWallsD[i] = BGWalls[i].Find("BGWall_D");

			// Panels start fully open, so the first SetFrame visibly closes them onto the stage.
			BGWallsL[i].localPosition = new Vector3(-stretchFrameWidth, 0.0f, 0.0f);
			BGWallsR[i].localPosition = new Vector3(stretchFrameWidth, 0.0f, 0.0f);
			BGWallsU[i].localPosition = new Vector3(0.0f, stretchFrameHeight, 0.0f);
			BGWallsD[i].localPosition = new Vector3(0.0f, -stretchFrameHeight, 0.0f);
		}

		InGameGearD = transform.Find("Ingame_gears/ingame_gear_D");
		// The original position is read before the gear is moved off screen; swapping these two
		// lines would save the hidden position instead.
		InGameGearDOriginalPos = InGameGearD.localPosition;
		InGameGearD.localPosition = new Vector3(0.0f, -stretchFrameHeight * 2, InGameGearD.localPosition.z);

		InGameGearL = transform.Find("Ingame_gears/ingame_gear_L");
		InGameGearLOriginalPos = InGameGearL.localPosition;
		InGameGearL.localPosition = new Vector3(-stretchFrameWidth * 2, 0.0f, InGameGearL.localPosition.z);

		InGameGearR = transform.Find("Ingame_gears/ingame_gear_R");
		InGameGearROriginalPos = InGameGearR.localPosition;
		InGameGearR.localPosition = new Vector3(stretchFrameWidth * 2, 0.0f, InGameGearR.localPosition.z);

		InGameGearU = transform.Find("Ingame_gears/ingame_gear_U");
		InGameGearUOriginalPos = InGameGearU.localPosition;
		InGameGearU.localPosition = new Vector3(0.0f, stretchFrameHeight * 2, InGameGearU.localPosition.z);
	}

    void Update()
    {
        if (isMoving)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Time.timeScale 3 speeds up every scaled timer, including the WaitForSeconds
                // delays in this class. Releasing the button returns it to 1.
                Time.timeScale = 3f;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Time.timeScale = 1.0f;
            }
        }
    }
}
