/*
 * Plays music through one persistent AudioSource and effects through short-lived sources on the
 * main camera, with volumes taken from the step values in GameContext. Awake must run before any
 * play call: it creates the music source, fills the name-keyed effect table from
 * Resources/SoundEffects and adds the disabled filters that the toggle methods switch. A request
 * for a different music clip runs ChangeBGM, which fades out, swaps the clip and fades back in.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// Volume per step: step 2 gives 2 × 0.33 = 0.66, and step 0 is silent.
    /// </summary>
    private const float AUDIO_VOLUME_STEP = 0.33f;

    private AudioSource myAudio;

    SortedDictionary<string, AudioClip> effectSoundList = new SortedDictionary<string, AudioClip>();

	private AudioLowPassFilter  m_FilterLowPass;
	private AudioReverbFilter   m_FilterReverb;

    enum Fade { In, Out }; 
    void Update()
    {
    }

    /// <summary>
    /// Values outside 0 to 1 are ignored; this sets NGUI's sound volume, which is separate from the
    /// step value that PlaySound reads.
    /// </summary>
    public void SetSEVolume(float value)
    {
        if (value >= 0 && value <= 1)
        {
            NGUITools.soundVolume = value;
        }
    }

	public void SaveAudioState()
	{
		SaveDataManager saveSystem = SaveDataManager.GetInstance;
		saveSystem.SetBGMState(GameContext.m_nCurrBGMVolumeStep);
		saveSystem.SetSEState(GameContext.CurrSEVolumeStep);
	}

    public void PlaySound(AudioClip clip)
    {
        if (GameContext.CurrSEVolumeStep == 0) return; //사운드 효과음이 꺼져있는 경우 종료.

        // A separate source per call lets effects overlap, and Destroy with the clip length
        // removes the source after the clip ends.
        AudioSource temp_audio = Camera.main.gameObject.AddComponent<AudioSource>();
        temp_audio.volume = GameContext.CurrSEVolumeStep * AUDIO_VOLUME_STEP;
        temp_audio.dopplerLevel = 0f; //도플러 효과 OFF, 청취크기에 따른 2D/3D 설정
        temp_audio.spatialBlend = 0f;
        temp_audio.clip = clip;
        temp_audio.PlayOneShot(clip);

        Destroy(temp_audio, clip.length);
    }

    public void PlaySound(string effectSoundName)
    {
        // An unknown name throws KeyNotFoundException from the dictionary indexer.
        AudioClip clip = effectSoundList[effectSoundName];
        PlaySound(clip);
    }

    public void PlayBGM(string playBGM, bool loopPlay = true)
    {
        Resources.Load("BGM/" + playBGM);
        PlayBGM(Resources.Load("BGM/" + playBGM) as AudioClip, loopPlay);
    }

    public void PlayBGM(AudioClip clip, bool loopPlay = true)
    {
        //BGM volume이 0일 경우엔 BGM Clip을 넣어주고 종료합니다.
        if (GameContext.m_nCurrBGMVolumeStep == 0)
        {
            myAudio.clip = clip;
            myAudio.loop = loopPlay;
            return;
        }

        // A current clip with the same name is left playing untouched; only a different name
        // starts the crossfade.
        if (myAudio.clip != null)
        { 
            if (myAudio.clip.name != clip.name)
            {
                StartCoroutine(ChangeBGM(clip, loopPlay));
            }
        }
        else
        {
            //BGM Player에 오디오 클립을 설정해줍니다.
            myAudio.clip = clip;

            //로드된 클립으로 볼륨 설정
            myAudio.volume = GameContext.m_nCurrBGMVolumeStep * AUDIO_VOLUME_STEP;
            myAudio.loop = loopPlay;
            myAudio.Play();
        }
    }

    public void OffBGM(float fadeTime = 0f)    
    {
        myAudio.Stop();
        myAudio.clip = null;
    }

    public void JumpBGMPlayTime(float setTime)
    {
        myAudio.time = setTime;
    }


    /// <summary>
    /// Sets the source volume directly, outside the step system.
    /// </summary>
    public void SetBGMVolume(float value)
    {
        if (value >= 0 && value <= 1)
        {
            myAudio.volume = value;
        }
    }

    /// <summary>
    /// Volume falls by one unit per second until it drops below zero, so from 0.66 the fade-out
    /// takes about 0.66 seconds; then the new clip starts and its volume rises at the same rate
    /// until it passes the step volume.
    /// </summary>
    IEnumerator ChangeBGM(AudioClip clip, bool playLoop)
    {
        float fadeVolume = GameContext.m_nCurrBGMVolumeStep * AUDIO_VOLUME_STEP;
        while (fadeVolume >= 0)
        {
            fadeVolume -= (1 * Time.deltaTime);
            myAudio.volume = fadeVolume;
            yield return 0;
        }

        myAudio.clip = clip;
        myAudio.loop = playLoop;
        myAudio.Play();

        while (fadeVolume <= GameContext.m_nCurrBGMVolumeStep * AUDIO_VOLUME_STEP)
        {
            fadeVolume += (1 * Time.deltaTime);
            myAudio.volume = fadeVolume;
            yield return 0;
        }

        // Snaps to the exact target because the last rising frame overshoots it.
        myAudio.volume = GameContext.m_nCurrBGMVolumeStep * AUDIO_VOLUME_STEP;

        yield return 0;
    }

    /// <summary>
    /// Runs only when the effect step is nonzero. i grows by deltaTime / timer each frame, so timer
    /// 2 advances it about 0.5 per second; the loop ends once i passes the music step volume, and a
    /// fade-out then destroys the source.
    /// </summary>
    IEnumerator FadeAudio(AudioSource audioSource, float timer, Fade fadeType) 
    {
        if (GameContext.CurrSEVolumeStep != 0)
        {
            float start = fadeType == Fade.In ? 0.0f : GameContext.m_nCurrBGMVolumeStep * AUDIO_VOLUME_STEP;
            float end = fadeType == Fade.In ? GameContext.m_nCurrBGMVolumeStep * AUDIO_VOLUME_STEP : 0f;
            float i = 0.0f;
            float step = 1.0f / timer;

            while (i <= GameContext.m_nCurrBGMVolumeStep * AUDIO_VOLUME_STEP)
            {
                i += step * Time.deltaTime;
                audioSource.volume = Mathf.Lerp(start, end, i);
                yield return new WaitForSeconds(step * Time.deltaTime);
            }

            if (fadeType == Fade.Out)
                Destroy(audioSource);
        }
    }

    void Awake()
    {
        // 씬전환 후에도 이전 객체가 사라지지 않음
        DontDestroyOnLoad(gameObject);

        //------------BGM 설정 시작--------------

        myAudio = gameObject.AddComponent<AudioSource>();
        myAudio.volume = GameContext.m_nCurrBGMVolumeStep * AUDIO_VOLUME_STEP;

        //------------BGM 설정 끝--------------

        //------------SFX 설정 시작--------------

        AudioClip[] sounds = Resources.LoadAll("SoundEffects").Cast<AudioClip>().ToArray();

        // Add throws if two clips share a name, and the Cast before this loop throws if the folder
        // holds an asset that is not an AudioClip.
        foreach (AudioClip clip in sounds)
        {
            effectSoundList.Add(clip.name, clip);
        }        
        //------------SFX 설정 끝--------------

        SaveDataManager saveSystem = SaveDataManager.GetInstance;

		// Both filters start disabled, so audio is unaffected until a toggle turns them on.
		m_FilterLowPass = gameObject.AddComponent<AudioLowPassFilter>();
		if(m_FilterLowPass != null)
			m_FilterLowPass.enabled = false;
		m_FilterReverb = gameObject.AddComponent<AudioReverbFilter>();
		if(m_FilterReverb != null)
			m_FilterReverb.enabled = false;
    }

	public void  SetEnableLowPass( bool bIsEnable )
	{
		if(m_FilterLowPass != null)
		{
            // The cutoff is reset to 1400 Hz on every call, whether enabling or disabling.
            m_FilterLowPass.cutoffFrequency = 1400;
            m_FilterLowPass.enabled = bIsEnable; 
		}
	}

	public void  SetEnableReverb( bool bIsEnable )
	{
		if(m_FilterReverb != null)
			m_FilterReverb.enabled = bIsEnable; 
	}
}
