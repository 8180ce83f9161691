/*
 * Forwards each requested map mode to OnSwitch subscribers. The empty default delegate lets the
 * event be raised with none attached.
 */
using System;
using Simulation;
using Svelto.ES.Legacy;

public class MapModeComponent : IMapModeSource, IInputComponent, IComponent
{
    public event Action<MMode> OnSwitch = delegate { };

    public void SwitchMode(MMode mode)
    {
        OnSwitch(mode);
    }
}
