using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds the saved game state in two stores. Game play values go through gameData with an index,
/// where -1 marks a single value and theme*100+stage picks a per-stage entry (theme 3, stage 7
/// gives 307). Device settings go through systemData.
/// </summary>
public class SaveDataManager
{
    #region Field
    GamePlayData gameData;
    SystemData systemData;
    /// <summary>
    /// Not read by any code in this class.
    /// </summary>
    private string checksumData;
    #endregion
    #region Property

    /// <summary>
    /// There is only one instance. Singleton builds it on first use through the private
    /// parameterless constructor.
    /// </summary>
    public static SaveDataManager GetInstance
    {
        get { return Singleton<SaveDataManager>.GetInstance; }
    }

    public string Picture
    {
        get { return systemData.GetData(SystemData.DATATYPE.USER_PICTURE_URL); }
        set { systemData.SetData(SystemData.DATATYPE.USER_PICTURE_URL, value); }
    }
    #endregion

    #region Public
    // 환경설정 관련 함수
    public void SetPushState(bool state){ if(state) systemData.SetData(SystemData.DATATYPE.ENABLE_PUSH, "1"); else systemData.SetData(SystemData.DATATYPE.ENABLE_PUSH, "0"); }
    /// <summary>
    /// Any stored value other than "0" counts as on, including an empty value.
    /// </summary>
    public bool GetPushState(){ if(systemData.GetData(SystemData.DATATYPE.ENABLE_PUSH) == "0") return false; else return true; }
    
