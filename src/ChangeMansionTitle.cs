/*
 * Shows exactly one of four mansion title sprites to match the game context's ThemeLevel. It polls
 * that level every frame in Update and redraws only when the level differs from the last one
 * applied. OnEnable resets the cached level so the first Update after re-enabling redraws. Levels
 * outside 1 to 4 show the first sprite.
 */
using UnityEngine;
public class ChangeMansionTitle : MonoBehaviour {

    /// <summary>
    /// Last ThemeLevel applied by ChangeTitle; -1 means nothing has been applied yet.
    /// </summary>
    public int oldThemeLevel = -1;
    
    public UISprite mansion1;
    public UISprite mansion2;
    public UISprite mansion3;
    public UISprite mansion4;

    bool init = true;

    void Start()
    {
        ChangeTitle();
    }

    void OnEnable()
    {
        // Unless ThemeLevel is itself -1, this mismatch makes the next Update call ChangeTitle.
        oldThemeLevel = -1;
    }

    void Update()
    {
        if (oldThemeLevel != GameContext.GetInstance.ThemeLevel)
        {
            ChangeTitle();
        }
    }

    void ChangeTitle ()
    {
        GameContext ingameContext = GameContext.GetInstance;

        if (init == true)
        {
            init = false;
        }
        
        switch (ingameContext.ThemeLevel)
        {
            case 1:
                mansion1.enabled = true;
                mansion2.enabled = false;
                mansion3.enabled = false;
                mansion4.enabled = false;
                break;
            case 2:
                mansion1.enabled = false;
                mansion2.enabled = true;
                mansion3.enabled = false;
                mansion4.enabled = false;
                break;
            case 3:
                mansion1.enabled = false;
                mansion2.enabled = false;
                mansion3.enabled = true;
                mansion4.enabled = false;
                break;
            case 4:
                mansion1.enabled = false;
                mansion2.enabled = false;
                mansion3.enabled = false;
                mansion4.enabled = true;
                break;
            // Any other level, such as 0 or 5, falls back to the first mansion's sprite.
            default:
                mansion1.enabled = true;
                mansion2.enabled = false;
                mansion3.enabled = false;
                mansion4.enabled = false;
                break;
        }

        oldThemeLevel = ingameContext.ThemeLevel;
    }


}
