using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Applies a weapon hit to a fusion tower, but only for a slot registered as a player target.
/// </summary>
sealed class PlaceFusionTowerCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    WeaponStateSnapshot _data;

    [Inject] public CubeEffectsController FusionTowerService { private get; set; }
    [Inject] public HitDispatcher TowerPlacer { private get; set; }
    [Inject] public TimedEffectScheduler TowerRegistry { private get; set; }
    [Inject] public TargetHierarchyMap TargetValidator { private get; set; }

    public ICommand Inject(object data)
    {
        _data = data as WeaponStateSnapshot;
        return this;
    }

    public void Execute()
    {
        if (!TargetValidator.Contains(TargetType.Player, _data.slotIndex))
            return;

        // Any running timed effect for this snapshot is cancelled before the new hits are applied.
        TowerRegistry.CancelEffect(_data, TargetType.FusionTower);
        FusionTowerService.ApplyHits(_data.weaponParts, _data.slotIndex, _data.GetReadiness(), TargetType.FusionTower);
        // Only the first weapon part is passed on as the shot's source.
        TowerPlacer.ProcessShot(TargetType.FusionTower, _data.weaponParts[0], false, _data.subCategory, _data.slotIndex, _data.position, _data.normal);
    }
}
