/*
 * Engine that collects ShieldComponent instances. When the shield event source reports a toggle
 * for a player, it enables or disables the shields on that player's side. The listener is added
 * after injection and removed when the framework is destroyed.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;

class EnemyShieldController : IDependencyAware, IWaitForFrameworkDestruction, IEngine
{
	public System.Type[] AcceptedComponents()
	{
		return new System.Type[] { typeof(ShieldComponent) };
	}

	public void Add(IComponent component)
	{
		shieldComponents.Add(component as ShieldComponent);
	}

	public void Remove(IComponent component)
	{
		shieldComponents.Remove(component as ShieldComponent);
	}

	private void OnShieldToggled(int player, bool enable)
	{
		// Example: a player in the local group gives IsEnemy false, so only components with
		// isEnemy false change.
		bool IsEnemy = !TeamRelations.IsPlayerGroup(player);
		for (int i = 0; i < shieldComponents.Count; i++)
		{
			if ((shieldComponents[i].isEnemy == IsEnemy))
			{
				shieldComponents[i].EnableShield(enable);
			}
		}
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		ShieldEvents.AddListener(OnShieldToggled);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		ShieldEvents.RemoveListener(OnShieldToggled);
	}

	[Inject]
	internal ShieldEventSource ShieldEvents { private get; set; }
	[Inject]
	internal TargetRegistry TeamRelations { private get; set; }

	private List<ShieldComponent> shieldComponents = new List<ShieldComponent>();
}
