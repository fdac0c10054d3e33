/*
 * Controls the main menu's top bar and back button. Awake finds both through GameObject.Find,
 * localises the back label and sizes the bar for the screen ratio. Fade runs FadeBar on the bar's
 * _TintColor alpha. The MoveInByName and MoveOutByName helpers tween the bar to pos_Bar or back to
 * its original position.
 */
using System.Collections;
using UnityEngine;

public class GeneralPanel : MonoBehaviour
{
	private UIAnimation ani_Back;

	private UIAnimation ani_Bar;

	private UILabel backBox;

	private Vector3 pos_Back = new Vector3(42.45f, -20f, 50f);

	private GameObject shopGlow;

	private Vector3 pos_Bar = new Vector3(0f, 29f, 53f);

	private void Awake()
	{
		Initialization();
	}

	public void Fade(bool onoff)
	{
		StartCoroutine(FadeBar(onoff));
	}

	public void MoveIn()
	{
		MoveInByName("Back");
	}

	public void MoveOut()
	{
		MoveOutByName("Back");
	}

	/// <summary>
	/// Only the name "Bar" moves anything. "Back" and any other name return without a tween, so
	/// MoveIn and MoveOut leave everything in place.
	/// </summary>
	public void MoveInByName(string name)
	{
		if (name != "Back")
		{
			if (name != "Bar")
			{
				return;
			}
			ani_Bar.MoveUI(pos_Bar, 1f, iTween.EaseType.easeInExpo, 0f, "");
		}
	}

	public void MoveOutByName(string name)
	{
		if (name != "Back")
		{
			if (name != "Bar")
			{
				return;
			}
			ani_Bar.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		}
	}

	private void Initialization()
	{
		ani_Back = GameObject.Find("BackButton").GetComponent<UIAnimation>();
		ani_Bar = GameObject.Find("MainUI_bar").GetComponent<UIAnimation>();

		int height = Screen.height;
		int width = Screen.width;

		this.backBox = GameObject.Find("BackButton").GetComponentInChildren<UILabel>();
		this.backBox.text = GameContext.GetInstance.UIText.GetText(this.backBox.gameObject, UITextData.LIST.COMMON, 17);

		// The bar is 512 wide on ratios that GetRes4_3 accepts and 600 wide otherwise; height and
		// depth stay the same.
		if (GetRes4_3(height, width))
		{
			ani_Bar.transform.localScale = new Vector3(512, 64, 0.1f);
		}
		else
		{
			ani_Bar.transform.localScale = new Vector3(600, 64, 0.1f);
		}
	}

	private bool GetRes4_3(int height, int width)
	{
		// Integer division: 1024x768 gives 3072/768 = 4 (true) and 1920x1080 gives 5 (false).
		// 1280x800 also gives 4, so any ratio from 4:3 up to just under 5:3 counts.
		if ((width * 3) / height == 4)
			return true;
		else
			return false;
	}

	private IEnumerator FadeBar(bool onoff)
	{
		Color tmpColor = Color.white;

		if (!onoff)
		{
			// Fade out: alpha drops by 0.12 per frame until it reaches or passes 0, and is then
			// clamped to exactly 0.
			while (ani_Bar.gameObject.GetComponent<Renderer>().material.GetColor("_TintColor").a > 0f)
			{
				tmpColor = ani_Bar.gameObject.GetComponent<Renderer>().material.GetColor("_TintColor");
				tmpColor.a -= 0.12f;
				ani_Bar.gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", tmpColor);
				yield return 0;
			}
			tmpColor = ani_Bar.gameObject.GetComponent<Renderer>().material.GetColor("_TintColor");
			tmpColor.a = 0f;
			ani_Bar.gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", tmpColor);
		}
		else
		{
			// Fade in stops at 0.5, not 1. From 0 the alpha runs 0.12, 0.24, 0.36, 0.48 and 0.60,
			// and is then set back to 0.5.
			while (ani_Bar.gameObject.GetComponent<Renderer>().material.GetColor("_TintColor").a < 0.5f)
			{
				tmpColor = ani_Bar.gameObject.GetComponent<Renderer>().material.GetColor("_TintColor");
				tmpColor.a += 0.12f;
				ani_Bar.gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", tmpColor);
				yield return 0;
			}
			tmpColor = ani_Bar.gameObject.GetComponent<Renderer>().material.GetColor("_TintColor");
			tmpColor.a = 0.5f;
			ani_Bar.gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", tmpColor);
		}
	}
}
