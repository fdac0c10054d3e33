/*
 * Staircase door that plays left or right open-then-close animations and can carry a coloured
 * lock. lockType -1 means unlocked, and 0, 1 and 2 select the gold, silver and bronze lock
 * materials. BeUnlocked clears the lock when the key type matches or is the rainbow key. It then
 * plays an unlock animation and effect before hiding the lock object.
 */
using System.Collections;
using UnityEngine;
////////////////////////////////////////////////
// roomobject는 그리드에 위치시키므로
// 열쇠와 나가는문을 제외하고 모두 ROOM의 자식이다. 아이템을 제외하

// 계단의 자식오브젝트
public class Door : MonoBehaviour
{
	public Material goldLockMaterial;
	public Material silverLockMaterial;
	public Material bronzeLockMaterial;

	FXFactory _fxFactory;
	GameObject doorlock;
	Animation doorAni;


	public void DoorOpen(int openDir)
    {
		StartCoroutine (PlayDoorOpen (openDir));
	}

	//lock type (only Ingame specialRoom)
	public int lockType = -1;
	/// <summary>
	/// Sets the lock material on both LOD renderers; any value outside 0–2 hides the lock object
	/// instead.
	/// </summary>
	public void InitLockType (int type)
	{
		lockType = type;
		doorlock.SetActive (true);

		Renderer lockRenderer_L0 = doorlock.transform.Find("lock_LOD0").GetComponent<Renderer>();
		Renderer lockRenderer_L1 = doorlock.transform.Find("lock_LOD1").GetComponent<Renderer>();

		switch(lockType)
        {
			case 0: //gold
				lockRenderer_L0.material = goldLockMaterial;
				lockRenderer_L1.material = goldLockMaterial;
				break;
			case 1: //silver
				lockRenderer_L0.material = silverLockMaterial;
				lockRenderer_L1.material = silverLockMaterial;
				break;
			case 2: //bronze
				lockRenderer_L0.material = bronzeLockMaterial;
				lockRenderer_L1.material = bronzeLockMaterial;
				break;
			default:
				doorlock.SetActive(false);
				break;
		}
	}

    /// <summary>
    /// Same as InitLockType, but only the LOD0 renderer is given the material.
    /// </summary>
    public void InitLockTypeForTool(int type)
    {
        lockType = type;
        doorlock.SetActive(true);

        Renderer lockRenderer_L0 = doorlock.transform.Find("lock_LOD0").GetComponent<Renderer>();

        switch (lockType)
        {
            case 0: //gold
                lockRenderer_L0.material = goldLockMaterial;
                break;
            case 1: //silver
                lockRenderer_L0.material = silverLockMaterial;
                break;
            case 2: //bronze
                lockRenderer_L0.material = bronzeLockMaterial;
                break;
            default:
                doorlock.SetActive(false);
                break;
        }
    }

	public void BeUnlocked (int unlockType)
	{
		// A non-matching key leaves lockType unchanged; a matching one sets it to -1 even when the
		// door was already unlocked.
		if (unlockType == lockType || unlockType == (int)KeyType2.RainbowKey)
		{
			if (lockType != -1)
            {
				// StartCoroutine runs PlayUnLockAnimtion up to its first yield immediately, so its
				// switch reads the old lockType before the next line sets it to -1.
				StartCoroutine( PlayUnLockAnimtion ());
			}

			lockType = -1;
		}
	}

	public bool IsLock()
    {
		if (lockType != -1)
			return true;
		else
			return false;
    }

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


	IEnumerator PlayUnLockAnimtion()
	{
		var lockAni = doorlock.GetComponentInChildren<Animation> ();
		lockAni["stand"].speed = 1.5f;
		lockAni.CrossFade ("stand");
        print("lockType : " + lockType);
		switch(lockType)
        {
			case 0:
                Instantiate(fxFactory.RoomEffects[(int)FXFactory.RoomEffectType.UnlockGold], doorlock.transform.position, Quaternion.identity);
                break;
			case 1:
                Instantiate(fxFactory.RoomEffects[(int)FXFactory.RoomEffectType.UnlockSilver], doorlock.transform.position, Quaternion.identity);
                break;
			case 2:
                Instantiate(fxFactory.RoomEffects[(int)FXFactory.RoomEffectType.UnlockBronze], doorlock.transform.position, Quaternion.identity);
                break;
		}

		// Polls each frame until the lock's "stand" clip ends, then hides the lock object.
		while (lockAni.IsPlaying("stand"))
        {
            yield return 0;
        }
		doorlock.SetActive (false);

        yield return 0;
	}

	IEnumerator PlayDoorOpen(int playerMoveDir)
	{
		string playAni1 = null;
		string playAni2 = null;
		// -1 picks the right-hand clips and 1 the left-hand ones.
		if (playerMoveDir == -1)
		{
			playAni1 = "door_R_on";
			playAni2 = "door_R_off";
		}
		else if (playerMoveDir == 1)
		{
			playAni1 = "door_L_on";
			playAni2 = "door_L_off";
		}

        doorAni.Rewind(playAni1);
        doorAni.Rewind(playAni2);
        doorAni.CrossFade(playAni1);

		// Waits the clip's unscaled length plus 0.5 s; with the 1.3 speed set in Awake, a 1.3 s
		// clip plays in 1.0 s and the close starts at 1.8 s.
		yield return new WaitForSeconds (doorAni.GetClip(playAni1).length + 0.5f);

		doorAni.CrossFade (playAni2);

        yield return 0;
	}

	void Awake ()
    {
		doorlock = transform.Find ("lock").gameObject;
		doorlock.SetActive (false);

        doorAni = GetComponentInChildren<Animation>();
		// Speeds are set only when an Animation component exists among the children.
		if (doorAni != null) {
			doorAni["door_R_on"].speed = 1.3f;
			doorAni["door_R_off"].speed = 1.4f;
			doorAni["door_L_on"].speed = 1.3f;
			doorAni["door_L_off"].speed = 1.4f;
		}

	}
}
