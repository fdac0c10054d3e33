/*
 * Attaches a model's sound cues to an Animation component by finding each named clip and adding
 * the events built by AniSoundEvent to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AniTimeLineSound : MonoBehaviour {
	

	public static void SetAnimtationEvent(Animation ani, AniSoundEvent.AnimationModel aniModel)
	{
    	AniSoundEvent eventInfo = new AniSoundEvent(aniModel);
		
		foreach(AniSoundEvent.AniEventInfo aniInfo in eventInfo.aniEventList)
		{
			// The List overload is the one chosen here, and it strips trailing CR/LF that the data
			// file leaves on names.
			AddAnimationEvent(ani, aniInfo.aniName, aniInfo.GetAnimationEvent());
		}
	}
	
    static void AddAnimationEvent(Animation ani, string targetAni, AnimationEvent[] setEvents)
    {
		// This array overload does no trimming, so the name must match the clip state exactly.
		AnimationClip aniClip = ani[targetAni].clip;
		
		foreach(AnimationEvent anievent in setEvents)
			aniClip.AddEvent(anievent);
    }
	
	static void AddAnimationEvent(Animation ani, string targetAni, List<AnimationEvent> setEvents)
    {
		string name = targetAni.TrimEnd(new char[]{'\r','\n'});

		// If no animation state has this name, the indexer yields null and reading .clip throws.
		AnimationClip aniClip = ani[name].clip;
		
		foreach(AnimationEvent anievent in setEvents)
			aniClip.AddEvent(anievent);
    }
}
