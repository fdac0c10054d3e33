using UnityEngine;

public class BGFX_updateGrass : MonoBehaviour {

	public float intensity;
	public float speed;
	public float offset;
	public AnimationCurve movement;


	private Material mat;

	// Use this for initialization
	void Start () {
		mat = GetComponent<Renderer>().material;
		// The inspector offset is always replaced with a random phase in 0 to 1.
		offset = Random.Range(0f,1f);
	}
	
	// Update is called once per frame
	void Update () {
		// The curve is sampled at real time times speed.
		mat.SetFloat("_movement",movement.Evaluate(Time.realtimeSinceStartup*speed+offset)*intensity);
	}

	void OnDestroy() {
		mat = null;
	}
}
