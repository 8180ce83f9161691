using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Looks up the player target by the injected id and hands the result to WeaponStats.
/// </summary>
internal sealed class ApplyItemCommand: IInjectableCommand<int>
{
    int target;
    [Inject]
    internal TargetHierarchyMap PlayerInventory { get; private set; }
    [Inject]
    internal ProjectileRegistry WeaponStats { get; private set; }

    public void Execute()
    {
        var p1 = PlayerInventory.GetStored(TargetType.Player, target);
        WeaponStats.MarkRechargeReady(p1);
    }
    /// <summary>
    /// The target must be injected before Execute; otherwise it defaults to zero.
    /// </summary>
    public ICommand Inject(int target) { this.target = target; return this; }

}
