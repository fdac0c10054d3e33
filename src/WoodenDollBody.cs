/*
 * Drives the body piece of a six-part wooden doll, pulling the other parts in from rooms it
 * connects to. Update waits for the game to start to run a first gather, then gathers again
 * whenever resetRoom is set and the focus room is still. IdentifyOtherPartsInRoom scans the stage
 * grid in four directions and calls AssembleWoodenDoll on each reachable room. AssembleWoodenDoll
 * tweens the parts into place and reparents them under the body's parent. Two seconds later
 * CountWoodenDollParts counts the parts, and the first time the count reaches six, PrePareAwake
 * merges them and revives the doll.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class WoodenDollBody : WoodenDollParts 
{
	/// <summary>
	/// When true, the next Update in which the focus room is neither moving nor rotating runs the
	/// gather again and clears the flag.
	/// </summary>
	public bool resetRoom = false;
	private bool IsfirstIdentify = true;

	public WoodenDoll linkedWoodenDoll;

	/// <summary>
	/// Holds the target world position of the part currently being placed, and is overwritten for
	/// each part.
	/// </summary>
	Vector3 destObject = Vector3.zero;
	/// <summary>
	/// The highest part count seen since the last reset, so that PrePareAwake starts only when the
	/// count rises to six.
	/// </summary>
	int partsCount = 0;
	
	// Wood doll이 본래 있던 자리로 리셋.
	public override void ResetPostion()
	{
		print("[WDB] ResetPosition");
		Room eventRoom = RoomManager.GetInstance.GetEventRoom(roomEventID);
		// Moves the body's parent, which holds the gathered parts, back under the event room's
		// root. Clearing partsCount lets completion fire again.
		myTrans.parent.parent		= eventRoom.transform.root;
		myTrans.localPosition	    = prefabLocalPosition;
		
		partsCount = 0;
	}

	public void FirstIdentifyOtherRooms()
	{
		Room eventRoom = RoomManager.GetInstance.GetEventRoom(roomEventID);
	
		// The body's own room is gathered silently before the neighbours are scanned.
		AssembleWoodenDoll(eventRoom, false);
		
		IdentifyOtherPartsInRoom();
	}

	// 현재 있는 룸과 주변 룸에 있는 woodDoll 파츠들을 찾아와서 모은다.
	public void IdentifyOtherPartsInRoom()
	{
		partsCount = 0;

		try
		{
			RoomWallType roomWallType = RoomWallType.None;
			RoomManager RM = RoomManager.GetInstance;
			Room nextRoom = null;
			
			print("<color=yellow>[WoodenDollBody] </color>" + gameObject.name);
		
			// 현재 룸 위치 설정
			positionY = RM.GetEventRoom(roomEventID).positionY;
			positionX = RM.GetEventRoom(roomEventID).positionX;

			// 탐색 시작
			GameContext GC  = GameContext.GetInstance;

			// The upward scan stops at an empty cell, where the id is 0. A room is taken only if
			// the current room's Top wall and the next room's Bottom wall are both Normal or
			// Collapse. A blocked Bottom on the next room ends the scan, but a blocked Top on the
			// current room only skips that room. For a body at (2,1) with Height 4, the scan
			// checks (2,2) against (2,1), then (2,3) against (2,2).
			for(int i = positionY + 1 ; i < GC.stage.Height ; ++i)
			{
				int currentRoomID	= GC.stage.rooms[positionX, i - 1];
				int nextRoomID		= GC.stage.rooms[positionX, i];

				if(nextRoomID == 0)
					break;

				Room currentRoom 	= RM[currentRoomID];
				nextRoom			= RM[nextRoomID];
				
				
				roomWallType = currentRoom.GetWallType(Room.WallIndex.Top);
			
				if(RoomWallType.Normal == roomWallType || RoomWallType.Collapse == roomWallType)
				{
					roomWallType = nextRoom.GetWallType(Room.WallIndex.Bottom);
					
					if(RoomWallType.Normal != roomWallType && RoomWallType.Collapse != roomWallType)
						break;
						
					AssembleWoodenDoll(nextRoom);
				}
			}

			// The downward scan applies the same rules, using the current room's Bottom wall and
			// the next room's Top wall.
			for(int i = positionY - 1 ; i >= 0 ; --i)
			{
				int currentRoomID	= GC.stage.rooms[positionX, i + 1];
				int nextRoomID		= GC.stage.rooms[positionX, i];

				if(nextRoomID == 0)
					break;

				Room currentRoom = RM[currentRoomID];
				nextRoom = RM[nextRoomID];
				
				roomWallType = currentRoom.GetWallType(Room.WallIndex.Bottom);
			
				if(roomWallType == RoomWallType.Normal ||  roomWallType == RoomWallType.Collapse)
				{
					roomWallType = nextRoom.GetWallType(Room.WallIndex.Top);
					
					if(roomWallType != RoomWallType.Normal && roomWallType != RoomWallType.Collapse)
						break;

					AssembleWoodenDoll(nextRoom);
				}
			}

			// The rightward scan checks the current room's Right wall against the next room's Left
			// wall.
			for(int i = positionX + 1 ; i < GC.stage.Width ; ++i)
			{
				int currentRoomID	= GC.stage.rooms[i-1, positionY];
				int nextRoomID		= GC.stage.rooms[i, positionY];

				if(nextRoomID == 0)
					break;

				Room currentRoom 	= RM[currentRoomID];
				nextRoom			= RM[nextRoomID];
				
				roomWallType = currentRoom.GetWallType(Room.WallIndex.Right);
			
				if(RoomWallType.Normal == roomWallType || RoomWallType.Collapse == roomWallType)
				{
					roomWallType = nextRoom.GetWallType(Room.WallIndex.Left);
					
					if(RoomWallType.Normal != roomWallType && RoomWallType.Collapse != roomWallType)
						break;

					AssembleWoodenDoll(nextRoom);
				}
			}

			// The leftward scan checks the current room's Left wall against the next room's Right
			// wall.
			for(int i = positionX - 1 ; i >= 0 ; --i)
			{
				int currentRoomID	= GC.stage.rooms[i+1, positionY];
				int nextRoomID		= GC.stage.rooms[i, positionY];

				if(nextRoomID == 0)
					break;

				Room currentRoom 	= RM[currentRoomID];
				nextRoom			= RM[nextRoomID];
				
				roomWallType = currentRoom.GetWallType(Room.WallIndex.Left);
			
				if(RoomWallType.Normal == roomWallType || RoomWallType.Collapse == roomWallType)
				{
					roomWallType = nextRoom.GetWallType(Room.WallIndex.Right);
					
					if(RoomWallType.Normal != roomWallType && RoomWallType.Collapse != roomWallType)
						break;

					AssembleWoodenDoll(nextRoom);
				}
			}

			WoodenDollParts[] dolls = transform.parent.GetComponentsInChildren<WoodenDollParts>();

			// Six is the full set, one part for each PartsType value.
			if (dolls.Length == 6)
			{
				print("<color=orange>[WoodenDollBody] IdentifyOtherPartsInRoom </color>" + dolls.Length);
				isCombining = true;

				StartCoroutine(CheckWoodenDollComplete());
			}
		}
		catch(System.Exception except)
		{
			// Any exception abandons this gather after logging the message, the stack trace and a
			// game snapshot.
			Debug.unityLogger.LogError("[WoodenDollBody]", except.Message);
			print("[WoodenDollBody] " + except.StackTrace);			
			GameContext.GetInstance.gcWorker.PrintGameSnapshotInfo();		
			Debug.unityLogger.LogException(except);
		}
	}
	
	/// Wooden doll의 파츠가 몇개나 조각나있는지 알아맞추고 조작에 적용한다. 
	public int GetPartCount()
	{
		return partsCount;
	}
	
	// =============================================================================
	
	protected override void Start () 
	{
		base.Start();
	}
	
	protected override void Update () 
	{
		base.Update();		
		
		if (IsfirstIdentify == true)
		{
			if(GameContext.GetInstance.isGameStart)
			{
				FirstIdentifyOtherRooms();
				IsfirstIdentify = false;
			}
			// Returning here keeps the first-gather frame from also acting on resetRoom.
			return;
		}
		
		if(resetRoom == true)
		{	
			RoomManager RM = RoomManager.GetInstance;

			// This runs only when the focus room is neither moving nor rotating.
			if(false == RM.GetFocusRoom().isMove && false == RM.GetFocusRoom().isRotate)
			{
				IdentifyOtherPartsInRoom();
				resetRoom = false;
			}
		}
	}
	
	// =============================================================================
	
	void DollCombineEffect(object[] parms)
	{
		string soundName = (string)parms[0];
		Vector3 pos = (Vector3)parms[1];

		string suffx;

		GameContext GC  = GameContext.GetInstance;

		// Each play picks the low or high pitch variant with equal chance.
		if (Random.value < 0.5f)
			suffx = "_lowpitch";
		else
			suffx = "_highpitch";

		GC.Audio.PlaySound(soundName + suffx);

		// Only the stick sound spawns effect 0, at the part's target.
		if (soundName == "snd_Doll_stick")
			Instantiate(((FindObjectOfType(typeof(FXFactory)) as FXFactory)).RoomEffects[0], pos, Quaternion.identity);
	}

	/// 수집한 Wooden doll parts들을 부모 객체로 넣어준 후 Wooden doll body의 청사진(prefab position 값)에 맞춘다.
	void AssembleWoodenDoll(Room room, bool playSound=true)
	{
		print("[WDB] AssembleWoodenDoll : " + gameObject.name);
	
		// An inactive body gathers nothing.
		if(gameObject.activeSelf == false)
			return;
		
		GameContext GC  = GameContext.GetInstance;
	
		if(null != room)
		{
			// The lamp button's collider is turned off while parts move, except in scenes whose
			// name starts with MapTest. CountWoodenDollParts or PrePareAwake turn it back on.
			if (!Application.loadedLevelName.StartsWith("MapTest"))
				GameObject.Find("Gear").GetComponent<InGameUI>().buttonLamp.GetComponent<Collider>().enabled = false;
			
			// This searches the whole room hierarchy, so it also finds the body itself and parts
			// already gathered.
			foreach(WoodenDollParts partsObj in room.transform.root.GetComponentsInChildren<WoodenDollParts>())
			{
				Vector3 partsPos = partsObj.transform.localPosition;
				// Only the local x offset is kept. A part at local (1.5, 0.3, 2) heads for the
				// parent's position plus (1.5, 0, 0).
				partsPos.y = 0f;
				partsPos.z = 0f;

				// 목표 달성..
				if (partsObj.name.StartsWith("woodenDollBody"))
					destObject = transform.position;
				else
					destObject = transform.parent.position + partsPos;

				if (partsObj.transform.position != destObject)
				{
					float delay = Random.value / 2f;
					// The travel time is 0.03 s per unit of distance, so 20 units take 0.6 s,
					// after a random delay of up to 0.5 s.
					float moveTime = Vector3.Distance(partsObj.transform.position, destObject)*0.03f;
					partsObj.isCombining = true;
					print("partsObj : " + partsObj.gameObject.name);

					// A per-part copy is taken so the callbacks use this part's target rather than
					// the shared field, which later parts overwrite.
					Vector3 effectPos = destObject;

					partsObj.transform.DOMove(destObject, moveTime).SetDelay(delay).OnStart(() =>
					                                                                        {
						DollCombineEffect(new object[] { "snd_Doll_attract", effectPos });
					}).SetEase(Ease.InQuint).OnComplete(() =>
					                                    {
						DollCombineEffect(new object[] { "snd_Doll_stick", effectPos });
					});

					// The rotation uses the same delay and duration, and its completion clears the
					// part's isCombining through OnDollCombineDone.
					partsObj.transform.DORotate(new Vector3(0f, 0f, 1f), moveTime, RotateMode.Fast).SetDelay(delay).SetEase(Ease.InQuint).SetRelative().OnComplete(partsObj.OnDollCombineDone);
				}
				
				// Parts are reparented at once while still moving, so the count below already
				// includes them.
				partsObj.transform.parent = transform.parent;

			}
			
			if(transform.parent.GetComponentsInChildren<WoodenDollParts>().Length == 6) 
			{			
				isCombining = true;
				
				// The check on mainCharacter.enabled limits the room and character lock and the
				// completion log to one run.
				if(GC.stage.mainCharacter.enabled == true)
				{
					RoomManager.GetInstance.GetFocusRoom().GetComponent<Room>().enabled = false;
					GC.stage.mainCharacter.enabled = false;

					GC.playLog.CompleteMarionette();
				}	
			}
			
			// The count is scheduled whether or not the set is complete.
			StartCoroutine(CheckWoodenDollComplete());
		}
	}
	
	IEnumerator CheckWoodenDollComplete()
	{
		yield return new WaitForSeconds(2f);
		
		CountWoodenDollParts();

		yield return 0;
	}
	
	IEnumerator PrePareAwake()
	{
		WoodenDollParts[] parts = transform.parent.GetComponentsInChildren<WoodenDollParts>();

		//모든 파츠들이 body 위치에서 모인다.
		foreach (WoodenDollParts partsObj in parts)
		{
			// Each part starts moving toward the parent's position over 0.8 s, one new part per
			// frame.
			partsObj.transform.DOMove(transform.parent.position, 0.8f, false).SetEase(Ease.InOutBack);
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		GameContext.GetInstance.Audio.PlaySound("snd_Bell");
		Instantiate(((FindObjectOfType(typeof(FXFactory)) as FXFactory)).RoomEffects[0], transform.parent.position, Quaternion.identity);
		  
		print("<color=orange>[WDB] PrePareAwake</color>");
		
		GameContext GC  = GameContext.GetInstance;
		// The doll is revived after the bell and effect, and the parts are hidden 0.1 s later.
		GC.stage.ReviveWoodenDoll();
		
		yield return new WaitForSeconds(0.1f);
		
		foreach (WoodenDollParts partsObj in parts)
		partsObj.gameObject.SetActive(false);

		GameObject gear;
		gear = GameObject.Find("Gear"); 

		if (gear != null)
		{
			InGameUI inGameUI = gear.GetComponent<InGameUI>();
			if (inGameUI && inGameUI.buttonLamp)
			{
				inGameUI.buttonLamp.GetComponent<Collider>().enabled = true;
			}
		}

		isCombining = false;

		print("<color=orange>[WDB] Set isCombining : </color>" + isCombining);
	}

	void CountWoodenDollParts()
	{
		WoodenDollParts[] parts = transform.parent.GetComponentsInChildren<WoodenDollParts>();
	
		print("[WDB] CountWoodenDollParts + " + parts.Length + " : " + transform.parent.gameObject.name + " : " + partsCount);
		
		int nToCount = parts.Length;
		
		// partsCount only ever rises, so counts of 3 and then 6 start PrePareAwake once, and a
		// later recount of 6 does not start it again.
		bool countRaised = nToCount > partsCount;
		if(countRaised) 
			partsCount = nToCount;
		

		if(partsCount == 6)
		{
			if(countRaised)
				StartCoroutine(PrePareAwake());            
		}
		else
		{
			// While the set is incomplete, the lamp button's collider is turned back on outside
			// MapTest scenes.
			if (!Application.loadedLevelName.StartsWith("MapTest"))
				GameObject.Find("Gear").GetComponent<InGameUI>().buttonLamp.GetComponent<Collider>().enabled = true;
		}
	}
}
