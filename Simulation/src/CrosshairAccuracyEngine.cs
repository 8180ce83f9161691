using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class CrosshairAccuracyEngine : INodeEngine<INode>, IDependencyAware, IWaitForFrameworkDestruction, IEngine, INodeEngine, ITickable, ITickableBase
{
    public CrosshairAccuracyEngine()
    {
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // SubCategoryBroadcaster is an injected property, so this is the first point where it can
        // be used, not the constructor.
        SubCategoryBroadcaster.AddSubCategoryListener(_onSubCategoryChanged);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        SubCategoryBroadcaster.RemoveSubCategoryListener(_onSubCategoryChanged);
    }

    void ITickable.Tick(float timeStep)
    {
        // The value starts at 0 and keeps the maximum, so an empty group, a group of nulls, or
        // negative modifiers all send 0. For example, modifiers 0.2 and 0.5 send 0.5.
        var value = 0f;

        foreach (var node in _currentNodes)
        {
            if (node.Value == null)
                continue;

            value = Mathf.Max(node.Value.accuracyModifierComponent.crosshairAccuracyModifier, value);
        }

        CrosshairAccuracy.UpdateItems(value);
    }

    [Inject] internal CrosshairController2 CrosshairAccuracy      { private get; set; }
    [Inject] internal TargetRegistry       ShootingRegistry       { private get; set; }
    [Inject] internal AudioService         SubCategoryBroadcaster { private get; set; }

    public Type[] AcceptedNodes()
    {
        return new[]
               {
                   typeof(AeroflakProjectileNode), typeof(LaserProjectileNode), typeof(RailProjectileNode), typeof(RocketLauncherProjectileNode), typeof(PlasmaProjectileNode), typeof(NanoProjectileNode),
                   typeof(CrosshairWeaponTrackerNode), typeof(LaserWeaponShootingNode), typeof(PlasmaWeaponShootingNode), typeof(NanoWeaponShootingNode), typeof(AeroflakWeaponShootingNode),
                   typeof(RocketLauncherShootingNode)
               };
    }

    public void Add(INode node)
    {
        // Tracker nodes for weapons not owned by me are ignored, so other players' weapons never
        // affect the crosshair.
        if ((node is CrosshairWeaponTrackerNode) && (node as CrosshairWeaponTrackerNode).ownerComponent.weaponOwnedByMe)
        {
            var convertedNode = node as CrosshairWeaponTrackerNode;
            var so            = convertedNode.subcategoryComponent.weaponSubCategory;

            // Groups are created on first use per subcategory. Adding a node whose ID is already
            // in the group throws from Dictionary.Add.
            if (_nodes.ContainsKey(so) == false)
                _nodes.Add(so, new Dictionary<int, CrosshairWeaponTrackerNode>());

            _nodes[so].Add(convertedNode.ID, convertedNode);

            // If the node belongs to the subcategory already selected, re-running the handler
            // makes this group current. This matters when the subcategory was chosen before any of
            // its nodes existed, because the handler then left _currentNodes unchanged.
            if (_currentSubCategory == so)
            {
                _onSubCategoryChanged(0, _currentSubCategory);
            }
        }

        // The projectile branch is tried only when the node is not a shooting node owned by me.
        if ((node is WeaponShootingNode) && (node as WeaponShootingNode).weaponOwner.weaponOwnedByMe)
        {
            // Nano weapons subscribe only their hitAlly event, routed to OnHitEnemy, instead of
            // the four events that other weapons use.
            if (node is NanoWeaponShootingNode)
            {
                var convertedNode = node as NanoWeaponShootingNode;
                convertedNode.hitSomethingComponent.hitAlly.observers += OnHitEnemy;
            }
            else
                AttachHitDetectionToWeaponShootingEvent(node as WeaponShootingNode);
        }
        else if ((node is ProjectileNode) && (node as ProjectileNode).projectileOwnerComponent.ownedByMe)
        {
            if (node is NanoProjectileNode)
            {
                var convertedNode = node as NanoProjectileNode;
                convertedNode.hitSomethingComponent.hitAlly.observers += OnHitEnemy;
            }
            else
                AttachHitDetectionToProjectileEvent(node as ProjectileNode);
        }
    }

    private void AttachHitDetectionToWeaponShootingEvent(WeaponShootingNode node)
    {
        AttachHitDetectionToHitSomethingEvent(node.hitSomethingComponent);
    }

    private void AttachHitDetectionToProjectileEvent(ProjectileNode node)
    {
        AttachHitDetectionToHitSomethingEvent(node.hitSomethingComponent);
    }

    public void Remove(INode node)
    {
        // Like Add, this branch checks ownership, so it only looks up groups that Add could have
        // created. The detach checks below run without any ownership check.
        if ((node is CrosshairWeaponTrackerNode) && (node as CrosshairWeaponTrackerNode).ownerComponent.weaponOwnedByMe)
        {
            var convertedNode = node as CrosshairWeaponTrackerNode;
            var so            = convertedNode.subcategoryComponent.weaponSubCategory;

            _nodes[so].Remove(convertedNode.ID);
        }

        if (node is LaserWeaponShootingNode)
        {
            var convertedNode = node as LaserWeaponShootingNode;
            DetachHitDetectionToHitSomethingEvent(convertedNode.hitSomethingComponent);
        }

        if (node is PlasmaWeaponShootingNode)
        {
            var convertedNode = node as PlasmaWeaponShootingNode;
            DetachHitDetectionToHitSomethingEvent(convertedNode.hitSomethingComponent);
        }

        if (node is NanoWeaponShootingNode)
        {
            var convertedNode = node as NanoWeaponShootingNode;
            convertedNode.hitSomethingComponent.hitAlly.observers -= OnHitEnemy;
        }

        if (node is AeroflakWeaponShootingNode)
        {
            var convertedNode = node as AeroflakWeaponShootingNode;
            DetachHitDetectionToHitSomethingEvent(convertedNode.hitSomethingComponent);
        }

        if (node is RocketLauncherShootingNode)
        {
            var convertedNode = node as RocketLauncherShootingNode;
            DetachHitDetectionToHitSomethingEvent(convertedNode.hitSomethingComponent);
        }

        if (node is AeroflakProjectileNode)
        {
            var convertedNode = node as AeroflakProjectileNode;
            DetachHitDetectionToHitSomethingEvent(convertedNode.hitSomethingComponent);
        }

        // This check also matches NanoProjectileNode, which Add treats as a ProjectileNode, so a
        // Nano projectile gets this detach as well as the hitAlly removal below.
        if (node is ProjectileNode)
        {
            var convertedNode = node as ProjectileNode;
            DetachHitDetectionToHitSomethingEvent(convertedNode.hitSomethingComponent);
        }

        if (node is RocketLauncherProjectileNode)
        {
            var convertedNode = node as RocketLauncherProjectileNode;
            DetachHitDetectionToHitSomethingEvent(convertedNode.hitSomethingComponent);
        }

        if (node is PlasmaProjectileNode)
        {
            var convertedNode = node as PlasmaProjectileNode;
            DetachHitDetectionToHitSomethingEvent(convertedNode.hitSomethingComponent);
        }

        if (node is NanoProjectileNode)
        {
            var convertedNode = node as NanoProjectileNode;
            convertedNode.hitSomethingComponent.hitAlly.observers -= OnHitEnemy;
        }
    }

    private void AttachHitDetectionToHitSomethingEvent(IHitSomethingComponent component)
    {
        // Enemy and splash hits share OnHitEnemy, while shield and protonium hits each have their
        // own handler, giving three kinds of report.
        component.hitEnemy.observers       += OnHitEnemy;
        component.hitEnemySplash.observers += OnHitEnemy;
        component.hitShield.observers      += OnHitShield;
        component.hitProtonium.observers   += OnHitProtonium;
    }

    private void DetachHitDetectionToHitSomethingEvent(IHitSomethingComponent component)
    {
        component.hitEnemy.observers       -= OnHitEnemy;
        component.hitEnemySplash.observers -= OnHitEnemy;
        component.hitShield.observers      -= OnHitShield;
        component.hitProtonium.observers   -= OnHitProtonium;
    }

    /// <summary>
    /// All three handlers ignore hits whose target is the local player. The NotifyAim flags mark
    /// enemy hits as (false, true), shield hits as (true, false) and protonium hits as (false,
    /// false).
    /// </summary>
    void OnHitEnemy(IHitSomethingComponent hitter, HitInfo info)
    {
        if (!info.targetIsMe)
        {
            CrosshairAccuracy.NotifyAim(false, true);
        }
    }

    void OnHitShield(IHitSomethingComponent hitter, HitInfo info)
    {
        if (!info.targetIsMe)
        {
            CrosshairAccuracy.NotifyAim(true, false);
        }
    }

    void OnHitProtonium(IHitSomethingComponent hitter, HitInfo info)
    {
        if (!info.targetIsMe)
        {
            CrosshairAccuracy.NotifyAim(false, false);
        }
    }

    /// <summary>
    /// An unknown subcategory only updates _currentSubCategory, and _currentNodes keeps the
    /// previous group. Tick therefore keeps reporting that group until Add creates the new one and
    /// re-runs this handler.
    /// </summary>
    private void _onSubCategoryChanged(int value, WeaponSubCategory subCategory)
    {
        _currentSubCategory = subCategory;

        if (_nodes.ContainsKey(subCategory))
            _currentNodes = _nodes[subCategory];
    }

#region private and protected

    WeaponSubCategory _currentSubCategory;

    /// <summary>
    /// Tracker nodes keyed by subcategory, then by node ID. _currentNodes references one of these
    /// inner dictionaries, so nodes added or removed there show up in Tick without reselecting.
    /// </summary>
    Dictionary<WeaponSubCategory, Dictionary<int, CrosshairWeaponTrackerNode>> _nodes = new Dictionary<WeaponSubCategory, Dictionary<int, CrosshairWeaponTrackerNode>>();

    /// <summary>
    /// This starts as an empty dictionary, so Tick reports 0 before any subcategory is selected.
    /// </summary>
    Dictionary<int, CrosshairWeaponTrackerNode> _currentNodes = new Dictionary<int, CrosshairWeaponTrackerNode>();
#endregion
}
