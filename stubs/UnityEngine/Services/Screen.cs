// Stand-in for UnityEngine's display settings (the Unity engine is not here): Screen, Resolution,
// Cursor, QualitySettings, SystemInfo and ScreenCapture. There is no monitor: the screen is a
// 1280x720 window (settable by the host and tests), its only mode is its own size, nothing is drawn.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 96f;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        // No pointer is drawn, so the image is only kept.
        static Texture2D texture;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public static class QualitySettings
    {
        public static int maximumLODLevel { get; set; }
        public static float resolutionScalingFixedDPIFactor { get; set; } = 1f;
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public static class ScreenCapture
    {
        // Nothing is rendered, so the shot is an empty file.
        public static void CaptureScreenshot(string filename)
        {
            Debug.Log("ScreenCapture.CaptureScreenshot: " + filename);
            File.WriteAllBytes(filename, new byte[0]);
        }
    }
}
