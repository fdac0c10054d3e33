/*
 * Pick-up bomb item that appears in a room with a drop-and-bounce scale animation. When collected,
 * it flies a UI sprite to the item panel and tells the stage a bomb item was picked up. Its
 * explosion child effect is hidden on wake.
 */
using UnityEngine;
////////////////////////////////////////////////
// roomobject는 그리드에 위치시키므로
// 열쇠와 나가는문을 제외하고 모두 ROOM의 자식이다. 아이템을 제외하

public class MapItem_Bomb : RoomObject
{
	FXFactory _fxFactory;

	protected FXFactory fxFactory {
		get {
			if (_fxFactory != null)
				return _fxFactory;
			
			var gameObject = GameObject.Find ("FXFactory");
			if (gameObject != null) {
				_fxFactory = gameObject.GetComponent<FXFactory> ();
			}
			return _fxFactory;
		}
	}
	
	protected override void Awake()
	{
		base.Awake ();

		objcectType = ObjectType.MapItem_Bomb;
		var bombEffect = gameObject.transform.Find ("fx_boom_01");
		if (bombEffect != null)
			bombEffect.gameObject.SetActive (false);
	}

	public void OnAttachRoom(Room room)
	{
		SetRoom(room);
        //속성 초기화
        //정면캐릭터가 바라보고있는 앞쪽 윗면에 위치해야함.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 8, transform.localPosition.z);
		// ScaleFrom starts at 2x and bounces back to the current scale over 1 s.
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", new Vector3(2,2,2), "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce));
	}

	public void OnPickUp ()
	{
		var gc = GameContext.GetInstance;
		gc.Audio.PlaySound ("snd_GetKey");

        fxFactory.CreateKeyEffect(myTransform.position, (int)KeyType2.GoldKey, (int)CharacterSpriteType.Sprite);
        var sprite = fxFactory.CreateKeyEffect(myTransform.position, (int)KeyType2.GoldKey, (int)CharacterSpriteType.UISprite);
        gameObject.SetActive(false);

		sprite.layer = LayerMask.NameToLayer ("UI3");
		var obj = GameObject.Find ("ItemUsePanel");
		// The stage is notified only if ItemUsePanel exists; the item is hidden either way.
		if (obj != null) {
			iTween.MoveTo(sprite, obj.transform.position, 0.3f);
			gc.stage.OnPickUpRoomItem (ObjectType.MapItem_Bomb);
		}
	}
	
	void OnDestroy() {
		if(myRoom != null)
			myRoom.RemoveRoomObject (objcectType);
	}
    
}
