/*
 * Links two phone objects through a static registry so that starting the on or off animation on
 * one phone also starts it on the other. SetRoom registers each phone in arrival order and enables
 * both colliders once two are present. OnDestroy removes the phone from the registry.
 */
using UnityEngine;
using System.Collections.Generic;

public class CellPhone : RoomObject, IPhoneAnimtion 
{
	static List<CellPhone> phoneList = new List<CellPhone>();
 
	int poneId;
	/// <summary>
	/// Each flag lets its animation play only once per phone. This also ends the mutual calls: A
	/// plays and calls B, then B calls A, whose flag is already false.
	/// </summary>
	bool playOn = true;
	bool playOff  = true;
	
	Animation ani;
	
	static public void DestroyCellPhones()
	{
		foreach(CellPhone phone in phoneList)
		{
			Destroy(phone.gameObject);
		}
	}

	static public void HideOnOff(bool value)
	{
		foreach (CellPhone phone in phoneList)
			phone.gameObject.SetActive(value);
	}
	
	static public int GetInstallCellPhoneCount()
	{
		return phoneList.Count;
	}
	

	public void PlayAnimationPhoneOn()
	{
		if(true == playOn)
		{
			playOn = false;
			
			// Rewinding first makes the cross-fade start the clip from its beginning.
			ani.Rewind("phone_an_on");
			ani.CrossFade("phone_an_on");
			
			CallToAnotherCellPhone().PlayAnimationPhoneOn();
		}
	}

	public void PlayAnimationPhoneOff()
	{
		if(true == playOff)
		{
			playOff = false;
			
			ani.Rewind("phone_an_off");
			ani.CrossFade("phone_an_off");

			CallToAnotherCellPhone().PlayAnimationPhoneOff();
		}
	}
	
	public CellPhone CallToAnotherCellPhone()
	{
		int destIndex = 0;

		// Phone 0 targets index 1, and any other id targets index 0. At least two phones must be
		// registered, or the list index is out of range.
		if(0 == poneId)
			destIndex = 1;
		
		return phoneList[destIndex];
	}
	
	public override void SetRoom(Room room)
	{
		base.SetRoom(room);
		
		// The id is the phone's position in registration order.
		poneId = phoneList.Count;
		phoneList.Add(this);

		if (phoneList.Count == 2)
		{
			phoneList[0].gameObject.GetComponent<Collider>().enabled = true;
			phoneList[1].gameObject.GetComponent<Collider>().enabled = true;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		
		objcectType = ObjectType.Phone;
		
		// The animation methods depend on this reference found in Awake.
		ani = myTransform.GetComponentInChildren<Animation>();
	}
	
	void OnDestroy()
	{
		phoneList.Remove(this);
	}
	
}
