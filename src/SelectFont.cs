/*
 * Applies the localized font to this object's UILabel when it is enabled, and again every frame
 * while UIText.ChangedManualiy is set; those later passes also reload the text from the stored
 * list and line number.
 */
using UnityEngine;
using System.Collections;

public class SelectFont : MonoBehaviour {

    UILabel label;
    UITextData.LIST textType;
    int textNum;

    bool uiText;

    void OnEnable()
    {
        SetUIFonts();
    }

    void LateUpdate()
    {
        if (GameContext.GetInstance.UIText.ChangedManualiy)
            SetUIFonts(false);
    }

    void SetUIFonts(bool init = true)
    {
        GameContext gameContext = GameContext.GetInstance;

        label = this.gameObject.GetComponent<UILabel>();
        LocalizeStringData font = GameObject.Find("FontFactory").GetComponent<LocalizeStringData>();
        
        label.font = font.UILabelFont.GetComponent<UIFont>();
        // A textNum of 0 means SetTextNumber was never called, so the current text is kept.
        if (!init && textNum != 0)
            label.text = gameContext.UIText.GetText(gameObject, textType, textNum);

        if (GameContext.GetInstance.UIText.ChangedManualiy)
            StartCoroutine(FontChangeComplete());
        
    }

    /// <summary>
    /// Clearing the shared flag after 0.2 seconds ends the refresh for every label.
    /// </summary>
    IEnumerator FontChangeComplete()
    {
        yield return new WaitForSeconds(0.2f);
        GameContext.GetInstance.UIText.ChangedManualiy = false;
    }

    public void SetTextNumber(UITextData.LIST listType, int lineNum)
    {
        textType = listType;
        textNum = lineNum;
    }

    public void SetText(string setText, float maxLabelWidth = 0)
    {
        label.text = setText;

        // Two characters are cut and "..." is added, then the character before the dots is dropped
        // until the label fits; for example "Settings" becomes "Settin..." then "Setti...". label
        // is set in SetUIFonts, so OnEnable must have run first.
        if (maxLabelWidth != 0 && label.relativeSize.x > maxLabelWidth)
        {
            string append = setText.Remove(setText.Length - 2) + "...";
            label.text = append;

            while (label.relativeSize.x > maxLabelWidth)
            {
                append = append.Remove(append.Length - 4, 1);
                label.text = append;
            }
        }
    }
}
