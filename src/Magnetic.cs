/*
 * Magnet room object: MagneticField plays the on clip, queueing idle, and 0.6 s later applies a
 * MagneticField effect to its room. When the effect's pre-check returns true, the play state is
 * captured before the effect runs. The collider is enabled only while the room has focus.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 오브젝트중에 roomobject는 그리드에 위치시키므로
/// 열쇠와 나가는문을 제외하고 모두 ROOM의 자식이다. 아이템을 제외하
/// </summary>
public class Magnetic : RoomObject {

	MagneticField magnet = new MagneticField ();
	
    Animation ani;
    ParticleSystem magneticEffect;

    public void MagneticField()
    {
        PlayAnimaition();
        StartCoroutine(RunMagneticField());
    }

    private IEnumerator RunMagneticField()
    {
        yield return new WaitForSeconds(0.6f);

        // The capture happens before OccurEffect, so the saved state is the one from before the
        // magnet acts.
        if (magnet.PreOccurEffect(myRoom))
            PlayStateManager.Instance.CapturePlayState();

        magnet.OccurEffect(myRoom);

        yield return 0;
    }

    protected override void Awake ()
    {
		base.Awake ();
		objcectType = ObjectType.Magnetic;
        ani = GetComponentInChildren<Animation>();
        magneticEffect = myTransform.GetComponentInChildren<ParticleSystem>();
        ani["magnetic_on"].speed = 1.7f;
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

    void PlayAnimaition()
    {
        // Skips everything, including the particle effect, while magnetic_on is still playing.
        if (!ani.IsPlaying( "magnetic_on") )
        {
            magneticEffect.Play();
            ani.Rewind("magnetic_on");
            ani.Rewind("magnetic_idle");
            ani.CrossFade("magnetic_on");
            ani.CrossFadeQueued("magnetic_idle");
        }
    }

    public Room GetMagneticRoom ()
	{
		return myRoom;
	}

	public void OnShowHighlight (bool bIsShow)
    {
		GetComponentInChildren<HighlightPlane>().SetGlowHighlight(bIsShow);
	}
}
