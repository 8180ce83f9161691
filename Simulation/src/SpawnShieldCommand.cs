/*
 * Spawns a shield from a TransformSnapshot. Inject stores the snapshot. Execute picks one of two
 * shield resources depending on whether the snapshot's Stage is in the local player's group, then
 * places the shield, copies snapshot fields into its profile and activates it.
 */
using UnityEngine;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Command;

internal sealed class SpawnShieldCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	private TransformSnapshot container;

	[Inject]
	internal ShieldEntityFactory ShieldFactory
	{
		private get;
		set;
	}

	[Inject]
	internal IGameObjectFactory GameObjectFactory
	{
		private get;
		set;
	}

	[Inject]
	internal TargetRegistry TargetLocator
	{
		private get;
		set;
	}

	ICommand IInjectableCommand<object>.Inject(object value)
	{
		// The as cast gives null for any value that is not a TransformSnapshot.
		this.container = (value as TransformSnapshot);
		return this;
	}

	void ICommand.Execute()
	{
		Simulation.ShieldEntity shieldEntity;
		if (TargetLocator.IsSameGroupAsPlayer(TargetType.Player, container.Stage))
		{
			shieldEntity = ShieldFactory.GetShield(ResourceStrings.Lookup(-700083739));
		}
		else
		{
			shieldEntity = ShieldFactory.GetShield(ResourceStrings.Lookup(-700155573));
		}
		shieldEntity.transform.position = container.Position;
		shieldEntity.transform.rotation = container.Rotation;
		IPlayerProfile profile = shieldEntity;
		profile.SetRank(container.Stage);
		profile.SetScore(container.Level);
		profile.SetAlive(true);
		profile.SetPosition(container.Velocity);
		// Activated last, so the shield appears with its position, rotation and profile values
		// already set.
		shieldEntity.gameObject.SetActive(true);
	}
}
