/*
 * Each frame pins the panel's x to the first m_showPosX entry and refreshes every label from the
 * COMMON text list.
 */
using UnityEngine;

public class Xbox_HelpPanel : MonoBehaviour {


    public float[] m_showPosX;
    public UILabel[] UILabels;
    public int[] labelTextIndex;

    void Start () {
	
	}

    void Update()
    {
        transform.localPosition = new Vector3(m_showPosX[0], transform.localPosition.y, transform.localPosition.z);

        GameContext gc = GameContext.GetInstance;
        // labelTextIndex is matched to UILabels by index, so it needs at least as many entries as
        // UILabels.
        for (int i = 0; i < UILabels.Length; ++i)
            UILabels[i].text = gc.UIText.GetText(UITextData.LIST.COMMON , labelTextIndex[i]);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
