using System.Collections.Generic;
using Svelto.Ticker;

/// <summary>
/// The announcer: queues voice-over audio events and plays them one at a time, a fixed gap apart,
/// as the battle ticks. Also keeps the local player's name once the service answers it.
/// </summary>
internal sealed class HudNotifier : ITickable
{
    const float MESSAGE_GAP_SEC = 2f;

    readonly Queue<string> _messages = new Queue<string>();
    float _cooldown;
    string _playerName;

    public void AddMessage(string audioEvent)
    {
        _messages.Enqueue(audioEvent);
    }

    public void QueueAnnouncement(string audioEvent)
    {
        AddMessage(audioEvent);
    }

    public void SetPlayerName(string playerName)
    {
        _playerName = playerName;
    }

    public void Tick(float deltaSec)
    {
        if (_cooldown > 0f)
        {
            _cooldown -= deltaSec;
            return;
        }

        if (_messages.Count > 0)
        {
            Fabric.EventManager.Instance.PostEvent(_messages.Dequeue(), Fabric.EventAction.PlaySound);
            _cooldown = MESSAGE_GAP_SEC;
        }
    }
}
