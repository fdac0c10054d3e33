using UnityEngine;

public class CreditScroll : MonoBehaviour {
	
	// move speed
	public Vector3 speed;
	
	// his own transform
	private Transform myTrans;
	
	// Use this for initialization
	void Start () {
		// cache transform
		myTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// World-space movement is scaled by frame time, so it stops when timeScale is 0.
		myTrans.position += speed*Time.deltaTime;
	}
}
