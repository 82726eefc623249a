using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds from sources on its own object, kept across scenes. Music and sound
/// effects follow SaveScore.MusicVolume and SaveScore.SoundEffectsVolume.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    #region variables
    public AudioClip ClickSound;
    public AudioClip BuySound;
    public AudioClip PopSound;
    public AudioClip Music;

    private List<AudioSource> sources = new List<AudioSource>();
    private List<TypeOfSound> sourceTypes = new List<TypeOfSound>();
    /// <summary>
    /// The volume each source was asked for, before the settings' volume is applied.
    /// </summary>
    private List<float> sourceVolumes = new List<float>();
    private AudioSource musicSource;
    #endregion
    #region Core Methods {virtual/override optional - not used or only partly used in every class}
    /// <summary>
    /// Starts the music.
    /// </summary>
    public void Initialize()
    {
        if (musicSource == null && Music != null)
        {
            musicSource = GetOrMakeSound(Music, TypeOfSound.Music);
            musicSource.loop = true;
            musicSource.Play();
        }
    }
    #endregion
    #region public methods
    public void PlayClickSound()
    {
        PlaySound(ClickSound, TypeOfSound.SoundEffect, SoundBehavior.Make_Duplicate_Sound);
    }

    public void PlayBuySound()
    {
        PlaySound(BuySound, TypeOfSound.SoundEffect, SoundBehavior.Make_Duplicate_Sound);
    }

    public void PlayPopSound()
    {
        PlaySound(PopSound, TypeOfSound.SoundEffect, SoundBehavior.Make_Duplicate_Sound);
    }

    public void PlaySound(AudioClip _clip, TypeOfSound _type, SoundBehavior _behavior)
    {
        PlaySoundChangeVolume(_clip, _type, _behavior, 1f);
    }

    /// <summary>
    /// Plays the clip at the given volume. Ignore_If_Same_Sound_Is_Playing leaves a clip that is
    /// still playing alone; Make_Duplicate_Sound plays it again over itself.
    /// </summary>
    public void PlaySoundChangeVolume(AudioClip _clip, TypeOfSound _type, SoundBehavior _behavior, float _volume)
    {
        if (_clip == null)
        {
            return;
        }
        AudioSource source = GetOrMakeSound(_clip, _type);
        if (_behavior == SoundBehavior.Ignore_If_Same_Sound_Is_Playing && source.isPlaying)
        {
            return;
        }
        sourceVolumes[sources.IndexOf(source)] = _volume;
        AdjustVolumeSources();
        if (_behavior == SoundBehavior.Make_Duplicate_Sound)
        {
            source.PlayOneShot(_clip);
        }
        else
        {
            source.Play();
        }
    }

    /// <summary>
    /// Makes a source for the clip, and plays it when _play is set.
    /// </summary>
    public AudioSource MakeSound(AudioClip _clip, TypeOfSound _type, bool _play)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = _clip;
        sources.Add(source);
        sourceTypes.Add(_type);
        sourceVolumes.Add(1f);
        AdjustVolumeSources();
        if (_play)
        {
            source.Play();
        }
        return source;
    }

    /// <summary>
    /// The source already made for this clip, else a new one.
    /// </summary>
    public AudioSource GetOrMakeSound(AudioClip _clip, TypeOfSound _type)
    {
        for (int i = 0; i < sources.Count; i++)
        {
            if (sources[i].clip == _clip && sourceTypes[i] == _type)
            {
                return sources[i];
            }
        }
        return MakeSound(_clip, _type, false);
    }

    /// <summary>
    /// Applies the music and sound effect volumes of the settings to every source.
    /// </summary>
    public void AdjustVolumeSources()
    {
        for (int i = 0; i < sources.Count; i++)
        {
            int setting = sourceTypes[i] == TypeOfSound.Music ? Singleton<SaveScore>.Instance.MusicVolume : Singleton<SaveScore>.Instance.SoundEffectsVolume;
            sources[i].volume = sourceVolumes[i] * setting;
        }
    }
    #endregion
    #region Enum
    public enum TypeOfSound
    {
        SoundEffect,
        Music
    }

    public enum SoundBehavior
    {
        Ignore_If_Same_Sound_Is_Playing,
        Make_Duplicate_Sound
    }
    #endregion
}
