using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Plays recoil, camera shake, muzzle flash and firing sound for each registered weapon node, keyed
/// by node ID.
/// </summary>
internal sealed class ShootingAfterEffectsEngine : INodeEngine<INode>, IEngine, INodeEngine
{
	/// <summary>
	/// This field is shared across all nodes and is overwritten before each pool use, because the
	/// pool factory reads it.
	/// </summary>
	private GameObject _muzzleFlashPrefab;
	private readonly Func<GameObject> _createMuzzleFlash;
	private Dictionary<int, ShootingAfterEffectsNode> _nodes = new Dictionary<int, ShootingAfterEffectsNode>();

	public ShootingAfterEffectsEngine()
	{
		// The method group is stored once, so Preallocate and Use receive the same delegate each
		// time instead of allocating a new one per call.
		_createMuzzleFlash = CreateMuzzleFlash;
	}

	[Inject]
	internal GameObjectPool MuzzleFlashPool { get; private set; }

	[Inject]
	internal IGameObjectFactory GameObjectFactory { private get; set; }

	[Inject]
	internal CommandFactory2 EffectsService { get; private set; }

	public Type[] AcceptedNodes()
	{
		return new Type[] { typeof(ShootingAfterEffectsNode) };
	}

	public void Add(INode obj)
	{
		ShootingAfterEffectsNode node = obj as ShootingAfterEffectsNode;
		// Dictionary.Add throws if a node with the same ID is already registered.
		_nodes.Add(node.ID, node);
		PreallocateMuzzleFlash(node.weaponOwner.isEnemy, node.muzzleFlashComponent);
		// Every observer added here must be removed in Remove, or callbacks keep running for
		// removed nodes.
		node.afterEffectsComponent.applyRecoil.observers += OnApplyRecoil;
		node.afterEffectsComponent.applyCamShake.observers += OnApplyCamShake;
		node.afterEffectsComponent.playMuzzleFlash.observers += OnPlayMuzzleFlash;
		node.afterEffectsComponent.playFiringSound.observers += OnPlayFiringSound;
	}

	public void Remove(INode obj)
	{
		ShootingAfterEffectsNode node = obj as ShootingAfterEffectsNode;
		_nodes.Remove(node.ID);
		node.afterEffectsComponent.applyRecoil.observers -= OnApplyRecoil;
		node.afterEffectsComponent.applyCamShake.observers -= OnApplyCamShake;
		node.afterEffectsComponent.playMuzzleFlash.observers -= OnPlayMuzzleFlash;
		node.afterEffectsComponent.playFiringSound.observers -= OnPlayFiringSound;
	}

	private void OnApplyRecoil(IPlayAfterEffectsComponent component, int nodeId)
	{
		ShootingAfterEffectsNode node;
		// Signals for IDs that are no longer registered are ignored.
		if (_nodes.TryGetValue(nodeId, out node))
		{
			ApplyRecoil(node);
		}
	}

	private void OnApplyCamShake(IPlayAfterEffectsComponent component, int nodeId)
	{
		ShootingAfterEffectsNode node;
		// Camera shake applies only to weapons owned by the local player.
		if (_nodes.TryGetValue(nodeId, out node) && node.weaponOwner.weaponOwnedByMe)
		{
			ApplyCameraShake(node.camShakeComponent);
		}
	}

	private void OnPlayMuzzleFlash(IPlayAfterEffectsComponent component, int nodeId)
	{
		ShootingAfterEffectsNode node;
		if (_nodes.TryGetValue(nodeId, out node))
		{
			PlayMuzzleFlash(node);
		}
	}

	private void OnPlayFiringSound(IPlayAfterEffectsComponent component, int nodeId)
	{
		ShootingAfterEffectsNode node;
		if (_nodes.TryGetValue(nodeId, out node))
		{
			PlayFiringSound(node);
		}
	}

	private GameObject CreateMuzzleFlash()
	{
		// Builds an instance from whichever prefab _muzzleFlashPrefab holds at the time of the
		// call.
		return GameObjectPoolExtensions.AddRecycleOnDisableForGameObject(MuzzleFlashPool, _muzzleFlashPrefab, true, true);
	}

