/*
 * Revolving-door room object that pairs with a closet of the same closetType in another room;
 * SwapBooth exchanges the two rooms' positions and moves the character across. Pairing happens in
 * SetRoom: the rooms in RoomManager's pool are scanned, the first other room holding a Closet of
 * matching type becomes the link, and that closet is pointed back at this one. Open and close
 * animations and the blind effect are split across the pair. The collider is live only while the
 * room has focus.
 */
using UnityEngine;

// RevolvingDoor 
public class Closet : RoomObject
{
	public int closetType; //0:orange 1:blue 2:green

	public Color[] objectColors;

	Animation ani;
	ParticleSystem dustEffect;

	public BlindLifeTime blind;

	public Closet linkCloset;

	public void AppearBlind()
    {
		blind.AnimationBlind ();
		linkCloset.blind.AnimationBlind ();
	}
    
    public void PlayClosetOpen()
    {
        this.PlayAnimation("mclose_on");
    }

    public void PlayClosetClose()
    {
        // The close clip runs on the linked closet, not on this one.
        linkCloset.PlayAnimation("mclose_off");
    }
	
	public override void SetRoom (Room room)
    {
		base.SetRoom (room);
		// Stops at the first match in pool enumeration order, so with three same-typed closets
		// this side links to only one of them.
		foreach (Room otherRoom in RoomManager.GetInstance._pool.Values)
        {
			if (myRoom.id == otherRoom.id)
				continue;

			var searchClosetObj = otherRoom.GetComponentInChildren<Closet> ();
			if (searchClosetObj != null)
            {
				if (searchClosetObj.closetType == closetType)
                {
					linkCloset = searchClosetObj;
					linkCloset.SetLinkCloset (this);
					return;
				}
			}
		}
	}

	public void SetLinkCloset (Closet setCloset)
	{
		linkCloset = setCloset;
	}

	public Room GetLinkedRoom ()
	{
		return RoomManager.GetInstance[linkCloset.myRoom.id];
	}

	public Closet GetLinkedCloset ()
	{
		return linkCloset;
	}

	public void SwapBooth(Character character)
	{
		RoomManager rm = RoomManager.GetInstance;

		//방 스왑
		Room room2 = linkCloset.transform.root.GetComponentInChildren<Room> ();
		rm.SwapRoomPosition (this.myRoom.id, room2.id);
		//캐릭터 위치바꿈
		character.transform.position = new Vector3 (linkCloset.transform.position.x, character.transform.position.y, character.transform.position.z);
	
		//부숴진 벽 갱신
		myRoom.CheckRoomFit (false, false);
		// Both rooms re-run CheckRoomFit after the swap, not only the room holding this closet.
		room2.CheckRoomFit (false, false);

        //인형 틀이 다른방에 있는지 체크
        var stage = GameContext.GetInstance.stage;
        if (stage.dollBody != null)
        {
            var dollBody = stage.dollBody.GetComponentInChildren<WoodenDollBody>();
            if (dollBody != null && dollBody.gameObject.activeSelf)
            {
                dollBody.IdentifyOtherPartsInRoom();
            }
        }
    }

    public void PlayAnimation(string playAniName)
    {
        // Does nothing if the clip is already playing, so repeated calls do not restart it.
        if (!ani.IsPlaying(playAniName))
        {
            ani.Rewind(playAniName);
            ani.CrossFade(playAniName);
        }
    }

	public void SetSubType (int type)
	{
		closetType = type;

		//	컬러 수정
		var closetRenderer_L0 = myTransform.Find("RevolvingDoor_ani/RevolvingDoor_LOD0").GetComponent<SkinnedMeshRenderer>();
		var closetRenderer_L1 = myTransform.Find("RevolvingDoor_ani/RevolvingDoor_LOD1").GetComponent<SkinnedMeshRenderer>();
		// closetType indexes objectColors directly, e.g. type 1 uses objectColors[1]; both LOD
		// renderers get the same colour.
		closetRenderer_L0.material.SetColor("_Color", objectColors[closetType]);
		closetRenderer_L1.material.SetColor("_Color", objectColors[closetType]);
	}

	public void OnShowHighlight (bool bIsShow)
    {
		GetComponentInChildren<HighlightPlane>().SetGlowHighlight(bIsShow);
	}

	protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.Closet;
        ani = myTransform.Find("RevolvingDoor_ani").GetComponent<Animation>();
        dustEffect = myTransform.Find("fx_dust").GetComponent<ParticleSystem>();
		blind = myTransform.Find("blind").GetComponent<BlindLifeTime>();        
        ani["mclose_on"].speed = 1.7f;
        ani["mclose_off"].speed = 1.7f;

    }

	protected override void Update()
	{
		base.Update();
		if (coll != null && myRoom != null)
		{
			if (myRoom.onFocus)
				coll.enabled = true;
			else
				coll.enabled = false;
		}
	}
}
