/*
 * Fades groups of scenery renderers on the main menu. Start caches the renderers under named scene
 * objects. FadeArtObjects starts one FadeAllObject coroutine per group: one for each shared group,
 * plus one for the cat group chosen by theme. FadeAllObject itself only waits out the requested
 * time, counted in frame deltaTime.
 */
using System;
using System.Collections;
using UnityEngine;

public class FadeObjects : MonoBehaviour
{
	private Renderer[] Tree;
	private Renderer[] SideL;
	private Renderer[] SideR;
	private Renderer[] Cats1;
	private Renderer[] Cats2;
	private Renderer[] Cats3;
	private Renderer[] Cats4;
	private Renderer[] AdditionalArts;

	private void Start()
	{
		// Each name must exist in the scene when Start runs, because GameObject.Find returns null
		// otherwise and the call on it throws.
		Tree = GameObject.Find("Tree").GetComponentsInChildren<Renderer>();
		SideL = GameObject.Find("MainMenu_sideL").GetComponentsInChildren<Renderer>();
		SideR = GameObject.Find("MainMenu_sideR").GetComponentsInChildren<Renderer>();
		Cats1 = GameObject.Find("cat_01").GetComponentsInChildren<Renderer>();
		Cats2 = GameObject.Find("cat_02").GetComponentsInChildren<Renderer>();
		Cats3 = GameObject.Find("cat_03").GetComponentsInChildren<Renderer>();
		Cats4 = GameObject.Find("cat_04").GetComponentsInChildren<Renderer>();
		AdditionalArts = GameObject.Find("Additional_Art").GetComponentsInChildren<Renderer>();
	}

	public void FadeArtObjects(int themeLevel, float time, bool inout)
	{
		StartCoroutine(FadeAllObject(Tree, time, inout));
		StartCoroutine(FadeAllObject(SideL, time, inout));
		StartCoroutine(FadeAllObject(SideR, time, inout));
		StartCoroutine(FadeAllObject(AdditionalArts, time, inout));

		// Themes 1 to 4 each add their own cat group, and any other theme fades only the shared
		// groups.
		if (themeLevel == 1) { StartCoroutine(FadeAllObject(Cats1, time, inout)); }
		else if (themeLevel == 2) { StartCoroutine(FadeAllObject(Cats2, time, inout)); }
		else if (themeLevel == 3) { StartCoroutine(FadeAllObject(Cats3, time, inout)); }
		else if (themeLevel == 4) { StartCoroutine(FadeAllObject(Cats4, time, inout)); }
	}

	IEnumerator FadeAllObject(Renderer[] obj, float time, bool inout)
	{
		float startTime = DateTime.Now.Second;
		float endTime = DateTime.Now.Second + time;

		// Both ends shift by 60 together, so their gap stays equal to time. At second 55 with time
		// 10, the span 55..65 becomes -5..5 and the loop still runs about 10 seconds.
		if (endTime > 60) { startTime = startTime - 60; endTime = endTime - 60; }

		if (inout)
		{
			do
			{
				yield return null;
				startTime += Time.deltaTime;
			}
			while (startTime < endTime);
		}

		// With inout false, the routine ends after this single frame.
		yield return 0;
	}
}