	private void PreallocateMuzzleFlash(bool isEnemy, IWeaponMuzzleFlash muzzleFlash)
	{
		_muzzleFlashPrefab = isEnemy ? muzzleFlash.muzzleFlashPrefabEnemy : muzzleFlash.muzzleFlashPrefab;
		// Preallocates two instances under the prefab's name; a null prefab throws here.
		MuzzleFlashPool.Preallocate(_muzzleFlashPrefab.name, 2, _createMuzzleFlash);
	}

	private void PlayFiringSound(ShootingAfterEffectsNode node)
	{
		Transform transform = node.transformComponent.Transform;
		string firingAudio = node.firingAudioComponent.firingAudio;
		Fabric.EventManager.Instance.PostEvent(firingAudio, Fabric.EventAction.PlaySound, null, transform.gameObject);
	}

	private void PlayMuzzleFlash(ShootingAfterEffectsNode node)
	{
		Transform transform = node.transformComponent.Transform;
		IWeaponMuzzleFlash muzzleFlash = node.muzzleFlashComponent;
		Transform verticalTransform = node.weaponRotationTransforms.verticalTransform;
		// No flash is shown while the weapon is inactive or zoomed.
		if (transform.gameObject.activeSelf && !node.zoomedComponent.isZoomed)
		{
			GameObject flash = null;
			// Enemy weapons use the enemy prefab when it exists; otherwise they fall back to the
			// normal one.
			if (node.weaponOwner.isEnemy && muzzleFlash.muzzleFlashPrefabEnemy != null)
			{
				_muzzleFlashPrefab = muzzleFlash.muzzleFlashPrefabEnemy;
				flash = MuzzleFlashPool.Use(_muzzleFlashPrefab.name, _createMuzzleFlash);
			}
			else if (muzzleFlash.muzzleFlashPrefab != null)
			{
				_muzzleFlashPrefab = muzzleFlash.muzzleFlashPrefab;
				flash = MuzzleFlashPool.Use(_muzzleFlashPrefab.name, _createMuzzleFlash);
			}
			if (flash == null)
			{
				Utility.Console.LogError(ResourceStrings.Lookup(-700155338));
				return;
			}
			// activeMuzzleFlash must be a valid index into muzzleFlashLocations.
			AttachMuzzleFlash(muzzleFlash.muzzleFlashLocations[muzzleFlash.activeMuzzleFlash], verticalTransform, flash);
		}
	}

	private void AttachMuzzleFlash(Transform location, Transform parent, GameObject flash)
	{
		if (location != null && flash != null)
		{
			flash.SetActive(true);
			Transform flashTransform = flash.transform;
			// Parented to the vertical pivot so the flash follows weapon pitch. Its local
			// transform is reset, then it is moved to the muzzle's world position.
			flashTransform.parent = parent;
			flashTransform.localPosition = Vector3.zero;
			flashTransform.localRotation = Quaternion.identity;
			flashTransform.localScale = Vector3.one;
			if (location != null)
			{
				flashTransform.position = location.position;
			}
		}
	}

	private void ApplyRecoil(ShootingAfterEffectsNode node)
	{
		Rigidbody rigidbody = node.rigidBodyComponent.rigidbody;
		if (rigidbody != null)
		{
			// An impulse along the barrel direction, applied at the cube's position, so an
			// off-centre weapon also adds torque.
			rigidbody.AddForceAtPosition(node.weaponRotationTransforms.verticalTransform.forward * node.recoilForceComponent.recoilForce, node.cubePositionComponent.position, ForceMode.Impulse);
		}
	}

	private void ApplyCameraShake(ICameraShakeComponent component)
	{
		if (component.cameraShake != null && component.camShakeEnabled)
		{
			// Clamped so that, for example, a configured duration of 20 runs for 10.1 and a
			// magnitude of -3 becomes 0.
			float duration = Mathf.Clamp(component.cameraShakeDuration, 0f, 10.1f);
			float magnitude = Mathf.Clamp(component.cameraShakeMagnitude, 0f, 15f);
			component.cameraShake.StartShake(duration, magnitude);
		}
	}
}
