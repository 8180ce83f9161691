using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;
using System;
using System.Collections.Generic;

sealed class ProjectileEngine : INodeEngine<INode>, IDependencyAware, IEngine, INodeEngine, ITickable, ITickableBase
{
    FasterList<int> disableProjectilesList = new FasterList<int>();
    Dictionary<int, ProjectileNode> projectiles = new Dictionary<int, ProjectileNode>();

    void IDependencyAware.OnDependenciesInjected()
    {
    }

    /// <summary>
    /// Projectiles marked during the previous tick are disabled before any projectile moves.
    /// </summary>
    void ITickable.Tick(float deltaSec)
    {
        DisableMarkedProjectiles();

        using (var enumerator = projectiles.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                MovingProjectile(enumerator.Current.Value);
            }
        }
    }

    [Inject]
    internal RigidbodyRegistry Config { get; private set; }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(LaserProjectileNode), typeof(RailProjectileNode), typeof(NanoProjectileNode) };
    }

    /// <summary>
    /// A new projectile is marked for disabling straight away, so it is reset at the next tick
    /// until it is fired.
    /// </summary>
    public void Add(INode node)
    {
        if (node is LaserProjectileNode || node is RailProjectileNode || node is NanoProjectileNode)
        {
            var castedNode = node as ProjectileNode;
            projectiles.Add(castedNode.ID, castedNode);
            MarkProjectileFireForDisabling(castedNode.ID);
        }
    }

    public void Remove(INode node)
    {
        if (node is LaserProjectileNode || node is RailProjectileNode || node is NanoProjectileNode)
        {
            var castedNode = node as ProjectileNode;
            var projectileID = castedNode.ID;
            projectiles.Remove(projectileID);
        }
    }

    void MovingProjectile(ProjectileNode projectileItem)
    {
        var transform = projectileItem.transformComponent.Transform;
        var movementStats = projectileItem.projectileMovementStats;
        var timeComponent = projectileItem.projectileTimeComponent;
        var rangeComponent = projectileItem.projectileRangeComponent;
        var aliveComponent = projectileItem.projectileAliveComponent;
        var ownerComponent = projectileItem.projectileOwnerComponent;

        // Inactive or non-alive projectiles are skipped, though they remain in the dictionary.
        if (!transform.gameObject.activeInHierarchy || !aliveComponent.active)
            return;

        var distanceSinceStart = Vector3.Distance(movementStats.startPosition, transform.position);
        var timeSinceStart = Time.time - timeComponent.startTime;

        //if we have just fired, then account for the initial position being changed by our velocity differential
        if (aliveComponent.justFired)
        {
            aliveComponent.justFired = false;
            Vector3 offsetVelocity = Config.Get(TargetType.Player, ownerComponent.machineId).velocity;
            movementStats.startPosition += timeSinceStart * offsetVelocity;
        }

        // Disabling is deferred to the next tick's DisableMarkedProjectiles, since the dictionary
        // is being enumerated here.
        if (distanceSinceStart > rangeComponent.maxRange || timeSinceStart > timeComponent.maxTime || projectileItem.projectileStateComponent.disabled)
        {
            MarkProjectileFireForDisabling(projectileItem.ID);
            return;
        }

        CalculateCurrentPredictedPositions(timeSinceStart, projectileItem);
        transform.position = GetPositionAt(timeSinceStart, movementStats.startPosition, movementStats.startVelocity);
    }

    void CalculateCurrentPredictedPositions(float elapsedTime, ProjectileNode projectileItem)
    {
        var movementComponent = projectileItem.projectileMovementStats;
        var timeComponent = projectileItem.projectileTimeComponent;

        var predictedComponent = projectileItem.predictedProjectilePosition;

        // currentPos is taken one frame back and nextPos one frame ahead, bracketing the current
        // step for hit prediction.
        float t = elapsedTime - Time.deltaTime;

        //predicted position current
        predictedComponent.currentPos = GetPositionAt(t, movementComponent.startPosition, movementComponent.startVelocity);
        predictedComponent.nextPos = GetPositionAt((Time.time - timeComponent.startTime) + Time.deltaTime,  movementComponent.startPosition, movementComponent.startVelocity);

        var magnitude = Vector3.Distance(movementComponent.startPosition, predictedComponent.nextPos);
        // nextPos is clamped to maxRange along startDirection, so the prediction never passes the
        // range limit.
        if (magnitude > projectileItem.projectileRangeComponent.maxRange)
        {
            predictedComponent.nextPos = movementComponent.startPosition + movementComponent.startDirection * projectileItem.projectileRangeComponent.maxRange;
        }
    }

    private Vector3 GetPositionAt(float time, Vector3 from, Vector3 velocity)
    {
        Vector3 distance = velocity * time;
        return from + distance;
    }

    void MarkProjectileFireForDisabling(int projectileId)
    {
        disableProjectilesList.Add(projectileId);
    }

    /// <summary>
    /// Nano projectiles are only deactivated. Other kinds dispatch a reset, become inactive, and
    /// have their disabled flag cleared so they can be reused.
    /// </summary>
    void DisableMarkedProjectiles()
    {
        if (disableProjectilesList.Count > 0)
        {
            for (var j = disableProjectilesList.Count - 1; j >= 0; j--)
            {
                // Every marked id must still be in projectiles, otherwise the indexer throws.
                var itemNode = projectiles[disableProjectilesList[j]];

                if (itemNode is NanoProjectileNode)
                {
                    if (itemNode.transformComponent.Transform.gameObject.activeInHierarchy)
                    {
                        itemNode.transformComponent.Transform.gameObject.SetActive(false);
                    }
                }
                else
                {
                    var id = itemNode.ID;
                    itemNode.projectileAliveComponent.resetProjectile.Dispatch(ref id);
                    itemNode.projectileAliveComponent.active = false;
                    itemNode.projectileStateComponent.disabled = false;
                }
            }
        }
        disableProjectilesList.Clear();
    }
}
