/*
 * Fills a public table with 1000 random values from 0 to 1 in Awake.
 */
using UnityEngine;

public class BGFX_common : MonoBehaviour {

	// y偏移随机表
	[HideInInspector]
	public float[] BGFX_randomTable;

	void Awake () {
		// 初始化随机表
		BGFX_randomTable = new float[1000];
		for(int i=0;i<1000;i++) {
			BGFX_randomTable[i] = Random.Range(0f,1f);
		}
	}
	
}
