/*
 * Scrolls texture offsets over real time for each property named in texNames. Start randomises the
 * chosen starting offsets and caches the renderer. Update recomputes the offset each frame and
 * writes it to a per-object material instance or to the shared material.
 */
using UnityEngine;

public class BGFX_textScroll : MonoBehaviour {

	// u、v方向的速度
	public float USpeed;
	public float VSpeed;

	// 偏移量
	public float uOffset;
	public float vOffset;

	// 是不是u、v方向的偏移量是随机的
	public bool randomStartOffsetU;
	public bool randomStartOffsetV;

	// 如果打开，将影响所有用此材质的物体，否则新生成材质

	// uv方向名字
	public string[] texNames = {"_MainTex"};
	// uv偏移量
	private Vector2 offset;
	private float uOff;
	private float vOff;

	public bool sharedMat;
	private Renderer myRender;

	// Use this for initialization
	void Start () {

		// 偏移
		if (randomStartOffsetU) {
			uOffset += Random.Range (0f, 1f);
		}
		if (randomStartOffsetV) {
			vOffset += Random.Range (0f, 1f);
		}

		myRender = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Wrapped into one tile. With offset 0.2, speed 0.5 and 3 s elapsed, the result is 1.7 % 1
		// = 0.7. Negative sums stay negative.
		uOff = (uOffset + USpeed * Time.realtimeSinceStartup) % 1f;
		vOff = (vOffset + VSpeed * Time.realtimeSinceStartup) % 1f;
		offset = new Vector2(uOff, vOff);
		if (!sharedMat) {
			for(int i=0;i<texNames.Length;i++) {
				myRender.material.SetTextureOffset(texNames[i],offset);
			}
		} else {
			for(int i=0;i<texNames.Length;i++) {
				myRender.sharedMaterial.SetTextureOffset(texNames[i],offset);
			}
		}
	}

	void OnDestroy () {

		myRender = null;
	}
}
