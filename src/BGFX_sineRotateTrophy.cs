using UnityEngine;

public class BGFX_sineRotateTrophy : MonoBehaviour {

	public float rotateOffsetX;
	public float rotateOffsetY;
	public float rotateOffsetZ;
	
	public float rotateSpeed;
	public Vector3 rotateAmplitude;

	// 随机偏移
	public bool randomTime;
	// 偏移值
	private float rotateOffsetTime;

	private Vector3 originalValue;

	private Transform myTrans;

	// Use this for initialization
	void Start () {

		// 缓存位移
		myTrans = transform;

		// 随机偏移
		if (randomTime) {
			// A random phase up to about pi keeps objects with equal settings from swinging in
			// step.
			rotateOffsetTime = Random.Range(0f,3.141592f);
		}

		// 记录值
		originalValue = transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Sways around the start angles by up to rotateAmplitude on each axis.
		myTrans.localEulerAngles = originalValue+rotateAmplitude*Mathf.Sin((Time.realtimeSinceStartup+rotateOffsetTime)*rotateSpeed);
	}
}
