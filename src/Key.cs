/*
 * Collectible key whose type selects gold, silver or bronze. Picking it up plays sound and
 * haptics, spawns a world effect and a UI sprite for its type, deactivates the key and flies the
 * sprite to the key holder. A glow plane is shown only when the room's wall at index 2 is gold.
 * When destroyed, the key removes itself from its room.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

////////////////////////////////////////////////
// roomobject는 그리드에 위치시키므로, 하지만 열쇠는 스테이지에 고정된 요소이다.
public class Key : RoomObject
{

    FXFactory _fxFactory;

	public int KeyType = 1; // 0:gold, 1:silver ,2:bronze
	Transform keyGlow;

    /// <summary>
    /// Found by name on first use and cached; it stays null and is searched for again while no such
    /// object exists.
    /// </summary>
    protected FXFactory fxFactory
    {
        get
        {
            if (_fxFactory != null)
            {
                return _fxFactory;
            }

            var gameObject = GameObject.Find("FXFactory");
            if (gameObject != null)
            {
                _fxFactory = gameObject.GetComponent<FXFactory>();
            }
            return _fxFactory;
        }
    }
	
	public void PickUp()
    {
		var gc = GameContext.GetInstance;
        gc.Audio.PlaySound ("snd_GetKey");
        gc.gcWorker.TriggerHaptic(HapticTypes.Selection);

        GameObject sprite = null;

        // Only the UI-sprite call's result is kept, since it is the object moved to the holder.
        switch (KeyType)
        {
            case (int)KeyType2.GoldKey:
                fxFactory.CreateKeyEffect(myTransform.position, (int)KeyType2.GoldKey, (int)CharacterSpriteType.Sprite);
                sprite = fxFactory.CreateKeyEffect(myTransform.position, (int)KeyType2.GoldKey, (int)CharacterSpriteType.UISprite);
                break;
            case (int)KeyType2.SliverKey:
                fxFactory.CreateKeyEffect(myTransform.position, (int)KeyType2.SliverKey, (int)CharacterSpriteType.Sprite);
                sprite = fxFactory.CreateKeyEffect(myTransform.position, (int)KeyType2.SliverKey, (int)CharacterSpriteType.UISprite);
                break;
            case (int)KeyType2.BronzeKey:
                fxFactory.CreateKeyEffect(myTransform.position, (int)KeyType2.BronzeKey, (int)CharacterSpriteType.Sprite);
                sprite = fxFactory.CreateKeyEffect(myTransform.position, (int)KeyType2.BronzeKey, (int)CharacterSpriteType.UISprite);
                break;
        }

        RefreshActive(false);

        // The sprite is put on the UI3 layer; without a keyHolder object it stays where it was
        // created.
        sprite.layer = LayerMask.NameToLayer("UI3");
        var holder = GameObject.Find("keyHolder");
        if (holder != null)
        {
		    iTween.MoveTo(sprite, holder.transform.position, 0.3f);
        }
	}

	public void SetKeyGlow()
	{
		//어두워지면 표시,
		//룸은 골드만이므로 골드 체크해서
		if (myRoom.GetWallType (2) == RoomWallType.Gold) {
			keyGlow.gameObject.GetComponent<Renderer>().enabled = true;
		}else{
			keyGlow.gameObject.GetComponent<Renderer>().enabled = false;
		}
	}

	protected override void Awake()
	{
		base.Awake ();
		objcectType = ObjectType.Key;
		keyGlow = myTransform.Find ("key_glow_plane");
	}

	private void OnDestroy()
    {
		if (myRoom != null)
			myRoom.RemoveRoomObject (objcectType);
	}

	public void RefreshActive (bool active)
    {
        //디버깅
        Debug.LogFormat("<color=orange>[Key] RefreshActive : {0}</color>", KeyType);
		gameObject.SetActive (active);
		GetComponent<Collider>().enabled = active;
	}
}
