/*
 * Holds localized trophy texts and decides which trophies the saved progress has newly earned. The
 * trophy file is loaded once into a static string shared by all instances. It is cut at '*' into
 * entries, and each entry is cut at '#' into parts. ContentOptimizeManual reloads the file for a
 * chosen language. RefreshTrophyGetState reads totals from SaveDataManager, compares them with
 * fixed thresholds, marks each newly met trophy in the save data and returns its index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrophyData
{
    private string[] interString;

    /// <summary>
    /// Rebuilt as a new list on each load. Entry order follows the '*' sections of the file, and
    /// each array holds that section's '#'-separated parts.
    /// </summary>
    public List<string[]> trophyTexts;

    /// <summary>
    /// Static, so once any instance loads the file, later instances reuse the text without reading,
    /// and a manual reload replaces it for all of them.
    /// </summary>
    private static string contents;

    private readonly string m_Filename = "trophy";


    public TrophyData()
    {
        ContentOptimizer();
    }

    /// <summary>
    /// 현재 플레이어 상태에 따라 트로피 획득 상황이 다른경우 업데이트
    /// 달성한 트로피 리스트를 반환
    /// </summary>
    public List<int> RefreshTrophyGetState()
    {
        List<int> newGetTrophies = new List<int>();

        var sdm = SaveDataManager.GetInstance;
        var currentState = sdm.GetTrophyGetState();

        // Checks indices 0 to 20 against the Trophy cases below, and an index with no matching
        // case stays false and is never granted. currentState must hold at least 21 entries.
        for (int i=0;i< 21;i++)
        {
            bool canGetTrophy = false;
            switch(i)
            {
                case (int)Trophy.Royal_puzzle_player_1:
                    // The gold puzzle tiers are 30, 80, 130, 216, 324 and 432. Example: a total of
                    // 100 meets tiers 1 and 2 but not 3, so a first refresh returns both.
                    if (sdm.GetTotalGoldPuzzle() >= 30) canGetTrophy = true;
                    break;
                case (int)Trophy.Royal_puzzle_player_2:
                    if (sdm.GetTotalGoldPuzzle() >= 80) canGetTrophy = true;
                    break;
                case (int)Trophy.Royal_puzzle_player_3:
                    if (sdm.GetTotalGoldPuzzle() >= 130) canGetTrophy = true;
                    break;
                case (int)Trophy.Royal_puzzle_player_4:
                    if (sdm.GetTotalGoldPuzzle() >= 216) canGetTrophy = true;
                    break;
                case (int)Trophy.Royal_puzzle_player_5:
                    if (sdm.GetTotalGoldPuzzle() >= 324) canGetTrophy = true;
                    break;
                case (int)Trophy.Royal_puzzle_player_6:
                    if (sdm.GetTotalGoldPuzzle() >= 432) canGetTrophy = true;
                    break;
                case (int)Trophy.Golden_puzzler_1:
                    if (sdm.GetGoldenPuzzle(1, 24) > 0) canGetTrophy = true;
                    break;
                case (int)Trophy.Golden_puzzler_2:
                    if (sdm.GetGoldenPuzzle(2, 24) > 0) canGetTrophy = true;
                    break;
                case (int)Trophy.Golden_puzzler_3:
                    if (sdm.GetGoldenPuzzle(3, 24) > 0) canGetTrophy = true;
                    break;
                case (int)Trophy.Golden_puzzler_4:
                    if (sdm.GetGoldenPuzzle(4, 24) > 0) canGetTrophy = true;
                    break;
                case (int)Trophy.Clumsy_Explorer:
                    if (sdm.GetGameOverCount() >= 30) canGetTrophy = true;
                    break;
                case (int)Trophy.I_dont_need_the_light:
                    if (sdm.GetLampCount() >= 200) canGetTrophy = true;
                    break;
                case (int)Trophy.Lets_play:
                    if (sdm.GetDestroyMarionetteCount() >= 15) canGetTrophy = true;
                    break;
                case (int)Trophy.Designer:
                    if (sdm.GetRoomMoveCount() >= 400) canGetTrophy = true;
                    break;
                case (int)Trophy.Architect:
                    if (sdm.GetRoomRotateCount() >= 100) canGetTrophy = true;
                    break;
                case (int)Trophy.Grim_Reaper_1:
                    if (sdm.GetGoldenPuzzle(5, 12) > 0) canGetTrophy = true;
                    break;
                case (int)Trophy.Grim_Reaper_2:
                    if (sdm.GetGoldenPuzzle(6, 12) > 0) canGetTrophy = true;
                    break;
                case (int)Trophy.Grim_Reaper_3:
                    if (sdm.GetGoldenPuzzle(7, 12) > 0) canGetTrophy = true;
                    break;
                case (int)Trophy.Grim_Reaper_4:
                    if (sdm.GetGoldenPuzzle(8, 12) > 0) canGetTrophy = true;
                    break;
                case (int)Trophy.Happy_Ending:
                    // Ending condition 2 meets both this case and Perfect_Ending, so reaching it
                    // with neither trophy held grants both in one refresh.
                    if (sdm.GetEndingCondition() == 1 || sdm.GetEndingCondition() == 2) canGetTrophy = true;
                    break;
                case (int)Trophy.Perfect_Ending:
                    if (sdm.GetEndingCondition() == 2) canGetTrophy = true;
                    break;
            }

            // Only a trophy whose saved state is 0 is granted, so an earned trophy is stored once
            // and is not returned by later refreshes.
            if ((currentState[i] == 0) & canGetTrophy)
            {
                sdm.SetTrophyGetState(i);
                newGetTrophies.Add(i);
            }
        }

        return newGetTrophies;
    }

    /// <summary>
    /// 파일을 읽어옴
    /// </summary>
    private bool FileRead()
    {
        if (contents != null)
        {
            return true;
        }

        contents = CFileManager.GetInstance.LoadFile(LocalizationScript.GetLocalizePath()+ m_Filename).text;

        if (contents != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 파일을 읽어옴
    /// </summary>
    private bool FileReadManual(LanguageState state)
    {
        if (contents != null)
        {
            contents = "";
        }

        // Unlike FileRead, ignores the cached text and always reads the file for the given
        // language, replacing the shared text.
        contents = CFileManager.GetInstance.LoadFile(LocalizationScript.GetLocalizePathManual(state) + m_Filename).text;

        if (contents != null)
        {
            return true;
        }
        return false;
    }

    public void ContentOptimizeManual(LanguageState state)
    {
        if (FileReadManual(state))
        {
            // A new list replaces the old one, so no entries from the previous language remain in
            // it, though code still holding the old list keeps the old texts.
            trophyTexts = new List<string[]>();
            interString = contents.Split('*');
            foreach (var a in interString)
            {
                var splitedText = a.Split('#');

                trophyTexts.Add(splitedText);
            }
        }
        else
        {
            Debug.Log("Cant Read " + m_Filename + "File"); // 파일을 예외처리 하지 못했으니 게임을 실행하게끔
            return;
        }
    }




    private void ContentOptimizer()
    {
        if (FileRead())
        {
            trophyTexts = new List<string[]>();
            interString = contents.Split('*');
            foreach (var a in interString)
            {
                var splitedText = a.Split('#');

                trophyTexts.Add(splitedText);
            }
        }

        else
        {
            Debug.Log("Cant Read " + m_Filename + "File"); // 파일을 예외처리 하지 못했으니 게임을 실행하게끔
            return;
        }
    }
}
