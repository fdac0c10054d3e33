/*
 * Turns clicks on a room's arrow into room moves or rotations, and manages the arrow's highlight,
 * its normal or remote look, and a gamepad button hint. RoomArrow is the click entry point. It
 * sends costume-named arrows to OnClickEngineerArrow or OnClickScientistArrow, based on the
 * stage's map costume. Other arrows move or rotate the Room found in Awake. Awake must run before
 * the other methods, because it caches the parts, materials and collider size they rely on. Update
 * runs every frame and shows or hides the hint from the focus and gamepad state.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomUIArrow : MonoBehaviour {
	public TYPEARROW arrowType ;
	private	CameraControl _cc ;

	private GameObject m_objXBoxGuide = null;
	private bool	m_bIsShowHighLight = false ;
	private Room _room ;		// 이 화살표가 소속된 방
	private Transform	myTrans ;
	private BoxCollider	myColider ;
	private GameObject arrow1 ;
	private GameObject arrow2 ;
	private GameObject circle ;
	private Material normalMaterial ;
	private Material remoteMaterial ;
	private Vector3 normalColiderSize ;
	private Vector3 normalColiderCenter ;
	private	Vector3	remoteColiderSize = new Vector3(10.0f, 7.5f, 1.0f) ;
	private Vector3	remoteColiderCenter = new Vector3(0, 0.5f, 0) ;

	private int currentType = 0 ;	//0 평상시, 1 리모트

	private List<Renderer>	highlightplanes = new List<Renderer>() ;

	/// <summary>
	/// Finds CameraControl on the main camera on first use and caches it in _cc, so later reads
	/// skip the GetComponent call.
	/// </summary>
	private CameraControl cControl {
		get {
			if( _cc == null ){
				_cc = Camera.main.GetComponent<CameraControl>();
			}
			return _cc ;
		}
	}

	/// <summary>
	/// Does nothing while paused. A move or rotation only goes ahead when stage.SetEvent returns
	/// true, except in remote-gear mode, where SetEvent(2)'s result is ignored.
	/// </summary>
	public void RoomArrow(){
		GameContext gameControl = GameContext.GetInstance ;
		if( gameControl.IsPause ){
			return ;
		}

		// Costume arrows need SetEvent(1) to succeed before the costume-specific handler runs; a
		// costume other than engineer or scientist does nothing.
		if( IsCostumeArrow() ){
			if( gameControl.stage.SetEvent(1) ){
				HeroCostume type = gameControl.stage.GetMapCostume() ;
				if( type == HeroCostume.ENGINEER ){
					OnClickEngineerArrow() ;
				}else if( type == HeroCostume.SCIENTIST ){
					OnClickScientistArrow() ;
				}
			}
		}else{
			if(gameControl.stage.mainCharacter.RemoteGear){
				gameControl.stage.SetEvent(2);
				// Rotate arrow types have no case here, so in remote mode they move nothing but
				// still reach SetRoomArrowChanage(0).
				switch(arrowType)
				{
				case TYPEARROW.MOVE_UP: 					
					_room.MoveRoomObject(RoomMoveDirection.UP,Room.MoveType.REMOTECONTROL); break ;
				case TYPEARROW.MOVE_DOWN: 					
					_room.MoveRoomObject(RoomMoveDirection.DOWN,Room.MoveType.REMOTECONTROL); break ;
				case TYPEARROW.MOVE_LEFT: 					
					_room.MoveRoomObject(RoomMoveDirection.LEFT,Room.MoveType.REMOTECONTROL); break ;
				case TYPEARROW.MOVE_RIGHT: 					
					_room.MoveRoomObject(RoomMoveDirection.RIGHT,Room.MoveType.REMOTECONTROL); break ;
				}
				RoomManager.GetInstance.SetRoomArrowChanage(0) ;
			}else{
				switch(arrowType)
				{
				case TYPEARROW.MOVE_UP  : 
					// CheckAvailableMove runs before SetEvent(1), so a blocked move returns
					// without ever calling SetEvent.
					if( _room.CheckAvailableMove(arrowType) ){	// 이동 가능한지
						if( gameControl.stage.SetEvent(1) ){
							_room.MoveRoomEvent(RoomMoveDirection.UP, false) ; 
							break ;
						}
					}else{		// 이동 할 수 없는 상태이면
						return ;
					}
					break ;
				case TYPEARROW.MOVE_DOWN: 
					if( _room.CheckAvailableMove(arrowType) ){
						if( gameControl.stage.SetEvent(1) ){
							_room.MoveRoomEvent(RoomMoveDirection.DOWN, false) ; 
							break ;
						}
					}else{
						return ;
					}
					break ;
				case TYPEARROW.MOVE_LEFT: 
					if( _room.CheckAvailableMove(arrowType) ){
						if( gameControl.stage.SetEvent(1) ){
							_room.MoveRoomEvent(RoomMoveDirection.LEFT, false) ; 
							break ;
						}
					}else{
						return ;
					}
					break ;
				case TYPEARROW.MOVE_RIGHT: 
					if( _room.CheckAvailableMove(arrowType) ){
						if(gameControl.stage.SetEvent(1) ){
							_room.MoveRoomEvent(RoomMoveDirection.RIGHT, false) ; 
							break ;
						}
					}else{
						return ;
					}
					break ;
				case TYPEARROW.ROTATE_RIGHT	: 				
					if( gameControl.stage.SetEvent(1) ){
						// Right rotation passes 1 and left rotation passes -1; neither is checked
						// with CheckAvailableMove.
						_room.EventeRotateRooms(1) ;
					}
					break ;
				case TYPEARROW.ROTATE_LEFT: 					
					if( gameControl.stage.SetEvent(1) ){
						_room.EventeRotateRooms(-1) ;
					}
					break ;
				}
			}
		}
	}

	/// <summary>
	/// Relies on Unity's "(Clone)" suffix for instantiated objects, so an arrow that is renamed or
	/// placed directly in the scene never counts as a costume arrow.
	/// </summary>
	public bool IsCostumeArrow(){
		if( this.name == "Arrow_Left(Clone)"
		   || this.name == "Arrow_Right(Clone)"
		   || this.name == "Arrow_Up(Clone)"	
		   || this.name == "Arrow_Down(Clone)") {
			return true ;
		}



		return false ;
	}
	public void OnClickScientistArrow(){  // 과학자 활성 시 화살표 클릭 함수.
		GameContext gameControl = GameContext.GetInstance ;
		// Repeats the pause check because this can be called directly, not only through RoomArrow.
		if( gameControl.IsPause ){
			return ;
		}

		if(gameControl.stage != null
		   && gameControl.stage.mainCharacter.ScientistGear == true)
		{
			RoomMoveDirection MoveDirection = RoomMoveDirection.BACK;
			switch(arrowType)
			{
			case TYPEARROW.MOVE_UP: 					
				MoveDirection = RoomMoveDirection.UP ; break ;
			case TYPEARROW.MOVE_DOWN: 					
				MoveDirection = RoomMoveDirection.DOWN ; break ;
			case TYPEARROW.MOVE_LEFT: 					
				MoveDirection = RoomMoveDirection.LEFT ; break ;
			case TYPEARROW.MOVE_RIGHT: 					
				MoveDirection = RoomMoveDirection.RIGHT ; break ;			
			// Rotate arrows leave the switch here, so MoveAllRoom is only ever called with one of
			// the four directions, never BACK.
			default: 					
				return;
			}
			gameControl.stage.MoveAllRoom(MoveDirection);
		}
	}

	/// <summary>
	/// Unlike the scientist handler, this has no pause or gear check. It moves only the Room on
	/// this arrow's direct parent, which can differ from _room found in Awake.
	/// </summary>
	public void OnClickEngineerArrow(){     // 엔지니어 화살표 클릭.
		RoomMoveDirection MoveDirection = RoomMoveDirection.BACK;
		switch(arrowType)
		{
		case TYPEARROW.MOVE_UP: 					
			MoveDirection = RoomMoveDirection.UP ; break ;
		case TYPEARROW.MOVE_DOWN: 					
			MoveDirection = RoomMoveDirection.DOWN ; break ;
		case TYPEARROW.MOVE_LEFT: 					
			MoveDirection = RoomMoveDirection.LEFT ; break ;
		case TYPEARROW.MOVE_RIGHT: 					
			MoveDirection = RoomMoveDirection.RIGHT ; break ;
		default: 					
			return;
		}
		
		Transform parent = transform.parent;
		if (parent != null)
		{
			GameObject moveTarget = parent.gameObject;
			if (moveTarget != null)
			{
				Room room = moveTarget.GetComponent<Room>();
				if (room != null)
				{
					room.MoveRoomEvent(MoveDirection, true);
				}
			}
		}
		// Runs even when the parent has no Room, but not for rotate arrows, which returned from
		// the switch above.
		GameContext.GetInstance.stage.mainCharacter.StopAction();
	}
	// 하일라이트 갱신
	public void UpdateHighlight(){
		// A highlight forced on through ShowHighlight takes priority over mouse hover.
		if(m_bIsShowHighLight == true)
		{
			SetHighlight(true);
			return;
		}

		Vector3 mousePos = Input.mousePosition;
		Ray ray = Camera.main.ScreenPointToRay(mousePos);
		RaycastHit hitInfo = new RaycastHit();

		// 레이캐스트에 충돌된게 있으면 하일라이트.
		if(Physics.Raycast(ray, out hitInfo, 200.0f))
		{
			if( hitInfo.collider.gameObject.GetInstanceID() == myColider.gameObject.GetInstanceID() ){
				SetHighlight(true);
			}else{
				SetHighlight(false);
			}
		}
		else
		{
			SetHighlight(false);
		}
	}
	
	// 하일라이트 온.오프 함수.
	public void ShowHighlight(bool bIsShow){
		m_bIsShowHighLight = bIsShow;
		SetHighlight(m_bIsShowHighLight);
	}


	// 하일라이트 재질 적용 함수.
	public void SetHighlight(bool setFlag)
	{ 
		// Acts only on the renderers named "highlightplane" that Awake collected; an arrow without
		// them ignores this call.
		foreach(Renderer meshRenderer in highlightplanes)
		{
			
			meshRenderer.enabled = setFlag;
		}
	}

	/// <summary>
	/// 0 restores the normal arrow, material and collider; any other value applies the remote form,
	/// and values above 1 are logged as an error first. currentType starts at 0, so a first call
	/// with 0 changes nothing.
	/// </summary>
	public void ChangeArrowform( int formType )
	{
		if( formType > 1 ){
			Debug.LogError("type is 0 or 1") ;
		}

		if( currentType == formType )
			return ;

		currentType = formType ;

		if( currentType == 0 ){ // 평상시
			arrow1.SetActive(true) ;
			arrow2.SetActive(false) ;
			circle.GetComponent<Renderer>().material = normalMaterial ;
			myColider.size = normalColiderSize ;
			myColider.center = normalColiderCenter ;
		}else{ 					// 리모트
			arrow1.SetActive(false) ;
			arrow2.SetActive(true) ;
			circle.GetComponent<Renderer>().material = remoteMaterial ;
			myColider.size = remoteColiderSize ;
			myColider.center = remoteColiderCenter ;

		}
	}


	void Awake(){
		myTrans = transform ;
		// Takes the first Room anywhere under the hierarchy root, not necessarily this arrow's
		// parent.
		_room = myTrans.root.GetComponentInChildren<Room>() ;


		Renderer[] lightObjs = myTrans.GetComponentsInChildren<Renderer>() ;

		foreach( Renderer rend in lightObjs ){

			if( rend.name == "highlightplane" ){
				highlightplanes.Add(rend) ;
				rend.enabled = false ;

			}
		}

		// Rotate arrows skip the part lookup, so arrow1, arrow2, circle and both materials stay
		// null for them.
		if( arrowType != TYPEARROW.ROTATE_LEFT
		   && arrowType != TYPEARROW.ROTATE_RIGHT ){
			// 파츠 초기화.
			arrow1 = myTrans.Find("arrow1").gameObject ;
			arrow2 = myTrans.Find("arrow2").gameObject ;
			circle = myTrans.Find("circle").gameObject ;
			
			// 평상시재질
			normalMaterial = arrow1.GetComponent<Renderer>().material ;
			// 리모트재질
			remoteMaterial = arrow2.GetComponent<Renderer>().material ;
		}

		myColider = this.GetComponent<Collider>() as BoxCollider ;
		// Saves the authored collider shape before any form change, so ChangeArrowform can restore
		// it when switching back to 0.
		normalColiderCenter = myColider.center ;
		normalColiderSize = myColider.size ;

		_InitXBoxGuide();
	}
	/// <summary>
	/// Looks up a scene object by name for this arrow type and clones it as a child of this arrow.
	/// The clone starts hidden and Update decides when it shows. If no object with that name
	/// exists, the arrow gets no hint.
	/// </summary>
	private void _InitXBoxGuide()
	{
		GameObject prefabGuide = null;
		switch (arrowType)
		{
			case TYPEARROW.MOVE_LEFT  :
				prefabGuide = GameObject.Find("XBoxGuide_X");
				break ;
			case TYPEARROW.MOVE_RIGHT : 
				prefabGuide = GameObject.Find("XBoxGuide_B");
				break ;
			case TYPEARROW.MOVE_UP    : 
				prefabGuide = GameObject.Find("XBoxGuide_Y");
				break ;
			case TYPEARROW.MOVE_DOWN  : 
				prefabGuide = GameObject.Find("XBoxGuide_A");
				break ;
			case TYPEARROW.ROTATE_LEFT: 
				prefabGuide = GameObject.Find("XBoxGuide_LB"); // room rotate left.
				break ;
			case TYPEARROW.ROTATE_RIGHT: 
				prefabGuide = GameObject.Find("XBoxGuide_RB"); // room rotate right.
				break ;
		}
		if (prefabGuide != null)
		{
			m_objXBoxGuide = Object.Instantiate(prefabGuide) as GameObject;
			if (m_objXBoxGuide != null)
			{
				m_objXBoxGuide.transform.parent = this.gameObject.transform;
				m_objXBoxGuide.transform.localPosition = new Vector3(0f, 1f, -1.0f);
				// Sets world rotation to zero, so the hint stays upright whatever the arrow's own
				// rotation is.
				m_objXBoxGuide.transform.rotation	   = Quaternion.Euler(0, 0, 0);
				m_objXBoxGuide.SetActive(false);
			}
		}
	}


	void Update () {
		if (GameContext.GetInstance.stage == null)
			return;

		// Before the game starts or while paused, the hint keeps whatever visibility it last had.
		if (!GameContext.GetInstance.isGameStart || GameContext.GetInstance.IsPause)
			return;

		// m_objXBoxGuide
		if (m_objXBoxGuide != null)
		{
			if (m_objXBoxGuide.transform.parent != null)
			{
				// The hint's parent is this arrow, so this tests whether the arrow itself is
				// active.
				if (m_objXBoxGuide.transform.parent.gameObject.activeSelf)
				{
					if (IsCostumeArrow())
					{
						// costume.
						HeroCostume type = GameContext.GetInstance.stage.GetMapCostume();
						switch(type)
						{
							case HeroCostume.ENGINEER:
								if(base.gameObject.transform.parent != null)
								{
									Room focusedRoom = base.gameObject.transform.parent.gameObject.GetComponent<Room>();
									// For engineer maps, the hint shows only on the room the stage
									// reports as engineer-focused, and only when a gamepad is
									// connected.
									if (GameContext.GetInstance.stage.IsEngineerFocusedRoom(focusedRoom))
										m_objXBoxGuide.SetActive(GameContext.GetInstance.IsGamePadConnected);
									else
										m_objXBoxGuide.SetActive(false);
								}
								break;
							case HeroCostume.SCIENTIST:
								m_objXBoxGuide.SetActive(GameContext.GetInstance.IsGamePadConnected);
								break;
							default:
								m_objXBoxGuide.SetActive(false);
								break;
						}
					}
					else
					{
						// room rotate left/right.
						if(RoomManager.GetInstance.GetFocusRoom() == _room)
							m_objXBoxGuide.SetActive(GameContext.GetInstance.IsGamePadConnected);
						else
							m_objXBoxGuide.SetActive(false);
					}
				}
				else
					m_objXBoxGuide.SetActive(false);
			}
			else
				m_objXBoxGuide.SetActive(false);
		}
	}

	/// <summary>
	/// Drops the references only; the material instances themselves are not destroyed here.
	/// </summary>
	void OnDestroy(){
		normalMaterial = null ;
		remoteMaterial = null ;
	}

	/// <summary>
	/// The values are explicit from 0 to 5, and Unity stores serialized enum fields by number, so
	/// renumbering would change what arrowType means on existing objects.
	/// </summary>
	public enum TYPEARROW {
		MOVE_RIGHT = 0,
		MOVE_LEFT = 1,
		MOVE_UP = 2,
		MOVE_DOWN = 3,
		ROTATE_RIGHT = 4,
		ROTATE_LEFT = 5,
	}
}
