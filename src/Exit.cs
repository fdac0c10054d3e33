/*
 * Level exit that plays open and close animations and fades three light groups by alpha. Light
 * renderers are gathered in Awake only when exactly three lights are assigned. Start then shows
 * only the third light object and sets alpha 0 on all three groups. Opening, unless called for
 * level select, adds a celebration sound, haptics, particle bursts and an iTween fade of the third
 * group to full alpha. Closing is delayed by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using UnityEngine;

////////////////////////////////////////////////
// roomobject는 그리드에 위치시키므로, 하지만 exit는 스테이지에 고정된 요소이다.
public class Exit : RoomObject
{
	public GameObject[] lights;
	public ParticleSystem[] particles;
	public int CharactersCount;

	GameContext GC;
	Color lightColor;
	Animation ani;

	List<Renderer[]> lightRenderersSet = new List<Renderer[]>();  	

	private bool _CanEnter = true;
	public bool CanEnter {
		get { return _CanEnter; }
	}

	protected override void Awake ()
	{
		base.Awake ();
		objcectType = ObjectType.Exit;
		ani = GetComponentInChildren<Animation> ();
		GC = GameContext.GetInstance;
		if (lights.Length == 3)
        {
			Renderer[] l0 = lights[0].GetComponentsInChildren<Renderer>();
			Renderer[] l1 = lights[1].GetComponentsInChildren<Renderer>();
			Renderer[] l2 = lights[2].GetComponentsInChildren<Renderer>();
			lightRenderersSet.Add(l0);
			lightRenderersSet.Add(l1);
			lightRenderersSet.Add(l2);

			// Colour of the first renderer in the first light; every later alpha change keeps
			// these RGB values.
			lightColor = l0[0].material.GetColor("_Color");
		}
	}

	void Start ()
	{
		if (GC.stage != null && lights.Length==3)
        {
			lights [0].SetActive (false);
			lights [1].SetActive (false);
			lights [2].SetActive (true);

			for (int i = 0; i < lightRenderersSet.Count; i++)
            {
				SetLightIntensity(new Vector2(i, 0));
			}
		}
	}

	public void PlayExitDoorOpen(bool isLevelSelect = false)
	{
        if (!ani.IsPlaying("exit_on"))
        {
            ani.Rewind("exit_on");
            ani.CrossFade("exit_on");

            GC.Audio.PlaySound("snd_Exit_open");

            if (!isLevelSelect)
            {
                GC.Audio.PlaySound("snd_Exit_celebrate");
                GC.gcWorker.TriggerHaptic(HapticTypes.Success);

                particles[0].Emit(40);
                particles[1].Emit(40);
                particles[2].Emit(100);
                // iTween calls SetLightIntensity by name on each update; x stays 2, so only the
                // third group changes, with alpha rising from 0 to 1 over 1.5 s.
                iTween.ValueTo(this.gameObject, iTween.Hash("from", new Vector2(2, 0),
                                                            "to", new Vector2(2, 1),
                                                            "time", 1.5f,
                                                            "easeType", iTween.EaseType.easeOutBack,
                                                            "onupdate", "SetLightIntensity"));
            }
        }
	}

	public void PlayExitDoorClose (bool isLevelSelect = false)
	{
		StartCoroutine (ReserveClose (isLevelSelect));
	}

	IEnumerator ReserveClose (bool isLevelSelect = false)
	{
        if (!isLevelSelect)
        {
            yield return new WaitForSeconds(1.65f);
        }else
        {
            yield return new WaitForSeconds(0.35f);
        }
		
		ani.Rewind ("exit_off");
		// CrossFadeQueued starts the close clip only after the clip currently playing finishes.
		ani.CrossFadeQueued ("exit_off");
		GC.Audio.PlaySound ("snd_Door_close");

        yield return 0;

    }

	public void SetDoorOpened ()
	{
		ani.Play("exit_opened");
	}

	private void SetDoorOpenedDelay ()
	{
		ani.Play ("exit_opened");
	}

	/// <summary>
	/// x selects the group in lightRenderersSet and y is the alpha; e.g. (0, 0) makes every
	/// renderer of lights[0] transparent.
	/// </summary>
	private void SetLightIntensity (Vector2 indexAndAlpha)
	{
		foreach (Renderer renderer in lightRenderersSet[(int)indexAndAlpha.x])
        {
			renderer.material.SetColor("_Color", new Color(lightColor.r, lightColor.g, lightColor.b, indexAndAlpha.y));
		}
	}
}
