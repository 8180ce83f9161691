/*
 * A command that takes a WeaponStateSnapshot and, if its slot index has a player entry in the
 * hierarchy map, cancels the snapshot's timed player effect. It then applies hits from the
 * snapshot's weapon parts and readiness, and passes the first part, the hit result, position and
 * normal to the shot processor.
 */
using System;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

sealed class PlayerCommandHandler : IInjectableCommand<object>, IInjectableCommand
{
	WeaponStateSnapshot snapshot;

	[Svelto.IoC.Inject]
	public CubeEffectsController Rules { private get; set;}
	[Svelto.IoC.Inject]
	public HitDispatcher Effects { private get; set;}
	[Svelto.IoC.Inject]
	public TimedEffectScheduler Cooldowns { private get; set;}
	[Svelto.IoC.Inject]
	public TargetHierarchyMap Permissions { private get; set;}

	public ICommand Inject(object data)
	{
		snapshot = data as WeaponStateSnapshot;
		return this;
	}

	public void Execute()
	{
		if(!Permissions.Contains(TargetType.Player, snapshot.slotIndex))
		{
			return;
		}
		Cooldowns.CancelEffect(snapshot, TargetType.Player);
		bool applied = Rules.ApplyHits(snapshot.weaponParts, snapshot.slotIndex, snapshot.GetReadiness(), TargetType.Player);
		// weaponParts must hold at least one entry, because its first part is read here.
		Effects.ProcessShot(TargetType.Player, snapshot.weaponParts[0], applied, snapshot.subCategory, snapshot.slotIndex, snapshot.position, snapshot.normal);
	}
}
