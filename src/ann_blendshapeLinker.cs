/*
 * Each frame, copies each linker's local y position into the BlendShapeTarget weight on the target
 * at the same index. blendShapeTargets needs at least as many entries as blendShapeLinkers.
 */
using UnityEngine;

public class ann_blendshapeLinker : MonoBehaviour {

	public Transform[] blendShapeLinkers;
	public GameObject[] blendShapeTargets;
	BlendShapeTarget[] blendShapeTargetScripts;
	int c;

	void Awake () {
	}

	void Start () {
		blendShapeTargetScripts = new BlendShapeTarget[blendShapeLinkers.Length];
		for(c=0;c<blendShapeLinkers.Length;c++) {
			blendShapeTargetScripts[c] = blendShapeTargets[c].GetComponent<BlendShapeTarget>();
		}
	}
	
	void Update () {
		for(c=0;c<blendShapeLinkers.Length;c++) {
			blendShapeTargetScripts[c].weight = blendShapeLinkers[c].localPosition.y;
		}
	}
}
