using Simulation;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks crosshairs of locally owned nano weapons and, each tick, raycasts from the muzzle to
/// decide whether the aim rests on an ally that can be healed.
/// </summary>
internal sealed class NanoCrosshairEngine : INodeEngine<INode>, ITickable
{
    [Inject]
    internal CrosshairController2 ConfigService { private get; set; }
    [Inject]
    internal BoardService PhysicsContext { private get; set; }
    [Inject]
    internal TargetRegistry LayerMasks { private get; set; }
    [Inject]
    internal TargetHierarchyMap PlayerInventory { private get; set; }
    [Inject]
    internal TargetViewRegistry TargetFilter { private get; set; }
    [Inject]
    internal RigidbodyRegistry HealTargetService { private get; set; }
    [Inject]
    internal ShieldTargetRegistry PlayerLookup { private get; set; }
    public Type[] AcceptedNodes() { return new Type[] { typeof(NanoCrosshairUpdaterNode) }; }

    Dictionary<int, NanoCrosshairUpdaterNode> crosshairNodes = new Dictionary<int, NanoCrosshairUpdaterNode>();

    public void Add(INode node)
    {
        if (node is NanoCrosshairUpdaterNode)
        {
            NanoCrosshairUpdaterNode crosshair = node as NanoCrosshairUpdaterNode;
            // Only crosshairs of weapons owned by this client are tracked; others are ignored here
            // and on removal. Adding the same ID twice throws.
            if (crosshair.ownerComponent.weaponOwnedByMe) crosshairNodes.Add(crosshair.ID, crosshair);
        }
    }

    public void Remove(INode node)
    {
        if (node is NanoCrosshairUpdaterNode)
        {
            var crosshair = node as NanoCrosshairUpdaterNode;
            if (crosshairNodes.ContainsKey(crosshair.ID))
                crosshairNodes.Remove(crosshair.ID);
        }
    }

    private void UpdateCrosshair(NanoCrosshairUpdaterNode node)
    {
        // The first muzzle flash location is the ray origin, so the muzzle needs at least one
        // entry.
        Vector3 origin = node.muzzleComponent.muzzleFlashLocations[0].position;
        // Not normalised; the length is the distance from muzzle to aim point, and the range limit
        // is passed separately.
        Vector3 direction = node.aimingComponent.targetPoint - origin;

        var rayData = new ShotRaycaster.RayData();
        rayData.origin = origin;
        rayData.direction = direction;
        rayData.distance = node.rangeComponent.maxRange;

        // A single-element buffer: only the first hit matters for the crosshair.
        HitResult[] hitResults = new HitResult[1];
        var shotContext = new ShotRaycaster.ShotContext();
        shotContext.linking = PhysicsContext;
        shotContext.players = LayerMasks;
        shotContext.playerMachineIdProvider = PlayerInventory;
        shotContext.machineIdLookup = TargetFilter;
        shotContext.machineId = LayerMasks.GetPlayerId();
        shotContext.ignoreSelf = false;
        ShotRaycaster.RaycastIonCannon(ref rayData, ref shotContext, hitResults, false);
        HitResult crossHairHit = hitResults[0];
        INanoCanHealComponent canHealComponent = node.canHealComponent;
        bool hitAllyTemp = crossHairHit.hitAlly;
        canHealComponent.hitAlly = crossHairHit.hitAlly;
        // canHealTarget is only rewritten when an ally is hit, so after a miss it keeps its
        // previous value; read it together with hitAlly.
        if (hitAllyTemp)
            canHealComponent.canHealTarget = PlayerLookup.HasTargets(TargetType.Player, crossHairHit.hitTargetMachineId);
    }

    public void Tick(float deltatime)
    {
        // One flag covers all tracked crosshairs: true if any of them is on an ally, and false
        // when none are tracked.
        bool hasAllyHit = false;
        var crosshairUpdateNodes = crosshairNodes.GetEnumerator();
        while (crosshairUpdateNodes.MoveNext())
        {
            var node = crosshairUpdateNodes.Current.Value;
            UpdateCrosshair(node);
            if (node.canHealComponent.hitAlly) hasAllyHit = true;
        }
        ConfigService.SetFlag(hasAllyHit);
    }
}
