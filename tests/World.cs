// Test helper: a fresh engine world for each test, run from the repository root (where Assets/ lies), with its
// own save folder, and the game's singletons cleared as at a new start of the program.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected World()
    {
        Directory.SetCurrentDirectory(Root());
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        PlayerPrefs.Reload();
        Restart();
    }

    static string Root([System.Runtime.CompilerServices.CallerFilePath] string self = "") { return Path.GetDirectoryName(Path.GetDirectoryName(self)); }

    // The program stops and starts again: the engine world and the game's singletons are gone, the saves stay.
    protected static void Restart()
    {
        EngineLoop.Reset();
        foreach (var t in new[] { typeof(GameContext), typeof(SaveDataManager), typeof(RoomManager), typeof(CFileManager) })
            typeof(Singleton<>).MakeGenericType(t).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        PlayerPrefs.Reload();
    }

    protected static void Frames(int n) { EngineLoop.Run(n); }

    // A click at a screen point: pressed and released before one frame.
    public static void Click(Vector3 screen)
    {
        Input.SetMousePosition(screen);
        Input.PressMouseButton(0);
        Input.ReleaseMouseButton(0);
        Frames(1);
    }

    protected static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Frames(1);
        Input.ReleaseKey(key);
        Frames(1);
    }

    // A pad axis (stick, D-pad or trigger) pushed to value for a frame, then let go for a frame.
    protected static void Press(string axis, float value)
    {
        Input.SetAxis(axis, value);
        Frames(1);
        Input.SetAxis(axis, 0);
        Frames(1);
    }

    public void Dispose()
    {
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }
}
