/*
 * Runs a stage from the map tool as a playable test. The constructor loads the template, applies
 * its costume and background camera, and finds the scene's MapTestHandle. Each Update opens that
 * handle's menu, which pauses time, once the main character exits or dies. Otherwise it runs stage
 * events and input only while GameContext.isGameStart is true. RestartStage clears and rebuilds
 * the rooms and leaves the game stopped until the flag is set again.
 */
using UnityEngine;

public class MapTestField : Stage
{
    private MapTestHandle stageHandle;

    public MapTestField(int theme, int stage, int type = 1)
    {
        base.mapTemplate = new MapTemplate(theme, stage, type);
        base.mapTemplate.LoadStage();
        var gameContext = GameContext.GetInstance;
        // The costume comes from the loaded template, so LoadStage must run first.
        gameContext.WearsCostume = base.mapTemplate.Costume;
        SetRederTextureCamera(gameContext.ThemeLevel, base.mapTemplate.backGrooundImageID);

        stageHandle = GameObject.Find("MapTestHandle").GetComponent<MapTestHandle>();

    }

    public void RestartStage()
    {
        var gameContext = GameContext.GetInstance;
        // 스테이지 오브젝트 클리어!
        DestoryObjectInStage();
        // 다시 생성할 곳!
        (gameContext.stage as MapTestField).SetRoomsData();
        // 테스트용, 프리뷰일때는 게임을 시작하지 않게!
        gameContext.isGameStart = false;
    }

    public void SetRoomsData()
    {
        CreateRooms();
    }

    /// <summary>
    /// Cleared means the main character is in the Exit state; IsStageOver checks for Dead in the
    /// same way.
    /// </summary>
    public bool IsStageClear()
    {
        if (base.mainCharacter.State != CharacterState.Exit)
        {
            return false;
        }
        return true;
    }

    public bool IsStageOver()
    {
        if (base.mainCharacter.State != CharacterState.Dead)
        {
            return false;
        }
        return true;
    }

    public bool IsStagePlay()
    {
        if (!GameContext.GetInstance.isGameStart)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clear and over are checked before play, so after the character exits or dies the menu is
    /// reopened on every update, and events and input stop even if isGameStart is still true.
    /// </summary>
    public override void Update(float delta)
    {
        if (IsStageClear() || IsStageOver())
        {
            // 게임 끝!
            stageHandle.MENU_ONOFF = true;
        }
        else if (IsStagePlay())
        {
            EventInStage();
            HandleInput();
        }
    }
}
