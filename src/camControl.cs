/*
 * Moves the object in its own x/y plane using the Horizontal and Vertical input axes and by
 * dragging the first touch. Both are scaled by a fixed speed of 6 and by frame time. Keyboard and
 * touch movement add together within one frame.
 */
using UnityEngine;

public class camControl : MonoBehaviour {

	private float speed = 6f;

	
	// cache transform
	private Transform myTrans;
	
	// Use this for initialization
	void Start () {
		// 缓存transform
		myTrans = transform;
	}

	void Update () {
		Vector3 offsetPos = new Vector3 ();
		offsetPos.x = Input.GetAxis ("Horizontal") * Time.deltaTime * speed;
		offsetPos.y = Input.GetAxis ("Vertical") * Time.deltaTime * speed;
		offsetPos.z = 0;
		myTrans.Translate (offsetPos);


		// 电容屏上使用移动设备操作
		if (Input.touchCount > 0) {
						if (Input.GetTouch (0).phase == TouchPhase.Moved) {
								Vector2 deltaPosition = Input.GetTouch (0).deltaPosition;
								myTrans.Translate (deltaPosition.x * Time.deltaTime * speed, deltaPosition.y * Time.deltaTime * speed, 0);
						}
				}
	}
}
