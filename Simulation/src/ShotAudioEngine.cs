using Fabric;
using Simulation;
using Svelto.ES;
using System;
using System.Collections.Generic;

/// <summary>
/// Plays a weapon's firing sound on the weapon when it fires.
/// </summary>
internal sealed class ShotAudioEngine : INodeEngine<INode>
{
    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(ShotAudioNode) };
    }

    public void Add(INode node)
    {
        var audioNode = (ShotAudioNode)node;
        _nodes.Add(audioNode.ID, audioNode);
        audioNode.shootingComponent.shotIsGoingTobeFired.observers += OnShot;
    }

    public void Remove(INode node)
    {
        var audioNode = (ShotAudioNode)node;
        _nodes.Remove(audioNode.ID);
        audioNode.shootingComponent.shotIsGoingTobeFired.observers -= OnShot;
    }

    void OnShot(IShootingComponent shooting, int weaponId)
    {
        ShotAudioNode node;
        if (_nodes.TryGetValue(weaponId, out node))
            EventManager.Instance.PostEvent(node.firingAudioComponent.firingAudio, EventAction.PlaySound, node.transformComponent.Transform.gameObject);
    }

    readonly Dictionary<int, ShotAudioNode> _nodes = new Dictionary<int, ShotAudioNode>();
}
