/*
 * A Stage for the tutorial that builds its map from a MapTemplate. While the game runs, each
 * Update ends the run when the main character reaches Clear or Dead, and otherwise handles input
 * and stage events. EndGame stops the run and shows the outcome. GoToMainMenu tears the stage
 * down, resets GameContext and loads the MainMenu scene asynchronously.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorailField : Stage
{
    public void GoToMainMenu()
    {
        // Stage objects are destroyed first, and then GameContext is reset so that no stage or
        // game is marked active when the menu loads.
        DestoryObjectInStage();
        GameContext gc = GameContext.GetInstance;

        gc.stage = null;
        gc.isGameStart = false;
        gc.IsPause = false;
        gc.ThemeLevel = 0;
        gc.stageLevel = 0;
        gc.NotFirstPlayed = true;
        gc.Audio.OffBGM(0f);
        gc.gcWorker.StartCoroutine(LoadMainMenu());
    }

    System.Collections.IEnumerator LoadMainMenu()
    {
        // Collects garbage and unloads unused assets before the scene load. The loop then yields
        // the load progress each frame until it finishes.
        GC.Collect();
        Resources.UnloadUnusedAssets();
        AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu");
        while (!async.isDone)
        {
            yield return async.progress;
        }
    }

    public void ResetGame()
    {
        SetGameData(true);
        InGameUI.main.StageStart();
    }


    public TutorailField(int tuturialItem)
    {
        mapTemplate = new MapTemplate(99, tuturialItem, 1);

        mapTemplate.LoadStage();

        SetRederTextureCamera(1, 0);
    }

    public bool IsStageClear()
    {
        Character p_target = mainCharacter;

        if (p_target == null)
            return false;

        if (p_target.State == CharacterState.Clear)
        {
            return true;
        }

        return false;
    }
    public bool IsStageOverByDead()
    {
        Character p_target = mainCharacter;

        if (p_target == null)
            return false;

        if (p_target.State == CharacterState.Dead)
        {
            return true;
        }
        return false;
    }

    public override void Update(float delta)
    {
        if (GameContext.GetInstance.isGameStart)
        {
            // Clear is tested before death. Either one ends the run through EndGame, which clears
            // isGameStart, so later Updates do nothing until the game starts again.
            if (IsStageClear())
            {
                EndGame(true);
            }
            else if (IsStageOverByDead())
            {
                EndGame(false);
            }
            else
            {
                HandleInput();
                EventInStage();
            }
        }
    }

    public void EndGame(bool isClear)
    {
        GameContext gc = GameContext.GetInstance;
        gc.isGameStart = false;
        gc.IsPause = false;

        // Searched for in the scene on each call. On a clear, the run is also scored from the
        // template's puzzle counts and minimum moves.
        var bga = GameObject.FindObjectOfType<BackGroundArt>();

        if (isClear)
        {
            bga.ClearStage();
            gc.GameScore.CalculateScore(mapTemplate.getPuzzleCondtionCount3, mapTemplate.getPuzzleCondtionCount1, mapTemplate.minRoomMove, mapTemplate.minObjectUse, mapTemplate.minHeroMove);
        }
        else
        {
            bga.FailedStage();
        }
        DestroyUnit();
        RoomManager.GetInstance.SetfocusRoom(null);
    }
}
