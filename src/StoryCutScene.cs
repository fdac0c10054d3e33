using UnityEngine;
using UnityEngine.SceneManagement;
using pumpkin.display;
using pumpkin.swf;

// The scene "StoryCutScene": plays one Flash movie, the intro after the start, the story that opens a theme's
// stage 1, 21 or 22, or an ending (stageLevel 98 the first, 99 the second). At its last frame or on skip it goes to
// the scene "Loading", whose LoadingSceneAni loads what nextLoadScene says: the main menu after the intro or an
// ending, the stage after a story.
public class StoryCutScene : MonoBehaviour
{
    public MovieClipBehaviour movie;
    string movieName;
    MovieClip clip;
    bool finished;

    void Awake()
    {
        GameContext gc = GameContext.GetInstance;
        if (gc.FirstStoryCut)
        {
            movieName = "Intro";
            LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.MAINMENU;
        }
        else if (gc.stageLevel >= 98)
        {
            movieName = "Ending" + (gc.stageLevel - 97);
            // UniSwfSkipButton reads stage 0 as the ending, which has no skip button.
            gc.stageLevel = 0;
            LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.MAINMENU;
        }
        else
        {
            movieName = "Theme" + gc.ThemeLevel.ToString("00") + "_Story" + gc.stageLevel.ToString("00");
        }
    }

    void Start()
    {
        clip = movie.loadMovieClip("StreamingAssets/" + movieName + ".swf:" + movieName);
        MovieClipOverlayCameraBehaviour.instance.stage.addChild(clip);
    }

    void Update()
    {
        if (clip.totalFrames > 0 && clip.currentFrame >= clip.totalFrames)
            onMovieSkip();
    }

    public void onMovieSkip()
    {
        if (finished)
            return;
        finished = true;
        clip.stop();
        SceneManager.LoadScene("Loading");
    }

    // The frame label of the skip text in the player's language ("Eng", "Kor", ...).
    public static string GetLanguageLabel()
    {
        return SaveDataManager.GetInstance.GetLangStr();
    }
}
