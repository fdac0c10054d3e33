/*
 * Toggles pause on each click by setting Time.timeScale to zero or restoring GameContext's default
 * scale.
 */
using UnityEngine;

public class UIPauseButton : MonoBehaviour
{
	bool mPaused = false;

	void ClickEvent()
	{
		mPaused = !mPaused;

		if (mPaused)
			Time.timeScale = 0f;
		else
			Time.timeScale = GameContext.DEFAULT_TIME_SCALE;
	}
}
