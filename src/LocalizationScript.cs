/*
 * Maps a language to its resource folder path, built as Localization/ plus a three-letter folder
 * and a slash. One method reads the language from the game context and the other takes it as an
 * argument. Both use the same table and fall back to English.
 */
using UnityEngine;

public class LocalizationScript {

    /// <summary>
    /// Every returned path starts with this prefix and ends with a slash, so callers append a file
    /// name directly.
    /// </summary>
    const string folder = "Localization/";

    /// <summary>
    /// For example, with currentLanguage set to Russian this returns Localization/Rus/, and
    /// UITextData then appends UIText.
    /// </summary>
    public static string GetLocalizePath()
    {
        string Path;

        switch (GameContext.GetInstance.currentLanguage)
        {
            case LanguageState.Korean:               
                Path = "Kor/";
                break;
            case LanguageState.English:
                Path = "Eng/";
                break;
            case LanguageState.Japanese:
                Path = "Jpn/";
                break;
            case LanguageState.Chinese_Sim:
                Path = "Chs/";
                break;
            case LanguageState.Chinese_Tra:
                Path = "Cht/";
                break;
            case LanguageState.Russian:
                Path = "Rus/";
                break;
            case LanguageState.French:
                Path = "Frn/";
                break;
            case LanguageState.German:
                Path = "Ger/";
                break;
            case LanguageState.Spanish:
                Path = "Spa/";
                break;
            case LanguageState.Portuguese:
                Path = "Por/";
                break;
            // Any LanguageState value without a case here uses the English folder.
            default:
                Path = "Eng/";
                break;
        }

        return folder + Path;
    }

    /// <summary>
    /// Same table as GetLocalizePath, but for a given language, so text for a language can be
    /// loaded without reading currentLanguage.
    /// </summary>
    public static string GetLocalizePathManual(LanguageState state)
    {
        string Path;

        switch (state)
        {
            case LanguageState.Korean:
                Path = "Kor/";
                break;
            case LanguageState.English:
                Path = "Eng/";
                break;
            case LanguageState.Japanese:
                Path = "Jpn/";
                break;
            case LanguageState.Chinese_Sim:
                Path = "Chs/";
                break;
            case LanguageState.Chinese_Tra:
                Path = "Cht/";
                break;
            case LanguageState.Russian:
                Path = "Rus/";
                break;
            case LanguageState.French:
                Path = "Frn/";
                break;
            case LanguageState.German:
                Path = "Ger/";
                break;
            case LanguageState.Spanish:
                Path = "Spa/";
                break;
            case LanguageState.Portuguese:
                Path = "Por/";
                break;
            default:
                Path = "Eng/";
                break;
        }


        return folder + Path;
    }


}
