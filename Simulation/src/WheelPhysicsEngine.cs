using System;
using System.Collections.Generic;
using Simulation;
using Simulation.SinglePlayer;
using Svelto.Ticker;
using Svelto.ES;
using UnityEngine;
using Svelto.IoC;
/// <summary>
/// Runs wheel physics only for machines of the local player or of a local AI, with one WheelPhysics
/// per machine root object.
/// </summary>
internal sealed class WheelPhysicsEngine : INodeEngine<INode>, IEngine, IPhysicallyTickable, ITickableBase
{
	public WheelPhysicsEngine()
	{
	}
	void IPhysicallyTickable.PhysicsTick(float time)
	{
		Dictionary<GameObject, WheelPhysics>.ValueCollection.Enumerator enumerator = this.wheelPhysicsByMachine.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			enumerator.Current.PhysicsTick(time);
		}
	}
    [Inject]
    public BoardService Wheels
    {
        private get
        {
            return this.boardService;
        }
        set
        {
            this.boardService = value;
        }
    }
    [Inject]
    public TargetHierarchyMap Targets
    {
        private get
        {
            return this.targetHierarchyMap;
        }
        set
        {
            this.targetHierarchyMap = value;
        }
    }
    [Inject]
    public TargetRegistry PlayerData
    {
        private get
        {
            return this.targetRegistry;
        }
        set
        {
            this.targetRegistry = value;
        }
    }

    public Type[] AcceptedNodes()
	{
		return new Type[] { typeof(WheelColliderNode) };
	}

	public void Add(INode node)
	{
		if (node is WheelColliderNode)
		{
			WheelColliderNode wheelColliderNode = node as WheelColliderNode;
			IWheelColliderComponent wheelColliderComponent = wheelColliderNode.wheelColliderComponent;
			WheelColliderData[] wheelData = wheelColliderComponent.wheelData;
			// Node removal only reads the first entry's root, so every entry is assumed to share
			// the same machine.
			if (wheelData.Length > 0)
			{
				Transform cubeRoot = wheelData[0].cubeRoot;
				int playerIdFromWheel = this.getPlayerIdFromWheel(cubeRoot);
				if (this.isWheelColliderThePlayersOne(playerIdFromWheel, cubeRoot))
				{
					GameObject gameObject = GameObjectUtils.GetRootObject(cubeRoot);
					// A machine can arrive as several nodes. The first creates the physics object
					// and later ones add their wheels to it.
					if (!this.wheelPhysicsByMachine.ContainsKey(gameObject))
					{
						Rigidbody shipRigidBody = GameObjectUtils.GetRigidbodyInParents(cubeRoot);
						WheelPhysics cs = new WheelPhysics(shipRigidBody);
						this.wheelPhysicsByMachine.Add(gameObject, cs);
					}
					this.wheelPhysicsByMachine[gameObject].AddWheels(wheelData);
				}
			}
		}
	}

	public void Remove(INode node)
	{
		if (node is WheelColliderNode)
		{
			WheelColliderNode wheelColliderNode = node as WheelColliderNode;
			IWheelColliderComponent wheelColliderComponent = wheelColliderNode.wheelColliderComponent;
			WheelColliderData[] wheelData = wheelColliderComponent.wheelData;
			if (wheelData.Length > 0)
			{
				GameObject gameObject = GameObjectUtils.GetRootObject(wheelData[0].cubeRoot);
				// The entry is dropped once the call returns 0, which is read here as no wheels
				// left. Checking ContainsKey first covers machines that were never added.
				if (this.wheelPhysicsByMachine.ContainsKey(gameObject) && (this.wheelPhysicsByMachine[gameObject].RemoveWheels(wheelData)) == 0)
				{
					this.wheelPhysicsByMachine.Remove(gameObject);
				}
			}
		}
	}

	private int getPlayerIdFromWheel(Transform wheelCollider)
	{
		GameObject gameObject = GameObjectUtils.GetRootObject(wheelCollider);
		if (this.Wheels.ContainsObject(TargetType.Player, gameObject))
		{
			int result = this.Wheels.GetObjectId(TargetType.Player, gameObject);
			return result;
		}
		// -1 marks a root that is not registered. isWheelColliderOwnedByLocalPlayer rejects it.
		return -1;
	}

	private bool isWheelColliderThePlayersOne(int playerId, Transform cubeRoot)
	{
		return this.isWheelColliderOwnedByLocalPlayer(playerId) || this.isWheelColliderAssignedToLocalAI(cubeRoot);
	}

	private bool isWheelColliderOwnedByLocalPlayer(int playerId)
	{
		if (playerId < 0)
		{
			return false;
		}

        int x = this.Targets.GetValue(TargetType.Player, playerId);

        bool outn = this.PlayerData.IsPlayer(TargetType.Player, x);

        return outn;
	}

	private bool isWheelColliderAssignedToLocalAI(Transform cubeRoot)
	{
		GameObject gameObject = GameObjectUtils.GetParentRigidbodyObject(cubeRoot);
		// A local AI is recognised only by an AIMind component on the parent rigidbody object.
		return gameObject.GetComponent<AIMind>() != null;
	}

	private Dictionary<GameObject, WheelPhysics> wheelPhysicsByMachine = new Dictionary<GameObject, WheelPhysics>();

	private BoardService boardService;

	private TargetHierarchyMap targetHierarchyMap;

	private TargetRegistry targetRegistry;
}
