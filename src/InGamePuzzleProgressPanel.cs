/*
 * Shows a theme's puzzle progress as a bar with three reward marks at 36, 72 and 108 puzzles.
 * UpdatePuzzleDatas(theme) reads the saved count from the save data, sets the reward flags from
 * the stage just played, and redraws every icon, label and the bar. UpdateToNextPuzzleDatas then
 * animates from the current count to a new one in a coroutine and grants at most one reward per
 * call. The counts and the three flags are shared state: they drive the remaining-count label, the
 * next-present icon and the on/off sprites. Awake must run before any refresh, because the cached
 * panel objects are used without null checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGamePuzzleProgressPanel : MonoBehaviour
{
    public bool IsEnableCostume {
        get
        {
            return bIsEnableCostume;
        }
    }

    public bool IsUnLockNextTheme {
        get
        {
            return bIsUnLockNextTheme;
        }
    }

    public bool IsClearPerfect {
        get
        {
            return bIsClearPerfect;
        }
    }
    /// <summary>
    /// Returns early when the count is unchanged, so no animation or reward runs twice for the same
    /// value.
    /// </summary>
    public void UpdateToNextPuzzleDatas(int nNextPuzzleCount)
    {
        nPuzzleCount_Next = nNextPuzzleCount;
        if(nPuzzleCount_Next == nPuzzleCount_Current)
        {
            return;
        }

        StartCoroutine(PlayPanelUpdateToNext());
    }

    /// <summary>
    /// The order is: wait 1s, tween the bar over 1s, wait 1s for it to finish, then check the first
    /// unmet reward. The else-if chain means a jump such as 30 to 80 only grants the costume in
    /// this call.
    /// </summary>
    private IEnumerator PlayPanelUpdateToNext()
    {
        yield return new WaitForSeconds(1.0f);
        // Progress Bar 이동.
        GameObject objProgressBar = GameObject.Find("Image_PuzzleProgressBar");
        if (objProgressBar != null)
        {
            // Example: 40 of 108 gives a scale of about 0.37; counts above 108 are capped at a
            // full bar.
            float fRate = ((float)nPuzzleCount_Next / (float)nPuzzleCount_Total);
            if(fRate > 1.0f)
            {
                fRate = 1.0f;
            }
            Vector3 vScale = new Vector3(fRate, 1.0f, 1.0f);
            iTween.ScaleTo(objProgressBar, iTween.Hash("scale", vScale, "time", 1.0f, "easeType", iTween.EaseType.easeInQuart));
        }

        yield return new WaitForSeconds(1.0f);
        if (bIsEnableCostume == false && nPuzzleCount_Next >= nPuzzleCount_EnableCostume)
        {
            SetPanelObjectSprite("PuzzleIconCostumeSprite", "ProgressBar_IconCostume_on");
            // The effect is shown before the flag is set, because ShowEffectGetPresent repeats
            // this same flag test to pick its position. UpdateCurrentPuzzleCount comes after the
            // flag is set, so the label then counts toward 72; for example, at 40 it shows 32.
            ShowEffectGetPresent(nPuzzleCount_Next);
            bIsEnableCostume = true;
            UpdateCurrentPuzzleCount(nPuzzleCount_Next);
            int nThemeNumber = nCurrentThemeLevel + 1;
            string strSprieName = "ProgressBar_IconT" + nThemeNumber.ToString();
            SetPanelObjectSprite("Image_IconNextPresentSprite", strSprieName);
        }
        else if (bIsUnLockNextTheme == false && nPuzzleCount_Next >= nPuzzleCount_UnLockNextTheme)
        {
            int nThemeNumber = nCurrentThemeLevel + 1;
            string strSprieName = "ProgressBar_IconT" + nThemeNumber.ToString() + "_on";
            SetPanelObjectSprite("PuzzleIconUnlockNextThemeSprite", strSprieName);
            ShowEffectGetPresent(nPuzzleCount_Next);
            bIsUnLockNextTheme = true;
            UpdateCurrentPuzzleCount(nPuzzleCount_Next);
            SetPanelObjectSprite("Image_IconNextPresentSprite", "ProgressBar_Mystery");
        }
        else if (bIsClearPerfect == false && nPuzzleCount_Next >= nPuzzleCount_Total)
        {
            SetPanelObjectSprite("PuzzleIconMysterySprite", "ProgressBar_Mystery_on");
            ShowEffectGetPresent(nPuzzleCount_Next);
            bIsClearPerfect = true;
            // Reaching 108 switches the panel to its perfect layout, which hides the count, arrow
            // and next-present icons.
            RefreshProgressPanel(true);
            SetPanelObjectSprite("Image_IconNextPresentSprite", "None");
        }

        yield return new WaitForSeconds(0.1f);
        // The current count is only updated after the short final wait, so another call made
        // during the animation still compares against the old value.
        nPuzzleCount_Current = nPuzzleCount_Next;
    }
    /// <summary>
    /// Uses the same threshold order as the coroutine and returns quietly if "FXFactory" or its
    /// component is missing. It spawns effect index 2 at an x of -165, -140 or -110 for the
    /// costume, next-theme or mystery mark, and scales it up eight times.
    /// </summary>
    private void ShowEffectGetPresent(int nNextPuzzleCount)
    {
        GameObject objFXFactory = GameObject.Find("FXFactory");
        if (objFXFactory == null)
            return;

        FXFactory FXF = objFXFactory.GetComponent<FXFactory>();
        if (FXF == null)
            return;
        
        if (bIsEnableCostume == false && nNextPuzzleCount >= nPuzzleCount_EnableCostume)
        {
            Vector3 vPos = new Vector3(- 165.0f, -40.0f, 40.0f);
            GameObject objEffect = Instantiate(FXF.MainMenuUIEffects[2], vPos, Quaternion.identity) as GameObject;
            if (objEffect != null)
            {
                objEffect.transform.localScale *= 8.0f;
            }
        }
        else if (bIsUnLockNextTheme == false && nNextPuzzleCount >= nPuzzleCount_UnLockNextTheme)
        {
            Vector3 vPos = new Vector3(-140.0f, -40.0f, 40.0f);
            GameObject objEffect = Instantiate(FXF.MainMenuUIEffects[2], vPos, Quaternion.identity) as GameObject;
            if (objEffect != null)
            {
                objEffect.transform.localScale *= 8.0f;
            }
        }
        else if (bIsClearPerfect == false && nNextPuzzleCount >= nPuzzleCount_Total)
        {
            Vector3 vPos = new Vector3(-110.0f, -40.0f, 40.0f);
            GameObject objEffect = Instantiate(FXF.MainMenuUIEffects[2], vPos, Quaternion.identity) as GameObject;
            if (objEffect != null)
            {
                objEffect.transform.localScale *= 8.0f;
            }
        }
    }

    /// <summary>
    /// Returns the named child's world position, or Vector3.zero when no child has that name.
    /// </summary>
    private Vector3 GetPanelObjectPosition(string strPanelObjectName)
    {
        Vector3 vReturnValue = Vector3.zero;
        Transform transformObject = this.transform.Find(strPanelObjectName);
        if (transformObject == null)
        {
            return vReturnValue;
        }

        return transformObject.position;
    }


    /// <summary>
    /// Reloads the counts for the given theme before refreshing, whereas the parameterless overload
    /// reuses the counts already loaded.
    /// </summary>
    public void UpdatePuzzleDatas(int nTheme)
    {
        InitializePuzzleDatas(nTheme);
        UpdatePuzzleDatas();
    }

    public void UpdatePuzzleDatas()
    {
        print("UpdatePuzzleDatas called");
        // The rate never drops below 0.001, even with no progress or a zero total. Example: 54 of
        // 108 gives 0.5.
        fProgressRate = 0.001f;
        if (nPuzzleCount_Total > 0)
        {
            fProgressRate = ((float)nPuzzleCount_Current / (float)nPuzzleCount_Total);
            if (fProgressRate <= 0.0f)
            {
                fProgressRate = 0.001f;
            }
        }

        SaveDataManager SDM = SaveDataManager.GetInstance;
        
        // These flags come from the stage just played, not from the count thresholds.
        // bIsClearPerfect is not touched here.
        bIsUnLockNextTheme = false;
        bIsEnableCostume = false;

        GameContext gc = GameContext.GetInstance;
        print("gc.ThemeLevel : " + gc.ThemeLevel);
        print("gc.PlayedThemeLevel : " + gc.PlayedThemeLevel);

        // Only theme levels 1 to 3 change anything. Stage 23 opens the theme one above the played
        // one, and stage 24 opens the theme four above it and marks the costume.
        switch (gc.ThemeLevel)
        {
            case 1:
            case 2:
            case 3:
                if(gc.stageLevel == 23)
                {
                    bIsUnLockNextTheme = true;
                    SDM.GetThemeOpen(gc.PlayedThemeLevel + 1);
                    SDM.SetThemeOpen(gc.PlayedThemeLevel + 1);
                }
                else if (gc.stageLevel == 24)
                {
                    bIsEnableCostume = true;
                    int nNowUnderWorldOn = SDM.GetThemeOpen(gc.PlayedThemeLevel + 4);
                    SDM.SetThemeOpen(gc.PlayedThemeLevel + 4);
                    gc.AutoSelectingMansion = gc.ThemeLevel;
                    print("gc.AutoSelectingMansion : " + gc.AutoSelectingMansion);

                    // The open state is compared before and after SetThemeOpen. Only a newly
                    // opened theme disables the buttons, flags the underworld effect and returns
                    // to the main menu two seconds later.
                    if (nNowUnderWorldOn != SDM.GetThemeOpen(gc.PlayedThemeLevel + 4))
                    {
                        gc.UIButtonController.SetButtonEnabled(false);
                        gc.ShowUnderworldBtnEffect = true;
                        Invoke("GotoMain",2.0f);
                    }
                }
                break;
        }

        print("bIsUnLockNextTheme : " + bIsUnLockNextTheme.ToString() + ", bIsEnableCostume : " + bIsEnableCostume.ToString());
        RefreshPanelUI();
    }

    public void GotoMain()
    {
        InGameUIPanelManager IGMPM = InGameUIPanelManager.GetInstance;
        IGMPM.PauseMenuSelectTheme();
    }

    /// <summary>
    /// The panel is first placed 100 units below its target, then slides up to
    /// pos_PuzzleProgressPanel over one second.
    /// </summary>
    public void MoveIn()
    {
        this.gameObject.transform.localPosition = new Vector3(pos_PuzzleProgressPanel.x
                                                             , pos_PuzzleProgressPanel.y - 100.0f, pos_PuzzleProgressPanel.z);
        if(ani_MovePanelToShow != null)
        {
            ani_MovePanelToShow.MoveUI(pos_PuzzleProgressPanel, 1.0f, iTween.EaseType.easeOutExpo);
        }
    }

    public void MoveOut()
    {
        if(ani_MovePanelToShow != null)
        {
            // The UIAnimation restores its stored original position in half a second; nothing
            // happens if no UIAnimation was found in Awake.
            ani_MovePanelToShow.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutExpo);
        }
    }
    void Awake()
    {
        // The panel is found by scene name rather than through this component, then moved to a
        // fixed place, scaled and its UIAnimation is cached.
        GameObject objPuzzleProgressPanel = GameObject.Find("PuzzleProgressPanel");
        if (objPuzzleProgressPanel != null)
        {
            objPuzzleProgressPanel.transform.position = new Vector3(-130.00000f, -150.00000f, 0.00000f);
            objPuzzleProgressPanel.transform.localScale = new Vector3(0.17f, 0.17f, 1.0f);
            ani_MovePanelToShow = objPuzzleProgressPanel.GetComponent<UIAnimation>();
        }
        // All five objects must exist in the scene at this point, because RefreshProgressPanel
        // calls methods on them directly.
        m_objIconPuzzle = GameObject.Find("Image_IconPuzzle");
        m_objTextPuzzle = GameObject.Find("PuzzleIconPuzzleDialog");
        m_objIconArrow = GameObject.Find("Image_IconArrow");
        m_objIconNextPresent = GameObject.Find("Image_IconNextPresent");
        m_objTextPerfect = GameObject.Find("Image_TextPerfect");
    }

    private void InitializePuzzleDatas(int nTheme)
    {
        SaveDataManager SDM = SaveDataManager.GetInstance;

        nCurrentThemeLevel = nTheme;
        // The count adds the paired theme four steps away. Example: theme 2 adds theme 6, and
        // theme 6 adds theme 2; 40 plus 80 would then be capped at 108.
        nPuzzleCount_Current = SDM.GetPuzzlesInTheme(nCurrentThemeLevel);
        if (nCurrentThemeLevel < 5)
            nPuzzleCount_Current += SDM.GetPuzzlesInTheme(nCurrentThemeLevel + 4);
        else
            nPuzzleCount_Current += SDM.GetPuzzlesInTheme(nCurrentThemeLevel - 4);
        nPuzzleCount_Total = 108;
        if (nPuzzleCount_Current > nPuzzleCount_Total)
        {
            nPuzzleCount_Current = nPuzzleCount_Total;
        }

        nPuzzleCount_EnableCostume = 36;
        nPuzzleCount_UnLockNextTheme = 72;

        // Setting Next equal to Current means a later UpdateToNextPuzzleDatas with the same count
        // returns early.
        nPuzzleCount_Next = nPuzzleCount_Current;
    }

    private void RefreshPanelUI()
    {
        // The panel layout is refreshed first, then the bar scale, then the three reward sprites.
        RefreshProgressPanel(bIsClearPerfect);
        RefreshProgressBar();
        RefreshIconEnableCostume();
        RefreshIconUnLockNextTheme();
        RefreshIconMystery();

        return;
    }

    private void RefreshProgressPanel(bool bIsPerfect)
    {
        // Every object is also reset to local position zero. The label and next-present icon are
        // refreshed only in the normal layout, because the perfect layout hides them.
        if(bIsPerfect == true)
        {
            m_objIconPuzzle.SetActive(false);
            m_objIconPuzzle.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_objTextPuzzle.SetActive(false);
            m_objTextPuzzle.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_objIconArrow.SetActive(false);
            m_objIconArrow.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_objIconNextPresent.SetActive(false);
            m_objIconNextPresent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_objTextPerfect.SetActive(true);
            m_objTextPerfect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
        else
        {
            m_objTextPerfect.SetActive(false);
            m_objTextPerfect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_objIconPuzzle.SetActive(true);
            m_objIconPuzzle.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_objTextPuzzle.SetActive(true);
            m_objTextPuzzle.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_objIconArrow.SetActive(true);
            m_objIconArrow.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_objIconNextPresent.SetActive(true);
            m_objIconNextPresent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

            UpdateCurrentPuzzleCount(nPuzzleCount_Current);
            UpdateNextPresentIcon();
        }
    }

    /// <summary>
    /// The object is found by global scene name. A missing object or a missing UISprite is skipped
    /// silently, and bIsShow has no effect here.
    /// </summary>
    private void SetPanelObjectSprite(string strObjectName, string strSpriteName,bool bIsShow = true)
    {
        GameObject objPanel = GameObject.Find(strObjectName);
        if(objPanel != null)
        {
            UISprite curSprite = objPanel.GetComponent<UISprite>();
            if(curSprite != null)
            {
                curSprite.spriteName = strSpriteName;
                curSprite.MakePixelPerfect();
            }
        }
    }

    private void SetPanelObjectScale(string strObjectName, float fScale)
    {
        GameObject objPanel = GameObject.Find(strObjectName);
        if (objPanel != null)
        {
            objPanel.transform.localScale = new Vector3(fScale, fScale, fScale);
        }
    }

    private void UpdateCurrentPuzzleCount(int nCurrentPuzzleCount)
    {
        GameObject objTextPuzzle = GameObject.Find("PuzzleIconPuzzleDialog");
        if (objTextPuzzle == null)
        {
            return;
        }

        // Shows how many puzzles remain to the first unmet reward. Example: costume earned, next
        // theme not yet, count 50 gives 72 - 50 = 22.
        int nReTextNVaule = 0; 
        if(bIsEnableCostume == false)
        {
            nReTextNVaule = nPuzzleCount_EnableCostume - nCurrentPuzzleCount;
        }
        else if(bIsUnLockNextTheme == false)
        {
            nReTextNVaule = nPuzzleCount_UnLockNextTheme - nCurrentPuzzleCount;
        }
        else
        {
            nReTextNVaule = nPuzzleCount_Total - nCurrentPuzzleCount;
        }

        UILabel uiLabel = objTextPuzzle.GetComponent<UILabel>();
        if (uiLabel != null)
        {
            uiLabel.text = nReTextNVaule.ToString();
            uiLabel.MakePixelPerfect();
        }
    }

    private void UpdateNextPresentIcon()
    {
        string strIconSpriteName = "None";
        if(bIsEnableCostume == false)
        {
            strIconSpriteName = "ProgressBar_IconCostume";
        }
        else if(bIsUnLockNextTheme == false)
        {
            int nThemeNumber = nCurrentThemeLevel + 1;
            // Theme numbers wrap into 1 to 4. Theme 3 shows T4, theme 4 shows T1 (5 - 4), and
            // theme 7 shows T4.
            if(nThemeNumber >= 5)
            {
                nThemeNumber -= 4;
            }
            strIconSpriteName = "ProgressBar_IconT" + nThemeNumber.ToString();
        }
        else
        {
            strIconSpriteName = "ProgressBar_Mystery";
        }
        
        SetPanelObjectSprite("Image_IconNextPresentSprite", strIconSpriteName);
    }

    private void RefreshProgressBar()
    {
        GameObject objProgress = GameObject.Find("Image_PuzzleProgressBar");
        if (objProgress == null)
        {
            return;
        }

        if(fProgressRate > 1.0f)
        {
            fProgressRate = 1.0f;
        }
        Vector3 vScale = new Vector3(fProgressRate, 1.0f, 1.0f);
        objProgress.transform.localScale = vScale;
    }

    private void RefreshIconEnableCostume()
    {
        if(bIsEnableCostume)
        {
            SetPanelObjectSprite("PuzzleIconCostumeSprite", "ProgressBar_IconCostume_on");
        }
        else
        {
            SetPanelObjectSprite("PuzzleIconCostumeSprite", "ProgressBar_IconCostume");
        }
    }

    private void RefreshIconUnLockNextTheme()
    {
        // The theme is mapped into 1 to 4; for example, theme 8 becomes 4.
        int nThemeNumber = nCurrentThemeLevel;
        if (nThemeNumber >= 5)
        {
            nThemeNumber -= 4;
        }

        // For the mapped theme 4 the next-theme mark is shrunk to 0.0001 scale, which hides it;
        // themes 1 to 3 keep full size.
        if(nThemeNumber > 3 )
        {
            SetPanelObjectScale("ImageButton_IconUnlockNextThemeAnchor", 0.0001f);
        }
        else
        {
            SetPanelObjectScale("ImageButton_IconUnlockNextThemeAnchor", 1);
        }

        int nNextThemeNumber = nThemeNumber + 1;
        string strSpriteName = "ProgressBar_IconT" + nNextThemeNumber.ToString();
        if (bIsUnLockNextTheme)
        {
            strSpriteName += "_on";
        }
        SetPanelObjectSprite("PuzzleIconUnlockNextThemeSprite", strSpriteName);
    }

    private void RefreshIconMystery()
    {
        if (bIsClearPerfect)
        {
            SetPanelObjectSprite("PuzzleIconMysterySprite", "ProgressBar_Mystery_on");
        }
        else
        {
            SetPanelObjectSprite("PuzzleIconMysterySprite", "ProgressBar_Mystery");
        }
    }

    /// <summary>
    /// Current is the count the UI shows now, and Next is the count the coroutine animates toward.
    /// </summary>
    private int nPuzzleCount_Current;
    private int nPuzzleCount_Next;
    private int nPuzzleCount_Total;
    /// <summary>
    /// Reward thresholds, set in InitializePuzzleDatas: 36 for the costume and 72 for the next
    /// theme, with 108 as the total.
    /// </summary>
    private int nPuzzleCount_EnableCostume;
    private int nPuzzleCount_UnLockNextTheme;
    private int nCurrentThemeLevel;
    private bool bIsEnableCostume;
    private bool bIsUnLockNextTheme;
    private bool bIsClearPerfect;
    private UIAnimation ani_MovePanelToShow;
    private GameObject m_objIconPuzzle;
    private GameObject m_objTextPuzzle;
    private GameObject m_objIconArrow;
    private GameObject m_objIconNextPresent;
    private GameObject m_objTextPerfect;

    /// <summary>
    /// The bar's x scale in the range 0.001 to 1, recalculated in UpdatePuzzleDatas and clamped
    /// again in RefreshProgressBar.
    /// </summary>
    float fProgressRate = 0.1f;
    /// <summary>
    /// The local position MoveIn slides the panel to.
    /// </summary>
    Vector3 pos_PuzzleProgressPanel = new Vector3(-48.33000f, -82.45000f, 0.00000f);
    
}
