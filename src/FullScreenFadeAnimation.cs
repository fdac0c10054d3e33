using UnityEngine;

/// <summary>
/// A full-screen colour overlay that fades from its colour to a target over a time, each frame.
/// </summary>
public class FullScreenFadeAnimation : MonoBehaviour
{
    Color overlayColor = new Color(0, 0, 0, 0);
    Color fromColor;
    Color toColor;
    float fadeTime;
    float elapsed;
    bool fadeComplete = true;

    public bool IsFadeComplete
    {
        get { return fadeComplete; }
    }

    public void SetScreenOverlayColor(Color color)
    {
        overlayColor = color;
    }

    public void StartFade(Color target, float time)
    {
        fromColor = overlayColor;
        toColor = target;
        fadeTime = time;
        elapsed = 0f;
        fadeComplete = false;
    }

    // From black to clear.
    public void FadeIn(float time)
    {
        SetScreenOverlayColor(new Color(0, 0, 0, 1));
        StartFade(new Color(0, 0, 0, 0), time);
    }

    // To black in half a second (SettingPanel swaps the language after 0.5 s).
    public void FadeOut()
    {
        StartFade(new Color(0, 0, 0, 1), 0.5f);
    }

    void Update()
    {
        if (fadeComplete)
            return;
        elapsed += Time.deltaTime;
        float t = fadeTime > 0f ? Mathf.Clamp01(elapsed / fadeTime) : 1f;
        overlayColor = new Color(Mathf.Lerp(fromColor.r, toColor.r, t), Mathf.Lerp(fromColor.g, toColor.g, t),
            Mathf.Lerp(fromColor.b, toColor.b, t), Mathf.Lerp(fromColor.a, toColor.a, t));
        fadeComplete = t >= 1f;
    }
}
