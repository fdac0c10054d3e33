/*
 * Keeps the direct children of this object in a name-keyed dictionary and turns them on or off by
 * name. ActivateUiPanel can show one panel alone or alongside the others. On a screen whose aspect
 * ratio rounds to 1.3, it then resets the scale of the failed panel or shifts the pause panel.
 * Subclasses may override Escape, which does nothing here, and Awake, which fills the dictionary;
 * an override of Awake must call base.Awake, or every lookup logs an error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/* PanelManager 최상위 클래스 */
public class UIPanelManager : MonoBehaviour, IQuitAction
{
    /// <summary>
    /// Filled once by Awake; Dictionary.Add throws on a duplicate key, so two children with the
    /// same name stop Awake.
    /// </summary>
    protected Dictionary<String, Transform> uiPanels = new Dictionary<String, Transform>();
    
    protected Transform myTrans;

    public virtual void Escape() { }

    public void ActivateUiPanel(string panelName, bool setRecursive = false)
    {
        ActivateUiPanel(panelName, setRecursive, false);
    }

    /// <summary>
    /// ui panel 하나만 활성화 시키고 나머지는 비활성화시킴
    /// </summary>
    /// <param name="panelName">활성화시킬 패널 이름</param>
    public void ActivateUiPanel(string panelName, bool setRecursive, bool isOnlyAcitve)
    {
        

        Transform tr = null;
        // In exclusive mode every registered panel is visited: the one whose name matches is shown
        // and all others are hidden.
        if(isOnlyAcitve)
        {
            foreach (Transform t in uiPanels.Values)
            {
                if (t.name == panelName)
                {
                    if (setRecursive)
                    {
                        t.gameObject.SetActiveRecursively(true);
                        // The panel is kept for the aspect fix only when it is shown recursively.
                        if(panelName.Equals("FailedPanel") || panelName.Equals("PauseMenuPanel"))
                        {
                            tr = t;
                        }
                    }
                    else
                    {
                        //set active -> recursive false이기 때문에, 자신만 활성화시됨
                        t.gameObject.SetActive(true);
                    }
                }
                else
                {
                    //나머지 UiPanel은 비활성화 시킴
                    t.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            SetActiveUiPanel(panelName, true, setRecursive);

            if(panelName.Equals("FailedPanel"))
            {
                // GameObject.Find returns only active objects, so this relies on SetActiveUiPanel
                // having just activated the panel.
                tr = GameObject.Find("FailedPanel").transform;
            }
            else if (panelName.Equals("PauseMenuPanel"))
            {
                tr = GameObject.Find("PauseMenuPanel").transform;
            }
        }

        //4 : 3 in
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        // Rounding both ratios to one decimal through a string lets nearby screens match 4:3:
        // 1024x768 gives 1.333, which becomes 1.3 and equals the rounded reference, while
        // 1920x1080 gives 1.8.
        aspectRatio = float.Parse(aspectRatio.ToString(".#"));
        float origianlRatio = float.Parse((1.3333334f).ToString(".#"));

        if (tr != null && aspectRatio == origianlRatio)
        {
            if (tr.name.StartsWith("Failed"))
            {
                tr.localScale = Vector3.one;
            }
            else if (tr.name.StartsWith("Pause"))
            {
                tr.transform.localPosition = new Vector3(-20.0f, 0f, 0f);
            }
        }

    }

    /// <summary>
    /// ui panel 하나를 비활성화시킴
    /// </summary>
    public void DeactivateUiPanel(string panelName)
    {
        SetActiveUiPanel(panelName, false, true);
    }
    public void SetActiveUiPanel(string panelName, bool state)
    {
        SetActiveUiPanel(panelName, state, false);
    }
    /// <summary>
    /// ui panel 하나만 지정한 state로 설정
    /// </summary>
    public void SetActiveUiPanel(string panelName, bool state, bool setRecursive)
    {
        Transform tr = null;
        // An unknown name only logs an error; nothing is thrown.
        if (uiPanels.TryGetValue(panelName, out tr))
        {
            if(setRecursive)
                tr.gameObject.SetActiveRecursively(state);
            else
                tr.gameObject.SetActive(state);
        }
        else
        {
            Debug.LogError(panelName + "is not exist Panel");
        } 
    }    

 

    /// <summary>
    /// 컨트롤 클래스 시작, 자식 panel을 변수에 모두 저장한다.
    /// </summary>
    protected virtual void Awake()
    {
        myTrans = transform;
        // Only direct children are registered, by name; grandchildren cannot be looked up.
        for (int i = 0; i < myTrans.childCount; i++)
        {
            Transform childTr = myTrans.GetChild(i);
            /* 자식 UI_panel을 모두 딕셔너리에 저장해둔다 */
            uiPanels.Add(childTr.name, childTr);
        }
    
    }


}
