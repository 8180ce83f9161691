/*
 * Once Svelto has injected the shared VisibleOnScreenManager, passes it the kinematicInfo settings
 * assigned in the inspector.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class VisibleOnScreenData : MonoBehaviour, IDependencyAware
{
	[Inject]
	public VisibleOnScreenManager visiblityManager
	{
		private get
		{
			return this._visibilityManager;
		}
		set
		{
			this._visibilityManager = value;
		}
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		// Runs after injection, so visiblityManager is already set; each instance overwrites the
		// manager's settings, so the last one injected wins.
		this.visiblityManager.toggleOptimizationsSettings = this.kinematicInfo;
	}

	public OptimizationsOnVisibilitySettings kinematicInfo;

	private VisibleOnScreenManager _visibilityManager;
}
