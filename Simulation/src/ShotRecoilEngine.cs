using Simulation;
using Svelto.ES;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pushes the machine along its barrel by the weapon's recoil force when the weapon fires, at the weapon's cube,
/// so an off-centre weapon also turns the machine.
/// </summary>
internal sealed class ShotRecoilEngine : INodeEngine<INode>
{
    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(ShotRecoilNode) };
    }

    public void Add(INode node)
    {
        var recoilNode = (ShotRecoilNode)node;
        _nodes.Add(recoilNode.ID, recoilNode);
        recoilNode.shootingComponent.shotIsGoingTobeFired.observers += OnShot;
    }

    public void Remove(INode node)
    {
        var recoilNode = (ShotRecoilNode)node;
        _nodes.Remove(recoilNode.ID);
        recoilNode.shootingComponent.shotIsGoingTobeFired.observers -= OnShot;
    }

    void OnShot(IShootingComponent shooting, int weaponId)
    {
        ShotRecoilNode node;
        if (_nodes.TryGetValue(weaponId, out node) == false)
            return;

        Rigidbody body = node.rigidBodyComponent.rigidbody;
        if (body != null)
        {
            Vector3 recoil = node.weaponRotationTransforms.verticalTransform.forward * node.recoilForceComponent.recoilForce;
            body.AddForceAtPosition(recoil, node.cubePositionComponent.position, ForceMode.Impulse);
        }
    }

    readonly Dictionary<int, ShotRecoilNode> _nodes = new Dictionary<int, ShotRecoilNode>();
}
