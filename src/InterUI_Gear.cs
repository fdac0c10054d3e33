/*
 * Turns the object about Z at rotateSpeedZ degrees per second from a start angle offset by
 * rotateOffsetZ, using real time so it keeps turning while the game's time scale is zero.
 */
using UnityEngine;

public class InterUI_Gear : MonoBehaviour {
	public float rotateOffsetZ;
	public float rotateSpeedZ;

	Transform myTransform;
	Vector3 originalValue;
	Vector3 rotateSpeed;
		// Use this for initialization
	void Start () {
		myTransform = transform;
		myTransform.Rotate(new Vector3(0,0,rotateOffsetZ));
		originalValue = myTransform.localEulerAngles;
		rotateSpeed = new Vector3(0,0,rotateSpeedZ);
	}
	
	// Update is called once per frame
	void Update () {
		myTransform.localEulerAngles = (originalValue + rotateSpeed * Time.realtimeSinceStartup);
	}
}
