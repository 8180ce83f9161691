/*
 * Runs one computer-controlled machine each frame. It reads the sight sensor and passes the threat
 * to a steering behaviour and the shot to a shooting behaviour. It then hands the steering
 * direction to a driver that moves the machine. Setup must come in order: the speed and turning
 * setters first, then Initialise, which builds the driver from them, then Start, which builds the
 * sensor, steering, shooting and visibility components around that driver. Off-screen movement is
 * handed to a kinematic controller that shares the same steering object.
 */
using System;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.DataStructures;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

namespace Simulation.SinglePlayer
{
	/// <summary>
	/// Determines what the AI should do and implements that decision with an appropriate behaviour
	/// </summary>
	public sealed class AIMind : MonoBehaviour
	{
		
		[Inject]
		internal MachineSpawnService aiManager { private get; set; }        
		[Inject]
		internal IMonoBehaviourFactory monoBehaviourFactory { private get; set; }
		[Inject]
		internal RigidbodyRegistry rigidbodyContainer { private get; set; }
		[Inject]
		internal TargetRegistry playerTeamsContainer { private get; set; }
		[Inject]
		internal TargetHierarchyMap playerMachinesContainer { private get; set; }

		public float maxSpeed { get { return _maxSpeed; } set { _maxSpeed = value; } }
		public float maxTurningSpeed { get { return _maxTurningSpeed; } set { _maxTurningSpeed = value; } }
		public bool largeMachine { get { return _largeMachine; } set { _largeMachine = value; } }
		public float totalLifeTime { get { return _totalLifeTime; } set { _totalLifeTime = value; } }
		public float respawnAfterStuck { get { return _respawnAfterStuck; } set { _respawnAfterStuck = value; } }
		public float respawnDistance { get { return _respawnDistance; } set { _respawnDistance = value; } }
		internal MovementSettings2 shootingInfo { get { return _shootingInfo; } set { _shootingInfo = value; } }
		public Transform CachedTransform { get; private set; }
		internal AiSteeringDriver moveMachine { get; private set; }
		public int aiIndex { get { return _aiIndex; } set { _aiIndex = value; } }
		/// <summary>
		/// Reports false until Start has added the kinematic controller.
		/// </summary>
		public bool isPaused
		{
			get
			{
				return _kinematicAIController != null && _kinematicAIController.isPaused;
			}
		}
		/// <summary>
		/// Reads back the steering target, not the stored node, and returns null before Start. A
		/// node set here only takes effect in UpdateAIGoal once steering has no target.
		/// </summary>
		public PathNode nextPathNode
		{
			get
			{
				return _steeringBehaviour != null ? _steeringBehaviour.GetTarget() : null;
			}
			set
			{
				_nextPathNode = value;
			}
		}

		private PathNode _nextPathNode;
		private SteeringBehaviour _steeringBehaviour;
		private KinematicAIController _kinematicAIController;
		private PlayerSightSensor _targetDetector;
		private AIWeaponRaycast _weaponRaycast;
		public ShootingBehaviour _shootingBehaviour;
		private bool _playerFound;

		private float _maxSpeed;
		private float _maxTurningSpeed;
		private bool _largeMachine;
		private float _totalLifeTime;
		private float _respawnAfterStuck;
		private float _respawnDistance;
		private MovementSettings2 _shootingInfo;
		private int _aiIndex;

