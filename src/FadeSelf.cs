/*
 * Fades this object's own material alpha in or out by 0.1 per frame. It hides the renderer once
 * the material is fully transparent and shows it again before fading back in.
 */
using System.Collections;
using UnityEngine;

public class FadeSelf : MonoBehaviour
{
	private Material myMaterial;

	private Renderer myRenderer;

	public bool transparentStart;

	private void Awake()
	{
		myRenderer = GetComponent<Renderer>();
		// Reading renderer.material gives this object its own material instance, so these fades
		// leave other objects sharing the asset unchanged.
		myMaterial = GetComponent<Renderer>().material;
	}

	private void Start()
	{
		if (transparentStart)
		{
			Color color = myMaterial.GetColor("_Color");
			color.a = 0f;
			myMaterial.SetColor("_Color", color);
		}
	}

	public void Fade(bool onoff)
	{
		// Coroutines cannot start on an inactive object, so calls made while it is inactive are
		// ignored.
		if (gameObject.activeSelf)
		{
			StartCoroutine(FadeStep(onoff));
		}
	}

	private IEnumerator FadeStep(bool onoff)
	{
		// Here true means fade out: from alpha 1 this takes about ten frames and ends with the
		// renderer disabled.
		if (onoff)
		{
			while (myMaterial.GetColor("_Color").a > 0f)
			{
				Color mColor = myMaterial.GetColor("_Color");
				mColor.a -= 0.1f;
				myMaterial.SetColor("_Color", mColor);
				yield return 0;
			}
			yield return 0;
			// The loop can stop slightly past 0, so alpha is set to exactly 0 before the renderer
			// is hidden.
			Color tmpColor0 = myMaterial.GetColor("_Color");
			tmpColor0.a = 0f;
			myMaterial.SetColor("_Color", tmpColor0);
			myRenderer.enabled = false;
		}
		else
		{
			myRenderer.enabled = true;
			while (myMaterial.GetColor("_Color").a < 1f)
			{
				Color mColor = myMaterial.GetColor("_Color");
				mColor.a += 0.1f;
				myMaterial.SetColor("_Color", mColor);
				yield return 0;
			}
			yield return 0;
			Color tmpColor1 = myMaterial.GetColor("_Color");
			tmpColor1.a = 1f;
			myMaterial.SetColor("_Color", tmpColor1);
		}
		yield return 0;
	}
}
