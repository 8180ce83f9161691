/*
 * Binds two Fabric group components to the injected audio volume settings. On initialization they
 * either take the saved music and sfx volumes or push their current volumes into the settings, and
 * the resulting pair is broadcast. A listener registered on the settings then keeps the components
 * in step with later volume changes, and SaveSettings asks the settings to persist them.
 */
using System;
using UnityEngine;
using Fabric;
using Svelto.IoC;


public class SetVolumesMothership : IGroupSettingsStore
{
    GroupComponent _backgroundVolumeComponent;
    GroupComponent _ambianceVolumeComponent;
    AudioVolumeSettings _settingsManager;
    FloatPairBroadcaster _factory;

    [Inject]
    internal AudioVolumeSettings VolumeSettings
    {
        private get { return _settingsManager; }
        
        set { _settingsManager = value; }
    }
    
    [Inject]
    internal FloatPairBroadcaster VolumePresenter
    {
        private get { return _factory; }
        
        set { _factory = value; }
    }    
    
    public void InitializeAndSet(GroupComponent backgroundVolumeComponent, GroupComponent ambianceVolumeComponent,
        GroupComponent ui)
    {
        // With no injected settings, nothing is stored or registered.
        if (VolumeSettings != null)
        {
            _backgroundVolumeComponent = backgroundVolumeComponent;
            _ambianceVolumeComponent = ambianceVolumeComponent;
            VolumeSettings.AddVolumesListener(new Action<float, float, float>(WhenChangeMasterVolumes));

            if (VolumeSettings.HasSavedVolumes())
            {
                _backgroundVolumeComponent.Volume = VolumeSettings.GetMusicVolume();
                _ambianceVolumeComponent.Volume = VolumeSettings.GetSfxVolume();
                VolumePresenter.Broadcast(_backgroundVolumeComponent.Volume, _ambianceVolumeComponent.Volume);
            }
            else
            {
                // With no saved values, the components' current volumes seed the settings, and the
                // existing master volume is kept.
                VolumeSettings.SetVolumes(_backgroundVolumeComponent.Volume,
                                          _ambianceVolumeComponent.Volume, VolumeSettings.GetMasterVolume());
                VolumePresenter.Broadcast(_backgroundVolumeComponent.Volume, _ambianceVolumeComponent.Volume);
            }
        }
    }

    public void SaveSettings()
    {
        if (VolumeSettings != null)
            VolumeSettings.SaveVolumes();
    }

    /// <summary>
    /// Copies the background and ambiance values straight onto the stored components.
    /// </summary>
    public void WhenChangeMasterVolumes(float background, float ambiance, float ui)
    {
        _backgroundVolumeComponent.Volume = background;
        _ambianceVolumeComponent.Volume = ambiance;
    }
}
