/*
 * Applies a weapon's hits to team base targets using the snapshot given to Inject, but only when
 * its slot index is registered as a player. It first cancels any pending team base effect for the
 * snapshot, then applies the hits, then processes the shot using the first weapon part.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class TeamBaseCommand : IInjectableCommand<object>
{
  WeaponStateSnapshot _info;

  [Inject]
  public CubeEffectsController TeamBaseLocator { private get; set; }

  [Inject]
  public HitDispatcher TeamSpawner { private get; set; }

  [Inject]
  public TimedEffectScheduler TeamEffects { private get; set; }

  [Inject]
  public TargetHierarchyMap TeamAccess { private get; set; }

  public ICommand Inject(object options)
  {
    _info = options as WeaponStateSnapshot;
    return this;
  }

  public void Execute()
  {
    if (!TeamAccess.Contains(TargetType.Player, _info.slotIndex))
      return;

    TeamEffects.CancelEffect(_info, TargetType.TeamBase);
    TeamBaseLocator.ApplyHits(_info.weaponParts, _info.slotIndex, _info.GetReadiness(), TargetType.TeamBase);
    TeamSpawner.ProcessShot(TargetType.TeamBase, _info.weaponParts[0], false, _info.subCategory, _info.slotIndex, _info.position, _info.normal);
  }
}
