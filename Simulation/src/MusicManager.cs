/*
 * Starts the background music event through the Fabric event manager once volumes are first
 * reported. The handler is subscribed only after injection, so volumeInitializer must be injected
 * first.
 */
#region Using Directives

using Fabric;
using Svelto.IoC;
using UnityEngine;

#endregion

public sealed class MusicManager : MonoBehaviour, IDependencyAware
{
    #region Public Fields

    public string MusicEventName = "mus_ct_ambient_01_play";

    #endregion

    #region Implementation of IDependencyAware

    void IDependencyAware.OnDependenciesInjected()
    {
        volumeInitializer.AddHandler(HandleOnVolumeInitialized);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Only the master volume decides: music starts when it is above zero, whatever the music
    /// volume is.
    /// </summary>
    private void HandleOnVolumeInitialized(float master, float music)
    {
        if (master > 0)
        {
            StartMusic();
        }
    }

    private void StartMusic()
    {
        EventManager.Instance.PostEvent(MusicEventName, EventAction.PlaySound, null, null);
    }

    private void StopMusic()
    {
        EventManager.Instance.PostEvent(MusicEventName, EventAction.StopSound, null, null);
    }

    #endregion

    #region Dependency Injection

    [Inject]
    internal FloatPairBroadcaster volumeInitializer { private get; set; }

    #endregion
}
