/*
 * Forwards mode switch requests to OnSwitch subscribers; the empty default handler means raising
 * it never hits a null event.
 */
using System;
using Svelto.ES.Legacy;

public class BattleStatsModeComponent : IBattleStatsSource, IInputComponent, IComponent
{
    public event Action<BSMode> OnSwitch = delegate
    {
    };

    public void SwitchMode(BSMode mode)
    {
        OnSwitch(mode);
    }
}
