// Stand-in for the Sound Manager asset: managed one-shot sounds and looping music over AudioSource, scaled by global sound and music volumes.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
    private static float s_musicVolume = 1;
    private static readonly Dictionary<AudioSource, float> s_music = new Dictionary<AudioSource, float>();

    public static float SoundVolume { get; set; } = 1;

    public static float MusicVolume
    {
        get { return s_musicVolume; }
        set
        {
            s_musicVolume = value;
            foreach (KeyValuePair<AudioSource, float> music in new List<KeyValuePair<AudioSource, float>>(s_music))
            {
                if (music.Key == null)
                {
                    s_music.Remove(music.Key);
                    continue;
                }
                music.Key.volume = music.Value * value;
            }
        }
    }

    // Test hook: volumes back to 1, no music remembered.
    public static void Reset()
    {
        SoundVolume = 1;
        s_musicVolume = 1;
        s_music.Clear();
    }

    internal static void StartMusic(AudioSource source, float volumeScale)
    {
        s_music[source] = volumeScale;
        source.loop = true;
        source.volume = volumeScale * s_musicVolume;
        source.Play();
    }

    internal static void Stop(AudioSource source)
    {
        s_music.Remove(source);
        source.Stop();
    }
}

public static class SoundManagerExtensions
{
    public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip)
    {
        source.PlayOneShot(clip, SoundManager.SoundVolume);
    }

    public static void PlayLoopingMusicManaged(this AudioSource source, float volumeScale, float fadeSeconds, bool persist)
    {
        // fadeSeconds and persist are ignored, so music starts at full scaled volume at once; the
        // asset fades it in over fadeSeconds and can keep it across scene loads.
        SoundManager.StartMusic(source, volumeScale);
    }

    public static void StopLoopingMusicManaged(this AudioSource source)
    {
        SoundManager.Stop(source);
    }

    public static void StopLoopingSoundManaged(this AudioSource source)
    {
        SoundManager.Stop(source);
    }
}
