/*
 * Compass room object that rotates its own room and every other room holding a Compass of the same
 * compassType. The list of those rooms is built once, on the first rotation, and reused
 * afterwards. ShowRoomRotateArrow, by contrast, rescans the room pool on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
////////////////////////////////////////////////
// roomobject는 그리드에 위치시키므로
// 열쇠와 나가는문을 제외하고 모두 ROOM의 자식이다. 아이템을 제외하

// Closet이랑 동일->동일한 타입끼리 회전시킴
public class Compass : RoomObject
{
	public int compassType; //0:orange 1:blue 2:green
	public Color[] objectColors;

	bool setOtherCompass = false;
	List<int> otherCompassList = new List<int>();


	/// <summary>
	/// Runs as a coroutine, so the linked rooms finish turning after this call returns.
	/// </summary>
	public void RotateCompassRooms(int rotateDir)
	{
		StartCoroutine (RotateSychornizeCompassRoom (rotateDir));
	}
		
	/// <summary>
	/// The own room rotates at once with the second argument true, and linked rooms follow with
	/// false, each 0.1 s after the previous one; e.g. two linked rooms turn at 0.1 s and 0.2 s.
	/// </summary>
	IEnumerator RotateSychornizeCompassRoom (int rotateDir)
	{
		RoomManager rm = RoomManager.GetInstance;
		if (setOtherCompass == false)
		{
			SetOtherComapss ();
		}

        GameContext.GetInstance.playLog.RotateRoom();
        myRoom.RotateRoom (rotateDir, true);
			
		if (otherCompassList != null)
		{

			foreach (int roomID in otherCompassList)
			{
				yield return new WaitForSeconds (0.1f);
				rm[roomID].RotateRoom (rotateDir, false);
			}
		}
		yield return 0;
	}

	void SetOtherComapss ()
	{
		foreach (Room otherRoom in RoomManager.GetInstance._pool.Values)
		{
			if (myRoom.id == otherRoom.id)
				continue;
			
			var searchCompassObj = otherRoom.GetComponentInChildren<Compass> ();
			if (searchCompassObj != null)
			{
				if (searchCompassObj.compassType == compassType)
				{
					// Stores room ids, not compasses; the rotation later resolves them through
					// RoomManager's indexer.
					otherCompassList.Add (otherRoom.id);
				}
			}
		}
		setOtherCompass = true;
	}

	public void SetSubType (int type)
	{
		compassType = type;

		//	컬러 수정
		var compassRenderer_L0 = myTransform.Find("compass_ani/compass_LOD0").GetComponent<SkinnedMeshRenderer>();
		var compassRenderer_L1 = myTransform.Find("compass_ani/compass_LOD1").GetComponent<SkinnedMeshRenderer>();
		// compassType indexes objectColors, so it must be below the array length; both LODs get
		// the same colour.
		compassRenderer_L0.material.SetColor("_Color", objectColors[compassType]);
		compassRenderer_L1.material.SetColor("_Color", objectColors[compassType]);
	}

	protected override void Awake() {
		
		base.Awake ();
		objcectType = ObjectType.Compass;
	}

	void OnDestroy ()
    {
	}

	public void OnShowHighlight(bool bIsShow)
    {
		GetComponentInChildren<HighlightPlane>().SetGlowHighlight(bIsShow);
	}

	public Room GetRoom ()
	{
		return myRoom;
	}

	public void ShowRoomRotateArrow (bool bIsShow)
	{
		if (myRoom != null)
			myRoom.ShowRoomRotateArrow (bIsShow);

		foreach (Room otherRoom in RoomManager.GetInstance._pool.Values)
		{
			if (myRoom.id == otherRoom.id)
				continue;
		
			var searchCompassObj = otherRoom.GetComponentInChildren<Compass> ();
			if (searchCompassObj != null)
			{
				if (searchCompassObj.compassType == compassType)
				{
					otherRoom.ShowRoomRotateArrow (bIsShow);
				}
			}
		}
	}
}
