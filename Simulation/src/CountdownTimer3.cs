/*
 * Counts elapsed time up to a fixed four-second duration and calls the registered listeners once
 * when that duration is reached. Rewind and TruncateElapsed change only the fractional part of the
 * elapsed time.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class CountdownTimer3
{
    private float _timePassed=0f;
    private float _time = 4.0f;
    private bool _afterWork=false;
    private System.Action _StartHunting;

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCompletedListener(System.Action listener)
    {
        _StartHunting += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCompletedListener(System.Action listener)
    {
        _StartHunting -= listener;
    }

    public float GetElapsed()
    {
        return _timePassed;
    }

    public float GetDuration()
    {
        return _time;
    }

    public bool IsComplete()
    {
        return _afterWork;
    }

    public void Advance(float time)
    {
        // Once the elapsed time reaches the duration, further calls change nothing, so listeners
        // fire only on the call that crosses it.
        if (_timePassed < _time)
        {
            _timePassed += time;
            if (_timePassed >= _time)
            {
                _afterWork = true;
                if (_StartHunting != null)
                {
                    _StartHunting();
                }
            }
        }
    }

    public void Rewind(float time)
    {
                // Only the fraction is reduced, clamped at the whole second: 2.7 rewound by 0.5
                // gives 2.2, and rewound by 1.0 gives 2.0. As a result, a timer at 4 or more never
                // drops below 4 and stays complete.
                int _integer = (int)(_timePassed);
                float _decimal = _timePassed - _integer;
                _decimal -= time;
                if (_decimal < 0.0f)
                {
                    _decimal = 0.0f;
                }
                _timePassed = _decimal + _integer;
    }

    public void TruncateElapsed()
    {
        _timePassed = Mathf.Floor(_timePassed);
    }
}
