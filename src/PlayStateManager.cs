/*
 * Records snapshots of a puzzle stage and restores them, both for undo and for replaying
 * prerecorded hint steps. Init collects the scene's keys, ventilators, bombs, phones and wooden
 * dolls, and Init2 adds doors and rooms a short delay later. Each snapshot stores one value per
 * entry of these lists, matched by index. CapturePlayState pushes a snapshot onto undoPSList,
 * UseUndo pops the newest one, and the ApplyPlayState coroutine writes it back to the scene. Hints
 * load a saved list of snapshots from a JSON file and replay a growing prefix of it, three steps
 * per hint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.IO;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayStateManager : MonoBehaviour {

	private static PlayStateManager _instance = null;
	/// <summary>
	/// Lazily falls back to a scene search when nothing has been assigned, and logs the result,
	/// which is null if no PlayStateManager exists.
	/// </summary>
	public static PlayStateManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<PlayStateManager>();
				print( "<color=orange>[PSM] No Instance - Find it! : </color>" + _instance);
			}
			return _instance;
		}
		set { _instance = value; }
	}

	private GameContext	GC;
	private Character	Cha;
	private RoomManager RM;
	private RoomCounter	RC;

	public KeyHolder keyholder;
	public List<Key> keysRef;
	public List<Door> doorsRef;
	public List<Ventilator> ventilatorsRef;
	public List<MapItem_Bomb> bombsRef;
	public List<MapItem_CellPhone> cellphonesRef;
	public List<WoodenDollParts>  woodenDollPartsRef;  
	public List<WoodenDoll>  woodenDollsRef;  

	/// <summary>
	/// Used as a stack: CapturePlayState appends and UseUndo takes from the end, so undo always
	/// restores the newest snapshot first.
	/// </summary>
	public List<PlayState> undoPSList = new List<PlayState>();

	/// <summary>
	/// Prerecorded snapshots loaded by InitHint; index 0 is the starting state and each later entry
	/// is one solving step.
	/// </summary>
	public List<PlayState> hintPSList = new List<PlayState>();
	private List<Room> roomsRef = new List<Room>(); // new roomsRef 相當於建立舊 roomsRef

	[Header("Effect")]
	public Image FadeEffectImage;
	public float fadeStart = 1f;
	public float fadeTime = 0.33f;
	public float fadeDelay = 0.1f;
	public float hintProcessWaitTime = 0.5f;

	public bool isShowingHint = false;
	public bool isUndoing = false;
	private	int currentHintStepIndex;
	public const int STEPS_PER_HINT = 3;
	private int maxHintCount;
	public int usedHintCount;
	/// <summary>
	/// Goes negative only if usedHintCount is raised above maxHintCount from outside;
	/// UseHintProcess itself never lets it pass the maximum.
	/// </summary>
	public int RemainingHintCount { get { return maxHintCount - usedHintCount; } }

	public bool isHintReady = false;
	public UnityEvent OnHintReady;

	// 由外部存取，同時也配套初始化。
	public bool IsUndoReady
	{
		get
		{
			// The checks run in this order so that GC and GC.stage are known to be non-null before
			// their members are read.
			if (undoPSList.Count <= 0)      { return false; }
			if (GC == null)                 { return false; }
			if (GC.IsPause)                 { return false; }
			if (!GC.isGameStart)            { return false; }
			if (GC.stage == null)           { return false; }
			if (GC.stage.IsActiveCostumeEffect)    { return false; }
			if (Cha == null)                { return false; }
			// 小惡魔能使用條件
			if (Cha.State != CharacterState.Stand &&
			    Cha.State != CharacterState.Move &&
			    Cha.State != CharacterState.Browse &&
			    Cha.State != CharacterState.Stop &&
			    Cha.State != CharacterState.LadderMiss )  { return false; }
			// 轟炸中
			if (InappBomb.IsNowBombing)     { return false; }
			if (Bomb.IsNowBombing)          { return false; }
			if (GC.stage.GetMapCostume() == HeroCostume.SCIENTIST && !GC.stage.isScientistArrowShown) { return false; }
			// 房間轉動或房間顏色轉動
			if (RM.GetFocusRoom() != null)  
			{
				if (RM.GetFocusRoom().isRotate || RM.GetFocusRoom().isWallColorChange) { return false; }
			}
			// 房間正在移動
			if (Stage.isRoomMoving)         { return false; }
			// 木頭人在移動
			if (GC.stage.IsAnyDollMoving()) { return false; }
			// 顯示暗號
			if(isShowingHint) return false;
			// 木偶部件正在移動
			if (IsAnyDollPartsCombining())  { return false; }
			// 正在UnDo
			if (isUndoing)					{ return false; }
		
			return true;
		}
	}
	/// <summary>
	/// Must be called before any capture. Both undoPSList and roomsRef are emptied here, so a
	/// capture taken before Init2 runs records no rooms.
	/// </summary>
	public void Init(){
		// Reset
		undoPSList.Clear();
		roomsRef.Clear();
		Stage.isRoomMoving = false;

		GC = GameContext.GetInstance;
		RM = RoomManager.GetInstance;
		Cha = GC.stage.mainCharacter;
		RC = FindObjectOfType<RoomCounter>();

		roomsRef = new List<Room>();
		print("<color=green>[PSM] Init : </color>" + RM.GetRoomCount());

		// Init間隔一幀需讓 KeyHolder, Key, ... 初始化完成
		keyholder = FindObjectOfType<KeyHolder>();
		keysRef = new List<Key>( FindObjectsOfType<Key>() );
		ventilatorsRef = new List<Ventilator>( FindObjectsOfType<Ventilator>() );
		bombsRef = new List<MapItem_Bomb>( FindObjectsOfType<MapItem_Bomb>() );
		cellphonesRef = new List<MapItem_CellPhone>( FindObjectsOfType<MapItem_CellPhone>() );
		woodenDollPartsRef = new List<WoodenDollParts>( FindObjectsOfType<WoodenDollParts>() );
		// OrderBy is stable, so parts of the same type keep their relative order while the list
		// becomes grouped by part type.
		var myWOP = woodenDollPartsRef.OrderBy(WDP => WDP.type);
		woodenDollPartsRef = myWOP.ToList();
		woodenDollsRef = new List<WoodenDoll>( FindObjectsOfType<WoodenDoll>() );
		// Finishes setup 0.15 seconds later by name through Invoke, so renaming Init2 breaks this
		// call.
		Invoke("Init2", 0.15f);
	}

	private void Init2(){
		print("Init2");
		doorsRef = new List<Door>( FindObjectsOfType<Door>() );
		// Drops entries whose objects were destroyed during the delay. This must happen before the
		// first capture, because later removals would shift the indexes the snapshots rely on.
		keysRef.RemoveAll((item) => item == null);
		doorsRef.RemoveAll((item) => item == null);
		ventilatorsRef.RemoveAll((item) => item == null);
		bombsRef.RemoveAll((item) => item == null);
		cellphonesRef.RemoveAll((item) => item == null);
		woodenDollPartsRef.RemoveAll((item) => item == null);
		woodenDollsRef.RemoveAll((item) => item == null);

		// Room event IDs start at 1, so roomsRef[0] is event room 1. This order decides which
		// roomPlayDataList entry each room gets back in ApplyPlayState.
		for(int i=1; i<=RM.GetRoomCount(); i++){ roomsRef.Add( RM.GetEventRoom(i) ); }
	}

	/// <summary>
	/// Keyboard shortcuts: S saves the undo stack as hint data, H uses a hint, C captures a
	/// snapshot, and Z undoes, but only while IsUndoReady allows it.
	/// </summary>
	void Update(){

		if(Input.GetKeyDown( KeyCode.S )){
			SavePlayStatesToJSON();
		}
		if(Input.GetKeyDown( KeyCode.H )){
			UseHint();
		}
		if(Input.GetKeyDown( KeyCode.C )){
			CapturePlayState();
		}
		if(IsUndoReady && Input.GetKeyDown( KeyCode.Z )){
			UseUndo();
		}
	}

	/// <summary>
	/// Builds one PlayState from the current scene and pushes it onto undoPSList. If any step
	/// throws, the error and a game snapshot are logged and nothing is pushed, so the undo stack is
	/// left unchanged.
	/// </summary>
	public void CapturePlayState(){
		print("<color=orange>[PSM] CapturePlayState</color>");

		try
		{
			List<RoomPlayData> roomPlayDataList = new List<RoomPlayData>();
			for(int i=0 ; i<roomsRef.Count ; i++){
				RoomPlayData roomPlayData = new RoomPlayData();
				roomPlayData.posX = roomsRef[i].positionX;
				roomPlayData.posY = roomsRef[i].positionY;
				roomPlayData.roomWallTypes = new RoomWallType[]{ 
					roomsRef[i].GetWallType(0),
					roomsRef[i].GetWallType(1),
					roomsRef[i].GetWallType(2),
					roomsRef[i].GetWallType(3) };
				roomPlayDataList.Add(roomPlayData);
			}

			print("[PSM] 1");
			// Packed as x = gold, y = silver, z = bronze; ApplyPlayState reads them back by index
			// 0, 1 and 2 in that order.
			Vector3Int getKeyState = new Vector3Int(Cha.keyGold, Cha.keySilver, Cha.keyBronze); 
			List<int> doorsState = new List<int>();
			for(int i=0 ; i<doorsRef.Count ; i++){doorsState.Add( doorsRef[i].lockType );}

			print("[PSM] 2");
			List<bool> ventilatorsState = new List<bool>();
			for(int i=0 ; i<ventilatorsRef.Count ; i++){ventilatorsState.Add( ventilatorsRef[i].IsExistGas );}
			
			print("[PSM] 3");
			List<bool> bombsState = new List<bool>();
			for(int i=0 ; i<bombsRef.Count ; i++){bombsState.Add( bombsRef[i].gameObject.activeSelf );}
			
			print("[PSM] 4");
			List<bool> cellphonesState = new List<bool>();
			for(int i=0 ; i<cellphonesRef.Count ; i++){cellphonesState.Add( cellphonesRef[i].gameObject.activeSelf );}
			
			print("[PSM] 5");
			List<WoodenDollPartsData> woodenDollPartsDataList = new List<WoodenDollPartsData>();
			for(int i=0 ; i<woodenDollPartsRef.Count ; i++){
				WoodenDollPartsData woodenDollPartsData = new WoodenDollPartsData();
				woodenDollPartsData.isActive = woodenDollPartsRef[i].gameObject.activeSelf;
				woodenDollPartsData.pos      = woodenDollPartsRef[i].transform.position;
				woodenDollPartsData.roomEventID = woodenDollPartsRef[i].roomEventID;
				woodenDollPartsDataList.Add(woodenDollPartsData);
			} 
			
			print("[PSM] 6");
			List<WoodenDollData> woodenDollDatalist = new List<WoodenDollData>();
			for(int i=0 ; i<woodenDollsRef.Count ; i++){
				WoodenDollData woodenDollData = new WoodenDollData(
					woodenDollsRef[i].gameObject.activeSelf,
					woodenDollsRef[i].isAssembled,
					woodenDollsRef[i].transform.position,
					woodenDollsRef[i].CurrState);
				woodenDollDatalist.Add( woodenDollData );
			} 
			

			print("[PSM] 7");
			PlayState playState = new PlayState(
				Cha.transform.position , 
				roomPlayDataList,
				RC.m_nWheelNumber,
				RC.m_nCurrentMoveCount,
				RC.m_nTotalMoveCount,
				RC.m_nPuzzleCount,
				getKeyState ,
				doorsState ,
				ventilatorsState,
				bombsState,
				cellphonesState,
				woodenDollPartsDataList,
				woodenDollDatalist,
				GC.stage.ItemUseEnableCount);

			undoPSList.Add(playState);
			print("[PSM] 8");

		}catch(System.Exception ex){
			Debug.unityLogger.LogError("[Exception]" , ex.Message);
			Debug.Log("[StackTrace] " + ex.StackTrace);
			GameContext.GetInstance.gcWorker.PrintGameSnapshotInfo();
			Debug.LogException(ex);
		}
	}

	public void UseUndo(){

		// isUndoing is set before the coroutine starts, so further presses are ignored until
		// ApplyPlayState clears it at its end.
		if(undoPSList.Count > 0 && !isUndoing){
			isUndoing = true;
			print("<color=orange>[PSM] UseUndo</color>");
			GC.Audio.PlaySound("snd_Undo");
			PlayState playState = undoPSList[undoPSList.Count-1];
			undoPSList.RemoveAt(undoPSList.Count-1);
			StartCoroutine(ApplyPlayState(playState));
		}else{
			print("<color=red>[PSM] No more steps to Revert</color>");
		}
	}

	/// <summary>
	/// Logs the call and returns false every time.
	/// </summary>
	public bool IsPlayStateOnTrack(){
		print("<color=orange>[PSM] IsPlayStateOnTrack?</color>");
		return false;
	}

	/// <summary>
	/// Restores a snapshot in two phases. Position, rooms, walls and counters are set at once,
	/// behind the fade. Items, keys and dolls are set after fadeDelay.
	/// </summary>
	IEnumerator ApplyPlayState(PlayState _playState){
		print("<color=orange>[PSM] ApplyPlayState</color>");

		// Fade-Out / Stand(Reset)
		FadeEffectImage.DOKill(true);
		FadeEffectImage.DOFade(fadeStart , fadeTime).From()
			.SetDelay(fadeDelay);
		// 角色、房間、關卡物件移到正確的位置中
		Cha.transform.position = _playState.playerPos;
		Cha.StopMove ();

		// Works on a copy of the stage grid and zeroes it, so that during the loop below a cell
		// holds FIXED_ROOM only if a room has already been placed there in this pass.
		int[,] roomsRefInt = (int[,])GC.stage.rooms.Clone();

		int _Maxlength_x = roomsRefInt.GetLength(1);
		int _Maxlength_y = roomsRefInt.GetLength(0);

		// Map 歸零
		for( int o = _Maxlength_x - 1 ; o >= 0 ; o-- )
		{
			for( int p = 0 ; p < _Maxlength_y ; p++ )
			{  
				roomsRefInt[p, o] = 0;
			}
		}

		// 恢復房間的位置
		for (int r = 0; r < roomsRef.Count; r++){
			// If an earlier room in this loop was just placed in this room's old cell, emptying
			// that cell would erase the earlier room. Example: room 0 moves to (1,2) and marks it;
			// room 1, still at (1,2), then skips EmptyCurrentRoomPosition.
			if(roomsRefInt[roomsRef[r].positionX , roomsRef[r].positionY] != (int)Stage.RoomArrangeType.FIXED_ROOM){
				roomsRef[r].EmptyCurrentRoomPosition();
			}
			roomsRef[r].SetRoomPosition(
				_playState.roomPlayDataList[r].posX , 
				_playState.roomPlayDataList[r].posY);
			roomsRefInt[roomsRef[r].positionX , roomsRef[r].positionY] = (int)Stage.RoomArrangeType.FIXED_ROOM;
		}

		// 恢復房間牆的狀態
		for (int i = 0; i < roomsRef.Count; ++i)
		{
			roomsRef [i].CheckRoomFit (true, true);

			// Walls are rebuilt only when at least one of the four stored wall types differs from
			// the current ones.
			if(roomsRef[i].IsAnyWallTypeChanged(_playState.roomPlayDataList[i].roomWallTypes))
			{
				roomsRef[i].RemoveWalls();
				roomsRef [i].SetWall (_playState.roomPlayDataList[i].roomWallTypes);
			}
		}
			
		RM.SetRoomsBarreirWall (false);
		RC.m_nWheelNumber     = _playState.wheelNumber;
		RC.m_nCurrentMoveCount= _playState.currentMoveCount;
		RC.m_nTotalMoveCount  = _playState.totalMoveCount;
		RC.m_nPuzzleCount     = _playState.puzzleCount;
		RC.RevertCount();

		if(GC.stage != null)
		{
			if(GC.stage.GetMapCostume() == HeroCostume.ENGINEER)
			{
				GC.stage.ShowEngineerArrow(true);
			}

			if(GC.stage.GetMapCostume() == HeroCostume.SCIENTIST)
			{
				GC.stage.ShowScientistArrow(true);
			}
		}

		// Wait Fade_Out
		yield return new WaitForSeconds(fadeDelay);

		// Runs after the fade delay, once the character and rooms are in their restored positions.
		Cha.SetCharacterRoom();

		// 更改角色物品獲取狀態
		Cha.keyGold    = _playState.getKeyState[0];
		Cha.keySilver  = _playState.getKeyState[1];
		Cha.keyBronze  = _playState.getKeyState[2];

		for(int i=0 ; i<keysRef.Count ; i++){
			if(keysRef[i].KeyType == (int)KeyType.Gold){
				// A key is deactivated when the stored value for its type equals that type's enum
				// value, and is activated otherwise.
				keysRef[i].RefreshActive( (_playState.getKeyState[0] == (int)KeyType.Gold ? false : true) );
			}else if(keysRef[i].KeyType == (int)KeyType.Silver){
				keysRef[i].RefreshActive( (_playState.getKeyState[1] == (int)KeyType.Silver ? false : true) );
			}else if(keysRef[i].KeyType == (int)KeyType.Bronze){
				keysRef[i].RefreshActive( (_playState.getKeyState[2] == (int)KeyType.Bronze ? false : true) );
			}
		}

		keyholder.RefreshKeyholder();

		// 更改其他關卡物件狀態
		for(int i=0 ; i<doorsRef.Count ; i++){
			doorsRef[i].InitLockType( _playState.doorsState[i] );
		}
		for(int i=0 ; i<ventilatorsRef.Count ; i++){
			ventilatorsRef[i].SetGasState( _playState.ventilatorsState[i] );
		}
		for(int i=0 ; i<bombsRef.Count ; i++){
			bombsRef[i].gameObject.SetActive( _playState.bombsState[i] );
		}
		for(int i=0 ; i<cellphonesRef.Count ; i++){
			cellphonesRef[i].gameObject.SetActive( _playState.cellphonesState[i] );
		}
		WoodenDollBody bodyRef = null;
		for(int i=0 ; i<woodenDollPartsRef.Count ; i++){
			woodenDollPartsRef[i].gameObject.SetActive(_playState.woodenDollPartsDataList[i].isActive);
			woodenDollPartsRef[i].transform.position = _playState.woodenDollPartsDataList[i].pos;
			// Each part is reparented to the room recorded by its roomEventID. A Body part is then
			// moved under that room's "woodenDoll(Clone)" child, and that child is shown or hidden
			// to match the part.
			woodenDollPartsRef[i].transform.parent = RM.GetEventRoom(_playState.woodenDollPartsDataList[i].roomEventID).transform;
            print(woodenDollPartsRef[i].name + " : " + woodenDollPartsRef[i].transform.position);
			if(woodenDollPartsRef[i].type == WoodenDollParts.PartsType.Body ){
				woodenDollPartsRef[i].transform.parent = woodenDollPartsRef[i].transform.parent.Find("woodenDoll(Clone)");
				woodenDollPartsRef[i].transform.parent.gameObject.SetActive(_playState.woodenDollPartsDataList[i].isActive);
				bodyRef = woodenDollPartsRef[i] as WoodenDollBody;
			}
		} 
		// Only the last Body part found in the loop runs FirstIdentifyOtherRooms.
		if(bodyRef != null){
			bodyRef.FirstIdentifyOtherRooms();
		}
		for(int i=0 ; i<woodenDollsRef.Count ; i++){
			woodenDollsRef[i].gameObject.SetActive(_playState.woodenDollDataList[i].isActive);
			woodenDollsRef[i].isAssembled = _playState.woodenDollDataList[i].isAssembled;
			woodenDollsRef[i].transform.position = _playState.woodenDollDataList[i].pos;
			// The position is restored first, because GetBelongToRoom works out the doll's room
			// from where it now stands.
			woodenDollsRef[i].CurrRoom = woodenDollsRef[i].GetBelongToRoom();
			woodenDollsRef[i].transform.SetParent(woodenDollsRef[i].CurrRoom.transform);
			woodenDollsRef[i].ChangeStateImmediate( _playState.woodenDollDataList[i].state);
		} 

		// Restores the stage's item use count from the snapshot.
		GC.stage.ItemUseEnableCount = _playState.itemUseEnableCount;
		// 清除畫面上所有指標
		GC.stage.OnClearAnnMovement();

		// 下一步需要等待房間資料先更新完才能繼續
		// 需要等待 Fade動畫開始之後 FlashingEffect 才能淡出
		yield return new WaitForSeconds(0.2f);
		isUndoing = false;
	}
		


	// P3 Hint
	public void InitHint(){
		// If data.json is missing, hintPSList keeps its previous contents. An empty list gives (0
		// - 1) / 3 = 0 under integer division, so no hints.
		LoadPlayStatesFromJSON();
		// Integer division after the start snapshot: 10 saved steps give 3 hints.
		maxHintCount = (hintPSList.Count - 1)/STEPS_PER_HINT;
		usedHintCount = 0;
	}

	/// <summary>
	/// Refuses to start while a hint is replaying or none remain. It then starts the replay and
	/// resets both hint-ready flags.
	/// </summary>
	public void UseHint(){

		if(isShowingHint) { return; }
		if(RemainingHintCount <= 0) {
			print("[PSM] No More Hints available!");
			return;
		}
		print("<color=orange>[PSM] UseHint</color>"); 
		GC.Audio.PlaySound("snd_Hint");
		StartCoroutine(UseHintProcess());
		isHintReady = false;
		FindObjectOfType<RoomCounter>().isHintPopupShown = false; // RoomCounter 用來轉換暗號按鈕。
	}

	/// <summary>
	/// Writes the current undo stack to the same data.json that InitHint reads, so a recorded
	/// play-through becomes the hint steps. Any earlier file is overwritten.
	/// </summary>
	private void SavePlayStatesToJSON(){
		print("[PSM] SavePlayStateToJSON");
		PlayStatesData playStatesData = new PlayStatesData(undoPSList.ToArray());
		string jsonString = JsonUtility.ToJson(playStatesData, true);
		print( jsonString );
		File.WriteAllText(Application.dataPath + "/data.json" , jsonString);
	}

	private void LoadPlayStatesFromJSON(){
		print("[PSM] LoadPlayStatesFromJSON");
			
		if(System.IO.File.Exists(Application.dataPath + "/data.json")){
			PlayStatesData playStatesData = JsonUtility.FromJson<PlayStatesData>(File.ReadAllText(Application.dataPath + "/data.json"));
			hintPSList = new List<PlayState>(playStatesData.data);
		}
	}

	/// <summary>
	/// Clears the undo stack, so after a hint the player cannot undo back past the hinted state.
	/// </summary>
	IEnumerator UseHintProcess(){
		print("[PSM] UseHintProcess");

		isShowingHint = true;
		undoPSList.Clear();
		if(usedHintCount < maxHintCount){
			usedHintCount ++;
		}
		
		// The nth hint replays snapshots 0 to 3n. With 10 saved snapshots, maxHintCount is 3, and
		// the third hint gives index 10, which replays all of them. The maximum keeps the index
		// within the list.
		currentHintStepIndex = usedHintCount*STEPS_PER_HINT + 1;
		print("currentHintStepIndex : " + currentHintStepIndex);

		for(int i=0 ; i<currentHintStepIndex ; i++){
			print("[hintPSList[i]] " + i + " = " + hintPSList[i].playerPos);
			// Each ApplyPlayState is started without waiting for it to finish. With the defaults
			// it takes fadeDelay + 0.2 = 0.3 seconds, which is less than the 0.5 second spacing.
			StartCoroutine(ApplyPlayState(hintPSList[i]));
			if(i==0) { GC.Audio.PlaySound("snd_Hint_Start"); }
			else     { GC.Audio.PlaySound("snd_Hint"); }
			yield return new WaitForSeconds(hintProcessWaitTime);
		}
		isShowingHint = false;
	}

	/// <summary>
	/// Plays the cue, marks a hint as available and notifies the OnHintReady listeners.
	/// </summary>
	public void SetHintReady(){
		GC.Audio.PlaySound("snd_Anne_aha");
		isHintReady = true;
		OnHintReady.Invoke();
	}


	/// <summary>
	/// 檢查是否有任何部件動畫仍在進行
	/// </summary>
	public bool IsAnyDollPartsCombining()
	{
		bool isAnyDollPartsCombining = false;
		// Stops at the first part that is still combining; an empty list gives false.
		foreach(WoodenDollParts dollPart in woodenDollPartsRef)
		{
			if(dollPart.isCombining)
			{
				isAnyDollPartsCombining = true;
				break;
			}
		}
		return isAnyDollPartsCombining;
	}


}
