/*
 * Follows the protonium core's life cycle from hub events and applies it to the core's controller
 * through three delegates captured when the controller component is added. Spawn and drop place
 * the core at a position. Attach looks up the carrier's rigidbody and attaches the core to it, and
 * despawn removes the core. Each of these calls is skipped while no controller is registered.
 * Shield enter and exit events combine with the carrier check, so Tick sends a network event about
 * once per second while the local player carries the core inside the shield.
 */
using System;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class ProtoniumCoreEngine : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, IEngine, ITickable, ITickableBase
{
	private Action<Vector3> _placeCoreOnGround;

	private Action<Rigidbody> _attachCoreToPlayer;

	private Action _despawnCore;

	private bool _isInShield;

	private bool _isCarriedByPlayer;

	/// <summary>
	/// Earliest Time.time for the next shield event. It starts at 0, so the first qualifying tick
	/// after the clock passes 0 sends at once.
	/// </summary>
	private float _nextShieldEventTime;

	private GameEventHub _eventSource;

	private TargetRegistry _targetResolver;

	private TargetHierarchyMap _coreIndexResolver;

	private RigidbodyRegistry _rigidbodyResolver;

	private NetworkSender _networkEventSender;

	private CommandFactory2 _objectBuilder;

	/// <summary>
	/// Audio cues for the same hub events are handled by this separate binder, which is bound and
	/// unbound alongside the engine's own listeners.
	/// </summary>
	private ProtoniumCoreAudioBinder _audioBinder = new ProtoniumCoreAudioBinder();

	private ActionBinder _actionBinder = new ActionBinder();

	/// <summary>
	/// -1 means nobody carries the core. It is set on attach and reset on drop and despawn.
	/// </summary>
	private int _carrierId = -1;

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		EventSource.AddSimpleListener(new Action(OnPreSpawn));
		EventSource.AddPositionListener(new Action<Vector3>(OnCoreSpawned));
		EventSource.AddIndexListener(new Action<int>(OnCoreAttached));
		EventSource.AddTargetListener(new Action<Vector3>(OnCoreDropped));
		EventSource.AddFinishedListener(new Action(OnCoreDespawned));
		_audioBinder.BindCoreEvents(EventSource, TargetResolver, ObjectBuilder);
		_actionBinder.BindPrimary(EventSource);
		ShieldEngine.AddEnterListener(new Action(OnShieldEntered));
		ShieldEngine.AddExitListener(new Action(OnShieldExited));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		EventSource.RemoveSimpleListener(new Action(OnPreSpawn));
		EventSource.RemovePositionListener(new Action<Vector3>(OnCoreSpawned));
		EventSource.RemoveIndexListener(new Action<int>(OnCoreAttached));
		EventSource.RemoveTargetListener(new Action<Vector3>(OnCoreDropped));
		EventSource.RemoveFinishedListener(new Action(OnCoreDespawned));
		_audioBinder.UnbindCoreEvents(EventSource);
		_actionBinder.BindSecondary(EventSource);
		ShieldEngine.RemoveEnterListener(new Action(OnShieldEntered));
		ShieldEngine.RemoveExitListener(new Action(OnShieldExited));
	}

	[Inject]
	public GameEventHub EventSource
	{
		private get
		{
			return _eventSource;
		}
		set
		{
			_eventSource = value;
		}
	}

	[Inject]
	public TargetRegistry TargetResolver
	{
		private get
		{
			return _targetResolver;
		}
		set
		{
			_targetResolver = value;
		}
	}

	[Inject]
	public TargetHierarchyMap CoreIndexResolver
	{
		private get
		{
			return _coreIndexResolver;
		}
		set
		{
			_coreIndexResolver = value;
		}
	}

	[Inject]
	public RigidbodyRegistry RigidbodyResolver
	{
		private get
		{
			return _rigidbodyResolver;
		}
		set
		{
			_rigidbodyResolver = value;
		}
	}

	[Inject]
	public NetworkSender NetworkEventSender
	{
		private get
		{
			return _networkEventSender;
		}
		set
		{
			_networkEventSender = value;
		}
	}

	[Inject]
	public CommandFactory2 ObjectBuilder
	{
		private get
		{
			return _objectBuilder;
		}
		set
		{
			_objectBuilder = value;
		}
	}

	// the allies' fusion shield the local player's robot enters and leaves
	[Inject]
	public FusionShieldEngine ShieldEngine { private get; set; }

	public Type[] AcceptedComponents()
	{
		return new Type[] { typeof(ProtoniumCoreController) };
	}

	public void Add(IComponent component)
	{
		if (component is ProtoniumCoreController)
		{
			ProtoniumCoreController controller = component as ProtoniumCoreController;
			_placeCoreOnGround = controller.PlaceCoreOnGround;
			_attachCoreToPlayer = controller.AttachCoreToPlayer;
			_despawnCore = controller.DespawnCore;
		}
	}

	/// <summary>
	/// Clears all three delegates whatever component is passed, so later core events do nothing
	/// until another controller is added.
	/// </summary>
	public void Remove(IComponent component)
	{
		_placeCoreOnGround = null;
		_attachCoreToPlayer = null;
		_despawnCore = null;
	}

	public void Tick(float deltaSec)
	{
		if (_isCarriedByPlayer && _isInShield)
		{
			SendShieldEvent();
		}
	}

	private void OnPreSpawn()
	{
	}

	private void OnShieldEntered()
	{
		_isInShield = true;
	}

	private void OnShieldExited()
	{
		_isInShield = false;
	}

	private void OnCoreSpawned(Vector3 position)
	{
		if (_placeCoreOnGround != null)
		{
			_placeCoreOnGround(position);
		}
	}

	private void OnCoreAttached(int entityId)
	{
		_carrierId = entityId;
		// Only a carrier that is the local player turns on the shield event; other carriers still
		// get the core attached.
		_isCarriedByPlayer = TargetResolver.IsPlayer(TargetType.Player, _carrierId);
		// The entity id is first mapped to a stored index, and the rigidbody is looked up by that
		// index, not by the id.
		int index = CoreIndexResolver.GetStored(TargetType.Player, entityId);
		Rigidbody rigidbody = RigidbodyResolver.Get(TargetType.Player, index);
		if (_attachCoreToPlayer != null)
		{
			_attachCoreToPlayer(rigidbody);
		}
	}

	private void OnCoreDropped(Vector3 position)
	{
		_carrierId = -1;
		_isCarriedByPlayer = false;
		if (_placeCoreOnGround != null)
		{
			_placeCoreOnGround(position);
		}
	}

	private void OnCoreDespawned()
	{
		_carrierId = -1;
		_isCarriedByPlayer = false;
		if (_despawnCore != null)
		{
			_despawnCore();
		}
	}

	private void SendShieldEvent()
	{
		// Limits sending to one event per second. At 10.3 s it sends and sets the next time to
		// 11.3, so a tick at 10.8 is skipped and the next send comes on the first tick after 11.3.
		float time = Time.time;
		if (time > _nextShieldEventTime)
		{
			_nextShieldEventTime = time + 1f;
			NetworkEventSender.SendEvent(NetworkEvents.NetworkEvent.EnterShieldWithCore, new BinaryPayload2());
		}
	}
}
