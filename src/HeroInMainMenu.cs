/*
 * Places and dresses the hero figure on the main menu. Awake caches the transform, builds the body
 * with SetCostume, starts the idle animation and fills per-theme tables of stage positions. It
 * runs in that order because SetCostume needs myTrans and ann. SetAnnePosition moves the figure to
 * a table entry and SetInitAnnePosition parks it at awayPosition. ResetAnnePosition hops it away
 * and back to annPosition, and the process flag reports that hop as running.
 */
using System;
using System.Collections;
using UnityEngine;

public class HeroInMainMenu : MonoBehaviour
{
	private Transform _kp;

	/// <summary>
	/// Stage positions are indexed by stage minus one: themes 1 to 3 hold 24 stages and theme 4
	/// holds 25.
	/// </summary>
	private Vector3[] T1AnnPos = new Vector3[24];

	private Vector3[] T2AnnPos = new Vector3[24];

	private Vector3[] T3AnnPos = new Vector3[24];

	private Vector3[] T4AnnPos = new Vector3[25];

	private Vector3 awayPosition = new Vector3(0f, 0f, 999f);

	private Vector3 annPosition = new Vector3(-1000f, -87.21205f, 230.6409f);

	/// <summary>
	/// Last position requested, encoded as theme * 100 + stage.
	/// </summary>
	private int currentHeroPosition;

	private FXFactory _fx;

	private HeroCostume costume = HeroCostume.DEFAULT;

	private bool process;

	private Transform ann;

	private Transform annRenderNode;

	private Transform annAniKeyNode;

	private Transform myTrans;

	/// <summary>
	/// Found on first use and cached; if the path is absent it stays null and is searched again on
	/// the next access.
	/// </summary>
	private Transform annKeyPoint
	{
		get
		{
			if (_kp == null)
			{
				_kp = myTrans.Find("ann_ani/ann_key_grp/ann_key_base");
			}
			return _kp;
		}
	}

	private FXFactory fxFactory
	{
		get
		{
			if (_fx == null)
			{
				_fx = GameObject.Find("FXFactory").GetComponent<FXFactory>();
			}
			return _fx;
		}
	}

