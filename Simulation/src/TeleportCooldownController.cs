using System;
using UnityEngine;

/// <summary>
/// Gates the teleport with a cooldown: a teleport is allowed when no cooldown runs; the cooldown
/// restarts when an attempt that was allowed ends. Listeners hear each attempt's start and end,
/// the cooldown's restart and, at the first check after it runs out, its end.
/// </summary>
internal sealed class TeleportCooldownController : ITeleportCooldownController
{
    const float COOLDOWN_SECONDS = 10f;

    float _cooldownEnd = float.MinValue;
    bool _coolingDown;
    bool _attemptAllowed;

    public event Action OnCooldownRestart = delegate { };
    public event Action OnTeleportAttemptStart = delegate { };
    public event Action OnTeleportAttemptEnd = delegate { };
    public event Action OnCooldownDeactivated = delegate { };

    public float GetCooldownTime()
    {
        return COOLDOWN_SECONDS;
    }

    public bool TeleportIsAllowed()
    {
        if (_coolingDown && Time.time >= _cooldownEnd)
        {
            _coolingDown = false;
            OnCooldownDeactivated();
        }
        return !_coolingDown;
    }

    public void TeleportAttemptStarted()
    {
        _attemptAllowed = TeleportIsAllowed();
        OnTeleportAttemptStart();
    }

    public void TeleportAttemptEnded()
    {
        OnTeleportAttemptEnd();
        if (_attemptAllowed)
        {
            _attemptAllowed = false;
            _coolingDown = true;
            _cooldownEnd = Time.time + COOLDOWN_SECONDS;
            OnCooldownRestart();
        }
    }
}
