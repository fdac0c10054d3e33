/*
 * Pick-up cell phone item. Collecting it plays a sound, spawns gold-key effects and hides the
 * item; if an ItemUsePanel exists, it also flies the UI sprite there and reports the pickup to the
 * stage.
 */
using UnityEngine;


public class MapItem_CellPhone : RoomObject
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

		objcectType = ObjectType.MapItem_CellPhone;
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
		if (obj != null) {
			iTween.MoveTo(sprite, obj.transform.position, 0.3f);
			gc.stage.OnPickUpRoomItem (ObjectType.MapItem_CellPhone);
		}
	}
	
	void OnDestroy() {
		// Removes this object type from its room when destroyed, if a room was assigned.
		if(myRoom != null)
			myRoom.RemoveRoomObject (objcectType);
	}
}
