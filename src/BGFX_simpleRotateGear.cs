/*
 * Spins the object at constant per-axis speeds, timed by real time since startup. Start applies
 * the initial offsets, randomising the chosen axes, and stores the resulting local Euler angles as
 * the base that Update adds to.
 */
using UnityEngine;

public class BGFX_simpleRotateGear : MonoBehaviour {

	// 控制全局的速度
	public static float globalSpeed = 1f;


	// 轴向的x、y偏移，以及控制旋转的速度
	public float rotateOffsetX;
	public float rotateOffsetY;
	public float rotateOffsetZ;
	public float rotateSpeedX;
	public float rotateSpeedY;
	public float rotateSpeedZ;

	// 是不是轴向偏移是随机的
	public bool randomOffsetX;
	public bool randomOffsetY;
	public bool randomOffsetZ;

	private Vector3 originalValue;
	private Vector3 rotateSpeed;

	private Transform myTrans;

	// Use this for initialization
	void Start () {
		// 缓存transform
		myTrans = transform;

		// 判断是不是轴向初始偏移是随机的
		if (randomOffsetX) {
			rotateOffsetX = Random.Range(0f,360f);
		}
		if (randomOffsetY) {
			rotateOffsetY = Random.Range(0f,360f);
		}
		if (randomOffsetZ) {
			rotateOffsetZ = Random.Range(0f,360f);
		}
		myTrans.Rotate(new Vector3(rotateOffsetX,rotateOffsetY,rotateOffsetZ));

		// 记录旋转值
		originalValue = myTrans.localEulerAngles;

		// 旋转速度
		rotateSpeed = new Vector3(rotateSpeedX,rotateSpeedY,rotateSpeedZ);
	}
	
	// Update is called once per frame
	void Update () {
		// The angle comes from total elapsed time rather than being accumulated each frame. With
		// speed 30 and globalSpeed 1, after 2 s the angle is the base plus 60 degrees. Changing
		// globalSpeed rescales all of the elapsed time at once.
		myTrans.localEulerAngles = originalValue+rotateSpeed*globalSpeed*Time.realtimeSinceStartup;
	}


}
