/*
 * Links the volume sliders and mute toggle to arrays of sound-effect and music sources. Slider
 * changes go to SoundManager's global volumes and into SaveManager's settings record, so they
 * persist with the next save. Index-based play and stop calls let other scripts select a source by
 * its array position.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager_wire : MonoBehaviour 
{
    public static SoundManager_wire instance = null;
	
    public Slider m_SoundSlider;
    public Slider m_MusicSlider;
    public Toggle m_muteToggle;

    public AudioSource[] m_SoundAudioSources;
    public AudioSource[] m_MusicAudioSources;

	/// <summary>
	/// The singleton is claimed in Start rather than Awake. Every music source is stopped first,
	/// and then the sliders are set from saved settings, which requires SaveManager.instance to
	/// exist already.
	/// </summary>
	void Start () 
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        
        for (int i = 0; i < m_MusicAudioSources.Length; i++)
        {
            StopMusic(i);
        }

        volumeSet();
	}
	
    public void volumeSet()
    {
        m_SoundSlider.value = SaveManager.instance.m_playerGameData.setdata.SounVolume;
        m_MusicSlider.value = SaveManager.instance.m_playerGameData.setdata.MusicVolume;
    }

    // 효과음 재생
    public void PlaySound(int index)
    {
        m_SoundAudioSources[index].PlayOneShotSoundManaged(m_SoundAudioSources[index].clip);
    }

    // 배경음 재생
    public void PlayMusic(int index)
    {
        // Plays at full volume with the mute toggle's current state. An out-of-range index throws.
        m_MusicAudioSources[index].PlayLoopingMusicManaged(1.0f, 1.0f, m_muteToggle.isOn);
    }

    // 효과음 사운드 값 변경
    public void SoundVolumeChanged()
    {
        SoundManager.SoundVolume = m_SoundSlider.value;
        SaveManager.instance.m_playerGameData.setdata.SounVolume = m_SoundSlider.value;
    }

    // 배경음 사운드 값 변경
    public void MusicVolumeChanged()
    {
        SoundManager.MusicVolume = m_MusicSlider.value;
        SaveManager.instance.m_playerGameData.setdata.MusicVolume = m_MusicSlider.value;
    }

    // 배경음 정지
    public void StopMusic(int index)
    {
        m_MusicAudioSources[index].StopLoopingMusicManaged();
    }

    // 효과음 정지
    public void StopSound(int index)
    {
        m_SoundAudioSources[index].StopLoopingSoundManaged();
    }
}
