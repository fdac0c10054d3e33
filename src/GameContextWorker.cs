/*
 * Drives the game each frame from a component that lives across scenes: Awake keeps the object
 * alive through scene loads and caps the frame rate, and Update caches the GameContext singleton
 * into GC, refreshes its gamepad flag and forwards the frame time to it. Start derives dots per
 * centimetre from the screen DPI. The class also offers vibration helpers gated by
 * GameContext.isVibrationOn, a coroutine that reloads the MainMenu scene, and debug helpers for
 * screenshots, cheat keys and a state dump; the cheat keys and the dump read GC and so rely on
 * Update having run first.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.SceneManagement;

//게임 스테이지 게임 자체를 컨트롤 하는 게임 객체
//게임 스테이지, ㅣUI 등의 게임 화면을 모두 컨트롤, Stage나 UI에서 입력 받는 실제 입력을 감지.
public class GameContextWorker : MonoBehaviour
{
    public static bool isRecordingArtAsset = false;
    /// <summary>
    /// Cached GameContext singleton, assigned at the start of every Update; it stays null until the
    /// first Update, which PrintGameSnapshotInfo checks for.
    /// </summary>
    GameContext GC;

    void ScreenShot()
    {
        // Input.GetKeyDown is true only on the frame the key goes down, so holding F12 or S takes
        // a single shot.
        if (Input.GetKeyDown(KeyCode.F12) || Input.GetKeyDown(KeyCode.S))
        {
            string strScreenShotPath = "Data/ScreenShot/";
            if (Directory.Exists(strScreenShotPath) == false)
            {
                Directory.CreateDirectory(strScreenShotPath);
            }

            // Scans existing captures for the highest number already used, so the new file
            // continues the sequence instead of overwriting one.
            string[] files = Directory.GetFiles(strScreenShotPath, "*.png");

            string[] str = null;

            string[] separator = { "." };

            int max_number = 0;

            for (int i = 0; i < files.Length; ++i)
            {
                str = files[i].Split(separator, StringSplitOptions.None);
                // Splitting on '.' leaves the path without its extension, e.g.
                // Data/ScreenShot/Rooms2_ScreenShot_7; its first 34 characters are the folder (16)
                // plus the file prefix (18), so removing them leaves 7, while shorter names and
                // non-numeric remainders are skipped.
                if (str[0].Length > 34)
                {
                    StringBuilder numberString = new StringBuilder();
                    numberString.Append(str[0]);
                    numberString.Remove(0, 34);

                    int number = 0;

                    if (int.TryParse(numberString.ToString().Trim(), out number) == true)
                    {
                        if (max_number < number)
                        {
                            max_number = number;
                        }
                    }
                }
            }

            // With no numbered captures max_number stays 0, so the first file is
            // Rooms2_ScreenShot_1.png.
            ++max_number;

            string strFileName = "Rooms2_ScreenShot_" + max_number + ".png";

            Debug.Log("ScreentShot " + strFileName);

            ScreenCapture.CaptureScreenshot(strScreenShotPath + strFileName);
        }
    }

    const string KEY_FOR_STRING = "ROOMS";

    void CheatKey()
    {
        // H and U both call UnLockAllData, with true and false respectively; only U then reloads
        // the MainMenu scene through ReloadGame.
        if (Input.GetKeyDown(KeyCode.H))
        {
            SaveDataManager.GetInstance.UnLockAllData(true);
        }

        else if (Input.GetKeyDown(KeyCode.U))
        {
            SaveDataManager.GetInstance.UnLockAllData(false);
            StartCoroutine(ReloadGame());
        }

        // On releasing R, re-reads the localized texts for GC.currentLanguage; this uses GC, so
        // Update must have run at least once.
        if (Input.GetKeyUp(KeyCode.R))
        {
            GC.UIText.ReadFileManual(GC.currentLanguage);
            GC.stageName.ReadFileManual(GC.currentLanguage);
            GC.eventData.ReadFileManual(GC.currentLanguage);
            GC.endData.ContentOptimizeManual(GC.currentLanguage);
            GC.trophyData.ContentOptimizeManual(GC.currentLanguage);
        }
    }

    public float currentDPI = 72;
    public float DPCM = 24;
    public float minSwipeCm = 1;
    public float maxSwipeTime = 0.5f;

    void Awake()
    {
        // Keeps this object, and any coroutine started on it, alive through scene changes, so
        // ReloadGame keeps running while the new scene loads.
        DontDestroyOnLoad(this);
        Application.targetFrameRate = 30;
    }

    void Update()
    {
        // Re-read every frame so GC points at the current singleton before it is used below.
        GC = GameContext.GetInstance;
        GC.IsGamePadConnected = XBoxController.GetInstance.IsEnableController();
        GC.Update(Time.deltaTime);
    }

    void OnApplicationPause(bool pause)
    {
        if (Application.loadedLevelName != "Start"
            && Application.loadedLevelName != "Intro")
        {
            GameContext gameContext = GameContext.GetInstance;
        }
    }

    void OnApplicationQuit()
    {
        GameContext gameContext = GameContext.GetInstance;
        GC.GameSave();
    }

    /// <summary>
    /// 기본 햅틱 타입 (가벼운 진동)
    /// </summary>
    public void TriggerDefault()
    {
        if (GameContext.isVibrationOn == false)
        {
            return;
        }
    }

    /// <summary>
    /// 햅틱 타입 진동)
    /// </summary>
    public void TriggerVibrate()
    {
        // Returns without vibrating while GameContext.isVibrationOn is false; TriggerHaptic uses
        // the same gate.
        if (GameContext.isVibrationOn == false)
        {
            return;
        }

        MMVibrationManager.Vibrate();
    }

    /// <summary>
    /// 특정 햅틱 진동 사용
    /// </summary>
    /// <param name="hapticTypes"></param>
    public void TriggerHaptic(HapticTypes hapticTypes)
    {
        if (GameContext.isVibrationOn == false)
        {
            return;
        }
        MMVibrationManager.Haptic(hapticTypes, false);
    }

    void Start()
    {

        // In the MapTool scene the serialized defaults of 72 DPI and 24 DPCM are kept.
        if (SceneManager.GetActiveScene().name != "MapTool")
        {
            // Screen.dpi reports 0 when the device DPI is unknown, so 72 is used instead.
            if (Screen.dpi == 0.0f)
            {
                currentDPI = 72;
            }
            else
            {
                currentDPI = Screen.dpi;
            }
            // One inch is 2.54 cm, so 72 DPI gives about 28.35 dots per cm and a 326 DPI screen
            // about 128.3.
            DPCM = currentDPI / 2.54f;
            ScreenDebug.Instance.ShowDebugText("DPCM : " + DPCM);
        }
    }

    public IEnumerator ReloadGame()
    {
        ScreenDebug.Instance.ShowDebugText("ReloadGame");
        // Sets isPlayStart before loading; yielding the progress float only waits one frame, so
        // the loop ends on the frame the scene load completes.
        GameContext.GetInstance.isPlayStart = true;
        AsyncOperation ao = SceneManager.LoadSceneAsync("MainMenu");
        while (!ao.isDone)
        {
            yield return ao.progress;
        }
        yield return 0;
    }

    public void PrintGameSnapshotInfo()
    {
        string description = "[GCWorker] PrintGameSnapshotInfo\n";

        // GC is only set by Update, so before the first frame only the header line is printed.
        if (GC != null)
        {
            description += "currentLevel : " + GC.ThemeLevel + " , " + GC.stageLevel;
            description += '\n';

            if (GC.stage != null)
            {
                if (GC.stage.mainCharacter != null)
                    description += "mainCharacter : " + GC.stage.mainCharacter.ToString();
            }

            description += '\n';

            description += "currentLanguage : " + GC.currentLanguage.ToString();

            description += '\n';

            description += "playLog : " + GC.playLog.GetPlayLog();
        }

        print(description);
    }
}
