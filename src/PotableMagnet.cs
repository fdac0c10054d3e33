/*
 * Combines a child particle effect with a MagneticField: MagneticField(room) starts the particles
 * and applies the field to that room, and IsPlayEffect reports whether the particles are still
 * playing.
 */
using UnityEngine;


public class PotableMagnet : MonoBehaviour 
{
	ParticleSystem effect;
	MagneticField magnet = new MagneticField();

	public bool IsPlayEffect()
	{
		return effect.isPlaying;
	}
	
	public void MagneticField(Room effectRoom)
	{
		effect.Play();
		magnet.OccurEffect(effectRoom);
	}

	void Awake()
	{
		// Both methods need this particle system to be found in Awake.
		effect = transform.GetComponentInChildren<ParticleSystem>();
	}
}
