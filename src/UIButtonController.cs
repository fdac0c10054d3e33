using System.Collections;
using UnityEngine;

/// <summary>
/// One switch for all menu buttons, so a click cannot start a second action while one runs.
/// Disabling is immediate; enabling waits for the delay (real time when asked, for paused menus).
/// </summary>
public class UIButtonController : MonoBehaviour
{
    bool buttonEnabled = true;

    // GameContext makes it once and keeps it for every scene.
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public bool ButtonEnabled
    {
        get { return buttonEnabled; }
    }

    public void SetButtonEnabled(bool enable, bool realTime = false, float delay = 0f)
    {
        StopAllCoroutines();
        if (enable && delay > 0f)
            StartCoroutine(EnableAfter(realTime, delay));
        else
            buttonEnabled = enable;
    }

    IEnumerator EnableAfter(bool realTime, float delay)
    {
        if (realTime)
            yield return new WaitForSecondsRealtime(delay);
        else
            yield return new WaitForSeconds(delay);
        SetEnabledTrue();
    }

    public void SetEnabledTrue()
    {
        buttonEnabled = true;
    }

    public void InitData()
    {
        StopAllCoroutines();
        buttonEnabled = true;
    }
}
