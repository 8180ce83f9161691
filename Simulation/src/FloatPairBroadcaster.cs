/*
 * Multicasts a pair of floats, a current and a previous boost fraction, to any number of
 * registered handlers.
 */
using System;

internal sealed class FloatPairBroadcaster
{
    public FloatPairBroadcaster()
    {
        // Starting with a no-op keeps the delegate non-null, so Broadcast needs no null check even
        // after every handler is removed.
        this._boostStateChangedDispatcher = ((float a, float b) => { });
    }

    private Action<float, float> _boostStateChangedDispatcher;

    /// <summary>
    /// Synchronized locks on the instance, so concurrent add and remove calls do not lose handlers;
    /// Broadcast takes no lock.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddHandler(Action<float, float> listener)
    {
        this._boostStateChangedDispatcher += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveHandler(Action<float, float> listener)
    {
        this._boostStateChangedDispatcher -= listener;
    }

    public void Broadcast(float boostFraction, float previousBoostFraction)
    {
        this._boostStateChangedDispatcher(boostFraction, previousBoostFraction);
    }
}
