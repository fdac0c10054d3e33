/*
 * Bomb room object. Once ExplodeBomb is called, a coroutine lights a spark and plays the "stand"
 * clip to its end. It then hands the bomb's room to an Explosion, calling PreExplode before
 * Explode, and spawns smoke. A static flag shared by every Bomb instance reports that some bomb is
 * mid-sequence; ExplodeBomb sets it true, and it goes false one frame after the sequence ends.
 * Each frame the collider is enabled only while the bomb's room has focus and this bomb is not
 * exploding.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 오브젝트중에 roomobject는 그리드에 위치시키므로
/// 열쇠와 나가는문을 제외하고 모두 ROOM의 자식이다. 아이템을 제외하
/// </summary>
public class Bomb : RoomObject
{
	/// <summary>
	/// Static, so one value is shared by all bombs, and any bomb's Awake resets it to false.
	/// </summary>
	static bool m_bIsNowBombing;
	public static bool IsNowBombing {
		get { return m_bIsNowBombing; }
	}

	Explosion explosion = new Explosion();
    public Transform bombEffectTrans;
    FXFactory _fxFactory;
    Animation ani;
	GameObject spark;
	bool m_bExploding;

	protected override void Awake ()
    {
		base.Awake ();
		objcectType = ObjectType.Bomb;
        ani = GetComponentInChildren<Animation>();
		spark = bombEffectTrans.Find ("fx_boom_01").gameObject;
		spark.SetActive(false);
		m_bIsNowBombing = false;
	}	

	protected override void Update()
    {
		base.Update ();
		if (coll != null && myRoom != null)
        {
			// While m_bExploding is true, this keeps the collider off even when the room has
			// focus.
			if (myRoom.onFocus && !m_bExploding)
				coll.enabled = true;
			else
				coll.enabled = false;
		}
	}

	void OnDestroy()
    {
        if (myRoom != null)
		    myRoom.RemoveRoomObject (objcectType);
    }

    public void ExplodeBomb()
    {
        m_bIsNowBombing = true;
        m_bExploding = true;
        GetComponent<Collider>().enabled = false;
        StartCoroutine(ExplosionTimeLimit());
    }

    protected FXFactory fxFactory
    {
        get
        {
            // Looked up by scene object name on first use and cached; if no such object exists,
            // null is returned and the lookup repeats on the next access.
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



	IEnumerator ExplosionTimeLimit()
	{
		spark.SetActive (true);

		GameContext.GetInstance.Audio.PlaySound("snd_BombBox_activate");
		PlayAnimation ("stand");

        // Polls each frame until the "stand" clip ends, so the explosion is applied only after the
        // activation animation.
        while (ani.isPlaying)
        {
            yield return 0;
        }

		explosion.PreExplode (myRoom);
		explosion.Explode (myRoom);

		Instantiate(fxFactory.RoomEffects[(int)FXFactory.RoomEffectType.ExplosionSmoke], bombEffectTrans.position, Quaternion.identity);
        
		m_bExploding = false;
		GetComponent<Collider>().enabled = true;
		spark.SetActive(false);
		PlayAnimation ("idle");

        yield return 0;
		m_bIsNowBombing = false;
	}

	private void PlayAnimation(string aniName)
    {
		ani.Rewind(aniName);
		ani.CrossFade(aniName);
	}

	public Room GetBombRoom ()
    {
		return myRoom;
	}

	public void OnShowHighlight(bool bIsShow)
    {
		GetComponentInChildren<HighlightPlane>().SetGlowHighlight(bIsShow);
	}
}
