/// <summary>
/// Counts of the play the game reports: stages started, restarted and cleared, and the rooms moved
/// and golden pieces held in the stage being played.
/// </summary>
public class PlayDataCollector
{
    int ThemeLevel;
    int StageLevel;
    int StartCount;
    int RestartCount;
    int ClearCount;
    int PuzzleCount;
    int RoomMoveCount;

    public void OnStartStage(int theme, int stage)
    {
        ThemeLevel = theme;
        StageLevel = stage;
        StartCount++;
        RoomMoveCount = 0;
    }

    public void OnRestartStage(int theme, int stage)
    {
        ThemeLevel = theme;
        StageLevel = stage;
        RestartCount++;
        RoomMoveCount = 0;
    }

    // Pieces held at the clear.
    public void OnClearStage(int puzzleCount)
    {
        ClearCount++;
        PuzzleCount = puzzleCount;
    }

    public void OnRoomMove()
    {
        RoomMoveCount++;
    }
}
