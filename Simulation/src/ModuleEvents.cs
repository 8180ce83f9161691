using System;

/// <summary>
/// The weapon switch's request to switch to a module (shield, cloak, teleport...): the module
/// engines listen and activate it.
/// </summary>
internal sealed class ModuleEvents
{
    event Action<ModuleType> onActivation;

    public void AddActivationListener(Action<ModuleType> listener) { onActivation += listener; }
    public void RemoveActivationListener(Action<ModuleType> listener) { onActivation -= listener; }

    public void SwitchToModule(ModuleType moduleType)
    {
        if (onActivation != null) onActivation(moduleType);
    }
}
