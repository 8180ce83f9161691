using System;
using System.Collections.Generic;

using Simulation;
using Svelto.ES;
using Svelto.IoC;

// Token: 0x020017F4 RID: 6132
internal sealed class WeaponDamageBuffEngine : INodeEngine<INode>, IDependencyAware
{
	// Token: 0x06009B81 RID: 39809 RVA: 0x00394889 File Offset: 0x00392C89
	public WeaponDamageBuffEngine()
	{
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		// The buff refresh runs on every scheduler tick once injection has supplied the scheduler;
		// before that Scheduler is null.
		this.Scheduler.RegisterTick(new Action(this.SimFixedTick));
	}

	// Token: 0x06009B84 RID: 39812 RVA: 0x003948AD File Offset: 0x00392CAD
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(WeaponDamageBuffNode)
		};
	}

	// Token: 0x06009B85 RID: 39813 RVA: 0x003948C6 File Offset: 0x00392CC6
	public void Add(INode node)
	{
		// Nodes of other types are ignored, matching the single type listed in AcceptedNodes.
		if (node is WeaponDamageBuffNode)
		{
			WeaponDamageBuffNode weaponDamageBuffNode = node as WeaponDamageBuffNode;
			// Dictionary.Add throws if a node with the same ID is already registered.
			this.mNodes.Add(weaponDamageBuffNode.ID, weaponDamageBuffNode);
		}
	}

	// Token: 0x06009B86 RID: 39814 RVA: 0x003948F1 File Offset: 0x00392CF1
	public void Remove(INode node)
	{
		if (node is WeaponDamageBuffNode)
		{
			WeaponDamageBuffNode weaponDamageBuffNode = node as WeaponDamageBuffNode;
			// Removing an unknown ID is a no-op.
			this.mNodes.Remove(weaponDamageBuffNode.ID);
		}
	}

	// Token: 0x06009B8A RID: 39818 RVA: 0x00394924 File Offset: 0x00392D24
	private void SimFixedTick()
	{
		// The buff is recomputed each tick from the owner's current strength rather than
		// accumulated, so a lapsed buff drops back on the next tick.
		foreach (WeaponDamageBuffNode weaponDamageBuffNode in this.mNodes.Values)
		{
			weaponDamageBuffNode.damageStats.damageBuff = this.DamageBuffProvider.GetBuffStrength(weaponDamageBuffNode.ownerComponent.ownerId);
		}
	}

	// Token: 0x040093E4 RID: 37860
	private Dictionary<int, WeaponDamageBuffNode> mNodes = new Dictionary<int, WeaponDamageBuffNode>();

	[Inject]
	internal AltimeterManager Scheduler { get; set; }

	[Inject]
	internal IPlayerBuffs DamageBuffProvider { get; set; }
}