		/// <summary>
		/// Depends on Initialise having built moveMachine and on shootingInfo being set, since both
		/// are dereferenced here. Awake has already cached the transform and the weapon raycast
		/// used below.
		/// </summary>
		private void Start()
		{
			aiManager.AddMachine(this);

			//Steering Behaviour
			_steeringBehaviour = new SteeringBehaviour(CachedTransform, _maxSpeed, moveMachine);

			//Optimisations on Visibility
			ToggleOptimizationsOnVisibility optimisationOnVisibility = monoBehaviourFactory.Build<ToggleOptimizationsOnVisibility>(() =>
				gameObject.AddComponent<ToggleOptimizationsOnVisibility>());
			optimisationOnVisibility.InitialiseOptimizationsOnVisibilitySettings(new OptimizationsOnVisibilitySettings());
			optimisationOnVisibility.toggleScripts = false;

			//Kinematic On Visibility
			ToggleKinematicOnVisibility kinematicOnVisibility = monoBehaviourFactory.Build<ToggleKinematicOnVisibility>(() =>
				gameObject.AddComponent<ToggleKinematicOnVisibility>());
			kinematicOnVisibility.InitialiseKinematicOnVisibilitySettings(new KinematicOnVisibilitySettings());

			//Scripts on Visibility
			ToggleScriptsOnVisibility scriptsOnVisibility = monoBehaviourFactory.Build<ToggleScriptsOnVisibility>(() => 
				gameObject.AddComponent<ToggleScriptsOnVisibility>());
			scriptsOnVisibility.InitialiseScriptsOnVisibilitySettings(new ScriptsOnVisibilitySettings());

			//Kinematic AI Controller
			_kinematicAIController = gameObject.AddComponent<KinematicAIController>();
			_kinematicAIController.Initialise(kinematicOnVisibility, _steeringBehaviour, new KinematicAIInfo());

			_targetDetector = new PlayerSightSensor(CachedTransform, rigidbodyContainer, playerTeamsContainer, playerMachinesContainer, shootingInfo);
			_shootingBehaviour = new ShootingBehaviour(CachedTransform, moveMachine.GetAIInput(), _weaponRaycast, shootingInfo.MinDistance);
		}

		private void Awake()
		{
			CachedTransform = this.transform;
			_weaponRaycast = gameObject.GetComponent<AIWeaponRaycast>();
		}

		/// <summary>
		/// The driver receives the speed limits at construction, so maxSpeed and maxTurningSpeed
		/// must be set before this call. The call must also come before Start.
		/// </summary>
		internal void Initialise(FasterList<Transform> _vehicleAi)
		{
			moveMachine = new AiSteeringDriver(gameObject, _vehicleAi, _maxSpeed, _maxTurningSpeed);
		}

		/// <summary>
		/// True if detecting a player
		/// </summary>
		/// <returns></returns>
		public bool IsPlayerFound()
		{
			return _playerFound;
		}

		private void Update()
		{
			// A zero delta, such as when the time scale is zero, skips the whole think step.
			float dT = Time.deltaTime;
			if (dT > 0)
				UpdateAIGoal(dT);
		}

		/// <summary>
		/// Updates the goal of the AI and tells the behaviours to do sensible things
		/// this is "mindy-ish" stuff
		/// </summary>
		private void UpdateAIGoal(float dT)
		{
			// A pending node is applied only when steering has no target, so a new node never
			// replaces one being followed.
			if (_steeringBehaviour.GetTarget() == null)
			{
				if (_nextPathNode != null)
				{
					_steeringBehaviour.SetTarget(_nextPathNode);
				}
			}

			bool playerInRange = _targetDetector.IsPlayerVisible();

			// Tick clears the fire input before ShootAt may set it again, so firing lasts only for
			// frames in which the player is visible.
			_shootingBehaviour.Tick(dT);


			if (playerInRange)
			{
				//Info
				_steeringBehaviour.SetThreatPosition(_targetDetector.GetTargetPosition());
				_steeringBehaviour.SetCooldown(shootingInfo.Cooldown);

				_playerFound = true;

				//Shoot
				_shootingBehaviour.ShootAt(_targetDetector.GetTargetPosition());
			}
			else
			{
				_playerFound = false;
			}

			//Steering
			_steeringBehaviour.Update(dT);

			// Steering must update first so the driver gets this frame's direction.
			moveMachine.SetSteeringInput(_steeringBehaviour.Direction);
			moveMachine.Steer(dT);
		}
	}
}
