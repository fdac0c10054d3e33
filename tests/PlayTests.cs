// Playing a stage to its end through the game's own start of a stage and the player's swipes and
// clicks (rooms slide, the hero walks, takes keys, clears or is caught; the counter, score and progress), and each
// room object and the wooden doll doing their part, on small test maps (tests/maps/).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : World, IDisposable
{
    const string TestMap = StageScene.MapDir + "theme7stage01_1.map";   // no shipped map uses theme 7
    Room[] rooms;

    void IDisposable.Dispose()
    {
        File.Delete(TestMap);
        Dispose();
    }

    // The test map as theme 7's stage 1, started as the stage select starts a stage; its rooms named A, B... in
    // the order of their cells (row by row from the bottom left).
    GameField Play(string map, string goldKey = "1200")
    {
        File.WriteAllText(TestMap, File.ReadAllText("tests/maps/" + map + ".map").Replace("object 1200", "object " + goldKey));
        GameField field = StageScene.Start(7, 1);
        rooms = RoomManager.GetInstance._pool.Values.OrderBy(r => r.positionY).ThenBy(r => r.positionX).ToArray();
        return field;
    }

    // Each room as "<name><x><y>:<walls up, right, down, left>", "*" where the hero is, "g" where the gas is.
    string Board()
    {
        return string.Join(" ", rooms.Select((r, i) => (char)('A' + i) + "" + r.positionX + r.positionY + ":"
            + string.Concat(Enumerable.Range(0, 4).Select(d => (int)r.GetWallType(d)))
            + (r == RoomManager.GetInstance.GetFocusRoom() ? "*" : "")
            + (r.GetComponentInChildren<Ventilator>()?.IsExistGas == true ? "g" : "")));
    }

    static Room RoomAt(int x, int y) { return RoomManager.GetInstance.GetRoom(x, y); }

    // Frames until done (at most max).
    static void Until(Func<bool> done, int max = 300)
    {
        for (int i = 0; i < max && !done(); i++) EngineLoop.Frame();
    }

    static void AssertClean()
    {
        if (EngineLoop.LastException != null) throw new Exception(EngineLoop.ExceptionCount + " exceptions", EngineLoop.LastException);
    }

    // Theme 1, stage 1 as shipped: the hero's room A slides up beside B, she walks into B and takes its gold key, B
    // slides down with her into its place beside the exit room, and she walks out through the exit.
    [Fact]
    public void SlidingRoomsAndWalkingToTheExitClearsTheStage()
    {
        GameField field = StageScene.Start(1, 1);
        GameContext gc = GameContext.GetInstance;
        Character ann = field.mainCharacter;
        Room a = RoomAt(0, 0), b = RoomAt(1, 1), exit = RoomAt(2, 0);
        StageScene.Swipe(a.transform.position, Vector2.up);
        Frames(60);
        StageScene.Click(b.transform.position);
        Frames(90);
        Assert.True(ann.IsGetKey(0));
        StageScene.Swipe(b.transform.position, Vector2.down);
        Frames(60);
        Assert.Equal((1, 0, true), (b.positionX, b.positionY, b.IsGaolPositioon));
        StageScene.Click(exit.transform.position);
        Until(() => field.mainCharacter == null);
        AssertClean();

        // Cleared: play stops, the hero has left; two room moves are off the counter's first golden piece, and its
        // units wheel (36 degrees a digit) turned one digit a move; the score counts two room moves, no object and
        // two rooms entered; all three pieces and the next stage are saved.
        Assert.False(gc.isGameStart);
        Assert.Null(field.mainCharacter);
        RoomCounter counter = UnityEngine.Object.FindObjectOfType<RoomCounter>();
        Assert.Equal((2, 1, 3), (counter.m_nTotalMoveCount, counter.m_nWheelNumber, gc.PuzzleCount));
        Assert.True(Quaternion.Angle(Quaternion.Euler(36, 0, 0), counter.counter_oneDigit.transform.rotation) < 0.1f);
        Assert.Equal((11875, 8750, 2750), (gc.GameScore.RoomMoveScore, gc.GameScore.ObjectScore, gc.GameScore.HeroMoveScore));
        Restart();
        SaveDataManager saved = SaveDataManager.GetInstance;
        Assert.Equal((3, false), (saved.GetGoldenPuzzle(1, 1), saved.GetLockedStage(1, 2)));
    }

    // The doll in B catches the hero as she walks through to the exit: the stage ends in a game over, which is
    // counted and saved, and the stage starts again with the hero back in her first room.
    [Fact]
    public void TheWoodenDollCatchesTheHeroGameOver()
    {
        GameField field = Play("doll");
        GameContext gc = GameContext.GetInstance;
        Character ann = field.mainCharacter;
        StageScene.Click(RoomAt(2, 0).transform.position);
        Until(() => ann.State == CharacterState.Dead);
        Assert.Equal(CharacterState.Dead, ann.State);
        Assert.Same(RoomAt(1, 0), RoomManager.GetInstance.GetFocusRoom());
        Until(() => !gc.isGameStart);
        Until(() => gc.isGameStart);
        AssertClean();
        Assert.Equal(CharacterState.StandWait, field.mainCharacter.State);
        Assert.Same(RoomAt(0, 0), RoomManager.GetInstance.GetFocusRoom());
        Restart();
        Assert.Equal(1, SaveDataManager.GetInstance.GetGameOverCount());
    }

    // The doll follows the hero's steps, but not through a wall: she walks right from A to B, and the doll stays in C.
    [Fact]
    public void TheWoodenDollDoesNotFollowTheHeroThroughAWall()
    {
        Play("dollwall");
        WoodenDoll doll = UnityEngine.Object.FindObjectOfType<WoodenDoll>();
        StageScene.Click(RoomAt(1, 0).transform.position);
        Until(() => RoomManager.GetInstance.GetFocusRoom() == RoomAt(1, 0));
        Frames(60);
        AssertClean();
        Assert.Same(RoomAt(0, 1), doll.CurrRoom);
    }

    // The hero stops at B's gold-locked door and takes B's key; with a gold key she then unlocks the door and clears
    // the stage, with a silver one the door stays shut.
    [Theory]
    [InlineData("1200", true)]
    [InlineData("1201", false)]
    public void ALockedDoorOpensOnlyWithItsKey(string key, bool opens)
    {
        GameField field = Play("door", key);
        Door door = RoomAt(1, 0).GetWall(1).GetComponent<Door>();
        StageScene.Click(RoomAt(2, 0).transform.position);
        Frames(90);
        Assert.Same(RoomAt(1, 0), RoomManager.GetInstance.GetFocusRoom());
        Assert.True(door.IsLock());
        StageScene.Click(RoomAt(2, 0).transform.position);
        Until(() => field.mainCharacter == null, 150);
        AssertClean();
        Assert.Equal(!opens, door.IsLock());
        Assert.Equal(opens, field.mainCharacter == null && !GameContext.GetInstance.isGameStart);
    }

    // She walks from A into B and meets the gas there: she steps back out of it, but not out of B.
    [Fact]
    public void TheHeroStepsBackFromTheGasAndStaysInHerRoom()
    {
        GameField field = Play("gas");
        Room b = RoomAt(1, 0);
        StageScene.Click(b.transform.position);
        Frames(90);
        AssertClean();
        Assert.Same(b, RoomManager.GetInstance.GetFocusRoom());
        Assert.InRange(field.mainCharacter.transform.position.x - b.transform.position.x, -Room.ROOMWIDTH / 2, -5.5f);
    }

    // Each room object used once by the player in the hero's room (a click on it; the compass by its room's rotate
    // arrow; the mirror by a swipe of her room): the board before and after.
    [Theory]
    [InlineData("bomb", "A00:1211* B10:1112", "A00:1011* B10:1110")]                   // breaks the cracked walls
    [InlineData("closet", "A00:1111* B10:1111 C20:1111", "A20:1111 B10:1111 C00:1111*")] // swaps her room with C
    [InlineData("compass", "A00:1021* B10:1110", "A00:1102* B10:1110")]                // turns her room
    [InlineData("magnet", "A00:1111* B20:1111", "A00:1111* B10:1111")]                 // pulls B next to her
    [InlineData("mirror", "A00:1111* B10:1111", "A01:1111* B11:1111")]                 // B moves as her room moves
    [InlineData("phone", "A00:1111* B10:1111 C20:1111", "A00:1111 B10:1111 C20:1111*")] // takes her to C
    [InlineData("ventilator", "A00:1111* B10:1111g C20:1111", "A00:1111* B10:1111 C20:1111g")] // blows the gas to C
    public void EachRoomObjectDoesItsPart(string map, string before, string after)
    {
        Play(map);
        Assert.Equal(before, Board());
        Room here = RoomManager.GetInstance.GetFocusRoom();
        if (map == "compass") StageScene.Click(here.roomArrow.ArrowRotate[1].transform.position);
        else if (map == "mirror") StageScene.Swipe(here.transform.position, Vector2.up);
        else StageScene.Click(here.GetComponentsInChildren<RoomObject>().First().transform.position);
        Frames(150);
        AssertClean();
        Assert.Equal(after, Board());
    }
}
