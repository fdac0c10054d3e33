/*
 * Shows newly earned trophies one at a time in a pop-up, then reports back. InvokeTrophyAlarm
 * stores the queue of trophy indices and the callback, then starts ShowTrophyAlarm, which shows
 * the first index's model, name and description, plays effects and sets readyToSkip. A click, A or
 * Start while readyToSkip is set starts HideTrophyAlarm, which removes the shown index and then
 * either shows the next one or closes the pop-up and calls the callback with the stored flag. An
 * empty list calls the callback at once.
 */
using MoreMountains.NiceVibrations;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrophyAlarm : MonoBehaviour {

	[SerializeField]
	public List<GameObject> l_trophies = new List<GameObject>();
	public GameObject trophyShadow_F;
	public GameObject dim;
	public UILabel Text_TrophyDesc;
	public UILabel Text_TrophyName;
	public ParticleSystem ps_takeEffect;
	private GameContext gc;
	private bool readyToSkip;
	private List<int> newTrophyIdx;
	private GameField.TrophyAlarmDelegate alarmCallback;
	private bool isClear_callback;
	private int trophyIdx;
	# region MonoBehavior Funcs

	void Start ()
	{
		gc = GameContext.GetInstance;
	}

	void Update ()
	{
		if ((Input.GetMouseButtonDown(0) || XBoxController.GetInstance.IsKeyUp_A() || XBoxController.GetInstance.IsKeyUp_Start()) && readyToSkip)
		{
			StartCoroutine("HideTrophyAlarm");
		}
	}
	# endregion
	# region Callback Funcs
	public void InvokeTrophyAlarm(List<int> _newTrophyIdx, GameField.TrophyAlarmDelegate _callback = null, bool _isClear = false)
	{
		// The caller's list is stored by reference and HideTrophyAlarm removes from it, so that
		// list empties as trophies are dismissed.
		newTrophyIdx = _newTrophyIdx;
		alarmCallback = _callback;
		isClear_callback = _isClear;
		StartCoroutine("ShowTrophyAlarm");
	}
	# endregion
	private IEnumerator ShowTrophyAlarm()
	{
		if (newTrophyIdx.Count > 0)
		{
			trophyIdx = newTrophyIdx[0];
			trophyShadow_F.SetActive(true);
			dim.SetActive(true);
			iTween.ScaleFrom(trophyShadow_F, iTween.Hash(new object[] { "scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce, "islocal", true }));
			UnityEngine.Object.FindObjectOfType<AudioManager>().PlaySound("snd_UI_Woosh");
			yield return new WaitForSeconds(0.5f);
			l_trophies[trophyIdx].SetActive(true);
			// Texts are read at row trophyIdx + 1 (trophy 0 uses row 1). Column 0 is used as the
			// name and column 2 as the description.
			Text_TrophyName.text = gc.trophyData.trophyTexts[trophyIdx + 1][0];
			Text_TrophyDesc.text = gc.trophyData.trophyTexts[trophyIdx + 1][2];
			Text_TrophyName.gameObject.SetActive(true);
			Text_TrophyDesc.gameObject.SetActive(true);
			ps_takeEffect.Emit(200);
			gc.Audio.PlaySound("snd_UI_Puzzle_fit3");
			gc.gcWorker.TriggerHaptic(HapticTypes.HeavyImpact);
			// Only now can input skip, so clicks during the 0.5 s intro are ignored.
			readyToSkip = true;
		}
		else
		{
			if (alarmCallback != null)
			{
				alarmCallback(isClear_callback);
			}
			yield return null;
		}
	}

	private IEnumerator HideTrophyAlarm()
	{
		print("deselecte trophy");
		// Cleared first, so input in the next frames cannot start a second hide before the next
		// trophy is shown.
		readyToSkip = false;
		newTrophyIdx.RemoveAt(0);
		if (newTrophyIdx.Count > 0)
		{
			// Going on to the next trophy keeps the shadow and dim up and only swaps the model and
			// texts.
			l_trophies[trophyIdx].SetActive(false);
			Text_TrophyDesc.gameObject.SetActive(false);
			Text_TrophyName.gameObject.SetActive(false);
			StartCoroutine("ShowTrophyAlarm");
			yield return null;
		}
		else
		{
			Text_TrophyDesc.gameObject.SetActive(false);
			Text_TrophyName.gameObject.SetActive(false);
			l_trophies[trophyIdx].SetActive(false);
			trophyShadow_F.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			dim.SetActive(false);
			if (alarmCallback != null)
			{
				print("callbackcallback callback!!!!!!");
				alarmCallback(isClear_callback);
			}
			yield return null;
		}
	}
}
