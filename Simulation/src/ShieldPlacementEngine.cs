using System;
using System.Collections.Generic;

using DG.Tweening;

using Fabric;

using Simulation;

using Svelto.Context;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;

using UnityEngine;

internal sealed class ShieldPlacementEngine : INodeEngine<INode>, IWaitForFrameworkDestruction, Svelto.Context.IWaitForFrameworkInitialization, IEngine
{
	public ShieldPlacementEngine()
	{
	}
	/// <summary>
	/// Two shields of each kind are allocated up front so the first activations do not instantiate
	/// objects.
	/// </summary>
	void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{

		// Integer halving happens before the cast, so an odd width like 1921 gives 960.
		this.middleOfScreen = new Vector3((float)(UnityEngine.Screen.width/2), (float)(UnityEngine.Screen.height/2), 1f);
		this.Spawner.PreallocateShields(ResourceStrings.Lookup(-700083739), 2);
		this.Spawner.PreallocateShields(ResourceStrings.Lookup(-700155573), 2);


		this.camera_camera = UnityEngine.Camera.main;
		this.Services.WhenInitialized(new Action(this._onLoaded));
	}
	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.Services.RemoveWhenInitialized(new Action(this._onLoaded));
	}
	[Inject]
	internal IGameObjectFactory GameObjectFactory { private get { return this.factory_gameObjectFactory; } set { this.factory_gameObjectFactory = value; } }
	[Inject]
	internal NetworkSender Dispatcher { private get { return this.networkSender; } set { this.networkSender = value; } }
	[Inject]
	internal TargetRegistry PlayerData { private get { return this.targetRegistry; } set { this.targetRegistry = value; } }
	[Inject]
	internal TargetHierarchyMap Targets { private get { return this.targetHierarchyMap; } set { this.targetHierarchyMap = value; } }
	[Inject]
	internal RigidbodyRegistry Rigidbodies { private get { return this.rigidbodyRegistry; } set { this.rigidbodyRegistry = value; } }
	[Inject]
	internal IServiceRequestFactory ServiceRequests { private get { return this.interface_serviceRequestFactory; } set { this.interface_serviceRequestFactory = value; } }
	[Inject]
	internal ShieldEntityFactory Spawner { private get { return this.shieldEntityFactory; } set { this.shieldEntityFactory = value; } }
	[Inject]
	internal WeaponStatsProvider Services { private get { return this.weaponStatsProvider; } set { this.weaponStatsProvider = value; } }
	private void _onLoaded()
	{
		WeaponSubCategory stockModuleStats = new WeaponSubCategory( WeaponCategory.ShieldModule, WeaponSize.Medium);
		// The shield range comes from the stats of the medium shield module. It stays unset until
		// the services report that they have initialized.
		this.weaponStatsData = this.Services.GetWeaponStats(stockModuleStats);
	}
	private void _onShieldHitsChanged(ServiceBehaviour behaviour)
	{
	}
	public Type[] AcceptedNodes()
	{
		return new Type[] { typeof(ModuleNode2), typeof(ModuleNode) };
	}
	public void Add(INode node)
	{
		if (node is ModuleNode2)
		{
			ModuleNode2 moduleNode = node as ModuleNode2;
			IModuleController moduleController = moduleNode.moduleController;


			if (this.PlayerData.IsPlayer(TargetType.Player, moduleController.GetLevel()))
			{
				ITransformProvider shieldEntity = moduleNode.shieldEntity;

				// Only modules whose kind reads 0 are tracked. Remove applies the same test, which
				// keeps the two lists in step.
				if ((int)moduleController.GetModuleType() == 0)
				{
					// The list position becomes the index passed to _onModuleActivated and
					// _onShieldActivationsChanged. Removing an earlier entry shifts the later
					// indices.
					this._shieldComponents.Add(moduleController);
					this._shieldEntities.Add(shieldEntity);

					moduleController.AddModuleLevelListener(new Action<ModuleType, int>(this._onModuleActivated));
				}
			}
		}
		else
		{
			if (node is ModuleNode)
			{
				IPlayerProfile playerProfile = (node as ModuleNode).playerProfile;

				playerProfile.AddPositionListener(new Action<int, int, int>(this._onShieldActivationsChanged));
			}
		}
	}
	public void Remove(INode node)
	{
		if (node is ModuleNode2)
		{
			ModuleNode2 moduleNode = node as ModuleNode2;
			IModuleController moduleController = moduleNode.moduleController;
			ITransformProvider shieldEntity = moduleNode.shieldEntity;

			if ((int)moduleController.GetModuleType() == 0)
			{
				this._shieldComponents.Remove(moduleController);
				this._shieldEntities.Remove(shieldEntity);
				moduleController.RemoveModuleLevelListener(new Action<ModuleType, int>(this._onModuleActivated));
			}
		}
		else
		{
			if (node is ModuleNode)
			{
				IPlayerProfile playerProfile = (node as ModuleNode).playerProfile;

				playerProfile.RemovePositionListener(new Action<int, int, int>(this._onShieldActivationsChanged));
			}
		}
	}
	private void _onModuleActivated(ModuleType moduleType, int index)
	{
		IPlayerProfile shieldProfile;
		ShieldEntity shieldEntity;
		Vector3 toHitPoint;
		// There is no bounds check here, so an index from the listener must be valid for
		// _shieldComponents.
		IModuleController moduleController = this._shieldComponents[index];
		if (!moduleController.IsOverheated())
		{
			Ray ray = this.camera_camera.ScreenPointToRay(this.middleOfScreen);
			Vector3 screenCenterInWorld = this.camera_camera.ScreenToWorldPoint(this.middleOfScreen);
			shieldEntity = this.Spawner.GetShield(ResourceStrings.Lookup(-700083739));
			int machineId = this.Targets.GetStored(TargetType.Player, this.PlayerData.GetPlayerId());
			Rigidbody machineRigidbody = this.Rigidbodies.Get(TargetType.Player, machineId);
			shieldProfile = shieldEntity;
			shieldProfile.SetRank(this.PlayerData.GetPlayerId());
			shieldProfile.SetScore(this._shieldCounter);
			shieldProfile.SetLives(index);
			shieldProfile.SetAlive(true);
			// Both flags are set on only while the energy is read, then turned off again. The
			// value read depends on those flags.
			shieldProfile.SetCrouching(true);
			shieldProfile.SetSprinting(true);
			float energy = shieldProfile.GetEnergy();
			shieldProfile.SetCrouching(false);
			shieldProfile.SetSprinting(false);
			RaycastHit hit;
			if (UnityEngine.Physics.Raycast(ray, out hit, this.weaponStatsData.moduleRange, PhysicsLayers.GroundMask))
			{
				// The shield is pushed off the surface along the normal by half its energy plus
				// its shield value. With energy 4 and shield 1, it sits 3 units out.
				shieldProfile.SetPosition(hit.point + hit.normal * (energy / 2f + shieldProfile.GetShield()));
				shieldProfile.SetPosition(shieldEntity.transform.position);
				shieldProfile.SetGrounded(true);
				toHitPoint = hit.point - machineRigidbody.worldCenterOfMass;
				// This projects the vector from the machine's centre of mass onto the hit plane.
				// The shield's up axis then lies along the surface, pointing away from the
				// machine.
				float distanceAlongNormal = -Vector3.Dot(hit.normal, toHitPoint);
				Vector3 upDirection = toHitPoint + hit.normal * distanceAlongNormal;
				shieldEntity.transform.rotation = Quaternion.FromToRotation(shieldEntity.transform.up, upDirection);
			}
			else
			{
				// On a miss, the shield floats at full range straight ahead of the screen centre
				// and is marked as not grounded.
				shieldEntity.transform.position = screenCenterInWorld + this.camera_camera.transform.forward * this.weaponStatsData.moduleRange;
				shieldProfile.SetPosition(shieldEntity.transform.position);
				shieldProfile.SetGrounded(false);
				shieldEntity.transform.rotation = Quaternion.FromToRotation(shieldEntity.transform.up, this.camera_camera.transform.forward);
			}
			shieldEntity.gameObject.SetActive(true);
			this.shieldsSpawned = this.shieldsSpawned.Set(shieldEntity.transform.position, shieldProfile.GetPosition(), shieldEntity.transform.rotation, this.PlayerData.GetPlayerId(), this._shieldCounter);
			this.Dispatcher.SendEvent(NetworkEvents.NetworkEvent.ShieldSpawned, this.shieldsSpawned);
			// The counter goes up only after the spawn event is sent, so each shield of this
			// player is tagged with a distinct sequence number.
			this._shieldCounter++;
		}
	}
	private void _onShieldActivationsChanged(int owner, int index, int value)
	{
		// Ignores events for other players and for indices that are out of range.
		if (this._shieldComponents.Count > index && owner == this.PlayerData.GetPlayerId())
		{
			this._shieldComponents[index].SetActive(false);
		}
	}

	IGameObjectFactory factory_gameObjectFactory;

	List<IModuleController> _shieldComponents = new List<IModuleController>();

	List<ITransformProvider> _shieldEntities = new List<ITransformProvider>();

	Vector3 middleOfScreen;

	TransformSnapshot shieldsSpawned = new TransformSnapshot();

	int _shieldCounter;

	private WeaponStatsData weaponStatsData;

	UnityEngine.Camera camera_camera;

	NetworkSender networkSender;

	TargetRegistry targetRegistry;

	TargetHierarchyMap targetHierarchyMap;

	RigidbodyRegistry rigidbodyRegistry;

	IServiceRequestFactory interface_serviceRequestFactory;

	ShieldEntityFactory shieldEntityFactory;

	WeaponStatsProvider weaponStatsProvider;
}
