using UnityEngine;

public class BGFX_billboard_Y : MonoBehaviour {

	private Transform myTrans;

	// Use this for initialization
	void Start () {
		myTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 target = Camera.main.transform.position - transform.position;
		// The look point becomes the camera's x and z at this object's own height, so it only
		// yaws.
		target.x = target.z = 0;
		myTrans.LookAt(Camera.main.transform.position-target);
	}
}
