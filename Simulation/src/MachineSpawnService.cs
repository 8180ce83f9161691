using System.Collections.Generic;
using Simulation.SinglePlayer;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The single-player battle's AI manager: the scene's paths report to it, it picks where an AI
/// machine spawns, puts the AI mind and its removal timer on a built machine, and keeps the AI
/// machines in play until they are removed.
/// </summary>
internal sealed class MachineSpawnService
{
    [Inject]
    internal IMonoBehaviourFactory monoBehaviourFactory { private get; set; }

    readonly List<PathController> _paths = new List<PathController>();
    readonly List<AIMind> _machines = new List<AIMind>();

    public void Tell(PathController path)
    {
        _paths.Add(path);
    }

    /// <summary>
    /// A path's starting node, among the paths for large machines or the others.
    /// </summary>
    public PathNode GetSpawnNode(bool largeMachine)
    {
        List<PathController> candidates = _paths.FindAll(path => path.IsLargePath == largeMachine);
        PathController chosen = candidates[Random.Range(0, candidates.Count)];
        return chosen.StartingNode;
    }

    public AIMind CreateAIMind(GameObject machine, FasterList<Transform> vehicleTransforms, MovementSettings movementSettings, float totalLifeTime, float respawnAfterStuck, float respawnDistance)
    {
        AIMind mind = monoBehaviourFactory.Build<AIMind>(() => machine.AddComponent<AIMind>());
        mind.maxSpeed = movementSettings.maxSpeed;
        mind.maxTurningSpeed = movementSettings.tuning.MaxAngle;
        mind.shootingInfo = movementSettings.tuning;
        mind.totalLifeTime = totalLifeTime;
        mind.respawnAfterStuck = respawnAfterStuck;
        mind.respawnDistance = respawnDistance;
        mind.Initialise(vehicleTransforms);

        RemoveAIAfterDelay removal = monoBehaviourFactory.Build<RemoveAIAfterDelay>(() => machine.AddComponent<RemoveAIAfterDelay>());
        removal.totalLifeTime = totalLifeTime;
        removal.respawnAfterStuck = respawnAfterStuck;
        removal.respawnDistance = respawnDistance;
        removal.mind = mind;
        return mind;
    }

    public void AddMachine(AIMind mind)
    {
        _machines.Add(mind);
    }

    /// <summary>
    /// The AI machine leaves play: its root object is destroyed.
    /// </summary>
    public void RemoveMachine(AIMind mind)
    {
        _machines.Remove(mind);
        Object.Destroy(mind.transform.root.gameObject);
    }
}
