/*
 * Turns the object once, at Start, to face the main camera or directly away from it, optionally
 * keeping it upright by ignoring height difference. It does not follow the camera afterwards.
 */
using UnityEngine;

public class BillboardAligner : MonoBehaviour {

	// 是不是反的
	public bool isInverted;
	// 是不是fix住y轴
	public bool isFixedY;


	// Use this for initialization
	void Start () {
		if(isInverted) {
			Vector3 target = transform.position-Camera.main.transform.position;
			if(isFixedY) {
				target.y = 0;
				transform.LookAt(transform.position + target);
			} else {
				transform.rotation = Quaternion.LookRotation(target);
			}
		} else {
			if(isFixedY) {
				Vector3 target = Camera.main.transform.position;
				target.y = transform.position.y;
				transform.LookAt(target);
			} else {
				transform.LookAt(Camera.main.transform);
			}
		}
	}
}
