using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;

/// <summary>
/// Keeps, per player, the latest time up to which the server has confirmed the player's input
/// requests, and on each tick drops the confirmed entries from the player's request history so
/// only unconfirmed requests remain to be replayed.
/// </summary>
internal sealed class ServerReconciliationSystem : IEngine, ITickable
{
    readonly Dictionary<int, float> _confirmedUntil = new Dictionary<int, float>();

    [Inject]
    internal PendingQueues Histories { private get; set; }

    public Type[] AcceptedComponents()
    {
        return new Type[0];
    }

    public void Add(IComponent obj)
    {
    }

    public void Remove(IComponent obj)
    {
    }

    public void ConfirmInput(int playerId, float timeStamp)
    {
        float confirmed;
        if (!_confirmedUntil.TryGetValue(playerId, out confirmed) || timeStamp > confirmed)
        {
            _confirmedUntil[playerId] = timeStamp;
        }
    }

    public void Tick(float deltaSec)
    {
        foreach (KeyValuePair<int, float> confirmed in _confirmedUntil)
        {
            PlayerHistoryBuffer<ConnectionRequest> requests = Histories.GetRequestQueue(confirmed.Key);
            if (requests == null)
            {
                continue;
            }
            for (int i = 0; i < requests.Capacity(); i++)
            {
                ConnectionRequest request = requests.Get(i);
                if (request != null && request.timeStamp >= 0f && request.timeStamp <= confirmed.Value)
                {
                    request.timeStamp = -1f;
                }
            }
        }
    }
}
