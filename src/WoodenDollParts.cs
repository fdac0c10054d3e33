/*
 * Serves as the base for each wooden doll piece. It stores the piece's event-room id and grid
 * coordinates and remembers its starting local position so ResetPostion can restore it. Its
 * isCombining flag is raised by the body's tweens and cleared by OnDollCombineDone. Awake asks the
 * ObjectFactory in the scene to remove light parts for this object.
 */
using UnityEngine;

public class WoodenDollParts : MonoBehaviour 
{
	
	/// <summary>
	/// This is captured in Start, so a reset before Start would use zero and an unset myTrans.
	/// </summary>
	protected Vector3 prefabLocalPosition = Vector3.zero;
	
	protected int positionX;
	protected int positionY;
	/// <summary>
	/// This is the id passed to RoomManager.GetEventRoom to find this piece's home room.
	/// </summary>
	public 	int roomEventID;
	protected Transform myTrans;
	
	public WoodenDollParts.PartsType type;
	
	/// <summary>
	/// True while the piece is tweening into place or the doll is assembling.
	/// </summary>
	public bool isCombining = false;

	public enum PartsType 
	{
		/// <summary>
		/// The six values match the count of six that the body treats as a complete doll.
		/// </summary>
		Head 		= 1,
		Body 		= 2,
		ArmLeft 	= 3,
		ArmRight 	= 4,
		LegLeft 	= 5,
		LegRight 	= 6
	}
	
	void Awake()
	{
		// An object named ObjectFactory must exist in the scene when this piece wakes.
		var go = GameObject.Find("ObjectFactory").GetComponent<ObjectFactory>();
		go.RemoveLightParts(gameObject);
		isCombining = false;
	}
	
	// =============================================================================
	
	/// Use this for initialization
	protected virtual void Start() 
	{
		// 초기의 로컬 position을 저장
		myTrans = transform;
		prefabLocalPosition = myTrans.localPosition;
	}

	// =============================================================================

	protected virtual void Update() {	}

	// =============================================================================

	/** 
	* 이 오브젝트의 파츠 위치 인덱스를 지정한다.
	*/
	public void SetCoordinate(int x, int y)
	{
		positionX = x;
		positionY = y;
	}

	// =============================================================================
	
	public void Init(int id, int x, int y)
	{
		roomEventID = id;
		print("<color=yellow>[WoodenDollParts] </color>" + roomEventID);
		
		// The body later overwrites these coordinates from its event room when it gathers.
		SetCoordinate(x, y);
	}


	// =============================================================================

	/// Wood doll이 본래 있던 자리로 리셋.
	public virtual void ResetPostion()
	{
		Room eventRoom 		= RoomManager.GetInstance.GetEventRoom(roomEventID);
		// Reparents this piece's parent, not the piece itself, under the event room's root, then
		// restores the piece's starting local position.
		myTrans.parent.parent		= eventRoom.transform.root;
		myTrans.localPosition	    = prefabLocalPosition;
	}
	
	// =============================================================================


	void OnDisable ()
	{
	}

	void OnEnable ()
	{
	}
	
	public void OnDollCombineDone()
	{
		print("[WDP] OnDollCombineDone : " + gameObject.name);
		// Called as the completion callback of the rotation tween started in AssembleWoodenDoll.
		isCombining = false;
	}

}
