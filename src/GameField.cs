/*
 * Runs one stage of play on top of the GameContext singleton, which carries the current theme and
 * stage levels, the start and pause flags, the score and the play log. Construction and NextStage
 * load a MapTemplate and set up the render camera; Update then checks each frame for a clear or a
 * death before handling input and stage events. EndGame stops play, scores and saves, then hands
 * EndGame2 to TrophyAlarm as its callback for the clear or fail sequence and unit removal.
 * RestartStage tears units down and waits for RoomManager to empty before ResetGame rebuilds the
 * stage, and GoToMainMenu clears the context and fades to the MainMenu scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;



//=================================================== GameField ===================================================//
// 스테이지 게임 로직 진행 태스크
//=================================================== GameField ===================================================//
// 1. 스테이지 게임 로직 진행
// 2. 스테이지 게임 로직 관리
// 3. 스테이지 게임 로직 관리
//=================================================== GameField ===================================================//

//게임의 모든 스테이지를 제어하는 클래스.
//게임 진행 및 게임에 등장하는 모든 객체 선언

public class GameField : Stage
{
    #region Stage Variables
    /// <summary>
    /// Callback shape passed to TrophyAlarm in EndGame; the bool carries isClear through so
    /// EndGame2 can choose the clear or fail sequence.
    /// </summary>
    public delegate void TrophyAlarmDelegate(bool _isClear);
    /// <summary>
    /// Map variant handed to MapTemplate; LoadStage always sets it to 1.
    /// </summary>
    public int mapSubType;
    #endregion

    #region GameField Consturctor

    /// <summary>
    /// 게임필드 생성시 필요한 모든 정보(StageData)를 외부에서 입력받음.
    /// </summary>
    /// <param name="theme"></param>
    /// <param name="stage"></param>
    public GameField(int theme, int stage) : base()
    {
        // Init is overridden below, so the map is loaded and the render camera set before the
        // constructor returns.
        Init(theme, stage);
    }

    #endregion


    #region Game State : Game Clear, Stage Over, Restart, End

    public void GoToMainMenu()
    {
        DestoryObjectInStage();

        GameContext gc = GameContext.GetInstance;

        gc.stage = null;

        // Clearing isGameStart makes Update return at once, so no more clear, death or input
        // checks run.
        gc.isGameStart = false;
        gc.IsPause = false;

        gc.PlayedThemeLevel = gc.ThemeLevel;
        gc.PlayedStageLevel = gc.stageLevel;

        // Themes from 5 upward are recorded four themes lower at stage 1, e.g. theme 6 stage 3 is
        // stored as played theme 2 stage 1.
        if (gc.PlayedThemeLevel >= 5)
        {
            gc.PlayedThemeLevel -= 4;
            gc.PlayedStageLevel = 1;
        }

        // Zeroed levels mark that no stage is in play.
        gc.ThemeLevel = 0;
        gc.stageLevel = 0;

        // The coroutine runs on gc.gcWorker's StartCoroutine, so it keeps running only as long as
        // that component survives the scene load it starts.
        gc.gcWorker.StartCoroutine(LoadMainMenu());
    }

    IEnumerator LoadMainMenu()
    {
        FullScreenFadeAnimation fadeAnimator = GameObject.Find("MainHandler").GetComponent<FullScreenFadeAnimation>();

        GameContext gc = GameContext.GetInstance;

        // Starting BGM volume is the volume step times 0.33, e.g. step 3 gives 0.99; lowering it
        // by 0.02 per frame reaches zero after about 50 frames.
        float fVolume = GameContext.m_nCurrBGMVolumeStep * 0.33f;

        if (fadeAnimator != null)
        {
            fadeAnimator.SetScreenOverlayColor(new Color(0, 0, 0, 0));
            fadeAnimator.StartFade(new Color(0, 0, 0, 1), 1);
            // The first loop lowers the volume while the fade to black runs; the second finishes
            // lowering it if the fade ended first, and only then is the BGM switched off.
            while (fadeAnimator.IsFadeComplete == false)
            {
                fVolume -= 0.02f;
                gc.Audio.SetBGMVolume(fVolume);
                yield return 0f;
            }
            while (fVolume > 0)
            {
                fVolume -= 0.02f;
                gc.Audio.SetBGMVolume(fVolume);
                yield return 0f;
            }
            gc.Audio.OffBGM(0);
        }

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        AsyncOperation ao = SceneManager.LoadSceneAsync("MainMenu");
        while (!ao.isDone)
        {
            yield return ao.progress;
        }
        // Once the new scene is loaded, the same fader fades from black back to clear, if one was
        // found.
        if (fadeAnimator != null)
        {
            fadeAnimator.SetScreenOverlayColor(new Color(0, 0, 0, 1));
            fadeAnimator.StartFade(new Color(0, 0, 0, 0), 1);
            while (fadeAnimator.IsFadeComplete == false)
            {
                yield return 0f;
            }
        }
    }

    public void RestartStage(bool isFirstPlay = true)
    {
        GameContext gc = GameContext.GetInstance;
        // Units are destroyed first; ResetGame runs only after RoomManager reports no rooms left,
        // which ReadyToResetGame waits for.
        DestroyUnit();

        EventManager eManger = GameObject.Find("Gear").GetComponent<EventManager>();
        // Event data is set and reset here and again inside ResetGame once the rooms are gone.
        eManger.SetEventData();
        eManger.ResetEvent();

        Object.FindObjectOfType<RoomsStageMain>().OnRestartStage();
        Object.FindObjectOfType<BackGroundArt>().RestartStage();

        gc.gcWorker.StartCoroutine(ReadyToResetGame(isFirstPlay));

        // These run right away on gc.stage, before the deferred ResetGame.
        gc.stage.ShowHighLightAllPhones(false, false);
        gc.stage.SetTalkBubbleActive(true);

        Room.isSwap = false;
    }

    IEnumerator ReadyToResetGame(bool isFirstPlay = true)
    {
        RoomManager resourceRoomManager = RoomManager.GetInstance;

        // Polls once per frame; if the room count never reaches zero, ResetGame is never called.
        while (resourceRoomManager.GetRoomCount() != 0)
        {
            yield return 0;
        }

        ResetGame(isFirstPlay);
    }
    

    public void ResetGame(bool isFirstPlay = true)
    {
        // isFirstPlay is passed through unchanged from RestartStage by way of ReadyToResetGame.
        SetGameData(isFirstPlay);

        EventManager eventManger = GameObject.Find("Gear").GetComponent<EventManager>();
        eventManger.SetEventData();
        eventManger.ResetEvent();

        GameContext gc = GameContext.GetInstance;

        // Records the restart for the current theme and stage in the save data.
        SaveDataManager.GetInstance.PlayData.OnRestartStage(gc.ThemeLevel, gc.stageLevel);
        
        gc.stage.SetTalkBubbleActive(true);

        InGameUI.main.StageStart();

        Room.isSwap = false;
    }

    public bool IsStageClear()
    {

        // No main character counts as not cleared; IsStageOverByDead follows the same pattern for
        // CharacterState.Dead.
        Character chCharacter = mainCharacter;

        if (chCharacter == null)
        {
            return false;
        }


        if (chCharacter.State == CharacterState.Clear)
        {
            return true;
        }

        return false;

    }

    public bool IsStageOverByDead()
    {
        Character chCharacter = mainCharacter;

        if (chCharacter == null)
        {
            return false;
        }

        if (chCharacter.State == CharacterState.Dead)
        {
            return true;
        }

        return false;
    }

    public override void Update(float delta)
    {
        // EndGame clears isGameStart, so each clear or death calls EndGame once and later frames
        // return here.
        if (GameContext.GetInstance.isGameStart == false)
        {
            return;
        }
        //Stage클래스 업데이트
        if (IsStageClear())
        {
            EndGame(true);
            return;
        }

        if (IsStageOverByDead())
        {
            EndGame(false);


            return;
        }

        HandleInput();
        EventInStage();
        
    }

    /// <summary>
    /// countGO lets a failed end skip the game-over count and save; a clear ignores it.
    /// </summary>
    public void EndGame(bool isClear, bool countGO = true)
    {

        GameContext gc = GameContext.GetInstance;

        gc.isGameStart = false;
        gc.IsPause = false;

        BackGroundArt bgmAction = Object.FindObjectOfType<BackGroundArt>();
        InGameUI.main.StageEnd();

        SaveDataManager saveDataManager = SaveDataManager.GetInstance;

        // Play data is applied before the score and trophy checks below read it.
        gc.playLog.ApplyGamePlayData();

        //게임 클리어
        if (isClear == true)
        {
            // Scoring uses the map's three-puzzle and one-puzzle counts and its minimum room,
            // object and hero move counts, in that order.
            gc.GameScore.CalculateScore(mapTemplate.getPuzzleCondtionCount3,
                mapTemplate.getPuzzleCondtionCount1, mapTemplate.minRoomMove, mapTemplate.minObjectUse, mapTemplate.minHeroMove);



            uiCounter.OnClearLevel();

            int gold = gc.PuzzleCount;
            // Stores gc.PuzzleCount only when it beats the saved value for this theme and stage,
            // e.g. saved 2 and current 3 stores 3, while current 1 keeps 2.
            if (saveDataManager.GetGoldenPuzzle(gc.ThemeLevel, gc.stageLevel) < gold)
            {
                saveDataManager.SetGoldenPuzzle(gold);
            }

            saveDataManager.SetUnLockStage(0);



        }
        //게임 오버
        else if (isClear == false && countGO == true)
        {
            saveDataManager.SetGameOverCount();
            saveDataManager.SaveGameData();
        }

        // Trophy states are refreshed after the clear or game-over data is saved; the returned IDs
        // are logged and passed to TrophyAlarm.
        List<int> returnTrophyList = gc.trophyData.RefreshTrophyGetState();

        Debug.Log("newTrophyCount : " + returnTrophyList.Count);

        foreach (int iTrophyID in returnTrophyList)
        {
            Debug.Log("i : " + iTrophyID);
        }

        TrophyAlarmDelegate a_trophyAlarmCallBackDelegate = EndGame2;

        // TrophyAlarm gets EndGame2 as its callback together with isClear, so the end sequence,
        // unit removal and room unfocus are left to EndGame2.
        Object.FindObjectOfType<TrophyAlarm>().InvokeTrophyAlarm(returnTrophyList,a_trophyAlarmCallBackDelegate, isClear);
        Object.FindObjectOfType<RoomsStageMain>().OnRestartStage();
        
    }


    public void EndGame2(bool isClear)
    {
        GameContext gc = GameContext.GetInstance;

        BackGroundArt bgmAction = Object.FindObjectOfType<BackGroundArt>();
        SaveDataManager saveDataManager = SaveDataManager.GetInstance;

        //게임 클리어
        if (isClear == true)
        {
            bgmAction.ClearStage();
        }
        //게임 오버
        else
        {
            bgmAction.FailedStage();
        }

        // Units are removed and room focus cleared only here, after the clear or fail sequence has
        // started.
        DestroyUnit();
        RoomManager.GetInstance.SetfocusRoom(null);
       
    }

    #endregion
    

    #region Stage Init

    /// <summary>
    /// 스테프 초기화(GameField 생성전 초기화)
    /// </summary>
    protected override void Init(int theme, int stage)
    {
        LoadStage(theme, stage);

        // mapTemplate must be set by LoadStage before the camera setup reads its background image
        // ID.
        SetRederTextureCamera(theme, mapTemplate.backGrooundImageID);
    }

    /// <summary>
    /// 스테이지 순서와 번호로 스테이지를 불러옴.
    /// </summary>
    /// <param name="themeNumber"></param>
    /// <param name="stageNumber"></param>
    public void LoadStage(int themeNumber, int stageNumber)
    {
        Debug.Log($"LoadStage : {themeNumber} , {stageNumber}");

        mapSubType = 1;
        MapTemplate map = new MapTemplate(themeNumber, stageNumber, mapSubType);

        // On a failed load the stage returns to the main menu through GoToMainMenu.
        if (map.LoadStage() == false)
        {
            GoToMainMenu();
        }

        mapTemplate = map;
    }


    /// <summary>
    /// 다음 스테이지 이동
    /// </summary>
    /// <param name="theme"></param>
    /// <param name="stage"></param>
    public void NextStage(int theme, int stage)
    {
        // Reuses this GameField for the next stage: the same load and camera setup as Init, then
        // fresh game data with isFirstPlay true and the UI stage start.
        LoadStage(theme, stage);
        SetRederTextureCamera(theme, mapTemplate.backGrooundImageID);
        SetGameData(true);

        InGameUI.main.StageStart();
    }
    #endregion
}
