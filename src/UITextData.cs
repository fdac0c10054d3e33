/*
 * Loads the localized UI text file for a language and holds it as five string tables, one per LIST
 * section, keyed by text ID as a string. The constructor loads the current language at once, and
 * ReadFileManual clears the tables and reloads them for a chosen language. GetText looks up one
 * entry and can also record the section and ID on the object's SelectFont. GetTipText picks a
 * random tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITextData {

    readonly string filename = "UIText";
    public bool ChangedManualiy = false;             // True : 수동적으로 로드함 [언어 변경, 수동 리로드]

    /* 사전 타입으로 저장 */
    SortedDictionary<string, string> commonTextList = new SortedDictionary<string, string>();
    SortedDictionary<string, string> mainmenuTextList = new SortedDictionary<string, string>();
    SortedDictionary<string, string> ingameTextList = new SortedDictionary<string, string>();
    SortedDictionary<string, string> popupTextList = new SortedDictionary<string, string>();
    SortedDictionary<string, string> tipTextList = new SortedDictionary<string, string>();

    /// <summary>
    /// Section headers that cut the file into pieces; ReadFile reads pieces 0, 2, 4, 6 and 8 in
    /// this order, so exactly one other non-empty piece must lie between consecutive sections.
    /// </summary>
    string[] splitMainStrings = { "*Common Text", "*MainMenu Text", "*InGame Text", "*Popup Text", "*Game Tip", "textEnd;" };
    /// <summary>
    /// Splitting on these turns each line of the form key@value into two tokens, so neither keys
    /// nor values may contain @ or line breaks.
    /// </summary>
    string[] splitSubStrings = { "@", "\n", "\r", "\r\n" };

    public UITextData()
    {
        ReadFile();
    }

    /// <summary>
    /// 파일을 읽고 각각의 사전에 저장.
    /// </summary>
    void ReadFile()
    {       
        // The language is read when the object is built, from GameContext.currentLanguage via
        // GetLocalizePath.
        string tempString = CFileManager.GetInstance.LoadFile((LocalizationScript.GetLocalizePath() + filename)).text;

        string[] dividedString = null;
        string[] subString;
        subString = tempString.Split(splitMainStrings, System.StringSplitOptions.RemoveEmptyEntries);
        
        /* common */
        dividedString = (subString[0]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for(int i = 0; i < dividedString.Length; i += 2)
        {
            commonTextList.Add(dividedString[i], dividedString[i + 1]);
        }

        /* mainmenu */
        dividedString = (subString[2]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for(int i = 0; i < dividedString.Length; i += 2)
        {
            mainmenuTextList.Add(dividedString[i], dividedString[i + 1]);
        }

        /* ingame */
        dividedString = (subString[4]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < dividedString.Length; i += 2)
        {
            ingameTextList.Add(dividedString[i], dividedString[i + 1]);
        }

        /* popup */
        dividedString = (subString[6]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for(int i = 0; i < dividedString.Length; i += 2)
        {
            popupTextList.Add(dividedString[i], dividedString[i + 1]);
        }

        /* Game Tip */
        dividedString = (subString[8]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for(int i = 0; i < dividedString.Length; i += 2)
        {
            tipTextList.Add(dividedString[i], dividedString[i + 1]);
        }
    }

    public enum LIST
    {
        COMMON,
        MAINMENU,
        INGAME,
        POPUP,
        TIP
    }

    /// <summary>
    /// The only named ID; cast to int, it looks up key 17 in the common table.
    /// </summary>
    public enum COMMON { UI_BACK = 17 }
    
    public string GetText(GameObject mine, LIST uiExistSpace, int index)
    {
        string value = GetText(uiExistSpace, index);

        // When an object is given, it must have a SelectFont component, which is told which
        // section and ID it now shows.
        if (mine != null)
            mine.GetComponent<SelectFont>().SetTextNumber(uiExistSpace, index);

        return value;
    }

    public string GetText(LIST uiExistSpace, int index)
    {
        string str = null;
        switch (uiExistSpace)
        {
            case LIST.COMMON:
                // Keys are matched as index.ToString(), so 7 finds key 7 but not 07; a missing key
                // leaves str null.
                commonTextList.TryGetValue(index.ToString(), out str);
                break;
            case LIST.MAINMENU:
                mainmenuTextList.TryGetValue(index.ToString(), out str);
                break;
            case LIST.INGAME:
                ingameTextList.TryGetValue(index.ToString(), out str);
                break;
            case LIST.POPUP:
                popupTextList.TryGetValue(index.ToString(), out str);
                break;
            case LIST.TIP:
                tipTextList.TryGetValue(index.ToString(), out str);
                break;
        }

        return str;
    }

    public string GetTipText()
    {
        string value = "";
        // Random.Range with integers excludes the maximum, so this picks 1 to Count; with 5 tips,
        // keys 1 to 5 are tried. A gap in the numbering makes TryGetValue replace the empty string
        // with null.
        int tempIndex = Random.Range(1, tipTextList.Count + 1);
        tipTextList.TryGetValue(tempIndex.ToString(), out value);

        return value;
    }


    /// <summary>
    /// Option - language 처리
    /// </summary>
    /// <param name="state"></param>
    public void ReadFileManual(LanguageState state)
    {
        string tempString = CFileManager.GetInstance.LoadFile((LocalizationScript.GetLocalizePathManual(state) + filename)).text;

        string[] dividedString = null;
        string[] subString;

        ChangedManualiy = true;


        // Clearing first is needed because Add throws on keys already present from the previous
        // load.
        commonTextList.Clear();
        mainmenuTextList.Clear();
        ingameTextList.Clear();
        popupTextList.Clear();
        tipTextList.Clear();

        // The parsing below repeats ReadFile exactly, so a change to the file layout must be made
        // in both places.
        subString = tempString.Split(splitMainStrings, System.StringSplitOptions.RemoveEmptyEntries);

        /* common */
        dividedString = (subString[0]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < dividedString.Length; i += 2)
        {
            commonTextList.Add(dividedString[i], dividedString[i + 1]);
        }

        /* mainmenu */
        dividedString = (subString[2]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < dividedString.Length; i += 2)
        {
            mainmenuTextList.Add(dividedString[i], dividedString[i + 1]);
        }

        /* ingame */
        dividedString = (subString[4]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < dividedString.Length; i += 2)
        {
            ingameTextList.Add(dividedString[i], dividedString[i + 1]);
        }

        /* popup */
        dividedString = (subString[6]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < dividedString.Length; i += 2)
        {
            popupTextList.Add(dividedString[i], dividedString[i + 1]);
        }

        /* Game Tip */
        dividedString = (subString[8]).Split(splitSubStrings, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < dividedString.Length; i += 2)
        {
            tipTextList.Add(dividedString[i], dividedString[i + 1]);
        }
    }
}
