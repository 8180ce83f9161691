using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class MachineViewContext
{

	public MachineModel machineModel;

	public FasterList<Cube> pendingEvents;

	public FasterList<Transform> transforms;

	public List<CharacterView> moduleList;

	public WeaponRaycast weaponRaycast;

	public GameObject machineObject;

	public List<MachineInputWrapperRemoteClient> inputWrappers;

	public PhysicsColliderCache graphRoot;

	public IWorldGrid modelSource;

	public MachineInfo machineInfo = new MachineInfo();

	public int activeIndex = -1;

	public FasterList<Renderer> renderers;

	public FasterList<Simulation.LocalPlayerRigidbody> rigidbodies;

	public WeaponOrder weaponOrder;
}
