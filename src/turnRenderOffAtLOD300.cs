using UnityEngine;

public class turnRenderOffAtLOD300 : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Checked once in Awake, and only an LOD of exactly 300 disables the object.
		if (Shader.globalMaximumLOD == 300) {
			gameObject.SetActive (false);
				}
	}
}
