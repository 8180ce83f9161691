using System.IO;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Once no ids are registered, checks every 60 idle seconds for a quit file.
/// </summary>
internal sealed class AutoQuitTicker : ITickable, ITickableBase
{
	float _elapsed;
	float _checkInterval = 60f;

	[Inject]
	internal KeyedRegistry ServiceRegistryProperty { private get; set; }

	public void Tick(float delta)
	{
		// Busy ticks leave the elapsed time unreset, so it resumes from its last value.
		if (!IsIdle())
		{
			return;
		}

		_elapsed += delta;
		if (_elapsed >= _checkInterval)
		{
			if (QuitRequested())
			{
				Quit();
			}
			// Resets even after Quit, because Application.Quit does not stop the loop at once.
			_elapsed = 0f;
		}
	}

	bool IsIdle()
	{
		return ServiceRegistryProperty.GetIds().Count == 0;
	}

	bool QuitRequested()
	{
		return File.Exists(ResourceStrings.Lookup(-700079785));
	}

	void Quit()
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700079440));
		Application.Quit();
	}
}
