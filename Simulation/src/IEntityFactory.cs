using System;
using System.Collections.Generic;
using Svelto.IoC;

/// <summary>
/// Builds the battle's objects by type: Create makes a new one from the constructor that takes
/// the given arguments, GetShared hands out the one object of a type, built on the first ask. Each is
/// filled from the container that built this factory.
/// </summary>
internal sealed class IEntityFactory
{
	private readonly Dictionary<Type, object> shared = new Dictionary<Type, object>();

	[Inject]
	internal IContainer Container
	{
		private get;
		set;
	}

	public object Create(Type type, object[] args)
	{
		return this.Container.Inject(Activator.CreateInstance(type, args));
	}

	public object GetShared(Type type)
	{
		object instance;
		if (!this.shared.TryGetValue(type, out instance))
		{
			instance = this.Create(type, new object[0]);
			this.shared.Add(type, instance);
		}
		return instance;
	}
}
