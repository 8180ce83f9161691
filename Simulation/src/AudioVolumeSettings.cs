using System;
using UnityEngine;

/// <summary>
/// Loads saved volumes from PlayerPrefs. Music and sfx default to 0 and master to 1 when no value
/// is saved.
/// </summary>
sealed class AudioVolumeSettings : IDependencyAware
{
    float musicVolume;
    float sfxVolume;
    float masterVolume;
    bool  hasSavedVolumes;

    Action<float, float, float> onVolumesChanged = delegate { };

    public void AddVolumesListener(Action<float, float, float> listener)
    {
        onVolumesChanged += listener;
    }

    public void RemoveVolumesListener(Action<float, float, float> listener)
    {
        onVolumesChanged -= listener;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // hasSavedVolumes becomes true if any one of the three keys exists.
        if (PlayerPrefs.HasKey(ResourceStrings.Lookup(-700068327)))
        {
            hasSavedVolumes = true;
            musicVolume     = PlayerPrefs.GetFloat(ResourceStrings.Lookup(-700068327));
        }

        if (PlayerPrefs.HasKey(ResourceStrings.Lookup(-700068233)))
        {
            hasSavedVolumes = true;
            sfxVolume       = PlayerPrefs.GetFloat(ResourceStrings.Lookup(-700068233));
        }

        if (PlayerPrefs.HasKey(ResourceStrings.Lookup(-700068249)))
        {
            hasSavedVolumes = true;
            masterVolume    = PlayerPrefs.GetFloat(ResourceStrings.Lookup(-700068249));
        }
        else
        {
            masterVolume = 1f;
        }
    }

    public void SetVolumes(float music, float sfx, float master)
    {
        musicVolume  = music;
        sfxVolume    = sfx;
        masterVolume = master;
        // Setters fire listeners but do not persist; SaveVolumes must be called to write the
        // values.
        onVolumesChanged(musicVolume, sfxVolume, master);
    }

    public void SetMusicVolume(float volume)
    {
        musicVolume = volume;
        onVolumesChanged(musicVolume, sfxVolume, masterVolume);
    }

    public void SetSfxVolume(float volume)
    {
        sfxVolume = volume;
        onVolumesChanged(musicVolume, sfxVolume, masterVolume);
    }

    public void SetMasterVolume(float volume)
    {
        masterVolume = volume;
        onVolumesChanged(musicVolume, sfxVolume, masterVolume);
    }

    public bool HasSavedVolumes()
    {
        return hasSavedVolumes;
    }

    public float GetMusicVolume()
    {
        return musicVolume;
    }

    public float GetSfxVolume()
    {
        return sfxVolume;
    }

    public float GetMasterVolume()
    {
        return masterVolume;
    }

    /// <summary>
    /// Writes all three values and flushes them to disk immediately.
    /// </summary>
    public void SaveVolumes()
    {
        PlayerPrefs.SetFloat(ResourceStrings.Lookup(-700068327), musicVolume);
        PlayerPrefs.SetFloat(ResourceStrings.Lookup(-700068233), sfxVolume);
        PlayerPrefs.SetFloat(ResourceStrings.Lookup(-700068249), masterVolume);
        PlayerPrefs.Save();
    }
}
