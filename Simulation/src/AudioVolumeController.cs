/*
 * Ties three audio mixing groups to a volume settings store. On initialization it either loads
 * saved volumes into the groups or seeds the store with the groups' current volumes, and in both
 * cases broadcasts the music and sfx levels. Later volume changes from the store arrive through
 * ApplyVolumes, which is registered as the store's listener.
 */
using Fabric;
using System;

internal sealed class AudioVolumeController : IGroupSettingsStore
{
	private Fabric.GroupComponent musicGroup;

	private Fabric.GroupComponent sfxGroup;

	private Fabric.GroupComponent masterGroup;

	private AudioVolumeSettings volumeStore;

	private FloatPairBroadcaster audioPreferences;

	public AudioVolumeController()
	{
	}

	[Svelto.IoC.Inject]
	internal AudioVolumeSettings VolumeStore
	{
		private get
		{
			return volumeStore;
		}
		set
		{
			volumeStore = value;
		}
	}

	[Svelto.IoC.Inject]
	internal FloatPairBroadcaster AudioPreferences
	{
		private get
		{
			return audioPreferences;
		}
		set
		{
			audioPreferences = value;
		}
	}

	public void InitializeAndSet(Fabric.GroupComponent music, Fabric.GroupComponent sfx, Fabric.GroupComponent master)
	{
		// Without an injected store nothing is set up, so the group fields stay null and
		// ApplyVolumes must not be called.
		if (VolumeStore != null)
		{
			musicGroup = music;
			sfxGroup = sfx;
			masterGroup = master;
			VolumeStore.AddVolumesListener(new System.Action<float, float, float>(ApplyVolumes));
			if (VolumeStore.HasSavedVolumes())
			{
				musicGroup.Volume = VolumeStore.GetMusicVolume();
				sfxGroup.Volume = VolumeStore.GetSfxVolume();
				masterGroup.Volume = VolumeStore.GetMasterVolume();
				// Only music and sfx are broadcast here; the master volume is never sent.
				AudioPreferences.Broadcast(musicGroup.Volume, sfxGroup.Volume);
			}
			else
			{
				VolumeStore.SetVolumes(musicGroup.Volume, sfxGroup.Volume, masterGroup.Volume);
				AudioPreferences.Broadcast(musicGroup.Volume, sfxGroup.Volume);
			}
		}
	}

	public void SaveSettings()
	{
		if (VolumeStore != null)
		{
			VolumeStore.SaveVolumes();
		}
	}

	public void ApplyVolumes(float music, float sfx, float master)
	{
		musicGroup.Volume = music;
		sfxGroup.Volume = sfx;
		masterGroup.Volume = master;
	}
}
