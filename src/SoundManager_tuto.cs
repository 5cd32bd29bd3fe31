/*
 * Keeps one scene-wide instance holding two arrays of AudioSources. It plays sound effects and
 * starts or stops looping music by array index through extension calls on AudioSource, and stops
 * every music source at startup.
 */
using UnityEngine;

public class SoundManager_tuto : MonoBehaviour
{
    public static SoundManager_tuto instance = null;
    public AudioSource[] m_SoundAudioSources;
    public AudioSource[] m_MusicAudioSources;

    // Start is called before the first frame update
    void Start()
    {
        // A second copy destroys its own GameObject, so the first one stays in instance.
        if (SoundManager_tuto.instance != null)
        {
            Destroy(gameObject);
            return;
        }
        SoundManager_tuto.instance = this;
        for (int i = 0; i < m_MusicAudioSources.Length; ++i)
        {
            this.StopMusic(i);
        }
    }

    public void PlaySound(int index)
    {
        m_SoundAudioSources[index].PlayOneShotSoundManaged(m_SoundAudioSources[index].clip);
    }

    public void PlayMusic(int index)
    {
        m_MusicAudioSources[index].PlayLoopingMusicManaged(1f, 1f, true);
    }

    public void StopMusic(int index)
    {
        m_MusicAudioSources[index].StopLoopingMusicManaged();
    }
}
