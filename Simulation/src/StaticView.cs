using UnityEngine;

/// <summary>
/// The driver of a machine that is not animated from its own input (another player's): only the
/// shared rotor thrust and sound of MachineDriver run for it, read from the input the machine carries.
/// </summary>
internal sealed class StaticView : MachineDriver
{
    public StaticView(GameObject machineObject) : base(machineObject)
    {
        MachineControl = machineObject.GetComponentInChildren<IMachineControl>();
    }
}
