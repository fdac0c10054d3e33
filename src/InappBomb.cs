/*
 * Runs a bomb item inside the current focus room. On Start it joins that room, drops by 8 units,
 * scales in with a bounce and tints its material over the fuse time. Update counts the fuse down,
 * and at zero it explodes the room, spawns an effect, destroys itself and re-enables item use. A
 * static list lets HideOnOff toggle every live bomb, and IsNowBombing is raised on Start and
 * cleared on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class InappBomb : MonoBehaviour {

	public static bool IsNowBombing = false;

	/// <summary>
	/// The fuse length in seconds, which is also the length of the colour tween.
	/// </summary>
	float explosionTime = 3f;
	public Color tintColor;
	Explosion explosion = new Explosion();

	FXFactory _fxFactory;
	Room explodeRoom;

	static List<InappBomb> bombList = new List<InappBomb>();

	public static void HideOnOff(bool value)
	{
		foreach (InappBomb bomb in bombList)
			bomb.Hide(value);
	}

	public void Hide(bool value)
	{
		// Hide expects at least two children.
		transform.GetChild(0).gameObject.SetActive(value);
		transform.GetChild(1).gameObject.SetActive(value);
	}

	void Awake()
	{
		bombList.Add(this);
	}

	// Use this for initialization
	void Start () 
	{
		var roomManager = RoomManager.GetInstance;

		explodeRoom = roomManager.GetFocusRoom();
		transform.parent = explodeRoom.transform;
		// The offset is applied after reparenting, so it is in the room's local space.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 8f, transform.localPosition.z);
		
		Hashtable mytween = new Hashtable();
		mytween.Add("scale", new Vector3(2F, 2F, 2F));
		mytween.Add("time",  1f);
		mytween.Add("easetype", iTween.EaseType.easeOutBounce);
		
		// ScaleFrom animates from scale 2 back to the current scale.
		iTween.ScaleFrom(gameObject, mytween);

		GetComponentInChildren<MeshRenderer>().material.DOColor(tintColor, "_Color", explosionTime).SetEase(Ease.InQuart);
		IsNowBombing = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		explosionTime -= Time.deltaTime;

		if(explosionTime <= 0)
		{
			// PreExplode runs before Explode on the same room.
			explosion.PreExplode(explodeRoom);
			explosion.Explode(explodeRoom);

			Vector3 effPos = transform.position;
			effPos.y += 4;
			Instantiate(fxFactory.RoomEffects[5], effPos, Quaternion.identity);

			// Destroy takes effect at the end of the frame, so the lines after it still run.
			Destroy(gameObject);
			GameContext.GetInstance.usedIapItem = IAPItem.NoItem;
			var itemUseTimer = GameObject.Find("ItemUsePanel").GetComponent<ItemUsePanel>();
            if (itemUseTimer != null)
                itemUseTimer.IsCostumeItemEnabled = true;
		}

	}
	
	void OnDestroy()
	{
		IsNowBombing = false;
		bombList.Remove(this);
	}

	FXFactory fxFactory
	{
		get
		{
			// The lookup is retried on each access until a FXFactory is found, then cached.
			if(null == _fxFactory)
			{
				GameObject factory =  GameObject.Find("FXFactory");
		
				if(null != factory)
					_fxFactory = factory.GetComponent<FXFactory>();
			}
		
			return _fxFactory;
		}
	}
}
