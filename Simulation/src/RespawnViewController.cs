using Simulation;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Shows the respawn view when the bus event fires and hides it once a respawn has been requested.
/// </summary>
internal sealed class RespawnViewController
{
    [Inject]
    internal CommandFactory2 Container
    {
        private get
        {
            return commandFactory;
        }

        set
        {
            commandFactory = value;
        }
    }

    [Inject]
    internal EventBus EventBus
    {
        private get
        {
            return eventBus;
        }

        set
        {
            eventBus = value;
        }
    }

    /// <summary>
    /// Must run before RespawnPlayer, since both handlers use the stored view.
    /// </summary>
    internal void SubscribeRespawn(ReadyToRespawnView view)
    {
        respawnView = view;
        EventBus.AddRespawnReadyListener(ShowView);
    }

    internal void RespawnPlayer()
    {
        RequestRespawnCommand x = Container.Build<RequestRespawnCommand>();
        x.Execute();
        // Hidden only after the respawn request has been executed.
        respawnView.gameObject.SetActive(false);
    }

    private void ShowView(int obj)
    {
        respawnView.gameObject.SetActive(true);
    }

    private ReadyToRespawnView respawnView;
    private CommandFactory2 commandFactory;
    private EventBus eventBus;
}
