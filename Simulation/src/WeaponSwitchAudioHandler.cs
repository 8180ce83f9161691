/*
 * Plays a weapon-switch sound when the local player selects a weapon. The listener is registered
 * on the audio service after injection and removed when the framework is destroyed. On each
 * selection, the sub-category's weapon category picks a Fabric game event, which is posted to the
 * event manager as a PlaySound action.
 */
using UnityEngine;
using Fabric;
using Svelto.Context;

internal sealed class WeaponSwitchAudioHandler : IDependencyAware, IWaitForFrameworkDestruction
{
    AudioService audio;
    [Svelto.IoC.Inject] internal AudioService audioService { private get { return audio; } set { audio = value; } }

    void IDependencyAware.OnDependenciesInjected()
    {
        // Registration waits for injection because audioService is null before it.
        audioService.AddLocalWeaponSelectedListener(OnWeaponHeatChange);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        audioService.RemoveLocalWeaponSelectedListener(OnWeaponHeatChange);
    }

    /// <summary>
    /// Only the sub-category's weapon category picks the sound; the id does not.
    /// </summary>
    void OnWeaponHeatChange(int id, WeaponSubCategory subCategory)
    {
        AudioFabricGameEvents gameEvent = PlaySoundGameEvent(subCategory);
        EventManager.Instance.PostEvent(AudioFabricEvent.Name(gameEvent), EventAction.PlaySound);
    }

    /// <summary>
    /// Maps eight weapon categories to their own switch sounds, so Seeker gives
    /// WeaponSwitch_Seeker. Any category not listed falls back to the laser switch sound.
    /// </summary>
    AudioFabricGameEvents PlaySoundGameEvent(WeaponSubCategory subCategory)
    {
        switch (subCategory.weaponCategory)
        {
            case WeaponCategory.LaserCannon:
                return AudioFabricGameEvents.WeaponSwitch_Laser;
            case WeaponCategory.NanoBeam:
                return AudioFabricGameEvents.WeaponSwitch_Nano;
            case WeaponCategory.PlasmaCannon:
                return AudioFabricGameEvents.WeaponSwitch_Plasma;
            case WeaponCategory.RailGun:
                return AudioFabricGameEvents.WeaponSwitch_Rail;
            case WeaponCategory.TeslaRam:
                return AudioFabricGameEvents.WeaponSwitch_Tesla;
            case WeaponCategory.Aeroflak:
                return AudioFabricGameEvents.WeaponSwitch_AeroFlak;
            case WeaponCategory.RocketLauncher:
                return AudioFabricGameEvents.WeaponSwitch_RocketLauncher;
            case WeaponCategory.Seeker:
                return AudioFabricGameEvents.WeaponSwitch_Seeker;
            default:
                return AudioFabricGameEvents.WeaponSwitch_Laser;
        }
    }
}
