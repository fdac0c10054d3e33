/*
 * Runs one editable room in the map editor. It shows the room's four walls by switching prebuilt
 * wall objects on and off, and it places and removes room objects through an ObjectFactory that it
 * looks up by scene name. It keeps a slot array of those objects and a sorted set of doll parts.
 * It shares placement counters, the start room, the exit room and the edit room with a MapTool
 * that Awake finds, so placing or deleting here changes limits held in MapTool. ConverteToData
 * turns the live objects into a DataRoom and SetEditRoom rebuilds the room from one; both rely on
 * Awake having cached the transform and MapTool.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RoomTool : MonoBehaviour {

	private POINT startPosition = POINT.zero;	//開始位置
	private POINT goalPosition =  POINT.zero;	//終了位置
	/// <summary>
	/// Wall type per side, indexed by direction as in SetWall (0 up, 1 right, 2 down, 3 left);
	/// SetWall writes it and ConverteToData copies it into the room data.
	/// </summary>
	private int[] wall = new int[4];	//四方の壁

	public GameObject[] wallObjUp;			//上部の壁
	public GameObject[] wallObjRight;		//右の壁
	public GameObject[] wallObjLeft;			//左の壁
	public GameObject[] wallObjDown;		//下部の壁

	public Text DebugText;			//デバッグ用テキスト
	/// <summary>
	/// Kept in step with the doll object by SetWoodenDollObject and DeleteWoodenDollObject, and
	/// copied into the room data by ConverteToData.
	/// </summary>
	private bool	bSetWoodenDoll;					//持っている
	public bool WoodenDoll
	{
		get { return this.bSetWoodenDoll; }
		set{ this.bSetWoodenDoll = value; }
	}
	
	//
	//	部屋の背景用
	//
	private float	textureOffsetX;
	/// <summary>
	/// Base UV offset of the background, set by InitTextureOffset; SetGoalPosition and
	/// ResetBackImage add the goal cell's steps on top of it.
	/// </summary>
	private float	textureOffsetY;

	//元の画像の背景テクスチャスケール
	private float textureScale_X = 0f;
	/// <summary>
	/// Size of one background cell in texture space: Awake sets X to the material's tiling divided
	/// by six and Y to a fixed value, and Start applies both as the texture scale.
	/// </summary>
	private float textureScale_Y = 0f;
	private int roomID;
	private bool	isEdit;								// 編集出来るか
	/// <summary>
	/// One slot per object kind and variant: 0-2 Compass, 3-5 Mirror, 6-8 Phone, 9 Closet, 10 Key,
	/// 11 Ventilator, 12 VentilatorSwitch, 13 Magnetic, 14 Ladder, 15 Bomb, 16 Subway, 17
	/// MapItem_Bomb, 18 MapItem_CellPhone. A new placement into a filled slot replaces the stored
	/// reference.
	/// </summary>
	private GameObject[] generalObject = new GameObject[19];		//一般のオブジェクトが格納
	private GameObject chainsAndLock;				//鎖と鍵
	private GameObject heroObject;					//ヒーロー
	private GameObject exitObject;					//ゴール
	private GameObject dollObject;					//木偶の坊

	//人形バラバラ時のパーツ
	SortedDictionary<int, GameObject> dollPartObjectList = new SortedDictionary<int, GameObject>();	//パーツ格納

	private int eventID = 0;	//発生イベント
	/// <summary>
	/// Filled by ConverteToData and replaced by SetStartPosition and SetEditRoom; it also holds the
	/// event room ID.
	/// </summary>
	private DataRoom data = new DataRoom();	//部屋用データ

	/// <summary>
	/// Found by name in Awake; it holds the shared start, exit and edit rooms and the placement
	/// counters for each object kind.
	/// </summary>
	private MapTool mapTool = null;
	//ゲットアクセッサー
	public int	ID
	{
		get
		{
			return this.roomID;
		}
	}

	//コライダーの有効化setもかねてる
	public bool	EnabledColider
	{
		// Turning the collider on ends edit mode and turning it off starts it, so Update only
		// handles right-clicks on a room whose collider is off; OnMouseUp uses this to release the
		// previous edit room.
		set{
			if( value )
			{
				isEdit = false;
			}
			else
			{
				isEdit = true;
			}
			GetComponent<Collider>().enabled = value;
		}
	}
	//部屋消す
	public void DeteteRoom()
	{
		// Clears MapTool's start and exit references before destroying the room, so neither is
		// left pointing at a destroyed room.
		if( this.mapTool.startRoom == this )
		{
			this.mapTool.startRoom = null;
		}
		if( this.mapTool.exitRoom == this )
		{
			this.mapTool.exitRoom = null;
		}

		Destroy( this.gameObject );
	}
	

	//ヒーローオブジェクト
	public void	SetHeroObject()
	{
		// Only one room holds the hero: the previous start room removes its hero, and its
		// DeleteHeroObject sets startRoom to null before this room takes over.
		if( this.mapTool.startRoom != null )
		{
			this.mapTool.startRoom.DeleteHeroObject(); 
		}
		
		// The hero is built at the room's position with MapTool's current costume and parented to
		// the room, so it moves and is destroyed with it.
		heroObject = this.objectFactory.CreateHero( this.myTransform.position, this.mapTool.costumeCurrent, true );
		heroObject.transform.parent = this.myTransform;		
		this.mapTool.startRoom = this;
	}


	public void	DeleteHeroObject()
	{
		// This also clears MapTool.startRoom regardless of which room is the start room, so it
		// belongs on the room that holds the hero.
		Destroy( heroObject );
		heroObject = null;
		this.mapTool.startRoom = null;
	}

	//ゴールオブジェクト
	public void	SetExitObject()
	{
		// Same hand-over as the hero: the previous exit room drops its exit object and clears
		// exitRoom before this room claims it.
		if( this.mapTool.exitRoom != null )
		{
			this.mapTool.exitRoom.DeleteExitObject();
		}
		
		exitObject = this.objectFactory.CreateRoomObject( RoomObject.ObjectType.Exit, this.myTransform.position, 0, false );
		exitObject.transform.parent = this.myTransform;		
		this.mapTool.exitRoom = this;
	}
	
	public void	DeleteExitObject()
	{
		Destroy( exitObject );
		exitObject = null;
		this.mapTool.exitRoom = null;
	}

	//木偶の坊オブジェクト
	public void	SetWoodenDollObject()
	{
		// At most one doll per room; a second call returns without doing anything.
		if( dollObject != null )
		{
			return;
		}
		// The doll sits 8 units below the room's position.
		UnityEngine.Vector3 pos = new UnityEngine.Vector3(0f,-8f,0f);
		dollObject = this.objectFactory.CreateWoodenDoll( this.myTransform.position + pos );
		dollObject.transform.parent = this.myTransform;	
		this.WoodenDoll = true;
	}
	
	public void	DeleteWoodenDollObject()
	{
		Destroy( dollObject );
		dollObject = null;
		this.WoodenDoll = false;
	}

	//部屋のデータをマップの情報として取っていく
	public DataRoom	GetRoomData()
	{
		// The data is rebuilt from the live objects on every call, so the returned DataRoom
		// matches the room as it is now.
		this.ConverteToData();
		return this.data;
	}

	//部屋のデータをマップに展開する(ここで名前もきめる)
	//x,yは整列された座標 id名前の場所
	public void	SetStartPosition( int x, int y, int id )
	{
		if( data != null )
		{
			this.data = new DataRoom();
		}

		// Adds to the current position rather than setting it; for example x=2, y=1 shifts the
		// room by 2*ROOMWIDTH and 1*ROOMHEIGHT, and calling it a second time moves it again.
		myTransform.position += (new Vector3( (float)Room.ROOMWIDTH * x , (float)Room.ROOMHEIGHT * y ));
		
		startPosition.x = x;
		startPosition.y = y;
		roomID = id;
		
		// The ID is padded to two digits: id 7 gives Room07, and an id above 99 keeps all of its
		// digits.
		name = "Room" + id.ToString("00") ;
		//MapDataにもキャラがいたら一緒に登録する
		if( this.heroObject != null )
		{
			// The template records this room as start or exit only if the hero or exit object is
			// already in the room when this runs.
			this.mapTool.mapTemplate.startRoomId = roomID;
		}
		
		if( this.exitObject != null )
		{
			this.mapTool.mapTemplate.exitRoomId = roomID;
		}
	}

	public POINT	GetStartPoinstion()
	{
		return this.startPosition;
	}

	//オフセットの設置をinitというには分かりにくいかも
	public void	InitTextureOffset( float x , float y )
	{
		// Each step in x or y adds one cell's scale to the offset, and y also gets a fixed shift.
		this.textureOffsetX = this.textureScale_X * x;
		this.textureOffsetY = this.textureScale_Y * y + 0.2578125f;
	}


	//ゴール座標設置
	public void	SetGoalPosition( int x, int y )
	{
		//ｘ　0　～　5
		//	横3g
		//	縦1g
		//ｙ　0　～　3

		this.goalPosition.x = x;
		this.goalPosition.y = y;

		// Needs a child named RoomBG that has a MeshRenderer.
		Transform centerTrans = this.myTransform.Find("RoomBG");
		MeshRenderer meshRendere = centerTrans.GetComponent<MeshRenderer>();
		
		// Shows goal cell (x, y) by moving the texture one cell scale per step from the base
		// offset; for example x=2 adds 2*textureScale_X to textureOffsetX.
		meshRendere.material.SetTextureOffset ("_MainTex", new Vector2( this.textureOffsetX + this.textureScale_X * this.goalPosition.x, this.textureOffsetY + this.textureScale_Y * this.goalPosition.y ) );
	}

	public POINT GetGoalPosition()
	{
		return this.goalPosition;
	}

	public void	ResetBackImage()
	{
		// Reapplies the goal offset and swaps in MapTool's current background image, so the room
		// follows that image.
		Transform center = this.myTransform.Find("RoomBG");
		MeshRenderer meshRendere = center.GetComponent<MeshRenderer>();		
		meshRendere.material.SetTextureOffset ("_MainTex", new Vector2( this.textureOffsetX + this.textureScale_X * this.goalPosition.x, this.textureOffsetY + this.textureScale_Y * this.goalPosition.y ) );
		meshRendere.material.mainTexture = this.mapTool.BackGroundImage.GetImage();
	}
	
	//壁の設置
	//wall( dir, type) dir 壁の方向 0:上 1:右 2:下 3:左 Type 0~4で壁のタイプを指定 4~6がドアのタイプを指定する
	public void	SetWall( int dir, int type )
	{
		// Every object on the chosen side is hidden first and then the one picked by type is
		// shown, so one wall per side ends up active.
		switch( dir )
		{
			case 0:
				foreach( GameObject obj in this.wallObjUp )
				{
					obj.SetActive( false );
				}
				this.wallObjUp[type].SetActive( true );
				break;
				
			case 1:
				foreach( GameObject obj in this.wallObjRight )
				{
					obj.SetActive( false );
				}

				//ドアと壁では小さめなドアの配列を間違えないようにする
				if( type < 4 )
				{
					this.wallObjRight[type].SetActive( true );
				}
				else
				{
					// On the right and left sides, any type of 4 or more reuses slot 3 as a door
					// and passes type - 5 to InitLockTypeForTool; for example type 6 shows slot 3
					// with lock type 1. The up and down sides index type directly.
					this.wallObjRight[3].SetActive( true );
					this.wallObjRight[3].GetComponent<Door>().InitLockTypeForTool( type - 5 );
				}
				break;
				
			case 2:
				foreach( GameObject obj in this.wallObjDown )
				{
					obj.SetActive( false );
				}
				this.wallObjDown[type].SetActive( true );
				break;
				
			case 3:
				foreach( GameObject obj in this.wallObjLeft )
				{
					obj.SetActive( false );
				}
				if( type < 4 )
				{
					this.wallObjLeft[type].SetActive( true );
				}
				else
				{
					this.wallObjLeft[3].SetActive( true );
					this.wallObjLeft[3].GetComponent<Door>().InitLockTypeForTool( type - 5 );
				}
				break;
		}
		//値をwallに入れる
		wall[dir] = type;
	}

	//鎖で締めた壁の設置/ｓｅｔがオンなら作成オフなら削除
	public void	SetChainLock( bool beTied )
	{
		//ｏｎ
		if( beTied  )
		{
			// The chain lock is created under this room; ConverteToData marks the room BETIED
			// whenever chainsAndLock is non-null.
			this.chainsAndLock = objectFactory.CreateRoomChainLock( myTransform );
			return;
		}
		
		//ｏｆｆ
		Destroy( chainsAndLock );
		this.chainsAndLock = null;
	}
	
	//一般オブジェクトの設置
	public bool AddGeneralObject( RoomObject.ObjectType type, int extraType = 0  )
	{
		// Editor placement. It returns false when nothing was created: a MapTool counter is full,
		// the costume does not match a map item, the type is not handled, or the factory returned
		// null. The variant goes to the factory as extraType*10, the same encoding the load
		// overload divides by ten.
		Vector3	roomPos = myTransform.position;
		GameObject setObj = null;

		switch( type )
		{
		case RoomObject.ObjectType.Compass:
			//方位磁針		
			generalObject[extraType] = setObj = this.objectFactory.CreateRoomObject( type, roomPos, extraType * 10, true );
			break;
			
		case RoomObject.ObjectType.Mirror:
			//鏡			
			if( mapTool.setMirrorCount[extraType] < 2 )
			{
				// Each mirror variant can be placed at most twice across the map, and the counter
				// is raised before the mirror is created.
				mapTool.setMirrorCount[extraType]++;			
				setObj = generalObject[3+extraType] = this.objectFactory.CreateRoomObject( type, roomPos, extraType * 10, true );
			}
			break;
		case RoomObject.ObjectType.Phone:
			//電話
			if( mapTool.setPhoneCount[extraType] < 2 )
			{
				mapTool.setPhoneCount[extraType]++;			
				setObj = generalObject[6+extraType] = this.objectFactory.CreateRoomObject( type, roomPos, extraType * 10, true );
			}
			break;
		case RoomObject.ObjectType.Closet:
			//クローゼット
			for( int i = 0; i < 3; i++ )
			{
				if( mapTool.setClosetType[i] < 2 )
				{
					// The caller does not choose the closet variant: the first of three variants
					// whose count is below two is used, so counts {2,1,0} give variant 1.
					setObj =  generalObject[9] = this.objectFactory.CreateRoomObject( type, roomPos, i * 10 , true );
					mapTool.setClosetType[i]++;
					break;
				}				
			}
			break;
		case RoomObject.ObjectType.Key:
			//鍵
			setObj = generalObject[10] = this.objectFactory.CreateRoomObject( type, roomPos, 0, true );
			break;
		case RoomObject.ObjectType.Ventilator:
			//換気口
			for( int i = 0; i < 3; i++ )
			{
				for( int j = 0; j < 2; j++ )
				{
					if( false == mapTool.setVentilatorType[i,j] )
					{
						// Takes the first free [i,j] cell of a 3x2 ventilator grid and encodes it
						// as i*10+j; for example [1,0] gives 10. Setting i and j past their bounds
						// ends both loops.
						setObj = generalObject[11] = this.objectFactory.CreateRoomObject( type, roomPos, i * 10 + j, false );
						mapTool.setVentilatorType[i,j] = true;
						//FOOP抜けられないから停止文
						i = 3; j = 2; 
					}
				}
			}
			break;
		case RoomObject.ObjectType.VentilatorSwitch:
			//換気用スイッチ
			for( int i = 0; i < 3; i++ )
			{
				if( false == mapTool.setVentilatorType[i,2] )
				{
					// Column 2 of the same grid tracks switches, one for each ventilator variant
					// i.
					setObj = generalObject[12] = this.objectFactory.CreateRoomObject( type, roomPos, i * 10 , true );
					mapTool.setVentilatorType[i,2] = true;
					break;
				}
			}
			break;
		case RoomObject.ObjectType.Magnetic:
			//磁石
			setObj = generalObject[13] = this.objectFactory.CreateRoomObject( type, roomPos, 0, true );
			break;
		case RoomObject.ObjectType.Ladder:
			//ハシゴ
			setObj = generalObject[14] = this.objectFactory.CreateRoomObject( type, roomPos, 0, true );
			break;
		case RoomObject.ObjectType.Bomb:
			//爆弾（石）
			setObj = generalObject[15] = this.objectFactory.CreateRoomObject( type, roomPos, 0, true );
			break;
		case RoomObject.ObjectType.Subway:
			//電車止め
			if( mapTool.setSubwayCount < 2 )
			{
				// At most two Subway objects per map.
				setObj = generalObject[16] = this.objectFactory.CreateRoomObject( type, roomPos, 0, true );
				mapTool.setSubwayCount ++ ;
			}
			break;
		case RoomObject.ObjectType.MapItem_Bomb:
			// Map items are placed only when the template's costume matches: bombs for
			// MILITARYGIRL and cell phones for HIGHSCHOOLGIRL.
			if( mapTool.mapTemplate.Costume == HeroCostume.MILITARYGIRL )
			{
				//爆弾
				setObj = generalObject[17] = this.objectFactory.CreateRoomObject( type, roomPos, 0, true );
				if( setObj != null )
				{
					mapTool.MapItemBombCount++;
				}
			}
			break;
		case RoomObject.ObjectType.MapItem_CellPhone:
			if( mapTool.mapTemplate.Costume == HeroCostume.HIGHSCHOOLGIRL )
			{
				//携帯電話
				setObj = generalObject[18] = this.objectFactory.CreateRoomObject( type, roomPos, 0, true );
				if( setObj != null )
				{
					mapTool.MapItemCellPhoneCount++;
				}
			}
			break;
		}

		if( setObj == null )
		{
			return false;
		}

		// Placed objects are parented to the room's root transform, while the hero, exit and doll
		// are parented to the room itself.
		setObj.transform.parent = myTransform.root;
		return true;
	}


	/// <summary>
	/// Placement on load. The saved ID is decoded to a type and extra data, the slot is filled with
	/// no limit checks, and MapTool's counters are raised to match, so later editor placements see
	/// the loaded objects.
	/// </summary>
	public void	AddGeneralObject( int objectID, float position_x )
	{
		Vector3	roomPos = this.myTransform.position + new UnityEngine.Vector3( position_x, 0.0f, 0.0f );		
		int extraData = 0;
		RoomObject.ObjectType	type = ObjectIDInSaveLoadData.ConvertDataIDToType( objectID, out extraData );
		GameObject setObj = null;
		
		// The saved extra data holds the variant in its tens digit: 21 gives extraType 2, and the
		// full value 21 goes to the factory.
		int extraType = extraData / 10;
		switch( type )
		{
		case RoomObject.ObjectType.Compass:
			//方位磁針			
			setObj = generalObject[extraType] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
			break;
			
		case RoomObject.ObjectType.Mirror:
			//鏡
			mapTool.setMirrorCount[extraType]++;			
			setObj = generalObject[3+extraType] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );			
			break;
		case RoomObject.ObjectType.Phone:
			//電話
			mapTool.setPhoneCount[extraType]++;			
			setObj = generalObject[6+extraType] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
			break;
		case RoomObject.ObjectType.Closet:
			//クローゼット
			setObj =  generalObject[9] = this.objectFactory.CreateRoomObject( type, roomPos, extraData , true );
			mapTool.setClosetType[extraType] ++ ;
			break;
		case RoomObject.ObjectType.Key:
			//鍵
			setObj = generalObject[10] = this.objectFactory.CreateRoomObject( type, roomPos, extraData , true );
			break;
		case RoomObject.ObjectType.Ventilator:
			//換気口
			setObj = generalObject[11] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
			// Marks the first free ventilator column in that row, the same way editor placement
			// fills it.
			if( false == mapTool.setVentilatorType[extraType,0] )
			{
				mapTool.setVentilatorType[extraType,0] = true;
			}
			else if( false == mapTool.setVentilatorType[extraType,1] )
			{
				mapTool.setVentilatorType[extraType,1] = true;
			}
			break;
			
		case RoomObject.ObjectType.VentilatorSwitch:
			//換気用スイッチ
			setObj = generalObject[12] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
			mapTool.setVentilatorType[extraType,2] = true;
			break;
		case RoomObject.ObjectType.Magnetic:
			//磁石
			setObj = generalObject[13] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
			break;
		case RoomObject.ObjectType.Ladder:
			//ハシゴ
			setObj = generalObject[14] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
			break;
		case RoomObject.ObjectType.Bomb:
			//爆弾（石）
			setObj = generalObject[15] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
			break;
		case RoomObject.ObjectType.Subway:
			//電車止め
			setObj = generalObject[16] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
			mapTool.setSubwayCount ++ ;
			break;
		case RoomObject.ObjectType.MapItem_Bomb:
			if( mapTool.mapTemplate.Costume == HeroCostume.MILITARYGIRL )
			{
				//爆弾
				setObj = generalObject[17] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
				if( setObj != null )
				{
					mapTool.MapItemBombCount++;
				}
			}
			break;
		case RoomObject.ObjectType.MapItem_CellPhone:
			if( mapTool.mapTemplate.Costume == HeroCostume.HIGHSCHOOLGIRL )
			{
				//携帯電話
				setObj = generalObject[18] = this.objectFactory.CreateRoomObject( type, roomPos, extraData, true );
				if( setObj != null )
				{
					mapTool.MapItemCellPhoneCount++;
				}
			}
			break;
		}		

		if( setObj != null )
		{
			setObj.transform.parent = transform.root;			
		}
	}

	//一般オブジェクトの削除
	public void	DeleteGeneralObject( RoomObject.ObjectType type, int extraType )
	{
		// Maps the type and variant to the same slot that placement uses, lowers the matching
		// MapTool counter, and then destroys whatever that slot holds. The map item counters are
		// clamped at zero.
		int index = 0;
		switch( type )
		{
		case RoomObject.ObjectType.Compass:
			//方位磁針
			index = extraType;
			break;
		case RoomObject.ObjectType.Mirror:
			//鏡
			index = 3+extraType ;			
			mapTool.setMirrorCount[extraType]  --;
			break;
		case RoomObject.ObjectType.Phone:
			//電話
			index = 6+extraType ;			
			mapTool.setPhoneCount[extraType]  --;
			break;
		case RoomObject.ObjectType.Closet:
			//クローゼット
			index = 9;
			mapTool.setClosetType[extraType] --  ;
			break;
		case RoomObject.ObjectType.Key:
			//鍵
			index = 10;
			break;
		case RoomObject.ObjectType.Ventilator:
			//換気口
			index = 11;
			UnityEngine.Debug.Log( generalObject[index] );
			// The grid row comes from the ventilator object itself; column 1 of that row is
			// cleared before column 0, whichever is set first.
			Ventilator ventilator = generalObject[index].GetComponent<Ventilator>();
			for( int i = 1; i >= 0; i-- )
			{
				if( mapTool.setVentilatorType[ ventilator.ventilatorType, i ] )
				{
					mapTool.setVentilatorType[ ventilator.ventilatorType, i ] = false;
					break;
				}
			}			
			break;
			
		case RoomObject.ObjectType.VentilatorSwitch:
			//換気用スイッチ
			index = 12;
			// Frees the switch column (column 2) of the row stored on the switch.
			VentilatorSwitch ventilatorSwitch = generalObject[index].GetComponent<VentilatorSwitch>();
			mapTool.setVentilatorType[ ventilatorSwitch.ventilatorType, 2 ] = false;
			break;
		case RoomObject.ObjectType.Magnetic:
			//磁石
			index = 13;
			break;
		case RoomObject.ObjectType.Ladder:
			//ハシゴ
			index = 14;
			break;
		case RoomObject.ObjectType.Bomb:
			//爆弾（石）
			index = 15;
			break;
		case RoomObject.ObjectType.Subway:
			//電車止め
			index = 16;		
			mapTool.setSubwayCount --;
			break;
		case RoomObject.ObjectType.MapItem_Bomb:
			//爆弾
			index = 17;
			--this.mapTool.MapItemBombCount;
			if( this.mapTool.MapItemBombCount < 0 )
			{
				this.mapTool.MapItemBombCount = 0;
			}
			break;
		case RoomObject.ObjectType.MapItem_CellPhone:
			//携帯電話
			index = 18;
			--this.mapTool.MapItemCellPhoneCount;
			if( this.mapTool.MapItemCellPhoneCount < 0 )
			{
				this.mapTool.MapItemCellPhoneCount = 0;
			}
			break;
		}

		Destroy( generalObject[index] );
		generalObject[index] = null;
	}

	//人形の部品
	public void	AddDollParts( int type )
	{		
		// The factory takes the zero-based part index type - 1 while the list key stays type, so
		// type 1 builds part 0 but is stored under key 1.
		GameObject partsObj = this.objectFactory.CreateWoodenDollParts( this.myTransform.position, type - 1 );
		partsObj.transform.parent = this.transform.root;
		partsObj.GetComponent<WoodenDollParts>().Init( 0, 0, 0 );
		// Dictionary.Add throws on a duplicate key, so each part type can be placed once per room.
		this.dollPartObjectList.Add( type, partsObj );
	}

	public void	RemoveDollParts( int type )
	{
		GameObject partsObj = null;
		if( this.dollPartObjectList.TryGetValue( type, out partsObj ) )
		{
			Destroy( partsObj );
			this.dollPartObjectList.Remove( type );
		}
	}

	//部屋に配置されている人形のパーツ情報を渡します
	public int[] GetDollParts()
	{
		// Returns null rather than an empty array when the room has no parts.
		if( this.dollPartObjectList.Count == 0 )
		{
			return null;
		}

		int	counter = 0;
		// SortedDictionary returns its keys in ascending order, so the array is sorted: parts
		// added as 3 then 1 give {1, 3}.
		int[] partsNumbers = new int[ this.dollPartObjectList.Count ];
		foreach( int key in this.dollPartObjectList.Keys )
		{
			partsNumbers[counter++] = key;
		}
		return partsNumbers;
	}

	public bool IsSetPartsOfDoll( int type )
	{
		GameObject partsObj = null;
		if( this.dollPartObjectList.TryGetValue( type, out partsObj ) )
		{
			return true;
		}
		return false;
	}

	//roomToolからDataroomに設置（リリースのほうがうまい別データ）
	public void	ConverteToData()
	{
		// The general object list is emptied before it is refilled, so repeated calls do not
		// duplicate entries.
		data.Release();
		RoomObject	roomObj = null;

		data.ClearGeneralObjectList();
		foreach( GameObject generalObj in generalObject )
		{
			if( generalObj != null )
			{
				// Each filled slot is saved as a data ID plus its local x position; y is not
				// saved.
				roomObj = generalObj.GetComponent<RoomObject>();
				//Dataroomに入力
				data.SetGeneralObject( ObjectIDInSaveLoadData.ConvertTypeToDataID( roomObj ), roomObj.transform.localPosition.x );
			}
		}

		//壁
		data.SetArrondWalls( wall[0], wall[1], wall[2], wall[3] );
		
		//人形のパーツ
		foreach( int key in this.dollPartObjectList.Keys )
		{
			this.data.AddPartsOfDoll( key );
		}

		//木偶の坊
		data.WoodenDoll = this.WoodenDoll;

		//ゴール
		data.SetGoalPoint(goalPosition);

		//スタート
		data.SetStartPoint(startPosition);
		//RoomAttribute
		if( chainsAndLock != null )
		{
			// BETIED is stored whenever a chain lock object exists.
			data.SetAttribute(DataRoom.ROOM_ATTRIBUTE.BETIED);
		}
		else
		{
			data.SetAttribute(DataRoom.ROOM_ATTRIBUTE.DEFAULT);
		}
	}

	//dataroomからRoomToolに設置
	public void SetEditRoom( DataRoom roomData, bool exit ,bool hero )
	{
		// Takes roomData as this room's data, then rebuilds walls, objects, goal, doll parts,
		// doll, exit, hero and chain lock from it. Exit and hero come from the arguments, not from
		// roomData.
		this.data = roomData;
		this.startPosition = roomData.GetStartPoint();
		int[] tempWall = this.data.GetWall();
		for( int i = 0; i < 4; ++i )
		{
			this.SetWall( i, tempWall[i] );
		}
		//generalObjectの設置
		List<DataObject>	generalObjArray= data.GetGeneralObject();
		foreach( DataObject dataObj in generalObjArray )
		{
			this.AddGeneralObject( dataObj.ID, dataObj.PositionX );
		}
		
		//ゴール
		this.SetGoalPosition( this.data.GetGoalPoint ().x, this.data.GetGoalPoint ().y );
		
		//人形のパーツの設置
		int[]	partsNumbers = this.data.PartsnumbersOfDoll;
		for( int i = 0; i < partsNumbers.Length; ++i )
		{
			this.AddDollParts( partsNumbers[i] );
		}

		
		//木偶の坊
		if( data.WoodenDoll )
		{
			SetWoodenDollObject();
		}
		
		//ゴール
		if( exit )
		{
			// SetExitObject and SetHeroObject take these roles over from whichever room held them
			// before.
			SetExitObject();	
		}
		
		//スタート
		if( hero )
		{
			SetHeroObject();
		}
		
		//鎖で繋がれているか
		if( roomData.GetAttribute() == DataRoom.ROOM_ATTRIBUTE.BETIED ) 
		{
			SetChainLock( true );
		}
	}

	//イベントを発生させる部屋として登録
	public void SetEventRoomID( int id )
	{
		this.data.SetEventRoomID( id );
	}
	
	//イベントを発生させる部屋のＩＤを返す
	public int GetEventRoomID()
	{
		return this.data.GetEventRoomID();
	}
	
	private ObjectFactory _objectFactory = null;
	/// <summary>
	/// Looks up the scene object named ObjectFactory on first use and caches it; if none is found,
	/// the lookup repeats on the next access.
	/// </summary>
	private ObjectFactory objectFactory
	{
		get
		{
			if( this._objectFactory == null )
			{
				GameObject tmp = GameObject.Find( "ObjectFactory" );
				if( tmp != null )
				{
					this._objectFactory = tmp.GetComponent<ObjectFactory>();
				}
			}
			return this._objectFactory;
		}
	}

	//画像は3*0.5なので場所指定はその通りにしなければいけない
	private Transform	myTransform = null;
	//	ｘ　0　～　5
	//	横3g
	//	縦1g
	//	ｙ　0　～　3	

	//初期化
	void	Awake()
	{
		// Placement methods use myTransform, so none of them should run before Awake.
		myTransform = transform;

		//壁の初期化
		foreach( GameObject obj in this.wallObjUp )
		{
			obj.SetActive( false );
		}
		// Each side starts with only its slot 0 shown, which matches the all-zero wall array.
		this.wallObjUp[0].SetActive( true );

		foreach( GameObject obj in this.wallObjDown )
		{
			obj.SetActive( false );
		}
		this.wallObjDown[0].SetActive( true );

		foreach( GameObject obj in this.wallObjRight )
		{
			obj.SetActive( false );
		}
		this.wallObjRight[0].SetActive( true );

		foreach( GameObject obj in this.wallObjLeft )
		{
			obj.SetActive( false );
		}
		this.wallObjLeft[0].SetActive( true );

		Transform center = this.myTransform.Find("RoomBG");
		MeshRenderer meshRendere = center.GetComponent<MeshRenderer>();
		// Reading .material gives this renderer its own material copy, so offsets and textures set
		// later affect only this room. One cell in x is a sixth of the tiling, for goal x values 0
		// to 5.
		this.textureScale_X = meshRendere.material.GetTextureScale("_MainTex").x / 6.0f;
		this.textureScale_Y = 0.18554688f;

		// A MapTool object with this name must exist in the scene.
		mapTool = GameObject.Find("MapTool").GetComponent<MapTool>();
	}


	//全自動初期化（戻りはテンプレで）
	void Start () {
		//背景の初期化（オフセットは別でセットする）
		//背景はシェーダーをすり替えるので気をつける
		Transform center = this.myTransform.Find("RoomBG");
		MeshRenderer meshRendere = center.GetComponent<MeshRenderer>();
		// Start runs after every Awake and applies the background image and the per-cell scale.
		meshRendere.material.mainTexture = mapTool.BackGroundImage.GetImage();
			meshRendere.material.SetTextureScale ("_MainTex", new Vector2( this.textureScale_X, this.textureScale_Y ) );
	}
	
	
	void Update () {
		//オブジェクト削除
		if( Input.GetMouseButtonDown(1) && isEdit )
		{
			// A right-click in edit mode casts a ray of length 1000 that skips the Ignore Raycast
			// layer. Hitting a Key replaces it with the next key type, cycling 0, 1, 2, 0.
			Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit = new RaycastHit();

			if( Physics.Raycast( ray, out hit, 1000, ~( 1<< LayerMask.NameToLayer("Ignore Raycast") ) ) )
			{
				RoomObject roomChangeObject = hit.transform.GetComponent<RoomObject>();
				if( roomChangeObject != null )
				{
					RoomObject.ObjectType	type = roomChangeObject.GetObjectType();
					if( type == RoomObject.ObjectType.Key )
					{
						Key key = roomChangeObject as Key;
						if( key != null )
						{
							int KeyType = key.KeyType;
							// Keeps the key's x position and snaps its y to the room's.
							Vector3 position = new Vector3( key.transform.position.x, myTransform.position.y );
							Destroy( key.gameObject );
							if( KeyType < 2 )
							{
								KeyType++;
							}
							else
							{
								KeyType = 0;
							}
							// Unlike objects added through the placement methods, the new key is
							// parented to the room itself.
							generalObject[10] = this.objectFactory.CreateRoomObject( RoomObject.ObjectType.Key, position, KeyType, false );
							generalObject[10].transform.parent = this.myTransform;
						}
					}
				}
			}
		}
		
		//デバッグ用に記録したEventRoomを表示する
		if( this.data != null )
		{
			// Shows the stored event room ID in DebugText every frame.
			DebugText.text = this.data.GetEventRoomID().ToString();
			this.DebugText.gameObject.SetActive( true );
		}
	}

	void	OnMouseUp()
	{
		// Turning the previous edit room's collider back on also ends its edit mode; this room
		// then becomes the edit room and its freshly converted data is shown.
		if( this.mapTool.editRoom != null )
		{
			this.mapTool.editRoom.EnabledColider = true;
		}
		this.mapTool.editRoom = this;
		this.mapTool.viewEditRoom.SetViewEditRoom( this.GetRoomData(), roomID );
	}
}
