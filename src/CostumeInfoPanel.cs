using UnityEngine;

public class CostumeInfoPanel : MonoBehaviour
{
    /// <summary>
    /// Shown X is −40; the panel starts 100 units to the right and OnShow slides it to −40.
    /// </summary>
    [System.NonSerialized]
    private Vector3 m_vShowPos = new Vector3(-40f, -11f, 0f);

    private GameObject m_objPanel = null;
    private UIAnimation m_uiAnimation = null;
    private UIImageButton m_uiImageAnn = null;
    private UISprite m_spriteAnnCostume = null;
    private UILabel m_labelCostumeName = null;
    private UILabel m_labelCostumeDesc = null;

    private HeroCostume m_eCurrCostume = HeroCostume.DEFAULT;

    /// <summary>
    /// Child lookups are skipped when the panel is missing; the Update methods then return early on
    /// the null fields.
    /// </summary>
    public void OnInitialize( HeroCostume costume )
    {
		m_objPanel = GameObject.Find("CostumeInfoPanel");
		if( m_objPanel != null )
		{
			m_uiAnimation = m_objPanel.GetComponent<UIAnimation>();
			m_objPanel.transform.localPosition = new Vector3( m_vShowPos.x + 100, m_vShowPos.y, 0f );

			Transform objTransform = m_objPanel.transform.Find("Image_CostumeAnn");
			if( objTransform != null )
			{
				m_uiImageAnn = objTransform.gameObject.GetComponent<UIImageButton>();
				// Assumes Image_CostumeAnn has a Sprite_CostumeAnn child.
				m_spriteAnnCostume = objTransform.Find("Sprite_CostumeAnn").GetComponent<UISprite>();
			}

            // Assumes both text anchors exist under the panel.
            m_labelCostumeName = m_objPanel.transform.Find("Text_CostumeNamePos").GetComponentInChildren<UILabel>();
            m_labelCostumeDesc = m_objPanel.transform.Find("Text_CostumeDescPos").GetComponentInChildren<UILabel>();
	    }

		m_eCurrCostume = costume;
        UpdateCostume();
        UpdateCostumeName();
        UpdateCostumeDesc();
	}

	public void OnShow()
	{
        // The default outfit has no description, so the panel stays hidden.
        if (m_eCurrCostume == HeroCostume.DEFAULT)
        {
            return;
        }

		if( m_uiAnimation != null )
		{
			m_uiAnimation.MoveUI(
				new Vector3( m_vShowPos.x, m_vShowPos.y, 0f ),
				0.5f,
				iTween.EaseType.easeOutExpo,
				0f,
				"" );

			// Set after MoveUI starts, so OnHide sends the panel to X 105 (−40 + 145), not to
			// where it started.
			m_uiAnimation.originalPos = new Vector3( m_vShowPos.x + 145, m_vShowPos.y, 0f );
		}
	}

	public void OnHide()
	{
		if( m_uiAnimation != null )
		{
			// Stops tweens on this object before the reverse move, so a show still running cannot
			// override the hide.
			iTween.Stop( this.gameObject );

			m_uiAnimation.BackToOrinalPostion( 0.5f, iTween.EaseType.easeOutQuint );
		}
	}

    private void UpdateCostume()
    {
        if (m_uiImageAnn == null || m_spriteAnnCostume == null)
        {
            return;
        }

        switch (m_eCurrCostume)
        {
            case HeroCostume.HIGHSCHOOLGIRL:
                // All three button states use one image, so hover and press do not change it.
                m_uiImageAnn.normalSprite = "UI_ModeDescription_Schoolgirl";
                m_uiImageAnn.hoverSprite = "UI_ModeDescription_Schoolgirl";
                m_uiImageAnn.pressedSprite = "UI_ModeDescription_Schoolgirl";

                m_spriteAnnCostume.spriteName = "UI_ModeDescription_Schoolgirl";
                break;
            case HeroCostume.MILITARYGIRL:
                m_uiImageAnn.normalSprite = "UI_ModeDescription_Military";
                m_uiImageAnn.hoverSprite = "UI_ModeDescription_Military";
                m_uiImageAnn.pressedSprite = "UI_ModeDescription_Military";

                m_spriteAnnCostume.spriteName = "UI_ModeDescription_Military";
                break;
            case HeroCostume.SCIENTIST:
                m_uiImageAnn.normalSprite = "UI_ModeDescription_Scientist";
                m_uiImageAnn.hoverSprite = "UI_ModeDescription_Scientist";
                m_uiImageAnn.pressedSprite = "UI_ModeDescription_Scientist";

                m_spriteAnnCostume.spriteName = "UI_ModeDescription_Scientist";
                break;
            case HeroCostume.ENGINEER:
                m_uiImageAnn.normalSprite = "UI_ModeDescription_Engineer";
                m_uiImageAnn.hoverSprite = "UI_ModeDescription_Engineer";
                m_uiImageAnn.pressedSprite = "UI_ModeDescription_Engineer";

                m_spriteAnnCostume.spriteName = "UI_ModeDescription_Engineer";
                break;
        }
    }

    private void UpdateCostumeName()
    {
        if (m_labelCostumeName == null)
        {
            return;
        }

        GameContext gameContext = GameContext.GetInstance;

        // Each outfit's name and description are consecutive text IDs, with name ending in 1 and
        // description in 2, in blocks of ten from 901; an unlisted outfit leaves the label as it
        // was.
        int nTextNum = 0;
        switch (m_eCurrCostume)
        {
            case HeroCostume.HIGHSCHOOLGIRL:
                nTextNum = 901;
                break;
            case HeroCostume.MILITARYGIRL:
                nTextNum = 911;
                break;
            case HeroCostume.SCIENTIST:
                nTextNum = 921;
                break;
            case HeroCostume.ENGINEER:
                nTextNum = 931;
                break;
            default:
                return;
        }

        m_labelCostumeName.text = gameContext.UIText.GetText(UITextData.LIST.MAINMENU, nTextNum);
        m_labelCostumeName.color = new Color(1f, 1f, 1f, 1f);
    }

    private void UpdateCostumeDesc()
    {
        if (m_labelCostumeDesc == null)
        {
            return;
        }

        GameContext gameContext = GameContext.GetInstance;

        int nTextNum = 0;
        switch (m_eCurrCostume)
        {
            case HeroCostume.HIGHSCHOOLGIRL:
                nTextNum = 902;
                break;
            case HeroCostume.MILITARYGIRL:
                nTextNum = 912;
                break;
            case HeroCostume.SCIENTIST:
                nTextNum = 922;
                break;
            case HeroCostume.ENGINEER:
                nTextNum = 932;
                break;
            default:
                return;
        }
        m_labelCostumeDesc.text = gameContext.UIText.GetText(UITextData.LIST.MAINMENU, nTextNum);
        m_labelCostumeDesc.color = new Color(1f, 1f, 1f, 1f);
    }
}
