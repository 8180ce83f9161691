/*
 * Spawns pooled particle impacts and positional sounds for electric ram weapons, and drives each
 * weapon's open/close animation and looping audio. Add indexes each node by ID and by weapon
 * sub-category, preallocates its impacts and subscribes to its hit and tesla events; Remove drops
 * the ID entry and the subscriptions. Local hits arrive through those subscriptions, while remote
 * hits from the action hub are sorted by target type into the same handlers. The four prefab
 * fields are shared state: each Use method stores a prefab before asking the pool, so the matching
 * create delegate builds from that prefab.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

internal sealed class TeslaRamEffectsEngine : INodeEngine<INode>, IWaitForFrameworkDestruction
{
	/// <summary>
	/// The create delegates are built once in the constructor and reused, so pool calls pass the
	/// same delegate instead of converting a method group on every hit.
	/// </summary>
	private readonly Func<GameObject> createAudioObject;

	private readonly Func<GameObject> createSuccessfulImpact;

	private readonly Func<GameObject> createEnvironmentImpact;

	private readonly Func<GameObject> createProtoniumImpact;

	private readonly Func<GameObject> createShieldImpact;

	/// <summary>
	/// The create delegates read this field. PreallocateEffects and each Use method overwrite it,
	/// so it always holds the prefab most recently requested.
	/// </summary>
	private GameObject successfulImpactPrefab;

	private GameObject environmentImpactPrefab;

	private GameObject protoniumImpactPrefab;

	private GameObject shieldImpactPrefab;

	/// <summary>
	/// Holds at most one live environment impact per node ID. It persists across repeated
	/// environment hits and is released in OnContactExit.
	/// </summary>
	private Dictionary<int, GameObject> activeEnvironmentEffects = new Dictionary<int, GameObject>();

	private Dictionary<int, TeslaRamEffectsNode> nodesById = new Dictionary<int, TeslaRamEffectsNode>();

	/// <summary>
	/// A later node with the same sub-category replaces the earlier entry, so the hit handlers that
	/// read this map use the prefabs and audio of the node registered last.
	/// </summary>
	private Dictionary<WeaponSubCategory, TeslaRamEffectsNode> nodesBySubCategory = new Dictionary<WeaponSubCategory, TeslaRamEffectsNode>();

	private ActionHub actionHub;

	private GameObjectPool pool;

	[Inject]
	internal GameObjectPool Pool
	{
		get
		{
			return pool;
		}
		private set
		{
			pool = value;
		}
	}

	public TeslaRamEffectsEngine()
	{
		createAudioObject = CreateAudioObject;
		createSuccessfulImpact = () => Pool.AddRecycleOnDisableForParticles(successfulImpactPrefab, true, true);
		createEnvironmentImpact = CreateEnvironmentImpact;
		createProtoniumImpact = () => Pool.AddRecycleOnDisableForParticles(protoniumImpactPrefab, true, true);
		createShieldImpact = () => Pool.AddRecycleOnDisableForParticles(shieldImpactPrefab, true, true);
	}

	/// <summary>
	/// Registers OnRemoteHit on the hub; OnFrameworkDestroyed removes the same action again.
	/// </summary>
	public TeslaRamEffectsEngine(ActionHub hub)
		: this()
	{
		actionHub = hub;
		actionHub.AddAction<HitInfo>(OnRemoteHit);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		actionHub.RemoveAction<HitInfo>(OnRemoteHit);
	}

	/// <summary>
	/// Hits from a sub-category with no registered node are ignored, because the handlers index
	/// nodesBySubCategory and would throw KeyNotFoundException otherwise. The sender argument is
	/// null because no handler reads it.
	/// </summary>
	private void OnRemoteHit(HitInfo hitInfo)
	{
		WeaponSubCategory subCategory = hitInfo.weaponSubCategory;
		if (nodesBySubCategory.ContainsKey(subCategory))
		{
			switch (hitInfo.targetType)
			{
			case TargetType.Player:
				// A player hit plays the shield impact when it struck an electroplate, and the
				// enemy impact otherwise. Target types not listed in this switch produce no
				// effect.
				if (hitInfo.hitElectroplate)
				{
					OnHitShield(null, hitInfo);
				}
				else
				{
					OnHitEnemy(null, hitInfo);
				}
				break;
			case TargetType.Environment:
				OnHitEnvironment(null, hitInfo);
				break;
			case TargetType.TeamBase:
			case TargetType.FusionTower:
				OnHitProtonium(null, hitInfo);
				break;
			}
		}
	}

	public Type[] AcceptedNodes()
	{
		return new Type[1] { typeof(TeslaRamEffectsNode) };
	}

	public void Add(INode node)
	{
		if (!(node is TeslaRamEffectsNode))
		{
			return;
		}
		TeslaRamEffectsNode teslaRamEffectsNode = (TeslaRamEffectsNode)node;
		// The indexer overwrites any existing entry, but nodesById.Add throws if the same ID is
		// added twice.
		nodesBySubCategory[teslaRamEffectsNode.weaponSubCategory.weaponSubCategory] = teslaRamEffectsNode;
		// isEnemy selects the _E prefab variants for this weapon's pooled impacts.
		PreallocateEffects(teslaRamEffectsNode, teslaRamEffectsNode.weaponOwnerComponent.isEnemy);
		nodesById.Add(teslaRamEffectsNode.ID, teslaRamEffectsNode);
		IHitSomethingComponent hitComponent = teslaRamEffectsNode.hitComponent;
		hitComponent.hitEnemy.observers += OnHitEnemy;
		hitComponent.hitEnvironment.observers += OnHitEnvironment;
		hitComponent.hitProtonium.observers += OnHitProtonium;
		hitComponent.hitShield.observers += OnHitShield;
		ITeslaEffectComponent effectComponent = teslaRamEffectsNode.effectComponent;
		effectComponent.collisionExit.observers += OnContactExit;
		effectComponent.triggerExit.observers += OnContactExit;
		effectComponent.teslaEnabled.observers += OnTeslaEnabled;
		effectComponent.teslaDisabled.observers += OnTeslaDisabled;
		// A weapon that is already active when added runs the enabled path at once, so its
		// animation and audio loop start without waiting for an event. This must follow
		// nodesById.Add, because OnTeslaEnabled looks the node up by ID.
		if (teslaRamEffectsNode.weaponActiveComponent.active)
		{
			OnTeslaEnabled(teslaRamEffectsNode.effectComponent, teslaRamEffectsNode.ID);
		}
	}

	public void Remove(INode node)
	{
		if (!(node is TeslaRamEffectsNode))
		{
			return;
		}
		TeslaRamEffectsNode teslaRamEffectsNode = (TeslaRamEffectsNode)node;
		OnContactExit(teslaRamEffectsNode.effectComponent, teslaRamEffectsNode.ID);
		nodesById.Remove(teslaRamEffectsNode.ID);
		IHitSomethingComponent hitComponent = teslaRamEffectsNode.hitComponent;
		hitComponent.hitEnemy.observers -= OnHitEnemy;
		hitComponent.hitEnvironment.observers -= OnHitEnvironment;
		hitComponent.hitProtonium.observers -= OnHitProtonium;
		hitComponent.hitShield.observers -= OnHitShield;
		ITeslaEffectComponent effectComponent = teslaRamEffectsNode.effectComponent;
		effectComponent.collisionExit.observers -= OnContactExit;
		effectComponent.triggerExit.observers -= OnContactExit;
		effectComponent.teslaEnabled.observers -= OnTeslaEnabled;
		effectComponent.teslaDisabled.observers -= OnTeslaDisabled;
	}

	private void PreallocateEffects(TeslaRamEffectsNode node, bool isEnemy)
	{
		GameModeType gameMode = WorldSwitcher.GetGameMode();
		// Protonium impacts are preallocated only in Normal and Ranked modes. In other modes the
		// pool creates one on first use.
		if (gameMode == GameModeType.Normal || gameMode == GameModeType.Ranked)
		{
			protoniumImpactPrefab = (isEnemy ? node.impactProtonium.prefab_E : node.impactProtonium.prefab);
			Pool.Preallocate(protoniumImpactPrefab.name, 1, createProtoniumImpact);
		}
		successfulImpactPrefab = (isEnemy ? node.impactSuccessful.prefab_E : node.impactSuccessful.prefab);
		environmentImpactPrefab = node.impactEnvironment.prefab;
		shieldImpactPrefab = (isEnemy ? node.impactShield.prefab_E : node.impactShield.prefab);
		Pool.Preallocate(successfulImpactPrefab.name, 1, createSuccessfulImpact);
		Pool.Preallocate(environmentImpactPrefab.name, 1, createEnvironmentImpact);
		Pool.Preallocate(shieldImpactPrefab.name, 1, createShieldImpact);
	}

	private void OnHitEnemy(IHitSomethingComponent sender, HitInfo hitInfo)
	{
		TeslaRamEffectsNode teslaRamEffectsNode = nodesBySubCategory[hitInfo.weaponSubCategory];
		bool isEnemy = hitInfo.isEnemy;
		// The prefab variant comes from the hit's isEnemy flag, not from the owner flag used
		// during preallocation.
		GameObject gameObject = (isEnemy ? teslaRamEffectsNode.impactSuccessful.prefab_E : teslaRamEffectsNode.impactSuccessful.prefab);
		GameObject effectGameObject = UseSuccessfulImpact(gameObject);
		PlaceEffect(effectGameObject, hitInfo.hitPos, hitInfo.normal);
		// The weapon's owner hears audioEvent, and a local player hit by an enemy hears
		// audioEventHitMe. Everyone else hears audioEventEnemyHitOther.
		if (teslaRamEffectsNode.weaponOwnerComponent.weaponOwnedByMe)
		{
			PlayAudioAt(teslaRamEffectsNode.impactSuccessful.audioEvent, hitInfo.hitPos);
		}
		else if (isEnemy && hitInfo.targetIsMe)
		{
			PlayAudioAt(teslaRamEffectsNode.impactSuccessful.audioEventHitMe, hitInfo.hitPos);
		}
		else
		{
			PlayAudioAt(teslaRamEffectsNode.impactSuccessful.audioEventEnemyHitOther, hitInfo.hitPos);
		}
	}

	private void OnHitEnvironment(IHitSomethingComponent sender, HitInfo hitInfo)
	{
		TeslaRamEffectsNode teslaRamEffectsNode = nodesById[hitInfo.senderId];
		// The first environment hit from a node creates and activates one effect, and later hits
		// only move it. Continuous contact therefore shows a single effect that follows the hit
		// point.
		if (!activeEnvironmentEffects.ContainsKey(hitInfo.senderId))
		{
			GameObject prefab = teslaRamEffectsNode.impactEnvironment.prefab;
			GameObject gameObject = UseEnvironmentImpact(prefab);
			activeEnvironmentEffects[hitInfo.senderId] = gameObject;
			activeEnvironmentEffects[hitInfo.senderId].SetActive(true);
		}
		activeEnvironmentEffects[hitInfo.senderId].transform.position = hitInfo.hitPos;
		// Unity's parent setter keeps the world position set just above, and the effect then moves
		// with the weapon.
		activeEnvironmentEffects[hitInfo.senderId].transform.parent = teslaRamEffectsNode.transformComponent.Transform;
		PlayAudioAt(teslaRamEffectsNode.impactEnvironment.audioEvent, hitInfo.hitPos);
	}

	private void OnHitProtonium(IHitSomethingComponent sender, HitInfo hitInfo)
	{
		TeslaRamEffectsNode teslaRamEffectsNode = nodesBySubCategory[hitInfo.weaponSubCategory];
		bool isEnemy = hitInfo.isEnemy;
		GameObject gameObject = (isEnemy ? teslaRamEffectsNode.impactProtonium.prefab_E : teslaRamEffectsNode.impactProtonium.prefab);
		GameObject effectGameObject = UseProtoniumImpact(gameObject);
		PlaceEffect(effectGameObject, hitInfo.hitPos, hitInfo.normal);
		PlayAudioAt(teslaRamEffectsNode.impactEnvironment.audioEvent, hitInfo.hitPos);
	}

	private void OnHitShield(IHitSomethingComponent sender, HitInfo hitInfo)
	{
		TeslaRamEffectsNode teslaRamEffectsNode = nodesBySubCategory[hitInfo.weaponSubCategory];
		bool isEnemy = hitInfo.isEnemy;
		GameObject gameObject = (isEnemy ? teslaRamEffectsNode.impactShield.prefab_E : teslaRamEffectsNode.impactShield.prefab);
		GameObject effectGameObject = UseShieldImpact(gameObject);
		PlaceEffect(effectGameObject, hitInfo.hitPos, hitInfo.normal);
		// The shooter hears audioEvent; every other listener hears audioEventHitMe.
		if (hitInfo.shooterIsMe)
		{
			PlayAudioAt(teslaRamEffectsNode.impactShield.audioEvent, hitInfo.hitPos);
		}
		else
		{
			PlayAudioAt(teslaRamEffectsNode.impactShield.audioEventHitMe, hitInfo.hitPos);
		}
	}

	private void OnTeslaEnabled(ITeslaEffectComponent effectComponent, int nodeId)
	{
		TeslaRamEffectsNode teslaRamEffectsNode = nodesById[nodeId];
		PlayOpenAnimation(effectComponent, nodeId, effectComponent.animation, true);
		// Enabling stops the disabled sound before playing the enabled sound and the loop, and
		// OnTeslaDisabled does the reverse. Sounds are posted on the node's own object, so they
		// follow the vehicle.
		EventManager.Instance.PostEvent(teslaRamEffectsNode.disabledAudio.audioOnDisabled, EventAction.StopSound, null, teslaRamEffectsNode.gameObjectComponent.gameObject);
		EventManager.Instance.PostEvent(teslaRamEffectsNode.enabledAudio.audioOnEnabled, EventAction.PlaySound, null, teslaRamEffectsNode.gameObjectComponent.gameObject);
		EventManager.Instance.PostEvent(effectComponent.audioLoop, EventAction.PlaySound, null, teslaRamEffectsNode.gameObjectComponent.gameObject);
		effectComponent.isOpen = true;
	}

	private void OnTeslaDisabled(ITeslaEffectComponent effectComponent, int nodeId)
	{
		TeslaRamEffectsNode teslaRamEffectsNode = nodesById[nodeId];
		PlayOpenAnimation(effectComponent, nodeId, effectComponent.animation, false);
		EventManager.Instance.PostEvent(teslaRamEffectsNode.enabledAudio.audioOnEnabled, EventAction.StopSound, null, teslaRamEffectsNode.gameObjectComponent.gameObject);
		EventManager.Instance.PostEvent(effectComponent.audioLoop, EventAction.StopSound, null, teslaRamEffectsNode.gameObjectComponent.gameObject);
		EventManager.Instance.PostEvent(teslaRamEffectsNode.disabledAudio.audioOnDisabled, EventAction.PlaySound, null, teslaRamEffectsNode.gameObjectComponent.gameObject);
		effectComponent.isOpen = false;
	}

	/// <summary>
	/// A single clip serves both directions: it plays forward to open and backward to close. If the
	/// clip is already playing, only its speed flips, so closing halfway through opening runs back
	/// from that point. Otherwise playback starts at 0 for open, or at the clip length for close.
	/// </summary>
	private void PlayOpenAnimation(ITeslaEffectComponent effectComponent, int nodeId, Animation animation, bool open)
	{
		AnimationState animationState = animation[ResourceStrings.Lookup(-700157748)];
		if (animation.isPlaying)
		{
			animationState.speed = ((!open) ? (-1) : 1);
			return;
		}
		animationState.speed = ((!open) ? (-1) : 1);
		animationState.time = (open ? 0f : animation[ResourceStrings.Lookup(-700157748)].length);
		animation.Play();
	}

	/// <summary>
	/// The entry is removed before the object is deactivated, so the next environment hit from this
	/// node builds a fresh effect.
	/// </summary>
	private void OnContactExit(ITeslaEffectComponent effectComponent, int nodeId)
	{
		if (activeEnvironmentEffects.ContainsKey(nodeId))
		{
			GameObject gameObject = activeEnvironmentEffects[nodeId];
			activeEnvironmentEffects.Remove(nodeId);
			gameObject.SetActive(false);
		}
	}

	private void PlaceEffect(GameObject effect, Vector3 position, Vector3 normal)
	{
		if (effect != null)
		{
			effect.transform.position = position;
			// Looking at position plus normal turns the effect's forward axis along the surface
			// normal.
			effect.transform.LookAt(effect.transform.position + normal);
			effect.SetActive(true);
		}
	}

	/// <summary>
	/// The field must be set before Pool.Use, because if the pool has nothing under that name,
	/// createSuccessfulImpact builds from this field. The pool is keyed by the prefab's name.
	/// </summary>
	private GameObject UseSuccessfulImpact(GameObject prefab)
	{
		successfulImpactPrefab = prefab;
		return Pool.Use(successfulImpactPrefab.name, createSuccessfulImpact);
	}

	private GameObject UseEnvironmentImpact(GameObject prefab)
	{
		environmentImpactPrefab = prefab;
		return Pool.Use(environmentImpactPrefab.name, createEnvironmentImpact);
	}

	private GameObject CreateEnvironmentImpact()
	{
		return Pool.AddRecycleOnDisableForParticles(environmentImpactPrefab, true, true);
	}

	private GameObject UseProtoniumImpact(GameObject prefab)
	{
		protoniumImpactPrefab = prefab;
		return Pool.Use(protoniumImpactPrefab.name, createProtoniumImpact);
	}

	private GameObject UseShieldImpact(GameObject prefab)
	{
		shieldImpactPrefab = prefab;
		return Pool.Use(shieldImpactPrefab.name, createShieldImpact);
	}

	private GameObject CreateAudioObject()
	{
		return Pool.AddRecycleOnDisableForAudio();
	}

	/// <summary>
	/// Takes an audio object from the pool under an integer key and moves it to the hit point
	/// before posting, so the sound plays from that position.
	/// </summary>
	private void PlayAudioAt(string audioEvent, Vector3 position)
	{
		GameObject gameObject = Pool.Use(1, createAudioObject);
		gameObject.SetActive(true);
		gameObject.transform.position = position;
		EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, gameObject);
	}
}
