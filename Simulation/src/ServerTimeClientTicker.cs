/*
 * Each frame, it adds Unity's frame delta to the injected server time client's time, so that time
 * advances locally.
 */
using UnityEngine;

public sealed class ServerTimeClientTicker : MonoBehaviour
{
    IServerTimeClient _serverTimeClient;

    [Svelto.IoC.Inject]
    public IServerTimeClient serverTime
    {
        private get { return _serverTimeClient; }
        set
        {
            _serverTimeClient = value;
        }
    }

    private void Update()
    {
        serverTime.time += Time.deltaTime;
    }
}
