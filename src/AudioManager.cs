/*
 * Keeps a global mute on AudioListener.volume and persists it under the "SoundOff" key as 0 or 1.
 * The state is mirrored on two pairs of sound-button images. InitializeSound applies the saved
 * state, ToggleSound flips it, and PlayThisAudio plays a clip through a chosen shared source.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : Singleton<AudioManager>
{
    public Image SoundButton;
    public Image SoundButton1;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Image MusicOffLineObj;
    public Image MusicOffLineObj1;

    public AudioClip BallObjectHitSound;
    public AudioClip SpreadBallHitSound;
    public AudioClip LevelUpSound;

    public AudioSource AudioEffectSource;
    public AudioSource BallHitAudioEffectSource;
    public AudioSource LaserAudioEffectSource;
    public AudioSource NumberOfCoinsBallPlusAudioSource;
    public AudioSource SpreadBallAudioEffectSource;
    public AudioSource TimerOneMoreChance;
    public AudioSource CoinIncreaseCounter;
    public AudioSource CoinCollection;

    public AudioClip ButtonClickSound;
    public AudioSource ExplodeSource;
    public AudioClip CoinCollect;
    public AudioClip Laser;
    public AudioClip TapSound;

    public void InitializeSound()
    {
        // A missing key reads as 0, so sound starts on. Stored values other than 0 or 1 leave the
        // current state unchanged.
        int getData = PlayerPrefs.GetInt("SoundOff");

        if (getData == 0)
        {
            EnableSound();
        }

        if (getData == 1)
        {
            DisableSound();
        }
    }

    void EnableSound()
    {
        AudioListener.volume = 1;
        SoundButton.sprite = SoundOn;
        SoundButton1.sprite = SoundOn;
        SoundButton.color = Color.white;
        SoundButton1.color = Color.white;
        MusicOffLineObj.enabled = false;
        MusicOffLineObj1.enabled = false;
    }

    void DisableSound()
    {
        AudioListener.volume = 0;
        SoundButton.sprite = SoundOff;
        SoundButton1.sprite = SoundOff;
        SoundButton.color = Color.grey;
        SoundButton1.color = Color.grey;
    }

    public void ToggleSound()
    {
        PlayThisAudio(ButtonClickSound, AudioEffectSource, 0.3f);

        // Branches on the listener volume, which EnableSound and DisableSound set to exactly 1 or
        // 0. The new state is saved after the visuals change.
        if (AudioListener.volume == 0) // sound on
        {
            EnableSound();
            PlayerPrefs.SetInt("SoundOff", 0);
        }
        else if (AudioListener.volume == 1) // sound off
        {
            DisableSound();
            PlayerPrefs.SetInt("SoundOff", 1);
        }
    }

    /// <summary>
    /// Overwrites the source's clip and volume before playing, so any clip already playing on that
    /// source is replaced.
    /// </summary>
    public void PlayThisAudio(AudioClip audio,AudioSource source, float value = 0.3f)
    {
        source.clip = audio;
        source.volume = value;
        source.Play();
    }
}
