using System.Collections;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Sends this machine's rigidbody state and aim point to the reporter target every 0.1 s while
/// enabled.
/// </summary>
internal sealed class WeaponAimReporter : IDependencyAware, ITickable, ITickableBase
{
	Rigidbody _rigidbody;
	WeaponRaycast _weaponRaycast;
	float _timer;
	WorldRegistry _reporterTarget;
	bool _suppressed = true;

	void IDependencyAware.OnDependenciesInjected()
	{
		// A world switch suppresses reporting until Pause is called.
		WorldSwitching.OnWorldIsSwitching.Add(OnWorldSwitching());
		RaycastSource.AddMachineReadyListener(view => _rigidbody = view.rigidBody);
		RaycastSource.AddWeaponRaycastListener(weaponRaycast => _weaponRaycast = weaponRaycast);
	}

	void ITickable.Tick(float delta)
	{
		// The timer resets to 0, so any overshoot past 0.1 s is dropped.
		_timer += delta;
		if (_timer >= 0.1f)
		{
			ReportAim();
			_timer = 0f;
		}
	}

	[Inject]
	internal MachineBuilder3 RaycastSource { private get; set; }

	[Inject]
	internal TargetRegistry TeamServiceProperty { private get; set; }

	[Inject]
	internal TargetRegistry2 TargetFilterProperty { private get; set; }

	[Inject]
	internal IDispatchWorldSwitching WorldSwitching { private get; set; }

	[Inject]
	internal IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }

	public void SetReporterTarget(WorldRegistry target)
	{
		_reporterTarget = target;
	}

	WorldRegistry GetReporterTarget()
	{
		return _reporterTarget;
	}

	IEnumerator OnWorldSwitching()
	{
		_suppressed = true;
		yield break;
	}

	public void DrawGizmos()
	{
		if (_rigidbody != null)
		{
			Gizmos.DrawSphere(_rigidbody.rotation * _rigidbody.centerOfMass + _rigidbody.position, 0.2f);
		}
	}

	/// <summary>
	/// Pause enables reporting and Resume suppresses it, the reverse of their names.
	/// </summary>
	public void Pause()
	{
		_suppressed = false;
	}

	public void Resume()
	{
		_suppressed = true;
	}

	void ReportAim()
	{
		// Does nothing until the rigidbody and the raycast have arrived from their listeners.
		if (_suppressed || _weaponRaycast == null || _rigidbody == null)
		{
			return;
		}

		// Reports only while the local player is a registered target.
		if (!TargetFilterProperty.ContainsTarget(TargetType.Player, TeamServiceProperty.GetPlayerId()))
		{
			return;
		}

		NetworkRigidbodyState state = new NetworkRigidbodyState(_rigidbody, _rigidbody.centerOfMass, _weaponRaycast.aimPoint, Time.time);
		// SetReporterTarget must have been called before reporting is enabled.
		GetReporterTarget().Receive(state);
	}
}
