/*
 * Runs a wooden doll enemy that occupies one grid room at a time, steps into neighbouring rooms on
 * request, and reacts to gas and to reaching the focus room. A guarded state machine picks the
 * work: OnChangeState runs entry actions once, and OnStateUpdate does per-frame work whenever
 * OnUpdate is called. Move requests are checked against grid bounds and both facing walls, queued,
 * then run one at a time as DOTween slides. OnMoving tracks the rooms the doll crosses and passes
 * each step to the doll behind it. OnMoveEnd snaps the doll into its room and picks the next
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WoodenDoll : Enemy
{
	/// <summary>
	/// True from the moment a move tween starts until OnMoveEnd, OnDead or DisableGO clears it;
	/// while true, the per-frame OnMove waits instead of popping the next queued step.
	/// </summary>
	public bool IsNowMoving; //it can prevent throw 
	
	private WoodenDollState m_ePrevState;
	[SerializeField]
	private WoodenDollState m_eCurrState;
	
	/// <summary>
	/// Target room resolved by IsEnableMove; OnMove and the per-frame OnMove copy it into the entry
	/// and reset it to null, so the next check resolves its own target.
	/// </summary>
	private Room m_NextRoom;
	private Room m_CurrRoom;	
	/// <summary>
	/// Room from the previous tween update; OnMoving compares it with the current room to notice
	/// when the doll crosses into a new room, and OnMoveEnd resets it.
	/// </summary>
	private Room m_PrevRoom;

	/// <summary>
	/// Found by FindFollowMeDoll when each step starts and cleared in OnMoveEnd.
	/// </summary>
	private WoodenDoll m_FollowMeDoll; //if I am moving, following me Doll
	
	/// <summary>
	/// Entry of the step being tweened, null when none runs; OnMoving ends the move if it finds
	/// this null.
	/// </summary>
	private WoodenDollMoveEntry m_CurrMoveEntry;
	/// <summary>
	/// Pending steps pushed by OnMove(type, direction) and taken one per finished tween by the
	/// per-frame OnMove; OnReset clears it.
	/// </summary>
	private DollMoveQueue<WoodenDollMoveEntry> m_queueMovement = new DollMoveQueue<WoodenDollMoveEntry>();
	
	private GameContext gc;
 
	/// <summary>
	/// Gate for both Update and OnUpdate; set by ActivateWoodenDoll and cleared by
	/// DisableGameObjectSoon.
	/// </summary>
	public bool isAssembled;

	public WoodenDollState CurrState { get { return m_eCurrState; } }
	public Room CurrRoom 
	{ 
		get {return m_CurrRoom;	} 
		set {m_CurrRoom = value;}
	}

	// Use this for initialization
	void Awake () 
	{
		base.Awake ();

		gc = GameContext.GetInstance;
		
		// Hands this doll's GameObject to the scene's ObjectFactory for RemoveLightParts before
		// Start runs.
		ObjectFactory factory = GameObject.Find("ObjectFactory").GetComponent<ObjectFactory>();
		if(factory != null) factory.RemoveLightParts(this.gameObject);
	}

	/// <summary>
	/// Caches the CharacterController and child Animation, runs the walk and vertical-move clips at
	/// double speed and stop at triple, and parks an unassembled doll in Unknown, where IsMovable
	/// refuses every move.
	/// </summary>
	IEnumerator Start()
	{
		base.Start();
		IsNowMoving = false;
		
		controller = GetComponent<CharacterController>();
		myAnimation = GetComponentInChildren<Animation>();

		if (myAnimation != null)
		{
			myAnimation["walk"].speed = 2;
			myAnimation["up_move"].speed = 2;
			myAnimation["down_move"].speed = 2;
			myAnimation["walk_stop"].speed = 2;
			myAnimation["stop"].speed = 3;
		}

		if(!isAssembled)
			OnChangeState(WoodenDollState.WoodenDollState_UnKnown);
		
		yield return 0;
	}


	/// <summary>
	/// The flag is set before activation, so the first Update already runs and Start, if it runs
	/// now, does not park the doll in Unknown.
	/// </summary>
	public void ActivateWoodenDoll()
	{
		print("[WoodenDoll] ActivateWoodenDoll");
		isAssembled = true;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The assembled flag drops at once, so Update and OnUpdate stop immediately, while
	/// deactivation through DisableGO waits disableAfter seconds via Invoke.
	/// </summary>
	public void DisableGameObjectSoon(float disableAfter = 0f)
	{
		isAssembled = false;

		IsNowMoving = false;
		Invoke("DisableGO", disableAfter);
	}

	/// <summary>
	/// Tweens are killed without completing, so a running slide cannot reach OnMoveEnd after the
	/// doll is hidden.
	/// </summary>
	private void DisableGO()
	{
		DOTween.Kill(transform, false);
		gameObject.SetActive(false);
		IsNowMoving = false; //to prevent remaining pos not synchronized
	}

	/// <summary>
	/// Only the base Enemy update runs here; the state machine advances solely through OnUpdate,
	/// which the caller drives.
	/// </summary>
	void Update () 
	{
		if(!isAssembled)
			return;
		
		base.Update();

	}
	public void OnUpdate()
	{
		if(!isAssembled)
			return;
		
		OnStateUpdate();
	}
	
	/// <summary>
	/// Re-reads the room and runs OnMoveEnd to snap the doll into it, then drops queued steps and
	/// requests Idle. Before gc.isAllRoomInPlace, OnMoveEnd does nothing, so only the queue clear
	/// and the Idle request take effect.
	/// </summary>
	public void OnReset()
	{
		m_CurrRoom = GetBelongToRoom();
		
		OnMoveEnd();
		
		m_queueMovement.Clear();
		
		OnChangeState(WoodenDollState.WoodenDollState_Idle);
	}
	
	/// <summary>
	/// Sets the state without the IsEnableChangeState guard, without OnStateLeave and without
	/// touching m_ePrevState. Entry actions run only on a real change and never for Dead or Attack,
	/// so ChangeStateImmediate(Dead) marks the doll dead without OnDead's explosion, sound and
	/// camera shake.
	/// </summary>
	public void ChangeStateImmediate(WoodenDollState eNextState)
	{
		bool bIsChange = false; 
		if(m_eCurrState != eNextState)
		{
			bIsChange = true;
		}
		
		m_eCurrState = eNextState;
		
		if (eNextState == WoodenDollState.WoodenDollState_Dead || eNextState == WoodenDollState.WoodenDollState_Attack)
			return ;
		if(bIsChange == true)
			OnStateEnter();
	}
	
	/// <summary>
	/// A refused transition changes nothing; an accepted one, even into the same state, runs the
	/// leave hook and then the new state's entry action.
	/// </summary>
	public void OnChangeState(WoodenDollState eNextState)
	{
		if(!IsEnableChangeState(eNextState))
			return;
		
		OnStateLeave();
		
		m_ePrevState = m_eCurrState;
		m_eCurrState = eNextState;
		
		OnStateEnter();
	}
	
	/// <summary>
	/// Rules keyed on the current state: Attack may only go to Dead, Faint and Sleep only to Awake,
	/// Dead to nothing, and any other state may go anywhere. For example, a doll in Faint asked for
	/// Idle stays in Faint.
	/// </summary>
	private bool IsEnableChangeState(WoodenDollState eNextState)
	{
		//주의: SWITCH 문에서 기본이 TRUE
		switch(m_eCurrState)
		{
		case WoodenDollState.WoodenDollState_Attack :
			{
				if(eNextState != WoodenDollState.WoodenDollState_Dead)
				{
					return false;
				}
			}
			break;
		
		case WoodenDollState.WoodenDollState_Faint :
		case WoodenDollState.WoodenDollState_Sleep :
			{
				if(eNextState != WoodenDollState.WoodenDollState_Awake)
				{
					return false;
				}
			}
			break;

		case WoodenDollState.WoodenDollState_Dead :
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// One-time entry actions; Idle and Move have none, their work happens per frame in
	/// OnStateUpdate.
	/// </summary>
	private void OnStateEnter()
	{
		switch(m_eCurrState)
		{
		case WoodenDollState.WoodenDollState_Awake :
			{
				OnAwake();
			}
			break;
			
		case WoodenDollState.WoodenDollState_Dead :
			{
				OnDead();
			}
			break;
			
		case WoodenDollState.WoodenDollState_Attack :
			{
				OnAttack();
			}
			break;
			
		case WoodenDollState.WoodenDollState_Faint :
			{
				OnFaint();
			}
			break;
			
		case WoodenDollState.WoodenDollState_Sleep :
			{
				OnSleep();
			}
			break;
		}	
	}
	
	/// <summary>
	/// Per-frame work, reached only through OnUpdate; Attack and Sleep do nothing here, so Sleep
	/// checks for gas only once, on entry.
	/// </summary>
	private void OnStateUpdate()
	{
		switch(m_eCurrState)
		{
		case WoodenDollState.WoodenDollState_Idle :
			{
				OnIdle();
			}
			break;
			
		case WoodenDollState.WoodenDollState_Faint :
			{
				OnFainting();
			}
			break;
			
		case WoodenDollState.WoodenDollState_Awake :
			{
				OnAwaking();
			}
			break;
			
		case WoodenDollState.WoodenDollState_Move :
			{
				OnMove();
			}
			break;
			
		case WoodenDollState.WoodenDollState_Attack :
			break;
			
		case WoodenDollState.WoodenDollState_Sleep :
			break;
		}
	}

	private void OnStateLeave()
	{
	}

	/// <summary>
	/// Only Dead counts as not alive; Unknown, Faint and Sleep are still live.
	/// </summary>
	public bool IsLive()
	{
		WoodenDollState eCurrState = m_eCurrState;
		if(eCurrState == WoodenDollState.WoodenDollState_Dead)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Any state not listed here, Attack included, counts as movable; IsEnableMove checks this
	/// before any grid test.
	/// </summary>
	public bool IsMovable()
	{
		WoodenDollState eCurrState = m_eCurrState;
		if(eCurrState == WoodenDollState.WoodenDollState_UnKnown
		   || eCurrState == WoodenDollState.WoodenDollState_Sleep
		   || eCurrState == WoodenDollState.WoodenDollState_Faint
		   || eCurrState == WoodenDollState.WoodenDollState_Dead)
		{
			return false;
		}
		
		return true;
	}
	
	public bool IsDead()
	{
		return !IsLive();
	}
	
	/// <summary>
	/// Runs every frame while Idle: turns back to zero rotation when not facing +Z, restarts the
	/// idle clip when it is not playing, and leaves for Faint as soon as the room's Ventilator
	/// reports gas.
	/// </summary>
	private void OnIdle()
	{
		if(myTransform.forward != new Vector3(0f, 0f, 1f))
		{
			transform.DORotate(Vector3.zero, 0.3f);
		}
		
		if (!myAnimation.IsPlaying("idle"))
		{
			transform.DORotate(Vector3.zero, 0.3f);
			myAnimation.Rewind("idle");
			myAnimation.CrossFade("idle");
		}
		
		if(m_CurrRoom != null)
		{
			Ventilator ventilator = m_CurrRoom.GetComponentInChildren<Ventilator>();
			if(ventilator != null)
				if(ventilator.IsExistGas)
				{
					OnChangeState(WoodenDollState.WoodenDollState_Faint);
				}
		}
	}
	
	/// <summary>
	/// Plays the faint clip forward from time 0 at normal speed; the turn back to zero rotation
	/// happens only when the clip was not already playing.
	/// </summary>
	private void OnFaint()
	{
		gc.Audio.PlaySound("snd_Doll_faint");
		if (!myAnimation.IsPlaying("faint"))
		{
			transform.DORotate(Vector3.zero, 0.3f);

			myAnimation["faint"].time = 0.0f;
			myAnimation["faint"].speed = 1f;
			myAnimation.CrossFade("faint");
		}

	}
	
	private void OnFainting()
	{
		if(myAnimation["faint"].time >= myAnimation["faint"].length - 0.1f)
		{
			OnChangeState(WoodenDollState.WoodenDollState_Sleep);
		}
	
		// Checked every frame while fainted: once the room's gas is gone, the ignite sound plays
		// and Awake is requested, the one state Faint may move to.
		if(m_CurrRoom != null)
		{
			Ventilator ventilator = m_CurrRoom.GetComponentInChildren<Ventilator>();
			if(ventilator != null)
			if(ventilator.IsExistGas == false)
			{
				gc.Audio.PlaySound("snd_Doll_ignite");
				OnChangeState(WoodenDollState.WoodenDollState_Awake);
			}
		}
	}
	
	/// <summary>
	/// Entry action for Sleep; with no per-frame Sleep work, Awake follows only if the room has no
	/// gas at the moment of entry.
	/// </summary>
	private void OnSleep()
	{
		if(m_CurrRoom != null)
		{
			Ventilator ventilator = m_CurrRoom.GetComponentInChildren<Ventilator>();
			if(ventilator != null)
				if(ventilator.IsExistGas == false)
				{
					OnChangeState(WoodenDollState.WoodenDollState_Awake);
				}
		}
	}
	
	/// <summary>
	/// Reuses the faint clip played backwards: time starts at the clip's end with speed -1, and
	/// OnAwaking returns to Idle once time has fallen to 0.1 s or less.
	/// </summary>
	private void OnAwake()
	{
		if (!myAnimation.IsPlaying("faint"))
		{
			transform.DORotate(Vector3.zero, 0.3f);
			
			myAnimation["faint"].time = myAnimation["faint"].length;
			myAnimation["faint"].speed = -1f;
			myAnimation.CrossFade("faint");
		}
	}
	
	private void OnAwaking()
	{
		if(myAnimation["faint"].time <= 0.1f)
		{
			OnChangeState(WoodenDollState.WoodenDollState_Idle);
		}
	}
	
	/// <summary>
	/// Entry action for Attack: stops any tween, calls the main character's SetBlackenAnnDelay and
	/// AcrossMarionette when a stage exists, then goes straight on to Dead, the only transition
	/// Attack allows.
	/// </summary>
	private void OnAttack()
	{
		print("OnAttack : " + m_eCurrState);
		DOTween.Kill(transform, false);

		GameContext gameCtx = GameContext.GetInstance;
		if(gameCtx.stage != null){
			Character chara = gameCtx.stage.mainCharacter;

			if(chara != null)
			{
				chara.SetBlackenAnnDelay();
				chara.AcrossMarionette();
			}
		}

		OnChangeState(WoodenDollState.WoodenDollState_Dead);
	}
	
	/// <summary>
	/// Entry action for Dead: stops movement, spawns the explosion effect 8.25 units above the
	/// doll, plays sound, shakes the main camera for 0.6 s and fires a heavy haptic, then snaps the
	/// doll into its room and reports the death to the Gear EventManager and the play log.
	/// </summary>
	private void OnDead()
	{
		IsNowMoving = false; //to prevent remaining pos not synchronized
		
		DOTween.Kill(transform, false);
		
		Vector3 explodePos = myTransform.position;
		explodePos.y = myTransform.position.y + 8.25f;
		fxFactory.CreateExplodeToMarionetteEffect(explodePos);

		gc.Audio.PlaySound("snd_BombBox_explode");	
		Camera.main.gameObject.transform.DOShakePosition(0.6f, new Vector3(3, 3, 0), 10, 90, false, true);
		gc.gcWorker.TriggerHaptic(MoreMountains.NiceVibrations.HapticTypes.HeavyImpact);
		
		m_CurrRoom = GetBelongToRoom();
		
		
		OnAttachToRoom(m_CurrRoom.transform);
		GameObject GearObject = GameObject.Find("Gear");
		if(GearObject != null)
		{
			EventManager eventmanager = GearObject.GetComponent<EventManager>();
			if(eventmanager != null)
			{
				eventmanager.IsWoodenDollDead = true;
			}
		}
		gc.playLog.DestroyMarionette();
		
	}
	
	//----------------------------------------
	public bool IsEnableMove(eWoodenDollMoveType moveType, int nDirection, bool bIsNotUpdateNextRoom = false)
	{
		// Decides whether a one-cell step is possible; nDirection is -1 or +1 along X for
		// horizontal or Y for vertical, and any other value fails the wall check below.
		if(IsDead())
		{
			return false;
		}
		
		if(!IsMovable())
		{
			return false;
		}
		
		RoomManager roomMgr = RoomManager.GetInstance;
		GameContext gameCtx = GameContext.GetInstance;
		
		// 이전 Room이 null이면 자동으로 너 어디 생성되었니? 식으로 GetBelongToRoom해줌.
		if(m_CurrRoom == null)
		{
			m_CurrRoom = GetBelongToRoom();
			if(m_CurrRoom == null)
			{
				return false;
			}
		}
		
		// Example: from room (2,1) a horizontal step with nDirection -1 targets (1,1); with
		// stage.Width 4 the valid range is 0..3, so it passes, while the same step from (0,1)
		// fails.
		int nPosX = m_CurrRoom.positionX;
		int nPosY = m_CurrRoom.positionY;
		
		switch(moveType)
		{
		case eWoodenDollMoveType.WoodenDollMove_Horizen :
			{
				nPosX = m_CurrRoom.positionX + nDirection;
				if(nPosX < 0 || nPosX >= gameCtx.stage.Width )
				{
					return false;
				}
			}
			break;
			
		case eWoodenDollMoveType.WoodenDollMove_Vertical :
			{
				nPosY = m_CurrRoom.positionY + nDirection;
				if(nPosY < 0 || nPosY >= gameCtx.stage.Height)
				{	
					return false;
				}
			}
			break;
		}

		// 큐에 넣지 않고 검사할 수도 있기 때문에 추가 옵션
		if(!bIsNotUpdateNextRoom || m_NextRoom == null)
		{
			// With bIsNotUpdateNextRoom true an already chosen m_NextRoom is kept, so a check made
			// mid-tween does not retarget it. Each grid cell holds a RoomManager index, and a cell
			// without a Room fails the move.
			int nIndex = gameCtx.stage.rooms[nPosX, nPosY];
			Room room = roomMgr[nIndex];
			
			// 이게 문제이다. 벽이 없는 곳은 이동을 시킬 수 없기 때문에 생기는 문제-.-
			if(room == null)
			{
				return false;
			}

			m_NextRoom = room;
		}
		
		// Both sides of the shared wall must be Type_Empty: a left step needs the current room's
		// left and the next room's right wall open; vertically, -1 checks Up against Down and +1
		// checks Down against Up.
		switch(moveType)
		{
		case eWoodenDollMoveType.WoodenDollMove_Horizen :
			{
				//----------------------------------이전 룸의 벽을 대조 ---------------------
				switch(nDirection)
				{
				case -1: //left
					{
						if(m_CurrRoom.GetWallType((int)Room.eWallType.Room_Left) == Room.eWallStatusType.Type_Empty
						   && m_NextRoom.GetWallType((int)Room.eWallType.Room_Right) == Room.eWallStatusType.Type_Empty)
						{	
							return true;
						}
					}
					break;
					
				case 1: //right
					{
						if(m_CurrRoom.GetWallType((int)Room.eWallType.Room_Right) == Room.eWallStatusType.Type_Empty
						   && m_NextRoom.GetWallType((int)Room.eWallType.Room_Left) == Room.eWallStatusType.Type_Empty)
						{
							return true;
						}
					}
					break;
					
				default : //이동 불가
					{
						return false;
					}
				}
			}
			return false;
			
		case eWoodenDollMoveType.WoodenDollMove_Vertical :
			{
				switch(nDirection)
				{
					
				case -1 : //up
					{
						if(m_CurrRoom.GetWallType((int)Room.eWallType.Room_Up) == Room.eWallStatusType.Type_Empty
						   && m_NextRoom.GetWallType((int)Room.eWallType.Room_Down) == Room.eWallStatusType.Type_Empty)
						{
							return true;
						}
					}
					break;
					
				case 1 : //down
					{
						if(m_CurrRoom.GetWallType((int)Room.eWallType.Room_Down) == Room.eWallStatusType.Type_Empty
						   && m_NextRoom.GetWallType((int)Room.eWallType.Room_Up) == Room.eWallStatusType.Type_Empty)
						{
							return true;
						}
					}
					break;
					
				default : //이동 불가
					{
						return false;
					}
				}
			}
			return false;
		}
		
		// Reached only for a move type that is neither horizontal nor vertical, which skips the
		// wall checks.
		return true;
	}
	
	/// <summary>
	/// Queues one step only after IsEnableMove passes and the target room holds no doll, then
	/// requests Move; m_NextRoom is reset so the next request resolves its own target.
	/// </summary>
	private void OnMove(eWoodenDollMoveType moveType, int nDirection)
	{
		
		if(IsEnableMove(moveType, nDirection))
		{
			Room roomNext = m_NextRoom;
			
			//다른 인형이 있다면? 움직여 말어!
			if(IsRoomHaveDoll(roomNext.positionX, roomNext.positionY))
				return;
			
			WoodenDollMoveEntry moveEntry = new WoodenDollMoveEntry();
			
			moveEntry.MoveType = moveType;
			moveEntry.MoveDistance = nDirection;
			moveEntry.NextRoom = m_NextRoom;
			
			m_queueMovement.Push(moveEntry);
			
			m_NextRoom = null;
			
			// 추가로직
			// 1. 이동 가능 여부 체크
			// 2. 이동 가능 하다면 이동 Queue에 밀어 넣기
			
			OnChangeState(WoodenDollState.WoodenDollState_Move);
		}
	}

	/// <summary>
	/// With no stage loaded this reports no doll, so nothing blocks on other dolls.
	/// </summary>
	private bool IsRoomHaveDoll(int nPosX, int nPosY)
	{
		GameContext gameCtx = GameContext.GetInstance;

		if(gameCtx.stage == null)
			return false;

		return gameCtx.stage.IsRoomHaveDoll(nPosX, nPosY);
	}

	
	/// <summary>
	/// Each request re-reads the room from the doll's position, so the step starts from the room
	/// the doll is actually in.
	/// </summary>
	public void OnMoveLeft()
	{
		m_CurrRoom = GetBelongToRoom();
		OnMove(eWoodenDollMoveType.WoodenDollMove_Horizen, (int)eWoodenDollMoveDistance.WoodenDollMove_Left);
	}
	
	public void OnMoveRight()
	{
		m_CurrRoom = GetBelongToRoom();
		OnMove(eWoodenDollMoveType.WoodenDollMove_Horizen, (int)eWoodenDollMoveDistance.WoodenDollMove_Right);
	}
	
	/// <summary>
	/// OnMoveUp passes the Down distance value and OnMoveDown the Up value; OnMoving relays Up
	/// steps through OnMoveDown and Down steps through OnMoveUp, so a follower queues the same
	/// distance value as the leader.
	/// </summary>
	public void OnMoveUp()
	{
		m_CurrRoom = GetBelongToRoom();
		OnMove(eWoodenDollMoveType.WoodenDollMove_Vertical, (int)eWoodenDollMoveDistance.WoodenDollMove_Down);
	}
	
	public void OnMoveDown()
	{
		m_CurrRoom = GetBelongToRoom();
		OnMove(eWoodenDollMoveType.WoodenDollMove_Vertical, (int)eWoodenDollMoveDistance.WoodenDollMove_Up);
	}
	
	/// <summary>
	/// Per-frame work in Move: starts at most one step per call and none while a tween runs. The
	/// popped entry is checked again from the current room; if that check or the doll test fails,
	/// the entry is dropped and the state stays Move.
	/// </summary>
	private void OnMove()
	{
		if(m_queueMovement.Count <= 0)
		{
			return;
		}
		
		//다른 대상이 Move중이라면 기다림!
		if(IsNowMoving)
		{
			return ;
		}
		
		WoodenDollMoveEntry moveEntry = m_queueMovement.Pop();
		
		eWoodenDollMoveType moveType = moveEntry.MoveType;
		switch(moveType)
		{
		case eWoodenDollMoveType.WoodenDollMove_Horizen :
			{
				//지금 이렇게 하는 이유는 나중에 이 메소드를 호출하기 때문에
				//그 위험을 방지하기 위함.
				if(!IsEnableMove(eWoodenDollMoveType.WoodenDollMove_Horizen, moveEntry.MoveDistance))
				{
					return;
				}
				
				moveEntry.NextRoom = m_NextRoom;
				m_NextRoom = null;

				//다른 인형이 있다면? 움직여 말어!
				if(IsRoomHaveDoll(moveEntry.NextRoom.positionX, moveEntry.NextRoom.positionY))
					return;

				// Looked up from the room being left, before the tween starts, so OnMoving can
				// hand the same step to the doll behind.
				m_FollowMeDoll = FindFollowMeDoll(moveEntry);

				if(myAnimation.IsPlaying("walk") == false)
				{
					myAnimation.Rewind("walk");
					myAnimation.CrossFade("walk");
				}
				
				
				// Right steps turn to yaw -90 and Left steps to 90; the turn takes 0.3 s while the
				// slide takes 0.5 s.
				float angle = -90;
				if(moveEntry.MoveDistance == (int)eWoodenDollMoveDistance.WoodenDollMove_Left)
				{
					angle = 90;
				}
				
				//회전시 마차를 앞으로 미리 전송하는 것을 방지하기 위해 y축을 0으로 바꿔줌
				Vector3 cartPos = moveEntry.NextRoom.transform.position - gameObject.transform.position;
				cartPos.y = 0;
				m_CurrMoveEntry = moveEntry;
				
				Vector3 nextPos = gameObject.transform.position + cartPos;

				transform.DORotate(new Vector3(0, angle, 0), 0.3f);
				transform.DOMove(nextPos, 0.5f, false)
					.SetEase(Ease.Linear)
						.OnUpdate((OnMoving))
							.OnComplete(OnMoveEnd);

				// Set only after the tween exists; OnMove pops nothing more until OnMoveEnd clears
				// it.
				IsNowMoving = true; //to preserve a calling in Update()
			}
			break;
			
		case eWoodenDollMoveType.WoodenDollMove_Vertical :
			{
				//지금 이렇게 하는 이유는 나중에 이 메소드를 호출하기 때문에
				//그 위험을 방지하기 위함. 뒤로 땡겼을때 문제 생김
				if(!IsEnableMove(eWoodenDollMoveType.WoodenDollMove_Vertical, moveEntry.MoveDistance))
				{
					return;
				}
				
				moveEntry.NextRoom = m_NextRoom;
				m_NextRoom = null;


				//다른 인형이 있다면? 움직여 말어!
				if(IsRoomHaveDoll(moveEntry.NextRoom.positionX, moveEntry.NextRoom.positionY))
					return;
				
				// 내앞에 인형이 있다면?
				m_FollowMeDoll = FindFollowMeDoll(moveEntry);
				
				// The Down value plays up_move then up_move_end, the Up value down_move then
				// down_move_end; a pair already playing keeps running so back-to-back steps do not
				// restart it.
				int nextDirection = moveEntry.MoveDistance;
				switch(nextDirection)
				{
				case (int)eWoodenDollMoveDistance.WoodenDollMove_Down :
					{
						if(!myAnimation.IsPlaying("up_move") && !myAnimation.IsPlaying("up_move_end"))
						{
							myAnimation.Rewind("up_move");
							myAnimation.CrossFade("up_move");
							myAnimation.CrossFadeQueued("up_move_end");
						}
					}
					break;
					
				case (int)eWoodenDollMoveDistance.WoodenDollMove_Up :
					{
						if(!myAnimation.IsPlaying("down_move") && !myAnimation.IsPlaying("down_move_end"))
						{
							myAnimation.Rewind("down_move");
							myAnimation.CrossFade("down_move");
							myAnimation.CrossFadeQueued("down_move_end");
						}
					}
					break;
				}
				
				//회전시 마차를 앞으로 미리 전송하는 것을 방지하기 위해 x축을 0으로 바꿔줌
				Vector3 cartPos = moveEntry.NextRoom.transform.position - m_CurrRoom.transform.position;
				cartPos.x = 0;
				m_CurrMoveEntry = moveEntry;
				
				Vector3 nextPos = gameObject.transform.position + cartPos;
				transform.DORotate(Vector3.zero, 0.3f);
				transform.DOMove(nextPos, 0.35f, false)
					.SetEase(Ease.Linear)
						.OnUpdate((OnMoving))
							.OnComplete(OnMoveEnd);

				IsNowMoving = true; // to preserve a calling in Update()
			}
			break;
		}
	}

	/// <summary>
	/// Returns the doll in the cell opposite the step direction, the one behind this doll, or null.
	/// Example: from (3,2) a Left step checks (4,2) and a Right step (2,2); the Up value checks y+1
	/// and the Down value y-1.
	/// </summary>
	private WoodenDoll FindFollowMeDoll(WoodenDollMoveEntry MoveEntry)
	{
		WoodenDoll willFindDoll = null;
		
		eWoodenDollMoveType moveType = MoveEntry.MoveType;

		switch (moveType) 
		{
		case eWoodenDollMoveType.WoodenDollMove_Horizen :
			{
				switch(MoveEntry.MoveDistance)
				{
				case (int)eWoodenDollMoveDistance.WoodenDollMove_Left :
					{
						Room room = RoomManager.GetInstance.GetRoom(m_CurrRoom.positionX + 1, m_CurrRoom.positionY);
						
						if(room != null)
						{
							willFindDoll = GameContext.GetInstance.stage.GetRoomDoll(room.positionX, room.positionY);
						}
					}
					break;

				case (int)eWoodenDollMoveDistance.WoodenDollMove_Right :
					{
						Room room = RoomManager.GetInstance.GetRoom(m_CurrRoom.positionX - 1, m_CurrRoom.positionY);
						
						if(room != null)
						{
							willFindDoll = GameContext.GetInstance.stage.GetRoomDoll(room.positionX, room.positionY);
						}
					}
					break;
				}
			}
			break;

		case eWoodenDollMoveType.WoodenDollMove_Vertical :
			{
				switch(MoveEntry.MoveDistance)
				{
				case (int)eWoodenDollMoveDistance.WoodenDollMove_Up :
					{
						Room room = RoomManager.GetInstance.GetRoom(m_CurrRoom.positionX, m_CurrRoom.positionY + 1);
						
						if(room != null)
						{
							willFindDoll = GameContext.GetInstance.stage.GetRoomDoll(room.positionX, room.positionY);
						}
					}
					break;
					
				case (int)eWoodenDollMoveDistance.WoodenDollMove_Down :
					{
						Room room = RoomManager.GetInstance.GetRoom(m_CurrRoom.positionX, m_CurrRoom.positionY - 1);
						
						if(room != null)
						{
							willFindDoll = GameContext.GetInstance.stage.GetRoomDoll(room.positionX, room.positionY);
						}
					}
					break;
				}
			}
			break;
		}

		return willFindDoll;
	}
	
	/// <summary>
	/// Called on each tween update. While the doll has not reached the target's column or row, the
	/// step is checked again, keeping m_NextRoom, and ended early if a wall or a doll now blocks
	/// it. Once there, a change of room reparents the doll and makes the follower queue the same
	/// step.
	/// </summary>
	private void OnMoving()
	{
		// GetBelongToRoom에서 무한 루프가 도는 경우 방지
		m_PrevRoom = m_CurrRoom;
		
		m_CurrRoom = GetBelongToRoom();
		if(m_CurrMoveEntry == null)
		{
			OnMoveEnd();
			return;
		}
		
		// When the position maps to no room, the target room is assumed so the checks below still
		// have coordinates.
		if(m_CurrRoom == null)
		{
			m_CurrRoom = m_CurrMoveEntry.NextRoom;
			
			if(m_CurrRoom == null)
			{
				OnMoveEnd();
				return;
			}
		}
		
		if(m_CurrMoveEntry.MoveType == eWoodenDollMoveType.WoodenDollMove_Horizen 
		   && m_CurrRoom.positionX != m_CurrMoveEntry.NextRoom.positionX
		   || m_CurrMoveEntry.MoveType == eWoodenDollMoveType.WoodenDollMove_Vertical 
		   && m_CurrRoom.positionY != m_CurrMoveEntry.NextRoom.positionY)
		{
			if(!IsEnableMove(m_CurrMoveEntry.MoveType, m_CurrMoveEntry.MoveDistance, true))
			{
				OnMoveEnd();
				return;
			}

			//다른 인형이 있다면? 움직여 말어!
			if(IsRoomHaveDoll(m_CurrMoveEntry.NextRoom.positionX, m_CurrMoveEntry.NextRoom.positionY))
			{
				OnMoveEnd();
				return;
			}
		}
		else
		{
			if(m_PrevRoom != null && (m_PrevRoom.positionX != m_CurrRoom.positionX || m_PrevRoom.positionY != m_CurrRoom.positionY))
			{
				gameObject.transform.parent = m_CurrRoom.transform;

				if(m_FollowMeDoll != null)
				{
					switch(m_CurrMoveEntry.MoveType)
					{
					case eWoodenDollMoveType.WoodenDollMove_Horizen :
						{
							switch(m_CurrMoveEntry.MoveDistance)
							{
							case (int)eWoodenDollMoveDistance.WoodenDollMove_Left :
								{
									m_FollowMeDoll.OnMoveLeft();
								}
								break;
								
							case (int)eWoodenDollMoveDistance.WoodenDollMove_Right :
								{
									m_FollowMeDoll.OnMoveRight();
								}
								break;
							}
						}
						break;

					case eWoodenDollMoveType.WoodenDollMove_Vertical :
						{
							switch(m_CurrMoveEntry.MoveDistance)
							{
							case (int)eWoodenDollMoveDistance.WoodenDollMove_Up :
								{
									m_FollowMeDoll.OnMoveDown();
								}
								break;
							
							case (int)eWoodenDollMoveDistance.WoodenDollMove_Down :
								{
									m_FollowMeDoll.OnMoveUp();
								}
								break;
							}
						}
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ends a step whether the tween completed or was cut short. Before gc.isAllRoomInPlace it
	/// returns at once, leaving IsNowMoving and any running tween as they were.
	/// </summary>
	private void OnMoveEnd()
	{
		// 로드가 끝나기 전까지는 움직이지마세요.
		if(!gc.isAllRoomInPlace)
			return ;
		
		DOTween.Kill(transform, false);
		
		m_PrevRoom = null;
		m_CurrRoom = GetBelongToRoom();
		
		if(m_CurrRoom != null)
		{
			OnAttachToRoom(m_CurrRoom.transform); //to preserve I don't attach to previous Room
		}

		m_CurrMoveEntry = null;
		m_FollowMeDoll = null;
		IsNowMoving = false;
		
		// Next state by priority: the focus room triggers Attack, else a gassed room Faint, else
		// Move while steps remain queued, else Idle; each request still passes
		// IsEnableChangeState.
		if(IsMeetAnn() == true)
		{
			OnChangeState(WoodenDollState.WoodenDollState_Attack);
		}
		else if(IsInGasRoom() == true)
		{
			OnChangeState(WoodenDollState.WoodenDollState_Faint);
		}
		else 
		{
			if(m_queueMovement.Count > 0)
			{
				OnChangeState(WoodenDollState.WoodenDollState_Move);
			}
			else
			{
				OnChangeState(WoodenDollState.WoodenDollState_Idle);
			}
		}
	}
	
	/// <summary>
	/// True when the doll's room has the same grid coordinates as RoomManager's focus room.
	/// </summary>
	private bool IsMeetAnn()
	{
		bool bIsMeetAnn = false;
		
		if(m_CurrRoom != null)
		{
			Room room = RoomManager.GetInstance.GetFocusRoom();
			
			if(room != null)
			{
				if(m_CurrRoom.positionX == room.positionX && m_CurrRoom.positionY == room.positionY)
				{
					bIsMeetAnn = true;
				}
			}
		}

		return bIsMeetAnn;
	}
	
	/// <summary>
	/// True only when the current room has a Ventilator child reporting gas; a missing room or
	/// ventilator counts as no gas.
	/// </summary>
	private bool IsInGasRoom()
	{
		bool result = false;
		
		if(m_CurrRoom != null)
		{
			Ventilator ventilator = m_CurrRoom.GetComponentInChildren<Ventilator>();
			
			if(ventilator != null)
			{
				result = ventilator.IsExistGas;
			}
		}

		return result;
	}
	
	/// <summary>
	/// Puts the doll at local (0,-8,0) inside the room and caches that room's Room component;
	/// passing null only unparents and leaves m_CurrRoom unchanged.
	/// </summary>
	public void OnAttachToRoom(Transform transRoom)
	{
		gameObject.transform.parent = transRoom;
		if(gameObject.transform.parent != null){
			gameObject.transform.position = gameObject.transform.parent.position;
			gameObject.transform.localPosition = new Vector3(0,-8,0);
			m_CurrRoom = transRoom.gameObject.GetComponent<Room>();
		}
	}
	
	/// <summary>
	/// Snaps to local (0,-8,0) in the parent before unparenting; setting the parent to null keeps
	/// the world position, so the doll stays where the room placed it.
	/// </summary>
	public void OnDetachToRoom()
	{
		if(gameObject.transform.parent != null){
			gameObject.transform.position = gameObject.transform.parent.position;
			gameObject.transform.localPosition = new Vector3(0,-8,0);
		}

		gameObject.transform.parent = null;
	}
}
