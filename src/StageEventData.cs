/*
 * Reads four event files and one dialog file, trimming each text. The event files come from the
 * fixed "event/" folder as "events" plus 1 to 4 with no extension. The dialog file comes from the
 * localized path. GetEventData returns an event text by index, and ReadFileManual reloads only the
 * dialog for another language.
 */
using System;
using UnityEngine;

/// <summary>
/// 스테이지에 들어가서 읽어와는 데이터는 여기에서 처리
/// </summary>
public class StageEventData
{
    private readonly string m_Forder = "event/";
    private readonly string m_EventFilename = "events";
    private readonly string m_DialogFilename = "dialog";
    private readonly string m_Ext = "";

    /// <summary>
    /// Slots 0 to 3 hold events1 to events4, and any other index passed to GetEventData falls
    /// outside the array.
    /// </summary>
    private string[] contents = new string[4];

    private string scripts;

    public StageEventData()
    {
        ReadFile();
    }

    public string GetEventData(int type)
    {
        return contents[type];
    }
    private bool ReadFile()
    {
        string dialogFilePath = LocalizationScript.GetLocalizePath() +  m_DialogFilename;
        string eventFilePath1 = m_Forder + m_EventFilename + "1" + m_Ext;
        string eventFilePath2 = m_Forder + m_EventFilename + "2" + m_Ext;
        string eventFilePath3 = m_Forder + m_EventFilename + "3" + m_Ext;
        string eventFilePath4 = m_Forder + m_EventFilename + "4" + m_Ext;

        var cfm = CFileManager.GetInstance;

        var event1 = cfm.LoadFile(eventFilePath1).text;
        var event2 = cfm.LoadFile(eventFilePath2).text;
        var event3 = cfm.LoadFile(eventFilePath3).text;
        var event4 = cfm.LoadFile(eventFilePath4).text;

        var dialog = cfm.LoadFile(dialogFilePath).text;

        contents[0] = event1.Trim();
        contents[1] = event2.Trim();
        contents[2] = event3.Trim();
        contents[3] = event4.Trim();
        scripts = dialog.Trim();

        return true;
    }

    /// <summary>
    /// The event paths do not use the localized path, so only the dialog text is replaced here.
    /// Always returns true.
    /// </summary>
    public bool ReadFileManual(LanguageState state)
    {
        string dialogFilePath = LocalizationScript.GetLocalizePathManual(state) + m_DialogFilename;

        scripts = "";

        var dialog = CFileManager.GetInstance.LoadFile(dialogFilePath).text;

        scripts = dialog.Trim();

        return true;
    }

    public string GetsSripts()
    {
        return scripts;
    }

}
