/*
 * Each frame clears rotation and holds world height at its Start value.
 */
using UnityEngine;

public class BlobShadow : MonoBehaviour {


	private float initialY;

	void Start () {
		initialY = transform.position.y;
	}

	void Update () {

		// 锁定旋转
		transform.rotation = Quaternion.identity;

		transform.position = new Vector3 (transform.position.x, initialY, transform.position.z);
	}
}
