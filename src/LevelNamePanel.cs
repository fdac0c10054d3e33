/*
 * Shows the current stage's name on a sliding panel. ShowLevelName fills the label from the shared
 * stage-name table and starts NamePanelMove, which disables buttons, slides the panel to
 * showPosition, waits, slides it back, and schedules the buttons to re-enable. HideNamePanel
 * retracts the panel quickly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelNamePanel : MonoBehaviour
{
    Transform myTrans;
    UILabel label;
    Vector3 showPosition = new Vector3(0.0f, -18.0f, 10.0f);

    UIAnimation myAni;

    void Awake()
    {
        myTrans = transform;
        label = myTrans.GetComponentInChildren<UILabel>();
        myAni = myTrans.GetComponent<UIAnimation>();
    }

    void SetLevelName(int themeLevel, int stageLevel)
    {
        GameContext gameContext = GameContext.GetInstance;
        // The name is looked up by theme and stage level.
        label.text = gameContext.stageName.GetName(themeLevel, stageLevel);
    }

    /// <summary>
    /// Shows the level name. Lv_Theme. 
    /// </summary>
    public void ShowLevelName()
    {
        GameContext gameContext = GameContext.GetInstance;
        SetLevelName(gameContext.ThemeLevel, (int)gameContext.stageLevel);
        StartCoroutine(NamePanelMove());
    }

    public void HideNamePanel()
    {
        // This retract takes 0.1 s, much faster than the 1 s retract at the end of NamePanelMove.
        myAni.BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
    }

    IEnumerator NamePanelMove()
    {
		GameContext gc = GameContext.GetInstance;
		gc.UIButtonController.SetButtonEnabled(false, false, 0.5f);	//애니메이션 시간이 지날때까지 버튼을 끈다.

		myAni.MoveUI(showPosition, 1.0f, iTween.EaseType.easeInExpo, 1.0f);
        // The four seconds are counted from when the move is started, not from when it ends.
        yield return new WaitForSeconds(4f);
        myAni.BackToOrinalPostion(1.0f, iTween.EaseType.easeOutQuint);

		gc.UIButtonController.SetButtonEnabled(true, true, 1.3f);	//타이밍 잘 맞춰서 버튼을 다시 활성화한다.

		// Yielding 0 waits one more frame before the coroutine ends.
		yield return 0;
    }
}
