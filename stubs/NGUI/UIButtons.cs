// Stand-in for NGUI's button scripts UIImageButton, UIButtonMessage and UIButtonSound and for NGUITools'
// sound (NGUI is not here). They react to the OnHover/OnPress/OnClick messages UICamera sends.
using UnityEngine;

// Swaps its sprite's name on hover and press.
public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite, hoverSprite, pressedSprite;
    bool m_Hovered;

    void OnHover(bool isOver)
    {
        m_Hovered = isOver;
        SetSprite(isOver ? hoverSprite : normalSprite);
    }

    void OnPress(bool pressed)
    {
        SetSprite(pressed ? pressedSprite : m_Hovered ? hoverSprite : normalSprite);
    }

    void SetSprite(string sprite)
    {
        if (!enabled) return;
        if (target == null) target = GetComponentInChildren<UISprite>();
        if (target != null) target.spriteName = sprite;
    }
}

// On click, sends functionName to target (default its own object), with the clicked object as argument.
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

// Plays its clip on click.
public class UIButtonSound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;

    void OnClick()
    {
        if (enabled) NGUITools.PlaySound(audioClip, volume);
    }
}

public static class NGUITools
{
    static AudioSource s_Source;

    // Kept in PlayerPrefs, as the plug-in keeps it across runs.
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    // Plays the clip once on a shared AudioSource kept across scenes, scaled by soundVolume.
    public static void PlaySound(AudioClip clip, float volume = 1f)
    {
        if (clip == null || soundVolume * volume <= 0f) return;
        if (s_Source == null)
        {
            GameObject go = new GameObject("NGUI Sound");
            Object.DontDestroyOnLoad(go);
            s_Source = go.AddComponent<AudioSource>();
        }
        s_Source.volume = soundVolume * volume;
        s_Source.PlayOneShot(clip);
    }
}
