/*
 * Wraps one button object found in the scene by name, and caches its UIAnimation, UISprite,
 * UILabel, UIImageButton and "Highlight" child. Initialize must run first: it stores a target
 * position and parks the object 200 units below it. OnShow slides the button up to the target and
 * turns its collider on, and OnHide sends it back and turns the collider off. The button's look
 * switches either between a fixed on/off sprite pair or by index into a list given through
 * SetStrSpriteCycle.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionButton
{
	/// <summary>
	/// Resting local position the button slides to; while hidden it sits 200 below, e.g. (0, 50, 0)
	/// is parked at (0, -150, 0).
	/// </summary>
	private Vector3 m_vPosition = new Vector3(0f, 0f, 0f);

	private string m_strSpriteNameOn = "SpriteNameOn";

	private string m_strSpriteNameOff = "SpriteNameOff";

	public UIAnimation m_aniButtonAnimation;

	private UISprite m_spriteButtonImage;

	private UILabel m_labelButtonText;

	public GameObject m_objButton;

	private GameObject m_objHighLight;

	private UIImageButton m_uiImageButton;

	/// <summary>
	/// Sprite names for CycleSwitch; it must be set before CycleSwitch is called, and indices must
	/// fall inside it.
	/// </summary>
	private List<string> m_strSpriteCycle;

	private RaycastHit m_raycastHit;

	public Vector3 Position
	{
		set
		{
			this.m_vPosition = value;
		}
		get
		{
			return m_vPosition;
		}
	}

	public string GetName()
	{
		if (m_objButton != null)
		{
			return m_objButton.name;
		}
		// Fallback when Initialize has not found an object, so callers always get a string.
		return "NoObject";
	}

	public GameObject GetLabelObject()
	{
		if (m_labelButtonText == null)
		{
			return null;
		}
		return m_labelButtonText.gameObject;
	}

	public void ResetPosition()
	{
		if (m_objButton != null)
		{
			// Uses the same 200 offset as Initialize, so the next OnShow slides up again from
			// below.
			m_objButton.transform.localPosition = new Vector3(m_vPosition.x, m_vPosition.y - 200f, m_vPosition.z);
		}
	}

	public void OnShow()
	{
		OnEnable(false);
		m_aniButtonAnimation.MoveUI(m_vPosition, 1f, iTween.EaseType.easeOutExpo, 0f, "");
		OnEnable(true);
		// After showing, the collider is left on and the highlight off.
		SetFocus(false);
	}

	/// <summary>
	/// Toggles only the BoxCollider on the button object itself; colliders on children are not
	/// touched, and nothing happens before Initialize.
	/// </summary>
	public void OnEnable(bool bIsEnable)
	{
		if (m_objButton != null)
		{
			BoxCollider component = m_objButton.GetComponent<BoxCollider>();
			if (component != null)
			{
				component.enabled = bIsEnable;
			}
		}
	}

	public void OnHide()
	{
		m_aniButtonAnimation.BackToOrinalPostion(2f, iTween.EaseType.easeOutExpo);
		OnEnable(false);
	}

	public void SetButtonText(string strText)
	{
		if (m_labelButtonText != null)
		{
			m_labelButtonText.text = strText;
		}
	}

	public void SetButtonSprite(string strSpriteName)
	{
		if (m_spriteButtonImage != null)
		{
			m_spriteButtonImage.spriteName = strSpriteName;
		}
	}

	/// <summary>
	/// Fetches localized text from the common list at nTextIndex, using the label's object, then
	/// passes it to the string overload. That overload finds the components again and stores the
	/// sprite names and position.
	/// </summary>
	public void Initialize(string strButtonName, int nTextIndex, Vector3 vPos, string strSpriteNameOn, string strSpriteNameOff)
	{
		m_objButton = GameObject.Find(strButtonName);
		if (m_objButton != null)
		{
			m_aniButtonAnimation = m_objButton.GetComponent<UIAnimation>();
			m_spriteButtonImage = m_objButton.GetComponentInChildren<UISprite>();
			m_labelButtonText = m_objButton.GetComponentInChildren<UILabel>();
			m_uiImageButton = m_objButton.GetComponentInChildren<UIImageButton>();
			m_objHighLight = m_objButton.transform.Find("Highlight").gameObject;
			string text = GameContext.GetInstance.UIText.GetText(m_labelButtonText.gameObject, UITextData.LIST.COMMON, nTextIndex);
			Initialize(strButtonName, text, vPos, strSpriteNameOn, strSpriteNameOff);
		}
	}

	/// <summary>
	/// If no object has that name, every cached field keeps its earlier value.
	/// </summary>
	public void Initialize(string strButtonName, string strBtnText, Vector3 vPos, string strSpriteNameOn, string strSpriteNameOff)
	{
		m_objButton = GameObject.Find(strButtonName);
		if (m_objButton != null)
		{
			m_aniButtonAnimation = m_objButton.GetComponent<UIAnimation>();
			m_spriteButtonImage = m_objButton.GetComponentInChildren<UISprite>();
			m_labelButtonText = m_objButton.GetComponentInChildren<UILabel>();
			m_uiImageButton = m_objButton.GetComponentInChildren<UIImageButton>();
			m_objHighLight = m_objButton.transform.Find("Highlight").gameObject;
			m_strSpriteNameOn = strSpriteNameOn;
			m_strSpriteNameOff = strSpriteNameOff;
			m_vPosition = vPos;
			m_objButton.transform.localPosition = new Vector3(m_vPosition.x, m_vPosition.y - 200f, m_vPosition.z);
			GameContext instance = GameContext.GetInstance;
			SetButtonText(strBtnText);
		}
	}

	public void SetStrSpriteCycle(List<string> strSpriteCycle)
	{
		m_strSpriteCycle = strSpriteCycle;
	}

	public void SetFocus(bool bIsFocus)
	{
		if (m_objHighLight != null)
		{
			m_objHighLight.SetActive(bIsFocus);
		}
	}

	/// <summary>
	/// Puts one name on the displayed sprite and on all three button states, so hover and press
	/// never swap the look. Does nothing if there is no UISprite child.
	/// </summary>
	public void ToggleOnOff(bool bIsOn)
	{
		Debug.Log("ToggleOnOff : " + bIsOn);
		if (m_spriteButtonImage != null)
		{
			if (bIsOn)
			{
				m_spriteButtonImage.spriteName = m_strSpriteNameOn;
				if (m_uiImageButton != null)
				{
					m_uiImageButton.normalSprite = m_strSpriteNameOn;
					m_uiImageButton.hoverSprite = m_strSpriteNameOn;
					m_uiImageButton.pressedSprite = m_strSpriteNameOn;
				}
			}
			else
			{
				m_spriteButtonImage.spriteName = m_strSpriteNameOff;
				if (m_uiImageButton != null)
				{
					m_uiImageButton.normalSprite = m_strSpriteNameOff;
					m_uiImageButton.hoverSprite = m_strSpriteNameOff;
					m_uiImageButton.pressedSprite = m_strSpriteNameOff;
				}
			}
		}
	}

	/// <summary>
	/// With a cycle of ["A","B","C"], index 1 shows "B" in the sprite and in every button state.
	/// </summary>
	public void CycleSwitch(int switchIndex)
	{
		Debug.Log("CycleSwitch : " + switchIndex);
		if (m_spriteButtonImage != null)
		{
			m_spriteButtonImage.spriteName = m_strSpriteCycle[switchIndex];
			if (m_uiImageButton != null)
			{
				m_uiImageButton.normalSprite = m_strSpriteCycle[switchIndex];
				m_uiImageButton.hoverSprite = m_strSpriteCycle[switchIndex];
				m_uiImageButton.pressedSprite = m_strSpriteCycle[switchIndex];
			}
		}
	}
}
