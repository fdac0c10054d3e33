/*
 * Mirror room object that pairs with a mirror of the same mirrorType in another room. Pairing in
 * SetRoom takes the first match in RoomManager's pool and links both sides. Once linked, a move on
 * this mirror moves the linked mirror's room in MIRROR mode, and the halo emission of both mirrors
 * is switched together.
 */
using UnityEngine;
////////////////////////////////////////////////
// roomobject는 그리드에 위치시키므로
// 열쇠와 나가는문을 제외하고 모두 ROOM의 자식이다. 아이템을 제외하

public class Mirror : RoomObject
{
	public int mirrorType; //0: orange, 1:blue
	public ParticleSystem lightReflectFX;
	Mirror linkMirror;
	
	public override void SetRoom (Room room)
	{
		base.SetRoom (room);
		foreach (Room otherRoom in RoomManager.GetInstance._pool.Values)
        {
			if (myRoom.id == otherRoom.id)
				continue;
			var mirrorObj = otherRoom.GetComponentInChildren<Mirror> ();
			if (mirrorObj != null)
            {
				if (mirrorObj.mirrorType == mirrorType)
                {
					linkMirror = mirrorObj;
					mirrorObj.SetLinkMirror (this);
					return;
				}
			}
		}
	}

	public void SetLinkMirror (Mirror anotherMirror)
	{
		linkMirror = anotherMirror;
		TurnHaloEffect (transform.Find ("mirror_halo").GetComponent<ParticleSystem>().enableEmission);
	}

	public void TurnHaloEffect(bool visibility)
	{
		// Returns early when unlinked or when this halo already has the requested state; otherwise
		// sets both halos.
		if (linkMirror == null || visibility == transform.Find ("mirror_halo").GetComponent<ParticleSystem> ().enableEmission)
			return;
		transform.Find ("mirror_halo").GetComponent<ParticleSystem> ().enableEmission = visibility;
		linkMirror.transform.Find ("mirror_halo").GetComponent<ParticleSystem> ().enableEmission = visibility;

	}
    
	public void MoveLinkMirrorRoom (RoomMoveDirection moveDirection)
    {

        if (linkMirror == null)
			return;

        lightReflectFX.Play();
        linkMirror.lightReflectFX.Play();
        // The linked room is found through the linked mirror's root object.
        Room linkMirroredRoom = linkMirror.transform.root.GetComponentInChildren<Room> ();
        // When the linked room cannot move, it vibrates in the attempted direction instead.
        if(!linkMirroredRoom.MoveRoomObject (moveDirection, Room.MoveType.MIRROR))
        {
            linkMirroredRoom.Vibrate(moveDirection);
        }
	}

	protected override void Awake()
	{
		base.Awake ();

		objcectType = ObjectType.Mirror;
		transform.Find ("mirror_halo").GetComponent<ParticleSystem> ().enableEmission = false;
		GetComponent<Collider>().enabled = true;
	}

	public void OnShowHighlight (bool bIsShow)
    {
		GetComponentInChildren<HighlightPlane> ().SetGlowHighlight (bIsShow);
	}

	public Room GetMirrorRoom ()
	{
		return myRoom;
	}

	public Mirror GetLinkedMirror ()
	{
		return linkMirror;
	}

	void OnDestroy() {
	}
}