    public void SetBGMState(int state) { gameData.SetData(GamePlayData.DATATYPE.VOLUME_BGM, state.ToString(), -1); }
    /// <summary>
    /// Int32.Parse throws if the stored volume is empty or not a number. The counter getters below
    /// that use TryParse fall back to 0 instead.
    /// </summary>
    public int GetBGMState(){ return Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.VOLUME_BGM)); }
    
    public void SetSEState(int state) { gameData.SetData(GamePlayData.DATATYPE.VOLUME_SE, state.ToString(), -1); }
    public int GetSEState(){ return Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.VOLUME_SE)); }
    
    public void SetVibrationState(bool state){ if(state) gameData.SetData(GamePlayData.DATATYPE.VIBRATION, "1", -1); else gameData.SetData(GamePlayData.DATATYPE.VIBRATION, "0", -1); }
    /// <summary>
    /// As with push, only "0" reads as off.
    /// </summary>
    public bool GetVibrationState(){ if(gameData.GetData(GamePlayData.DATATYPE.VIBRATION) == "0") return false; else return true; }
    
    public void SetAutoLoginState(bool state){ if(state) gameData.SetData(GamePlayData.DATATYPE.AUTO_LOGIN, "1", -1); else gameData.SetData(GamePlayData.DATATYPE.AUTO_LOGIN, "0", -1); }
    public bool GetAutoLoginState(){ if(gameData.GetData(GamePlayData.DATATYPE.AUTO_LOGIN) == "0") return false; else return true; }

    public void SetScreenSizeState(int state){ Debug.Log("Set ScreenSize : " + state); gameData.SetData(GamePlayData.DATATYPE.SCREEN_SIZE, state.ToString(), -1); }
    public int GetScreenSizeState(){ int state = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.SCREEN_SIZE)); Debug.Log("ScreenSize : " + gameData.GetData(GamePlayData.DATATYPE.SCREEN_SIZE) + " as : " + state); return state; }

    public void SetCloudSaveState(bool state){ if (state) gameData.SetData(GamePlayData.DATATYPE.ENABLE_CLOUDSAVE, "1", -1); else gameData.SetData(GamePlayData.DATATYPE.ENABLE_CLOUDSAVE, "0", -1); }
    /// <summary>
    /// Only "0" returns false, so the log line runs only when the result is true.
    /// </summary>
    public bool GetCloudSaveState() { if (gameData.GetData(GamePlayData.DATATYPE.ENABLE_CLOUDSAVE) == "0") return false; Debug.Log("ENABLE_CLOUDSAVE : " + gameData.GetData(GamePlayData.DATATYPE.ENABLE_CLOUDSAVE)); return true; }
    
    /// <summary>
    /// Stored in the invariant culture's format, so it parses back the same under any device
    /// culture.
    /// </summary>
    public void SetLastSaveDate() { Debug.Log("SetLastSaveDate() : " + DateTime.Now.ToString()); gameData.SetData(GamePlayData.DATATYPE.LAST_SAVE_DATE, DateTime.Now.ToString(CultureInfo.InvariantCulture), -1); }
    public DateTime GetLastSaveDate() { return DateTime.Parse(gameData.GetData(GamePlayData.DATATYPE.LAST_SAVE_DATE), CultureInfo.InvariantCulture); }

    /// <summary>
    /// The ratio is written under the ENABLE_CLOUDSAVE key of systemData, so it shares that slot.
    /// The separate cloud save flag lives in gameData.
    /// </summary>
    public void SetScreenRatioState(int state){ Debug.Log("Set ScreenRatio : " + state); systemData.SetData(SystemData.DATATYPE.ENABLE_CLOUDSAVE, state.ToString()); }
    public int GetScreenRatioState(){ int state = Int32.Parse(systemData.GetData(SystemData.DATATYPE.ENABLE_CLOUDSAVE)); Debug.Log("ScreenRatio : " + systemData.GetData(SystemData.DATATYPE.ENABLE_CLOUDSAVE) + " as : " + state); return state; }

    /// <summary>
    /// The enum name is the stored text, which GetGameLanguage matches by exact string. Saved right
    /// away, unlike most setters here.
    /// </summary>
    public void SetGameLanguage(LanguageState state) { gameData.SetData(GamePlayData.DATATYPE.LANGUAGE, state.ToString(), -1); gameData.Save(); }
    public LanguageState GetGameLanguage()
    {
        LanguageState state = LanguageState.Default;
        // Any unmatched text falls back to Default.
        switch (gameData.GetData(GamePlayData.DATATYPE.LANGUAGE))
        {
            case "Korean": state = LanguageState.Korean; break;
            case "English": state = LanguageState.English; break;
            case "Russian": state = LanguageState.Russian; break;
            case "German": state = LanguageState.German; break;
            case "French": state = LanguageState.French; break;
            case "Japanese": state = LanguageState.Japanese; break;
            case "Chinese_Sim": state = LanguageState.Chinese_Sim; break;
            case "Chinese_Tra": state = LanguageState.Chinese_Tra; break;
            case "Spanish": state = LanguageState.Spanish; break;
            case "Portuguese": state = LanguageState.Portuguese; break;
            case "Default": state = LanguageState.Default; break;
        }
        return state;
    }

    // 게임 플레이 관련 함수
    public void AddUsedLampCount(int addNumber)
    {
        int lampcnt = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_LAMP_USE));
        // Counter setters do not save. They persist only at the next Save call.
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_LAMP_USE, lampcnt + addNumber, -1);
    }
    public int GetLampCount()
    {
        return Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_LAMP_USE));
    }
    
    public void AddDestroyedWall(int addNumber)
    {
        int cnt = 0;
        // TryParse leaves cnt at 0 for a missing or bad value, so this counter never throws,
        // unlike the Parse-based counters beside it.
        Int32.TryParse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_DESTORYWALL), out cnt);
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_DESTORYWALL, cnt + addNumber, -1);
    }
    public int GetDestroyedWall()
    {
        int cnt = 0;
        Int32.TryParse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_DESTORYWALL), out cnt);
        return cnt;
    }

    public void SetGameOverCount()
    {
        int cnt = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_GAMEOVER));
        // Increments by exactly one per call, despite the Set name.
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_GAMEOVER, ++cnt, -1);
    }
    public int GetGameOverCount(){
        int cnt = 0;
        Int32.TryParse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_GAMEOVER), out cnt);
        return cnt;
    }

    public void SetDestroyMarionetteCount(int _destoryedMarionetteCount)
    {
        int cnt = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_DESTROY_MARIONETTE));
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_DESTROY_MARIONETTE, cnt + _destoryedMarionetteCount, -1);
        // Saved immediately, unlike the other counters.
        gameData.Save();
    }
    public int GetDestroyMarionetteCount(){
        return Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_DESTROY_MARIONETTE));
    }

    public void SetCompleteMarionetteCount()
    {
        int cnt = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_COMPLETE_MARIONETTE));
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_COMPLETE_MARIONETTE, ++cnt, -1);
        gameData.Save();
    }
    public int GetCompleteMarionetteCount(){
        return Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_COMPLETE_MARIONETTE));
    }

    public void AddItemUseCount(int addNumber)
    {
        int cnt = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_ITEM_USE));
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_ITEM_USE, cnt + addNumber, -1);
    }

    public void AddExtraMoveCount(int addNumber)
    {
        int cnt = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_EXTRAMOVE_USE));
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_EXTRAMOVE_USE, cnt + addNumber, -1);
    }

    public void AddRoomRotateCount(int addNumber)
    {
        int cnt = Convert_StringToInt(gameData.GetData(GamePlayData.DATATYPE.CONDITION_ROOM_ROTATE));
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_ROOM_ROTATE, cnt + addNumber, -1);
    }

    public int GetRoomRotateCount(){ return Convert_StringToInt(gameData.GetData(GamePlayData.DATATYPE.CONDITION_ROOM_ROTATE)); }

    public void AddRoomMoveCount(int addNumber)
    {
        int cnt = Convert_StringToInt(gameData.GetData(GamePlayData.DATATYPE.CONDITION_ROOM_MOVE));
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_ROOM_MOVE, cnt + addNumber, -1);
    }

    public int GetRoomMoveCount(){ return Convert_StringToInt(gameData.GetData(GamePlayData.DATATYPE.CONDITION_ROOM_MOVE)); }

    // 테마 오픈 여부를 저장.
    public void SetThemeOpen(int themeLevel)
    {
        gameData.SetData(GamePlayData.DATATYPE.THEME_OPEN, 1, themeLevel);
        // Opening a theme unlocks only its first stage, for example theme 2 unlocks stage 201.
        gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, themeLevel * 100 + 1);
        gameData.Save();
    }

    // 테마 오픈 여부를 저장.
    public void SetThemeClose(int themeLevel)
    {
        gameData.SetData(GamePlayData.DATATYPE.THEME_OPEN, 0, themeLevel);
        // Relocks stages 1 to 20 only. Stages 21 to 25 keep their state.
        for (int i = 1; i <= 20; i++)
            gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 0, themeLevel * 100 + i);
        gameData.Save();
    }

    // 테마 오픈 여부를 가져오지.
    public int GetThemeOpen(int theme)
    {
        // Throws if the theme has no numeric value stored.
        return int.Parse(gameData.GetData(GamePlayData.DATATYPE.THEME_OPEN, theme));
    }

    // 스테지 황금 반짝이 개수를 저장.
    public void SetGoldenPuzzle(int i)
    {
        GameContext gameCtx = GameContext.GetInstance;
        // Writes for the stage currently in GameContext, then refreshes the stored total so that
        // total always matches the per-stage values.
        gameData.SetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, i, gameCtx.ThemeLevel * 100 + gameCtx.stageLevel);
        SetTotalGoldPuzzle();
    }
    
    // 스테지 황금 반짝이 개수를 가져옴. 특정 자료를 가져오길 요청했다면 요청한 자료를 리턴.
    public int GetGoldenPuzzle(int themeLevel = 0, int stageLevel = 0)
    {
        GameContext gameCtx = GameContext.GetInstance;
        // A 0 in either argument means the current stage from GameContext is used instead.
        if (themeLevel == 0 || stageLevel == 0)
            return Convert_StringToInt(gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, gameCtx.ThemeLevel * 100 + gameCtx.stageLevel));
        else
            return Convert_StringToInt(gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, themeLevel * 100 + stageLevel));
    }

    public bool IsClearTheme(int nTheme) { return false;  }

    public int[] GetTrophyGetState()
    {
        // Trophy indices run 0 to 21. int.Parse throws on any non-numeric entry.
        int[] state = new int[22];
        for (int i = 0; i < 22; i++)
            state[i] = int.Parse(gameData.GetData(GamePlayData.DATATYPE.TROPHY_GETSTATE, i));
        return state;
    }
    public void SetTrophyGetState(int trophyIdx)
    {
        gameData.SetData(GamePlayData.DATATYPE.TROPHY_GETSTATE, 1, trophyIdx);
    }
    
    /// <summary>
    /// Main themes 1 to 4 sum stages 1 to 25 and themes 5 to 8 sum stages 1 to 12. That is
    /// 4*25+4*12 = 148 slots.
    /// </summary>
    public void SetTotalGoldPuzzle()
    {
        // 전체 수집 골드 조각
        int totalGold = 0;

        // 실제 사이트 기준이랑 다를 수 있어서 변경함.
        for (int i = 1; i <= 8; i++)
        {
            // 메인 테마들
            if (i <= 4)
            {
                for (int j = 1; j <= 25; j++)
                    totalGold += Convert_StringToInt(gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, i * 100 + j));
            }
            // 언더월드 테마들
            else
            {
                for (int j = 1; j <= 12; j++)
                    totalGold += Convert_StringToInt(gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, i * 100 + j));
            }
        }
        // The result is stored but not saved here.
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_TOTAL_GOLDPUZZLE, totalGold, -1);
    }

    /// <summary>
    /// Same sum as SetTotalGoldPuzzle but read from the parsed cloud copy, and written to the cloud
    /// copy's total.
    /// </summary>
    public void SetTotalGoldPuzzleFromCloud()
    {
        // 전체 수집 골드 조각
        int totalGold = 0;

        // 실제 사이트 기준이랑 다를 수 있어서 변경함.
        for (int i = 1; i <= 8; i++)
        {
            // 메인 테마들
            if (i <= 4)
            {
                for (int j = 1; j <= 25; j++)
                    totalGold += Convert_StringToInt(gameData.GetDataFromCloud(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, i * 100 + j));
            }
            // 언더월드 테마들
            else
            {
                for (int j = 1; j <= 12; j++)
                    totalGold += Convert_StringToInt(gameData.GetDataFromCloud(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, i * 100 + j));
            }
        }
        gameData.SetDataToCloud(GamePlayData.DATATYPE.CONDITION_TOTAL_GOLDPUZZLE, totalGold, -1);
    }

    // 골드 스타를 리턴.
    public int GetTotalGoldPuzzle()
    {
        // Recomputed on every read, so a stale stored total is never returned.
        SetTotalGoldPuzzle();
        return Convert_StringToInt(gameData.GetData(GamePlayData.DATATYPE.CONDITION_TOTAL_GOLDPUZZLE));
    }

    /// <summary>
    /// Packs each stage count as one decimal digit, with stage i placed at 10^(24-i). Stage 24
    /// lands in the units place, and a count above 9 spills into the next digit.
    /// </summary>
    public int GetPuzzleCntEachLevelAtTheme(int themeLevel)
    {
        int result = 0;
        int nTemp = 0;
        int subTemp = 1;

        if (1 <= themeLevel && themeLevel <= 4)
        {
            for (int i = 1; i < 25; i++) //1 ~ 24
            {
                // 10^23 and other large powers do not fit in int, so the cast for low stage
                // numbers does not yield the power of ten.
                subTemp = (int)Mathf.Pow(10, 24 - i);

                Int32.TryParse(gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, themeLevel * 100 + i), out nTemp);
                result += nTemp * subTemp;
            }
        }
        else
        {
            for (int i = 1; i < 13; i++) //1 ~ 12
            {
                subTemp = (int)Mathf.Pow(10, 24 - i);

                Int32.TryParse(gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, themeLevel * 100 + i), out nTemp);
                result += nTemp * subTemp;
            }
        }
        return result;
    }

    // 해당테마가 오픈되려면 얼마나 필요한지 얘기함.
    public int GetPuzzleRequiredToUnlockTheme( int themeLevel )
    {
        // The result can go negative once enough pieces are collected. Theme 1 needs 0, and theme
        // 2 needs 48, so a total of 50 returns -2.
        int totalPuzzleCnt = GetTotalGoldPuzzle();

        int[] requiredPuzzleCnts = { 0,
                                              48,
                                              96,
                                              144};

        // themeLevel must be 1 to 4, or the array index throws.
        return requiredPuzzleCnts[themeLevel - 1] - totalPuzzleCnt;
    }

    /// <summary>
    /// Adds stages 1 to 24 of a main theme to stages 1 to 12 of the theme four higher. For example,
    /// theme 2 also counts theme 6. An input of 0 is treated as theme 1.
    /// </summary>
    public int GetPuzzlesInTheme(int themeLevel)
    {
        int totalGoldPuzzles = 0;

        if (themeLevel == 0)
            themeLevel = 1;

        int tempInt = 0;
        for (int i = 1; i < 25; i++) //1 ~ 24
        {
            Int32.TryParse(gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, themeLevel*100 + i), out tempInt);
            totalGoldPuzzles += tempInt;
        }

        for (int i = 1; i < 13; i++) //1 ~ 12
        {
            Int32.TryParse(gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, (themeLevel + 4) * 100 + i), out tempInt);
            totalGoldPuzzles += tempInt;
        }
        return totalGoldPuzzles;
    }

    // //테마별 스테이지가 잠겨 있는지 아닌지를 검사.
    public bool GetLockedStage(int themeNum, int stageNum)
    {
        string str = gameData.GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, themeNum * 100 + stageNum);

        // A missing or "0" value means locked. Any other value means unlocked.
        if (string.IsNullOrEmpty(str))
            return true;
        else if (str == "0")
            return true;
        else
            return false;
    }

    // 테마별 스테이지가 속성을 변경.
    public void SetUnLockStage(int stageNum = 0)
    {
        GameContext gameCtx = GameContext.GetInstance;
        if (stageNum == 0)
        {
            gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + gameCtx.stageLevel);
            // On main themes, clearing stage 5, 10, 15 or 20 opens bonus stage 21 to 24. Clearing
            // bonus stage 21, 22 or 23 opens stage 6, 11 or 16. None of these opens the next
            // numbered stage.
            if (1 <= gameCtx.ThemeLevel && gameCtx.ThemeLevel <= 4)
            {
                // 보너스 스테이지 열려있는거 까지 고려해서
                if (gameCtx.stageLevel == 5 || gameCtx.stageLevel == 10 || gameCtx.stageLevel == 15
                    || gameCtx.stageLevel == 20 || gameCtx.stageLevel == 21 || gameCtx.stageLevel == 22
                    || gameCtx.stageLevel == 23 || gameCtx.stageLevel == 24 )
                {
                    // Cases 16 to 19 can never match, because the condition above excludes them.
                    // Case 24 unlocks nothing extra.
                    switch (gameCtx.stageLevel)
                    {
                        case 16:
                            {
                                break;
                            }
                        case 17:
                            {
                                break;
                            }
                        case 18:
                            {
                                break;
                            }
                        case 19:
                            {
                                break;
                            }
                        case 24:
                            {
                                break;
                            }
                        case 5:
                            {
                                // 21번 스테이지
                                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + 21);
                                break;
                            }
                        case 10:
                            {
                                // 22번 스테이지
                                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + 22);
                                break;
                            }
                        case 15:
                            {
                                // 23번 스테이지
                                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + 23);
                                break;
                            }
                        case 20:
                            {
                                // 24번 스테이지
                                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + 24);
                                break;
                            }
                        case 21:
                            {
                                // 6번 스테이지
                                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + 6);
                                break;
                            }
                        case 22:
                            {
                                // 11번 스테이지
                                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + 11);
                                break;
                            }
                        case 23:
                            {
                                // 16번 스테이지 
                                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + 16);
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    gameData.Save();
                    return;
                }
            }

            // Stage 6 of theme 12 leads to stage 21 instead of stage 7.
            if (gameCtx.ThemeLevel == 12 && gameCtx.stageLevel == 6)
            {
                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + 21);
            }
            else
            {
                // Other stages open the next number. For example, clearing 307 unlocks 308.
                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + gameCtx.stageLevel + 1);
            }
        }
        else
            gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, gameCtx.ThemeLevel * 100 + stageNum);

        gameData.Save();
    }

    public bool IsUnLockTheme(int nTheme)
    {
        if (GetThemeOpen(nTheme) == 1)
            return true;
        else
            return false;
    }

    public int GetTotalStageClearCount(bool onlyMain = false)
    {
        int result = 0;
        for (int i = 1; i <= 4; i++)
        {
            for (int j = 1; j <= 24; j++)
            {
                // A stage counts as cleared when its gold value is anything but "0", including a
                // missing value.
                if (gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, i * 100 + j) != "0")
                    result++;
            }
        }

        // Only Level 1~24
        if (onlyMain)
            return result;

        for (int i = 5; i <= 8; i++)
        {
            for (int j = 1; j <= 12; j++)
            {
                if (gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, i * 100 + j) != "0")
                    result++;
            }
        }
        return result;
    }

    public int GetLastPlayTheme()
    {
        int theme = 0;
        int.TryParse(gameData.GetData(GamePlayData.DATATYPE.LAST_PLAYED_THEME), out theme);
        return theme;
    }

    // 최근 플레이한 게임의 레벨 정보를 저장. 마리오네트 상태를 유지하면서 게임을 나간후 다시 시작할 수 있도록 하기 위함
    public void SetLastPlayThemeAndLevel()
    {
        Debug.Log("SetLastPlayThemeAndLevel() : " + GameContext.GetInstance.ThemeLevel + " , " + GameContext.GetInstance.stageLevel);
        gameData.SetData(GamePlayData.DATATYPE.LAST_PLAYED_THEME, GameContext.GetInstance.ThemeLevel, -1);
        gameData.SetData(GamePlayData.DATATYPE.LAST_PLAYED_LEVEL, GameContext.GetInstance.stageLevel, -1);
        gameData.Save();
    }

    // 최근 플레이한 게임의 레벨 정보
    public int GetLastPlayLevel()
    {
        int level = 0;
        int.TryParse(gameData.GetData(GamePlayData.DATATYPE.LAST_PLAYED_LEVEL), out level);
        return level;
    }

    public void SetEndingCondition(int _endingCondition) {
        gameData.SetData(GamePlayData.DATATYPE.CONDITION_ENDING, _endingCondition, -1);
        gameData.Save();
    }
    public int GetEndingCondition() {
        return Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_ENDING));
    }

    // _lockOkayed portion of GamePlayData.DATATYPE.XX_WARNING represents whether Ground 1 level select has been unlocked.
    public void SetUnderworldWarningLock(int themeNumber, int _lockOkayed)
    {
        switch (themeNumber)
        {
            // 1st number in each case corresponds with the option selected on the level select GroundGridDisplay object
            case 1: { gameData.SetData(GamePlayData.DATATYPE.UNDERWORLD_1_WARNING, _lockOkayed, -1); break; }
            case 2: { gameData.SetData(GamePlayData.DATATYPE.UNDERWORLD_2_WARNING, _lockOkayed, -1); break; }
            case 3: { gameData.SetData(GamePlayData.DATATYPE.UNDERWORLD_3_WARNING, _lockOkayed, -1); break; }
            case 4: { gameData.SetData(GamePlayData.DATATYPE.UNDERWORLD_4_WARNING, _lockOkayed, -1); break; }
        }
        Debug.Log("SetUnderworldWarningLock : " + themeNumber);
        gameData.Save();
    }
    public int GetUnderworldWarningLock(int themeNumber)
    {
        int lockSetting = 0;
        switch (themeNumber)
        {
            case 1: { lockSetting = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.UNDERWORLD_1_WARNING)); break; }
            case 2: { lockSetting = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.UNDERWORLD_2_WARNING)); break; }
            case 3: { lockSetting = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.UNDERWORLD_3_WARNING)); break; }
            case 4: { lockSetting = Int32.Parse(gameData.GetData(GamePlayData.DATATYPE.UNDERWORLD_4_WARNING)); break; }
        }
        return lockSetting;
    }

    public void ResetAllData(bool fromNotice = false)
    {
        Debug.Log("Reset All Game Data");
        gameData.InitData(fromNotice);
        gameData.Save();
    }

    // 모든 테마와 레벨을 열고, 모든 골드퍼즐을 획득처리... 엔딩조건이 충족돼 있다면 추가스테이지도 모두 열기.
    public void UnLockAllData(bool isHappyEnding)
    {
        Debug.Log("Unlock All Data");

        GameContext.GetInstance.Audio.PlaySound("snd_Exit_celebrate");

        // A happy ending also opens themes 9 to 12. Every stage 1 to 24 gets 3 gold pieces.
        int MaxLevel = isHappyEnding ? 12 : 8; // 조건 달성됐으면 추가스테이지까지 해금
        for (int i = 1; i <= MaxLevel; i++)
        {
            for (int j = 1; j <= 24; j++)
            {
                gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, i * 100 + j);
                gameData.SetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, 3, i * 100 + j);
            }
            gameData.SetData(GamePlayData.DATATYPE.THEME_OPEN, 1, i);
        }

        if (isHappyEnding)
        {
            // A 0 clears the underworld warning locks for themes 1 to 4.
            gameData.SetData(GamePlayData.DATATYPE.UNDERWORLD_1_WARNING, 0, -1);
            gameData.SetData(GamePlayData.DATATYPE.UNDERWORLD_2_WARNING, 0, -1);
            gameData.SetData(GamePlayData.DATATYPE.UNDERWORLD_3_WARNING, 0, -1);
            gameData.SetData(GamePlayData.DATATYPE.UNDERWORLD_4_WARNING, 0, -1);
        }

        gameData.Save();
    }

    // 골드퍼즐 획득 상태에 맞춰 스테이지와 테마 잠금 상태를 다시 설정.
    public void LockAllData()
    {
        Debug.Log("Lock Data");

        //테마별 스테이지 오픈상태를 정리.
        for (int i = 1; i <= 12; i++)
        {
            for (int j = 1; j <= 25; j++)
            {
                if (j == 1 && i == 1)
                {
                    gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, i * 100 + j);
                    continue;
                }

                if (gameData.GetData(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, i * 100 + j) == "0")
                    gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 0, i * 100 + j);
                else
                    gameData.SetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, i * 100 + j);
            }
        }

        //테마 오픈을 싹 잠그고,
        gameData.SetData(GamePlayData.DATATYPE.THEME_OPEN, 0, 2);
        gameData.SetData(GamePlayData.DATATYPE.THEME_OPEN, 0, 3);
        //골드퍼즐 개수가 충분하면 2,3 테마를 다시 오픈.
        int totalGoldPuzzle = 0;
        // Reads the stored total without recomputing it, so the total must be current before this
        // call.
        Int32.TryParse(gameData.GetData(GamePlayData.DATATYPE.CONDITION_TOTAL_GOLDPUZZLE), out totalGoldPuzzle);
        // At 72 pieces or more theme 2 opens, and at 144 or more theme 3 also opens. Themes 1 and
        // 4 and above are left unchanged.
        if (totalGoldPuzzle >= 72)
        {
            if (totalGoldPuzzle >= 144)
                gameData.SetData(GamePlayData.DATATYPE.THEME_OPEN, 1, 3);
            gameData.SetData(GamePlayData.DATATYPE.THEME_OPEN, 1, 2);
        }
        gameData.Save();
    }

    public string GetLangStr()
    {
        string val = string.Empty;
        // Uses the live GameContext language, not the saved one. Unlisted languages fall back to
        // "Eng".
        switch (GameContext.GetInstance.currentLanguage)
        {
            case LanguageState.Russian: { val = "Rus"; break; }
            case LanguageState.Chinese_Sim: { val = "Chs"; break; }
            case LanguageState.Chinese_Tra: { val = "Cht"; break; }
            case LanguageState.English: { val = "Eng"; break; }
            case LanguageState.French: { val = "Fre"; break; }
            case LanguageState.German: { val = "Ger"; break; }
            case LanguageState.Japanese: { val = "Jap"; break; }
            case LanguageState.Korean: { val = "Kor"; break; }
            case LanguageState.Portuguese: { val = "Por"; break; }
            case LanguageState.Spanish: { val = "Spa"; break; }
            default: { val = "Eng"; break; }
        }

        return val;
    }

    public void DataSyncFromServer()
    {
    }

    /// <summary>
    /// 게임 전반적인 데이터를 저장하는 함수
    /// </summary>
    public void Save()
    {
        gameData.Save();
    }

    /// <summary>
    /// 게임 데이터를 저장하는 함수
    /// </summary>
    public void SaveGameData()
    {
        gameData.Save();
    }
    
    /// <summary>
    /// 환경 설정 값을 저장하는 함수
    /// </summary>
    public void SaveSystemData() { systemData.Save(); }

    #endregion

    #region Private
    /// <summary>
    /// Returns 0 for null, empty or non-numeric input, never throws.
    /// </summary>
    int Convert_StringToInt(string str){ int result = 0; Int32.TryParse(str, out result); return result; }

    private SaveDataManager()
    {
        gameData = new GamePlayData();
        systemData = new SystemData();
        // Loads saved game data and system data at construction.
        gameData.Load();
        systemData.Load();
    }
    #endregion

    #region Customer Support Center Methods
    /// <summary>
    /// 세이브 데이터를 초기화하는 함수.
    /// </summary>
    public void InitializeData()
    {
        gameData.InitData(false);
        gameData.Save();
    }

    // 신규 함수들 ( 고객센터 정책에 따른 로컬, 서버를 모두 제어해야 할 필요가 생김으로 새로 구현한 함수들임. ) //


    /// <summary>
    /// 세이브데이터를 플레이 데이터만 초기화 합니다.
    /// </summary>
    public void InitializeGamePlay()
    {
        gameData.InitPlayData();
        gameData.Save();
    }

    /// <summary>
    /// 클라우드 세이브에 업로드할 전체 데이터를 가져옵니다.
    /// </summary>
    public string GetUserSaveData()
    {
        return gameData.GetFullData(false);
    }

    /// <summary>
    /// 로컬 데이터의 해시를 서버의 해시와 비교합니다.
    /// </summary>
    /// <param name="serverMD5hash">서버에서 받은 해시</param>
    /// <returns>일치하면 true</returns>
    public bool VerifyMd5Hash( string serverMD5hash)
    {
        // The hash covers the full data text built with the true flag, while the upload uses
        // false. Hex case differences are ignored.
        string localMD5hash = Cryptography.MakeMD5Hash(gameData.GetFullData(true));
        System.StringComparer comparer = System.StringComparer.OrdinalIgnoreCase;

        if (0 == comparer.Compare(localMD5hash, serverMD5hash))
            return true;

        return false;
    }


    /// <summary>
    /// 클라우드 정보에서 획득한 골드조각 수를 얻어옴.
    /// </summary>
    /// <returns>클라우드 정보 기준으로 획득한 골드조각 수 입니다.</returns>
    public int GetTotalGoldPuzzleFromCloud()
    {
        this.SetTotalGoldPuzzleFromCloud();
        // Reads the cloud total that the recompute above wrote.
        int goldPuzzle = Convert_StringToInt(gameData.GetDataFromCloud(GamePlayData.DATATYPE.CONDITION_TOTAL_GOLDPUZZLE, 1));
        Debug.Log("GetTotalGoldPuzzleFromCloud : " + goldPuzzle);
        return goldPuzzle;
    }


    /// <summary>
    /// 서버에 마지막에 저장된 시간을 가져옴.
    /// </summary>
    public DateTime GetLastSaveDateFromCloud()
    {
        string date = gameData.GetDataFromCloud(GamePlayData.DATATYPE.LAST_SAVE_DATE, 1);
        // A missing cloud date returns DateTime.MinValue. A non-null value that fails to parse
        // still throws.
        if (date != null)
            return DateTime.Parse(date, CultureInfo.InvariantCulture);
        else
            return DateTime.MinValue;
    }


    /// <summary>
    ///  클라우드에 저장된 자료를  파싱해서 정보를 구축합니다.
    /// </summary>
    /// <param name="data">클라우드 데이터 문자열</param>
    /// <param name="overwriteLocal">로컬과 파싱한 클라우드 데이터를 갱신시. false이면 클라우드 정보를 메모리에 올릴 뿐 최종 저장은 하지 않음.</param>
    public void ParseDataFromCloud(string data, bool overwriteLocal)
    {
        gameData.ParseDataFromCloud( data, overwriteLocal);
    }




    #endregion

    public PlayDataCollector PlayData
    {
        get { return m_PlayDataCollector; }
    }
    PlayDataCollector m_PlayDataCollector = new PlayDataCollector();
}
