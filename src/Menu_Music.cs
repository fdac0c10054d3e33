/*
 * Plays soundtrack clips from a music menu through the shared audio system and returns to the
 * title theme on stop, resetting every button sprite to off either way.
 */
using UnityEngine;

public class Menu_Music : MonoBehaviour {

    public UnityEngine.UI.Image[] buttons;
    public Sprite button_on;
    public Sprite button_off;

    public AudioSource ostPlayer;

    public void PlayOST(AudioClip audio)
    {
        // If background music is muted (step 0), it is raised to step 1 so the chosen track can be
        // heard: 1 * 0.33 gives volume 0.33, and the step is saved; the modulo keeps steps within
        // 0 to 3.
        if( GameContext.m_nCurrBGMVolumeStep == 0 )
        {
            GameContext.m_nCurrBGMVolumeStep++;
            GameContext.m_nCurrBGMVolumeStep %= 4;
            GameContext.GetInstance.Audio.SetBGMVolume( GameContext.m_nCurrBGMVolumeStep * 0.33f );
            print("Music volume : " + GameContext.m_nCurrBGMVolumeStep * 0.33f);

            SaveDataManager.GetInstance.SetBGMState( GameContext.m_nCurrBGMVolumeStep );
        }

        GameContext.GetInstance.Audio.PlayBGM(audio, true);
        foreach (UnityEngine.UI.Image button in buttons)
        {
            button.sprite = button_off;
        }
    }

    public void StopOST()
    {
        GameContext.GetInstance.Audio.PlayBGM("rooms_title", true);
        foreach (UnityEngine.UI.Image button in buttons)
        {
            button.sprite = button_off;
        }
    }
}
