/*
 * Input component that switches its MMode and exposes an OnSwitch event carrying an MMode.
 */
using System;

internal interface IMapModeSource : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void SwitchMode(MMode p0);

    event Action<MMode> OnSwitch;
}
