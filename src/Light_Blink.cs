/*
 * Drives the alpha of the material's _TintColor from an animation curve, keeping the RGB values
 * read in Awake.
 */
using UnityEngine;

public class Light_Blink : MonoBehaviour {


	public float speed = 1;
	public AnimationCurve alphaCurve;


	private float pos;
	private Color currentColor;
	private float result;
	private Material mat;

	void Awake () {
		// The start position is random, between 0 and the curve's key count, so copies of this
		// object do not blink in step.
		pos = Random.Range (0f, (float)alphaCurve.length);
		currentColor = GetComponent<Renderer>().material.GetColor ("_TintColor");
		mat = GetComponent<Renderer>().material;
		alphaCurve.preWrapMode = WrapMode.Loop;
	}
	
	void Update () {
		
		pos += speed * Time.deltaTime;
		result = alphaCurve.Evaluate(pos);
		currentColor.a = result;
		mat.SetColor ("_TintColor", currentColor);
	}

	void OnDestroy () {
		mat = null;
	}
}
