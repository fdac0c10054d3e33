using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스테이지 이름 테이블
/// </summary>
public class StageName {

    string fileName = "Stagenames";
    SortedDictionary<int, string> nameTable = new SortedDictionary<int, string>();

    public StageName() {
        ReadFile();
    }

    /// <summary>
    /// Theme 3, stage 5 becomes key 305; stage levels of 100 or more run into the next theme's
    /// keys.
    /// </summary>
    public string GetName(int themeLevel, int stageLevel) {
        int fileIndex = themeLevel * 100 + stageLevel;
        return GetName(fileIndex);
    }

    public string GetName(int fileIndex) {
        // An unknown key returns null, not the empty string, because TryGetValue writes default
        // into the out variable.
        string name = "";
        nameTable.TryGetValue(fileIndex, out name);
        return name;
    }

    void ReadFile() {
        CSVLoader loader = new CSVLoader("Data/" + LocalizationScript.GetLocalizePath() + fileName);
        int index = 0;
        string name = "";
        for (int i = 0; i < loader.LineMaxNum; i++) {
            index = loader.GetInt();
            name = loader.GetString();
            name = name.Trim();
            // Add throws on a repeated index, so every key in the CSV must be unique.
            nameTable.Add(index, name);
            loader.NextLine();
        }
        loader = null;
    }

    /// <summary>
    /// Reads the given language's names; the table is cleared first so reloading after a language
    /// change does not throw on duplicate keys.
    /// </summary>
    public void ReadFileManual(LanguageState state) {
        CSVLoader loader = new CSVLoader("Data/" + LocalizationScript.GetLocalizePathManual(state) + fileName);
        nameTable.Clear();
        int index = 0;
        string name = "";
        for (int i = 0; i < loader.LineMaxNum; i++) {
            index = loader.GetInt();
            name = loader.GetString();
            name = name.Trim();
            nameTable.Add(index, name);
            loader.NextLine();
        }
        loader = null;
    }
}
