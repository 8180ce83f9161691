using Simulation;
using Svelto.ES;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the smoke trails of rockets and seekers: a rocket taken from the pool starts with a fresh
/// trail and its body shown; when it is reset (it hit or ran out) its body is hidden and its trail
/// left to fade for the trail's time before the rocket is switched off.
/// </summary>
internal sealed class SeekerProjectileEngine : INodeEngine<INode>, ITickable
{
    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(RocketLauncherProjectileTrailNode) };
    }

    public void Add(INode node)
    {
        var trailNode = (RocketLauncherProjectileTrailNode)node;
        _trailNodes.Add(trailNode.ID, trailNode);
        trailNode.projectileAliveComponent.resetProjectile.observers += OnResetProjectile;
        trailNode.trailEffects.trailResetNeeded = true;
    }

    public void Remove(INode node)
    {
        var trailNode = (RocketLauncherProjectileTrailNode)node;
        _trailNodes.Remove(trailNode.ID);
        trailNode.projectileAliveComponent.resetProjectile.observers -= OnResetProjectile;
    }

    public void Tick(float deltaSec)
    {
        foreach (RocketLauncherProjectileTrailNode node in _trailNodes.Values)
        {
            UpdateTrailReset(node);
            UpdateDisableCountdown(node, deltaSec);
        }
    }

    void OnResetProjectile(IProjectileAliveComponent component, int nodeId)
    {
        IRocketLauncherProjectileTrailEffects trailEffects = _trailNodes[nodeId].trailEffects;

        trailEffects.projectile.SetActive(false);
        trailEffects.disableCountdown = trailEffects.maxTrailTime;
        trailEffects.trailResetNeeded = true;
    }

    /// <summary>
    /// A trail is cleared by giving its renderer a negative time for one tick, then its time is
    /// given back.
    /// </summary>
    static void UpdateTrailReset(RocketLauncherProjectileTrailNode node)
    {
        IRocketLauncherProjectileTrailEffects trailEffects = node.trailEffects;
        if (trailEffects.trailResetNeeded == false || trailEffects.disableCountdown > 0f)
            return;

        if (trailEffects.trailRenderer.time == -1f)
        {
            trailEffects.trailRenderer.time = trailEffects.maxTrailTime;
            trailEffects.projectile.SetActive(true);
            trailEffects.trailResetNeeded = false;
        }
        else
        {
            trailEffects.trailRenderer.time = -1f;
        }
    }

    static void UpdateDisableCountdown(RocketLauncherProjectileTrailNode node, float deltaSec)
    {
        IRocketLauncherProjectileTrailEffects trailEffects = node.trailEffects;
        if (trailEffects.disableCountdown <= 0f)
            return;

        trailEffects.disableCountdown -= deltaSec;
        if (trailEffects.disableCountdown <= 0f)
            node.transformComponent.Transform.gameObject.SetActive(false);
    }

    readonly Dictionary<int, RocketLauncherProjectileTrailNode> _trailNodes = new Dictionary<int, RocketLauncherProjectileTrailNode>();
}