	public void SetCostume(bool isFirstCall = false)
	{
		GameContext instance = GameContext.GetInstance;
		// An unchanged costume is skipped, except on the first call from Awake, when the body must
		// be built.
		if (!isFirstCall && costume == instance.WearsCostume)
		{
			return;
		}
		costume = instance.WearsCostume;

		// This replaces the worn costume with DEFAULT, so the default body is always built and the
		// check above compares the worn costume against DEFAULT.
		costume = HeroCostume.DEFAULT;

		if (annRenderNode != null)
		{
			// DestroyImmediate removes the old nodes now rather than at frame end, so the ann.Find
			// calls below cannot return the old groups.
			UnityEngine.Object.DestroyImmediate(annRenderNode.gameObject);
		}
		if (annAniKeyNode != null)
		{
			UnityEngine.Object.DestroyImmediate(annAniKeyNode.gameObject);
		}
		GameObject gameObject = GameObject.Find("ObjectFactory").GetComponent<ObjectFactory>().CreateCostumeShopHeroBody(costume);
		Transform transform = gameObject.transform;
		transform.localScale = myTrans.localScale;
		transform.parent = ann;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		// Re-parenting removes each child from the shell, so index 0 is always the next child; the
		// emptied shell is destroyed at the end.
		while (transform.childCount != 0)
		{
			transform.GetChild(0).parent = ann;
		}
		annRenderNode = ann.Find("ann_grp");
		annAniKeyNode = ann.Find("ann_key_grp");
		// GetComponentsInChildren includes annRenderNode itself, so the whole render group moves
		// to the ShadowBoth layer.
		Transform[] componentsInChildren = annRenderNode.GetComponentsInChildren<Transform>();
		foreach (Transform transform2 in componentsInChildren)
		{
			transform2.gameObject.layer = LayerMask.NameToLayer("ShadowBoth");
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public void SetAnnColor(Color color)
	{
		// Each renderer gets its own material instance on this access, so the colour only affects
		// this figure.
		Renderer[] componentsInChildren = myTrans.Find("ann_ani/ann_grp").GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			renderer.material.SetColor("_Color", color);
		}
	}

	public void SetAnnColor(float color_r, float color_g, float color_b)
	{
		SetAnnColor(new Color(color_r, color_g, color_b, 1f));
	}

	public bool GetAnimationProcess()
	{
		return process;
	}

	public void SetAnnePosition(int themeLevel, int stageLevel)
	{
		StartCoroutine(SetPosition(themeLevel, stageLevel));
	}

	public void SetInitAnnePosition()
	{
		StartCoroutine(SetInitPosition());
	}

	public void ResetAnnePosition()
	{
		// A call during a hop starts another ResetPosition. Both hops end at annPosition and clear
		// process.
		if (!process)
		{
			process = true;
			StartCoroutine(ResetPosition());
		}
		else
		{
			StopCoroutine("SetPosition");
			StartCoroutine(ResetPosition());
		}
	}

	private IEnumerator ResetPosition()
	{
		// The figure stays away for 0.1 s and back at annPosition for another 0.1 s before the
		// flag clears, about 0.2 s in all.
		myTrans.position = awayPosition;
		yield return new WaitForSeconds(0.1f);
		myTrans.position = annPosition;
		yield return new WaitForSeconds(0.1f);
		process = false;
	}

	private IEnumerator SetPosition(int themeLevel, int stageLevel)
	{
		GameContext instance = GameContext.GetInstance;
		myTrans.position = ReturnAnnPosition(themeLevel, stageLevel);
		yield return null;
	}

	private IEnumerator SetInitPosition()
	{
		myTrans.position = awayPosition;
		yield return null;
	}

	private Vector3 ReturnAnnPosition(int themeLevel, int stageLevel)
	{
		Vector3 vector = Vector3.zero;
		// Themes outside 1 to 4 give Vector3.zero. A stage below 1 or beyond the table length
		// throws IndexOutOfRangeException.
		switch (themeLevel)
		{
		case 1:
			vector = T1AnnPos[stageLevel - 1];
			break;
		case 2:
			vector = T2AnnPos[stageLevel - 1];
			break;
		case 3:
			vector = T3AnnPos[stageLevel - 1];
			break;
		case 4:
			vector = T4AnnPos[stageLevel - 1];
			break;
		}
		// For example, theme 2 stage 5 is stored as 205.
		currentHeroPosition = themeLevel * 100 + stageLevel;
		return vector;
	}

	private void InitAnnStageSelectPosition()
	{
		// Only the first 24 slots are zeroed; T4AnnPos[24] is set at the end.
		for (int i = 0; i < 24; i++)
		{
			T1AnnPos[i] = Vector3.zero;
			T2AnnPos[i] = Vector3.zero;
			T3AnnPos[i] = Vector3.zero;
			T4AnnPos[i] = Vector3.zero;
		}
		// Chained assignment copies the same Vector3 value into all four tables. Slots form a grid
		// of three columns by four rows at y 0, 27, 54.2 and 81.1. Slots 0-9 and 10-19 repeat the
		// same places, with 20/21 and 22/23 filling the third column of the second and fourth
		// rows.
		T1AnnPos[0] = (T2AnnPos[0] = (T3AnnPos[0] = (T4AnnPos[0] = new Vector3(-28.6f, 0f, 54.3f))));
		T1AnnPos[1] = (T2AnnPos[1] = (T3AnnPos[1] = (T4AnnPos[1] = new Vector3(-4.1f, 0f, 54.3f))));
		T1AnnPos[2] = (T2AnnPos[2] = (T3AnnPos[2] = (T4AnnPos[2] = new Vector3(28.3f, 0f, 54.3f))));
		T1AnnPos[3] = (T2AnnPos[3] = (T3AnnPos[3] = (T4AnnPos[3] = new Vector3(-25.3f, 27f, 54.3f))));
		T1AnnPos[4] = (T2AnnPos[4] = (T3AnnPos[4] = (T4AnnPos[4] = new Vector3(4.8f, 27f, 54.3f))));
		T1AnnPos[20] = (T2AnnPos[20] = (T3AnnPos[20] = (T4AnnPos[20] = new Vector3(34.9f, 27f, 54.3f))));
		T1AnnPos[5] = (T2AnnPos[5] = (T3AnnPos[5] = (T4AnnPos[5] = new Vector3(-33.6f, 54.2f, 54.3f))));
		T1AnnPos[6] = (T2AnnPos[6] = (T3AnnPos[6] = (T4AnnPos[6] = new Vector3(-1.8f, 54.2f, 54.3f))));
		T1AnnPos[7] = (T2AnnPos[7] = (T3AnnPos[7] = (T4AnnPos[7] = new Vector3(24.1f, 54.2f, 54.3f))));
		T1AnnPos[8] = (T2AnnPos[8] = (T3AnnPos[8] = (T4AnnPos[8] = new Vector3(-25.3f, 81.1f, 54.3f))));
		T1AnnPos[9] = (T2AnnPos[9] = (T3AnnPos[9] = (T4AnnPos[9] = new Vector3(4.1f, 81.1f, 54.3f))));
		T1AnnPos[21] = (T2AnnPos[21] = (T3AnnPos[21] = (T4AnnPos[21] = new Vector3(34.6f, 81.1f, 54.3f))));
		T1AnnPos[10] = (T2AnnPos[10] = (T3AnnPos[10] = (T4AnnPos[10] = new Vector3(-28.6f, 0f, 54.3f))));
		T1AnnPos[11] = (T2AnnPos[11] = (T3AnnPos[11] = (T4AnnPos[11] = new Vector3(-4.1f, 0f, 54.3f))));
		T1AnnPos[12] = (T2AnnPos[12] = (T3AnnPos[12] = (T4AnnPos[12] = new Vector3(28.3f, 0f, 54.3f))));
		T1AnnPos[13] = (T2AnnPos[13] = (T3AnnPos[13] = (T4AnnPos[13] = new Vector3(-25.3f, 27f, 54.3f))));
		T1AnnPos[14] = (T2AnnPos[14] = (T3AnnPos[14] = (T4AnnPos[14] = new Vector3(4.8f, 27f, 54.3f))));
		T1AnnPos[22] = (T2AnnPos[22] = (T3AnnPos[22] = (T4AnnPos[22] = new Vector3(34.9f, 27f, 54.3f))));
		T1AnnPos[15] = (T2AnnPos[15] = (T3AnnPos[15] = (T4AnnPos[15] = new Vector3(-33.6f, 54.2f, 54.3f))));
		T1AnnPos[16] = (T2AnnPos[16] = (T3AnnPos[16] = (T4AnnPos[16] = new Vector3(-1.8f, 54.2f, 54.3f))));
		T1AnnPos[17] = (T2AnnPos[17] = (T3AnnPos[17] = (T4AnnPos[17] = new Vector3(24.1f, 54.2f, 54.3f))));
		T1AnnPos[18] = (T2AnnPos[18] = (T3AnnPos[18] = (T4AnnPos[18] = new Vector3(-25.3f, 81.1f, 54.3f))));
		T1AnnPos[19] = (T2AnnPos[19] = (T3AnnPos[19] = (T4AnnPos[19] = new Vector3(4.1f, 81.1f, 54.3f))));
		T1AnnPos[23] = (T2AnnPos[23] = (T3AnnPos[23] = (T4AnnPos[23] = new Vector3(34.6f, 81.1f, 54.3f))));
		// Theme 4 gets its own top row: slots 21 and 23 move to x 26.8 and slot 24 adds a fourth
		// spot at x 36. The assignment to slots 9 and 19 writes values already there.
		T4AnnPos[9] = (T4AnnPos[19] = new Vector3(4.1f, 81.1f, 54.3f));
		T4AnnPos[21] = (T4AnnPos[23] = new Vector3(26.8f, 81.1f, 54.3f));
		T4AnnPos[24] = new Vector3(36f, 81.1f, 54.3f);
	}

	private void Awake()
	{
		myTrans = base.transform;
		myTrans.position = annPosition;
		ann = myTrans.Find("ann_ani");
		// ann must be found before SetCostume, which parents the new body under it.
		SetCostume(true);
		// Played once the body nodes have been moved under ann.
		ann.GetComponent<Animation>().Play("idle_main");
		InitAnnStageSelectPosition();
	}
}
