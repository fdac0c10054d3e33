/*
 * Pressing G tweens the object to targetPos with DOTween, and R snaps it back to its Awake
 * position. When lookTraget is set, the object faces it every frame.
 */
using UnityEngine;
using DG.Tweening;

public class CameraWork : MonoBehaviour {

	public Vector3 originPos;
	public Vector3 targetPos;
	public float duration;
	public Ease easeType;
	public Transform lookTraget;

	void Awake () {

		originPos = transform.position;
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.G)) {
			transform.DOMove(targetPos,duration).SetEase(easeType);
				} else if(Input.GetKeyDown (KeyCode.R)) {
			transform.position = originPos;
		}

		if (lookTraget != null) {
			transform.LookAt (lookTraget);
				}
	}
}
