using UnityEngine;

// The stage scene's main object: it reports the stage's start and its restarts (GameField calls OnRestartStage on a
// restart and at the stage's end) to the play data.
public class RoomsStageMain : MonoBehaviour
{
    void Start()
    {
        GameContext gc = GameContext.GetInstance;
        SaveDataManager.GetInstance.PlayData.OnStartStage(gc.ThemeLevel, gc.stageLevel);
    }

    public void OnRestartStage()
    {
        GameContext gc = GameContext.GetInstance;
        SaveDataManager.GetInstance.PlayData.OnRestartStage(gc.ThemeLevel, gc.stageLevel);
    }
}
