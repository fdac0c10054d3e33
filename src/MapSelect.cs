/*
 * Runs a two-step selection screen with immediate-mode GUI. Four theme buttons set
 * GameContext.ThemeLevel and switch the screen to a grid of twenty numbered stage buttons. A stage
 * button stores stageLevel and loads the scene named "theme" plus the two-digit theme number, so
 * theme 3 loads "theme03".
 */
using UnityEngine;

public class MapSelect : MonoBehaviour
{
    // テーマ選択用Rect
    Rect rectThema1 = new Rect((Screen.width / 2f) - 200, (Screen.height / 2f) - 20, 80, 40);
    Rect rectThema2 = new Rect((Screen.width / 2f) - 100, (Screen.height / 2f) - 20, 80, 40);
    Rect rectThema3 = new Rect((Screen.width / 2f) +   0, (Screen.height / 2f) - 20, 80, 40);
    Rect rectThema4 = new Rect((Screen.width / 2f) + 100, (Screen.height / 2f) - 20, 80, 40);
    // ステージ選択用Rect
    Rect[] rectStage = new Rect[20];
    /// <summary>
    /// False shows the theme buttons; nothing here sets it back to false once a theme is picked.
    /// </summary>
    bool isStageSelect = false;

    void Awake()
    {          
        for (int i = 0; i < 4; i++)
        {
            for(int j = 0; j < 5; j++)
            {
                // Index i*5+j lays out 4 rows of 5 with rows stacking upward as i grows; stage 6
                // (i 1, j 0) sits at 30% of the width and 50 pixels above 60% of the height.
                // Positions are computed once from the screen size at Awake.
                rectStage[i * 5 + j] = new Rect(Screen.width * 0.3f + j * 100, Screen.height * 0.6f - i * 50, 80, 40);
            }
        }
    }

    private void OnGUI()
    {
        // OnGUI can run several times per frame, so each button state is read fresh from
        // GUI.Button on every call.
        GameContext gameContext = GameContext.GetInstance;

        if (isStageSelect)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    // ボタンを有効
                    if (GUI.Button(rectStage[i * 5 + j], (i * 5 + j + 1).ToString()))
                    {
                        // ゲームコンテキストのステージレベルを更新
                        gameContext.stageLevel = ((i * 5 + j) + 1);
                        // ステージのシーンを読み込む
                        Application.LoadLevel("theme" + gameContext.ThemeLevel.ToString("00"));        // シーン名に04を使えるように 
                    }
                }
            }
        }
        else
        {

            // 有効化されたらテーマを更新
            if (GUI.Button(rectThema1, "Theme1"))
            {
                // Each theme button overwrites ThemeLevel, so the theme clicked last is the one
                // the stage buttons load.
                gameContext.ThemeLevel = 1;
                isStageSelect = true;
            }
            if (GUI.Button(rectThema2, "Theme2"))
            {
                gameContext.ThemeLevel = 2;
                isStageSelect = true;
            }

            if (GUI.Button(rectThema3, "Theme3"))
            {
                gameContext.ThemeLevel = 3;
                isStageSelect = true;
            }
            if (GUI.Button(rectThema4, "Theme4"))
            {
                gameContext.ThemeLevel = 4;
                isStageSelect = true;
            }
        }
    }
}
