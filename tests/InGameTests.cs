// The in-game UI (pause menu, item bar's hint and undo, the lamp's map view, the level name, talk
// bubbles and a tutorial event, the pad), the stage clear (level select, puzzle progress, trophy) and the tutorial
// stage, on the stage scene StageScene builds.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class InGameTests : World
{
    static GameContext GC { get { return GameContext.GetInstance; } }
    static InGameUIPanelManager Panels { get { return InGameUIPanelManager.GetInstance; } }
    static GameObject Find(string name) { return GameObject.Find(name); }

    // A tap on a UI button through the UI camera.
    static void Tap(string button, int frames = 1)
    {
        Click(UICamera.mainCamera.WorldToScreenPoint(Find(button).transform.position));
        Frames(frames - 1);
    }

    static string Bubble() { return Find("talk_bubble").transform.Find("DialogBox").GetComponent<UILabel>().text; }
    static int Guides() { return GameObject.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("EmptyBG")); }
    static Room RoomAt(int x, int y) { return RoomManager.GetInstance.GetRoom(x, y); }
    static void Clean() { if (EngineLoop.LastException != null) throw new Exception(EngineLoop.ExceptionCount + " exceptions", EngineLoop.LastException); }

    // Stage 1 of theme 1 played to its exit: the hero's room slides up beside the key's room, she takes the key, that
    // room slides down with her beside the exit room, and she walks out.
    static void PlayToTheExit()
    {
        Room a = RoomAt(0, 0), b = RoomAt(1, 1), exit = RoomAt(2, 0);
        StageScene.Swipe(a.transform.position, Vector2.up);
        Frames(60);
        StageScene.Click(b.transform.position);
        Frames(90);
        StageScene.Swipe(b.transform.position, Vector2.down);
        Frames(60);
        StageScene.Click(exit.transform.position);
    }

    // The pause gear pauses (time stops, the hero is held, the menu shows its texts); Resume goes on; theme select
    // leaves for the main menu.
    [Fact]
    public void PauseMenuResumesAndGoesBackToTheMenu()
    {
        GameField field = StageScene.Start(1, 1);
        Tap("pause");
        Assert.Equal(InGameUIPanelManager.UIState.PAUSE, Panels.state);
        Assert.True(Find("PauseMenuPanel").activeSelf && Find("Backdrop").activeSelf);
        Assert.Equal((true, 0f, false), (GC.IsPause, Time.timeScale, field.mainCharacter.enabled));
        Assert.Equal("Resume", Find("Resume_button").GetComponentInChildren<UILabel>().text);

        Frames(20);
        Tap("Resume_button");
        Assert.Equal(InGameUIPanelManager.UIState.PLAY, Panels.state);
        Assert.Null(Find("PauseMenuPanel"));
        Assert.Equal((false, 1f, true), (GC.IsPause, Time.timeScale, field.mainCharacter.enabled));

        Frames(20);
        Tap("pause", 20);
        Tap("SelectThemeButton", 120);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Null(GC.stage);
        Assert.Equal(0, RoomManager.GetInstance.GetRoomCount());
        Clean();
    }

    // The pause menu's other ways out: "Restart" replays the stage from its start (the moved room back, the counter
    // full); "Levels" ends the round as a failure that counts no game over and shows the level select.
    [Theory]
    [InlineData("Restart_button", true)]
    [InlineData("Levels_button", false)]
    public void PauseMenuRestartReplaysAndLevelsEndsWithoutAGameOver(string button, bool replays)
    {
        StageScene.Start(1, 1);
        StageScene.Swipe(RoomAt(0, 0).transform.position, Vector2.up);
        Frames(40);
        Tap("pause", 20);
        Tap(button, 60);
        for (int i = 0; i < 600 && !GC.isGameStart && Panels.state != InGameUIPanelManager.UIState.CLEARMENU; i++) Frames(1);
        Frames(70);
        Assert.Equal(replays ? InGameUIPanelManager.UIState.PLAY : InGameUIPanelManager.UIState.CLEARMENU, Panels.state);
        Assert.Equal((replays, !replays), (GC.isGameStart, Find("ClearPanel") != null));
        if (replays)
        {
            Assert.Same(RoomManager.GetInstance.GetFocusRoom(), RoomAt(0, 0));
            Assert.Equal(0, UnityEngine.Object.FindObjectOfType<RoomCounter>().m_nTotalMoveCount);
        }
        else
            Assert.Equal(0, RoomManager.GetInstance.GetRoomCount());
        Assert.Equal(0, SaveDataManager.GetInstance.GetGameOverCount());
        Clean();
    }

    // With a pad connected, Start pauses with Resume preselected, the D-pad moves the selection, and A picks it.
    [Fact]
    public void PadStartPausesWithResumeSelectedAndAResumes()
    {
        StageScene.Start(1, 1);
        Input.SetJoystickNames(new[] { "Controller (Xbox One For Windows)" });
        Press(KeyCode.Joystick1Button7);
        Assert.Equal((InGameUIPanelManager.UIState.PAUSE, true), (Panels.state, GC.IsPause));
        Assert.Equal("pmenu_Resume_touch", Find("Resume_button").GetComponentInChildren<UISprite>().spriteName);
        Press("7th axis", -1);   // the D-pad down, let go
        Assert.Equal("endStage_replay_touch", Find("Restart_button").GetComponentInChildren<UISprite>().spriteName);
        Press("7th axis", 1);    // up
        Assert.Equal("pmenu_Resume_touch", Find("Resume_button").GetComponentInChildren<UISprite>().spriteName);
        Frames(20);
        Press(KeyCode.Joystick1Button0);
        Assert.Equal((InGameUIPanelManager.UIState.PLAY, false), (Panels.state, GC.IsPause));
        Clean();
    }

    // Undo takes back a room move; the hint replays the first stage's recorded steps (Assets/data.json). Nothing in
    // the scripts readies a hint (InitHint and the counter's ShowHintText have no callers; the scene's own events
    // did), so the test calls them; before, the buttons get the lamp's "nothing left" lines.
    [Fact]
    public void ItemBarUndoesAMoveAndReplaysTheHint()
    {
        GameField field = StageScene.Start(1, 1);
        PlayStateManager psm = PlayStateManager.Instance;
        Room hers = RoomAt(0, 0);
        Vector3 start = hers.transform.position;
        Frames(150);    // the lamp's first tutorial line ends
        Tap("Undo");
        Assert.Equal("Nothing to undo.", Bubble());

        StageScene.Swipe(start, Vector2.up);
        Frames(40);
        Assert.Same(hers, RoomAt(0, 1));
        Assert.Equal("1", Find("Undo").GetComponentInChildren<UILabel>().text);
        Tap("Undo", 20);
        Assert.Same(hers, RoomAt(0, 0));
        Assert.Equal(start, hers.transform.position);
        Assert.Equal("0", Find("Undo").GetComponentInChildren<UILabel>().text);
        Frames(60);     // the lamp's line on the move ends

        Tap("Hint");
        Assert.Equal("No hints left.", Bubble());
        psm.InitHint();
        psm.SetHintReady();
        Tap("Hint", 75);
        Room key = RoomAt(1, 0);
        Assert.Equal(2, key.eventID);
        Assert.Equal(17f, field.mainCharacter.transform.position.x, 3);
        Assert.Equal((0, 0, false), (field.mainCharacter.keyGold, psm.RemainingHintCount, psm.isShowingHint));
        Clean();
    }

    // Holding the lamp lights the map: walls and objects hide, the lamp glows, each room's goal cell is outlined.
    [Fact]
    public void LampShowsTheMapWhileHeld()
    {
        GameField field = StageScene.Start(1, 1);
        InGameUI gear = Find("Gear").GetComponent<InGameUI>();
        Input.SetMousePosition(UICamera.mainCamera.WorldToScreenPoint(Find("lamp_touch").transform.position));
        Input.PressMouseButton(0);
        Frames(2);
        Assert.True(gear.GetHelpViewState());
        Assert.False(RoomAt(0, 0).GetWall(0).activeSelf);
        Assert.Equal(1f, field.mainCharacter.renderLampGlass[0].material.GetFloat("_blend"));
        Assert.Equal(3, Guides());
        Input.ReleaseMouseButton(0);
        Frames(2);
        Assert.False(gear.GetHelpViewState());
        Assert.True(RoomAt(0, 0).GetWall(0).activeSelf);
        Assert.Equal(0, Guides());
        Clean();
    }

    // The level's name shows, and the stage's tutorial lines show in turn as it is played: as she stands in her
    // room, when her room has slid up beside the key's room, and when she has the key.
    [Fact]
    public void FirstStageShowsItsNameAndTheLampsTutorialDialog()
    {
        StageScene.Start(1, 1);
        Assert.Equal("Spring 1", Find("LevelName").GetComponentInChildren<UILabel>().text);
        Assert.Equal("Slide your room up, next to the room with the key.", Bubble());
        StageScene.Swipe(RoomAt(0, 0).transform.position, Vector2.up);
        Frames(60);
        Assert.Equal("Good! Now go and take the key.", Bubble());
        StageScene.Click(RoomAt(1, 1).transform.position);
        Frames(90);
        Assert.Equal("I have the key! Now slide this room down, next to the exit.", Bubble());
        Clean();
    }

    // With 27 golden pieces from earlier stages, the clear's 3 earn the first trophy; once it is dismissed the rooms
    // leave and the level select shows the cleared door and the next one open, the pieces fly into the door, the
    // progress counts toward the costume and the lamp comments.
    [Fact]
    public void ClearingAStageEarnsATrophyThenShowsTheLevelSelect()
    {
        StageScene.Start(1, 1);
        SaveDataManager save = SaveDataManager.GetInstance;
        for (GC.stageLevel = 2; GC.stageLevel <= 10; GC.stageLevel++) save.SetGoldenPuzzle(3);
        GC.stageLevel = 1;
        PlayToTheExit();
        Frames(120);
        TrophyAlarm alarm = Find("TrophyAlarm").GetComponent<TrophyAlarm>();
        Assert.Equal("Royal puzzle player I", alarm.Text_TrophyName.text);
        Assert.Equal(1, save.GetTrophyGetState()[Trophy.Royal_puzzle_player_1]);

        Input.PressMouseButton(0);
        Input.ReleaseMouseButton(0);
        Frames(240);
        Assert.Equal(InGameUIPanelManager.UIState.CLEARMENU, Panels.state);
        Assert.True(Find("ClearPanel").activeSelf);
        Transform cleared = Find("T01S01").transform.Find("Parent"), next = Find("T01S02").transform;
        Assert.True(cleared.Find("Theme01_door_clear").GetComponent<Renderer>().enabled);
        Assert.True(next.GetComponent<BoxCollider>().enabled);
        Assert.False(Find("T01S03").GetComponent<BoxCollider>().enabled);
        Assert.Equal("6", Find("PuzzleIconPuzzleDialog").GetComponent<UILabel>().text);     // 30 of 36 for the costume
        EffectGetPuzzle pieces = UnityEngine.Object.FindObjectOfType<EffectGetPuzzle>();
        Assert.True(Vector3.Distance(Find("T01S01").transform.position, pieces.m_objPuzzleR.transform.position) < 3f);   // into the door
        Assert.False(pieces.m_objPuzzleR.GetComponent<Renderer>().enabled);
        Assert.Contains(Find("InterBubble").GetComponent<InterBubble>().dialogBox.GetComponent<UILabel>().text, new[] { "All three golden pieces!", "A perfect clear!" });

        // The clear panel's stage select, then its Back: the clear menu again.
        Panels.SelectStage();
        Frames(40);
        Panels.ClickBackMenu();
        Frames(40);
        Assert.Equal(InGameUIPanelManager.UIState.CLEARMENU, Panels.state);
        Clean();

        // The save still locks secret door 21, but its gate (stage 5 cleared) opens it: a tap starts it.
        Assert.True(SaveDataManager.GetInstance.GetLockedStage(1, 21));
        Tap("TB01S21", 10);
        Assert.Equal((1, 21), (GC.ThemeLevel, GC.stageLevel));
        Clean();
    }

    // Theme 99 is the tutorial: the lamp greets her (a tap skips it), asks for her room to go up beside the exit room
    // and makes the exit glow; once the room is there it sends her to the door; she speaks as she enters the exit
    // room, walks out, and the stage ends: the rooms slide away.
    [Fact]
    public void TutorialStagePlaysToItsEnd()
    {
        StageScene.Start(99, 1);
        var tutorial = Assert.IsType<TutorailField>(GC.stage);
        Assert.Equal("Hello, Anne! I am your lamp. Tap to go on.", Bubble());
        Frames(25);
        Input.SetMousePosition(Vector3.zero);
        Input.PressMouseButton(0);
        Input.ReleaseMouseButton(0);
        Frames(2);
        Assert.Equal("Swipe your room up, next to the door.", Bubble());

        Room hers = RoomAt(0, 0), exit = RoomAt(1, 1);
        StageScene.Swipe(hers.transform.position, Vector2.up);
        Frames(300);    // the line, then the exit's glow for 5 s
        Assert.Equal("The rooms are joined. Walk to the door!", Bubble());
        StageScene.Click(exit.transform.position);
        Frames(60);
        Assert.Equal("I can see the way out!", Bubble());
        for (int i = 0; i < 400 && RoomManager.GetInstance.GetRoomCount() > 0; i++) Frames(1);
        Assert.Equal((false, 0), (GC.isGameStart, RoomManager.GetInstance.GetRoomCount()));
        Assert.Null(tutorial.mainCharacter);
        Clean();
    }
}
