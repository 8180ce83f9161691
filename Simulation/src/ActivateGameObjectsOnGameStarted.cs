/*
 * Activates every listed GameObject once the injected lobby countdown has stopped. This happens at
 * once in Start if the countdown has already stopped, otherwise through its StopAction event.
 */
using UnityEngine;

public sealed class ActivateGameObjectsOnGameStarted: MonoBehaviour
{
    public GameObject[] gameObjects;

    [Svelto.IoC.Inject]
    internal LobbyStartCountdown lobbyPresenter { private get; set; }

    public void Start()
    {
        // lobbyPresenter must be injected before Start runs.
        if (lobbyPresenter.IsStopped())
        {
            OnSpawn();
        }
        else
        {
            lobbyPresenter.StopAction += OnSpawn;
        }
    }

    private void OnSpawn()
    {
        foreach (var gameObject in gameObjects)
        {
            gameObject.SetActive(true);
        }
    }
}
