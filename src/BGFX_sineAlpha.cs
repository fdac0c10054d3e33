using UnityEngine;

public class BGFX_sineAlpha : MonoBehaviour {

	public float alphaSpeed;
	public float alphaOffset;
	public float alphaAmplitude;

	Color originalValue; // 原始颜色

	Material myMat;

	// Use this for initialization
	void Start () {


		// 缓存材质
		myMat = GetComponent<Renderer>().material;
		originalValue = myMat.GetColor("_TintColor");
		// The offset is baked into the base alpha once, so the sine swings around it.
		originalValue.a += alphaOffset;

	}
	
	// Update is called once per frame
	void Update () {

		// Real time is used, so pulsing continues when timeScale is 0.
		myMat.SetColor("_TintColor",new Color(originalValue.r,originalValue.g,originalValue.b,originalValue.a+alphaAmplitude*Mathf.Sin(Time.realtimeSinceStartup*alphaSpeed)));
	}
}
