/*
 * Exposes the local player's rigidbody and player id. The id stays -1 until the injected machine
 * builder reports an index through the callback registered once injection completes, and the
 * rigidbody is cached in Awake so GetRigidbody needs no lookup.
 */
using UnityEngine;
using Simulation;
using Svelto.IoC;

public class CurableLocalPlayer : MonoBehaviour, IDependencyAware, ICurable, Svelto.ES.Legacy.IComponent
{
	int _playerId = -1;

	[Inject]
	internal MachineBuilder3 playerMachineListener{ private get; set; }
	
	void IDependencyAware.OnDependenciesInjected()
	{
		playerMachineListener.AddIndexSelectedListener(HandleOnPlayerRegisterred);
	}
	
	void Awake()
	{
		_rigidbodyCache = GetComponent<Rigidbody>();
	}
	
	void HandleOnPlayerRegisterred(int id)
	{
		_playerId = id;
	}
	
	Rigidbody _rigidbodyCache;
	
	public Rigidbody GetRigidbody()
	{
		return this._rigidbodyCache;
	}

	public int GetPlayerId()
	{
		return _playerId;
	}
}
