/*
 * Keeps two volumes and two flags in memory. They are read from PlayerPrefs once dependencies are
 * injected, replaced by SetSettings, which notifies listeners, and written back only when Save
 * runs. Load and Save use the same four keys, so a key changed in one place must change in the
 * other.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

internal sealed class AudioSettings : IDependencyAware
{
    private float soundVolume;
    private float voiceVolume;
    private bool voiceChatEnabled;
    private bool voiceChatAutoEnabled;
    /// <summary>
    /// Starts as an empty lambda, so SetSettings can invoke it without a null check even after
    /// every added listener is removed. Listeners get both volumes and the first flag but not the
    /// second.
    /// </summary>
    private Action<float, float, bool> OnUpdated = (soundVol, voiceVol, voiceChat) => { };

    public AudioSettings()
    {
    }
    
	/// <summary>
	/// Synchronized locks on the instance, so concurrent add and remove calls don't lose a
	/// delegate.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChangeListener(Action<float, float, bool> callback)
    {
        OnUpdated += callback;
    }

	[MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChangeListener(Action<float, float, bool> callback)
    {
        OnUpdated -= callback;
    }
    
    void IDependencyAware.OnDependenciesInjected ()
    {
        // If a volume key is missing, the volume falls back to 0.5.
        soundVolume = PlayerPrefs.GetFloat(ResourceStrings.Lookup(-700066562), 0.5f);
        voiceVolume = PlayerPrefs.GetFloat("voiceChat", 0.5f);

        // If a flag key is missing, the flag stays false. The flag is stored as an int, and only 1
        // reads as true.
        if(PlayerPrefs.HasKey("voiceChatEnabled"))
        {
            voiceChatEnabled = PlayerPrefs.GetInt("voiceChatEnabled") == 1;
        }

        if(PlayerPrefs.HasKey("voiceChatAutoEnabled"))
        {
            voiceChatAutoEnabled = PlayerPrefs.GetInt("voiceChatAutoEnabled") == 1;
        }
    }

    public float GetMusicVolume()
    {
        return soundVolume;
    }

    public float GetSfxVolume()
    {
        return voiceVolume;
    }

	public bool IsVibrationOn()
	{
		return voiceChatEnabled;
	}

	public bool IsNotificationsOn()
	{
		return voiceChatAutoEnabled;
	}
    
    public void SetSettings(float soundVol, float voiceVol, bool voiceChat, bool voiceChatAuto)
    {
        soundVolume = soundVol;
        voiceVolume = voiceVol;

		voiceChatEnabled = voiceChat;
		voiceChatAutoEnabled = voiceChatAuto;
        
        OnUpdated(soundVolume, voiceVolume, voiceChatEnabled);
    }

    public void Save()
    {
        PlayerPrefs.SetFloat(ResourceStrings.Lookup(-700066562), soundVolume);
        PlayerPrefs.SetFloat("voiceChat", voiceVolume);

        PlayerPrefs.SetInt("voiceChatEnabled", voiceChatEnabled ? 1 : 0);
        PlayerPrefs.SetInt("voiceChatAutoEnabled", voiceChatAutoEnabled ? 1 : 0);
    }
}
