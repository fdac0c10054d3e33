/*
 * Plays the reward effect for up to three collected puzzle pieces. OnStart records the count and
 * launches OnPuzzleAnimation, which starts each piece 0.1 s after the previous one. Each piece is
 * detached, placed and scaled, and announced with a sound and a light haptic. ShowPuzzleEffect
 * then flashes it, and OnPuzzleMoveAnimation pulls it into the door that the level-select panel
 * holds for the current theme and stage. OnHide snaps all three pieces to the last recorded door
 * position at near-zero scale and deactivates the object, which makes OnDisable stop every
 * coroutine this component is still running.
 */
using System.Collections;
using UnityEngine;
using MoreMountains.NiceVibrations;

public class EffectGetPuzzle : MonoBehaviour
{
	public GameObject m_objPuzzleL;
	public GameObject m_objPuzzleC;
	public GameObject m_objPuzzleR;
	
	/// <summary>
	/// Number of pieces to show: 1 shows the left piece only, 2 adds the centre, 3 or more shows
	/// all three, and 0 or less shows none, though the 0.1 s delays still run.
	/// </summary>
	private int m_nPuzzleCount;
	/// <summary>
	/// Destination of the pull-in. Each move animation overwrites it with the door position, and
	/// OnHide reads it, so OnHide uses this default until a move has run.
	/// </summary>
	Vector3 m_vScaleTargetPos = new Vector3(-100f, -70f, 0f);

	// Use this for initialization
	public void OnStart (int nPuzzleCount, int nTheme, int nLevel)
    {
		print("OnStart");

		m_nPuzzleCount = nPuzzleCount;

		// The object is activated first because Unity cannot start a coroutine on an inactive
		// object.
		gameObject.SetActive(true);
		StartCoroutine(OnPuzzleAnimation());
	}
	IEnumerator OnPuzzleAnimation ()
	{
		print("OnPuzzleAnimation");

		if (m_nPuzzleCount > 0) {
			StartCoroutine(StartPuzzleAnimation(m_objPuzzleL, new Vector3(-50, 0, 0), "snd_UI_Puzzle_fit1", 12));
		}
		yield return new WaitForSeconds (0.1f);

		if (m_nPuzzleCount > 1) {
			StartCoroutine(StartPuzzleAnimation(m_objPuzzleC, new Vector3(0, 12, 0), "snd_UI_Puzzle_fit2", 11));
		}
		yield return new WaitForSeconds (0.1f);

		if (m_nPuzzleCount > 2) {
			StartCoroutine(StartPuzzleAnimation(m_objPuzzleR, new Vector3(50, 0, 0), "snd_UI_Puzzle_fit3", 10));
		}
	}
	IEnumerator StartPuzzleAnimation(GameObject objPuzzle, Vector3 vStartPos, string strSoundName, int nEffectNumber)
	{
		objPuzzle.SetActive (true);
		// With no parent, the localPosition and localScale set below are world values.
		objPuzzle.transform.parent = null;
		objPuzzle.transform.localPosition = vStartPos;
		objPuzzle.transform.localScale = new Vector3 (100, 100, 100);

		objPuzzle.transform.GetComponent<Renderer> ().material.SetFloat ("_Blend", 0);

		GameContext gcGameContext = GameContext.GetInstance;
		gcGameContext.Audio.PlaySound(strSoundName);
		gcGameContext.gcWorker.TriggerHaptic (HapticTypes.LightImpact);

		StartCoroutine(ShowPuzzleEffect(objPuzzle));

		yield return new WaitForSeconds (0.3f);
	}

	IEnumerator ShowPuzzleEffect(GameObject objPuzzle)
	{
		objPuzzle.GetComponent<Renderer> ().enabled = true;

		Renderer rd = objPuzzle.GetComponent<Renderer> ();
		Material m = rd.material;
		m.SetFloat ("_Blend", 0);

		// Brightness curve traced: starting at 2, x = x^x gives 4 and then 256, so _Blend goes 0.4
		// and then 25.6. Square roots then give 16, 4 and 2, so _Blend goes 1.6, 0.4 and 0.2, and
		// the loop ends on the frame it reaches 2, after five frames.
		float fCurrentAlpha = 2.0f;
		bool bIsLightUp = true;

		while (true)
		{
			if (bIsLightUp)
			{
				fCurrentAlpha = Mathf.Pow (fCurrentAlpha, fCurrentAlpha);
				m.SetFloat ("_Blend", fCurrentAlpha * 0.1f);

				if (fCurrentAlpha >= 10.0f)
				{
					bIsLightUp = false;
				}
			}
			else
			{
				fCurrentAlpha = Mathf.Sqrt (fCurrentAlpha);
				m.SetFloat ("_Blend", fCurrentAlpha * 0.1f);

				if (fCurrentAlpha <= 2.0f)
				{
					break;
				}
			}

			yield return 0;
		} 
		m.SetFloat ("_Blend", 0);

		// Waiting on the move keeps the flash and the pull-in strictly in sequence for each piece.
		yield return StartCoroutine(OnPuzzleMoveAnimation(objPuzzle));
	}

	IEnumerator OnPuzzleMoveAnimation(GameObject objPuzzle)
	{
		Vector3 vTargetScale = new Vector3(0.001f, 0.001f, 0.001f);
		GameContext gcGameContext = GameContext.GetInstance;

		//ScaleDoor 위치를 찾아 그곳으로 빨려드는 식으로
		InGameLevelSelectPanel lsp = FindObjectOfType<InGameLevelSelectPanel> ();
		// The door is looked up from the game context's current theme and stage. If no
		// InGameLevelSelectPanel exists in the scene, FindObjectOfType returns null and this line
		// throws.
		m_vScaleTargetPos = lsp.GetDoor ( gcGameContext.ThemeLevel, gcGameContext.stageLevel).transform.position;

		yield return new WaitForSeconds (0.5f);
		// Move and scale both take 0.5 s with the same ease, so the piece shrinks as it reaches
		// the door. The 0.5 s wait below matches this before the renderer is hidden.
		iTween.MoveTo(objPuzzle, iTween.Hash ("position", m_vScaleTargetPos, "time", 0.5f, "easeType", iTween.EaseType.easeInQuart));
		iTween.ScaleTo(objPuzzle, iTween.Hash ("scale", vTargetScale, "time", 0.5f, "easeType", iTween.EaseType.easeInQuart));

		yield return new WaitForSeconds (0.5f);

		objPuzzle.GetComponent<Renderer> ().enabled = false;
	}

	public void OnHide()
	{
		print("OnHide()");

		Vector3 vScale = new Vector3 (0.001f, 0.001f, 0.001f);

		m_objPuzzleL.transform.position = m_vScaleTargetPos;
		m_objPuzzleL.transform.localScale = vScale;

		m_objPuzzleC.transform.position = m_vScaleTargetPos;
		m_objPuzzleC.transform.localScale = vScale;

		m_objPuzzleR.transform.position = m_vScaleTargetPos;
		m_objPuzzleR.transform.localScale = vScale;

		gameObject.SetActive (false);
	}

	public void OnDisable()
	{
		StopAllCoroutines ();
	}
}
