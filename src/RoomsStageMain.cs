using UnityEngine;

// The stage scene's main object. As the scene wakes it starts the stage GameContext is set to: a GameField (for
// theme 99, the tutorial, a TutorailField), whose rooms slide in (the in-game UI's Start then begins it;
// Stage.OnStageStart reports the start to the play data).
// It polls the pad each frame, and reports the restarts (GameField calls OnRestartStage on a restart and at the
// stage's end) to the play data.
public class RoomsStageMain : MonoBehaviour
{
    void Awake()
    {
        GameContext gc = GameContext.GetInstance;
        Stage field = gc.ThemeLevel == 99 ? (Stage)new TutorailField(gc.stageLevel) : new GameField(gc.ThemeLevel, gc.stageLevel);
        gc.stage = field;
        field.SetGameData();
    }

    // The pad is polled once a frame, as the menu's main script does.
    void Update()
    {
        XBoxController.GetInstance.Update();
    }

    public void OnRestartStage()
    {
        GameContext gc = GameContext.GetInstance;
        SaveDataManager.GetInstance.PlayData.OnRestartStage(gc.ThemeLevel, gc.stageLevel);
    }
}
