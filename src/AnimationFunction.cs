/*
 * Receives the events built by AniSoundEvent and plays the sound named in the event's string
 * parameter.
 */
using UnityEngine;

public class AnimationFunction : MonoBehaviour {

	public void PlaySound(AnimationEvent e)
	{
		GameContext.GetInstance.Audio.PlaySound(e.stringParameter);
	}
}
