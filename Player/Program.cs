// The host's part of the Unity player (the engine is a stand-in, stubs/UnityEngine): it makes the first scene's
// objects (a GameObject with the game's StartScene, and the ScreenDebug canvas that the scripts look up), runs the frame loop for a number of frames (the first argument,
// 300 by default) or until Application.Quit (then quits as the player's window is closed), and exits with 1 if a script threw an exception, else 0.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
        new GameObject("ScreenDebug", typeof(Canvas)).AddComponent<ScreenDebug>();
        new GameObject("StartScene").AddComponent<StartScene>();
        int run = 0;
        while (run < frames && !Application.quitRequested) { EngineLoop.Frame(); run++; }
        Application.Quit(); // the frames used up end the run as closing the player's window does
        Console.WriteLine("Ran " + run + " frames; scene '" + SceneManager.GetActiveScene().name + "'; " + EngineLoop.ExceptionCount + " exceptions.");
        return EngineLoop.ExceptionCount == 0 ? 0 : 1;
    }
}
