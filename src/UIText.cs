/*
 * Each time the object is enabled, sets the UILabel to localized text looked up by textType and
 * textID; an ID of 0 skips it.
 */
using UnityEngine;
using DG.Tweening;

public class UIText : MonoBehaviour {

    public UITextData.LIST textType;
    public int textID;
    UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
        
    }

    void OnEnable()
    {
        if (textID != 0)
            label.text = GameContext.GetInstance.UIText.GetText(label.gameObject, textType, textID);
    }

}
