using System;

/// <summary>
/// Input component that switches its BSMode and exposes an OnSwitch event carrying a BSMode.
/// </summary>
internal interface IBattleStatsSource : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void SwitchMode(BSMode p0);

    event Action<BSMode> OnSwitch;
}
