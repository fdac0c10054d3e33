/*
 * Drives a named back-button object in the scene. Initialize must run first: it caches the
 * button's animation, gamepad icon and label, and parks the button 75 units above its rest
 * position. OnShow slides the button to that rest position, and OnHide calls the animation's
 * return-to-original move. ShowXBoxIcon switches between the icon and localized text.
 */
using UnityEngine;

public class BackButton
{
    private GameObject m_objBackButton;
    private GameObject m_objXBoxIcon;
    private UIAnimation m_aniBtnAnimation;

    private UILabel m_labelButtonText;

    /// <summary>
    /// This is the resting position; Initialize parks the button at y = -30 + 75 = 45.
    /// </summary>
    private Vector3 m_vPosition = new Vector3(50.0f, -30.0f, 50.0f);

    public void Initialize(string strObjectName)
    {
        m_objBackButton = GameObject.Find(strObjectName);
        // If the name is not found, every field stays null, and the other methods then do nothing.
        if (m_objBackButton != null)
        {
            m_aniBtnAnimation = m_objBackButton.GetComponent<UIAnimation>();
            // UITab에 따라서 위치조정될 것이므로 위로 움직여 놓는다.
            m_objBackButton.transform.localPosition = new Vector3(
                m_vPosition.x,
                m_vPosition.y + 75.0f,
                m_vPosition.z
            );
            m_objXBoxIcon = m_objBackButton.transform.Find("XBox_LeftArrow").gameObject;
            m_labelButtonText = m_objBackButton.GetComponentInChildren<UILabel>();
        }
    }

    public void OnShow()
    {
        if (m_aniBtnAnimation != null)
        {
            m_aniBtnAnimation.MoveUI(m_vPosition, 1.0f, iTween.EaseType.easeOutExpo);
        }
    }

    public void OnHide()
    {
        if (m_aniBtnAnimation != null)
        {
            m_aniBtnAnimation.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutExpo);
        }
    }

    public void ShowXBoxIcon(bool bIsShow)
    {
        if (m_objXBoxIcon != null)
        {
            m_objXBoxIcon.SetActive(bIsShow);

			// The label is cleared while the icon is visible, so the icon replaces the text.
			if (m_labelButtonText != null)
			{
				if(bIsShow)
				{
					m_labelButtonText.text = "";
				}
				else
				{
					// When the icon is hidden, the label shows the localized common "back" text.
					m_labelButtonText.text = GameContext.GetInstance.UIText.GetText(UITextData.LIST.COMMON, (int)UITextData.COMMON.UI_BACK);
				}
			}
        }
    }
}
