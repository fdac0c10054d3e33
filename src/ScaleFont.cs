using UnityEngine;

/// <summary>
/// The label font scale and offset of the current language (set by LocalizeStringData and
/// SettingPanel).
/// </summary>
public static class ScaleFont
{
    public static float FONT_SCALE = 1f;
    public static Vector3 FONT_OFFSET = Vector3.zero;
}
