using UnityEngine;
using WelbeVel.Common;

/// <summary>
/// Plays the music and the sound effects on two sources kept across scenes; a missing clip plays
/// nothing.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public enum AudioType { FX, Music }

    public AudioSource musicAudioSource;
    public AudioSource fxAudioSource;

    public void PlayOneShot(AudioClip clip)
    {
        PlayOneShot(clip, 1f, AudioType.FX);
    }

    public void PlayOneShot(AudioClip clip, float volume, AudioType type)
    {
        if (clip == null)
        {
            return;
        }
        AudioSource source = type == AudioType.Music ? musicAudioSource : fxAudioSource;
        source.PlayOneShot(clip, volume);
    }

    public void PlayMusic(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        musicAudioSource.clip = clip;
        musicAudioSource.loop = true;
        musicAudioSource.Play();
    }

    public void StopMusic()
    {
        musicAudioSource.Stop();
    }
}
