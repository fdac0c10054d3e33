using UnityEngine;

namespace MoreMountains.NiceVibrations
{
	/// the available haptic types
	public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, None }
}
