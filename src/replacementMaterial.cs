/*
 * On iOS players only, swaps the renderer's material for the assigned replacement in Awake.
 */
using UnityEngine;

public class replacementMaterial : MonoBehaviour {

	public Material IOS_replacement_material;

	void Awake () {

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
						GetComponent<Renderer>().material = IOS_replacement_material;
				}

	}
	
}
