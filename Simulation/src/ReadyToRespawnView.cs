/*
 * NGUI view shown when the player may respawn: subscribes itself to the respawn controller on
 * Start (which shows it when respawning is possible); its button asks for the respawn.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class ReadyToRespawnView : MonoBehaviour
{
    [Inject]
    internal RespawnViewController respawnController { private get; set; }

    public void Start()
    {
        respawnController.SubscribeRespawn(this);
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        respawnController.RespawnPlayer();
    }
}
