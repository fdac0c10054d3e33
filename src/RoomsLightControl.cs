using UnityEngine;

public class RoomsLightControl : MonoBehaviour {

	private Vector4 lightInfo;
	private Light l;

	// Use this for initialization
	void Start () {
		l = (Light)transform.GetComponent<Light>().GetComponent("Light");
	}
	
	// Update is called once per frame
	void Update () {
		// Packs position in xyz and range in w. These are globals, so the last instance to update
		// wins.
		lightInfo.x = transform.position.x;
		lightInfo.y = transform.position.y;
		lightInfo.z = transform.position.z;
		lightInfo.w = l.range;
		Shader.SetGlobalVector("_lightInfo",lightInfo);
		// The color is premultiplied by intensity.
		Shader.SetGlobalColor("_lColor",l.color*l.intensity);
	}
}
