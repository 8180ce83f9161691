using Svelto.ES.Legacy;
using System;

/// <summary>
/// Switches a module (shield, cloak, teleport) off when its cube is destroyed: it stops being
/// active and loses its ready-to-fire power.
/// </summary>
internal sealed class ModuleEngine : IEngine
{
    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IModuleController) };
    }

    public void Add(IComponent component)
    {
        ((IModuleController)component).AddModuleListener(OnModuleDestroyed);
    }

    public void Remove(IComponent component)
    {
        ((IModuleController)component).RemoveModuleListener(OnModuleDestroyed);
    }

    static void OnModuleDestroyed(ModuleType moduleType, IModuleController module)
    {
        module.SetActive(false);
        module.SetPowered(false);
    }
}
