/*
 * Shows or hides the renderer from a looping curve: any nonzero curve value counts as visible and
 * zero hides it. The start position is random.
 */
using UnityEngine;

public class eye_Blink : MonoBehaviour {

	public float speed = 1;
	public AnimationCurve alphaCurve;


	private float pos;
    private Renderer muRender;

	void Awake () {
        pos = Random.Range(0f, (float)alphaCurve.length);
        alphaCurve.preWrapMode = WrapMode.Loop;
        alphaCurve.postWrapMode = WrapMode.Loop;
    }
	
	void Start () {
		
		muRender = (Renderer)GetComponent<Renderer>();
	}
	
	void Update () {
		
		pos += speed * Time.deltaTime;

		muRender.enabled = System.Convert.ToBoolean(alphaCurve.Evaluate(pos));
	}
}
