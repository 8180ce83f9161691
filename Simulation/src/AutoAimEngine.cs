/*
 * Drives auto-aim for the weapons the local machine owns. When a zoom press arrives with fire2
 * above zero, each stored weapon of the currently selected sub-category is pointed at the enemy
 * picked by FindTarget, and the other stored weapons have auto-aim switched off. Add stores owned
 * AutoAimNodes and records their machine id in _entityId, which both the zoom handler and the
 * weapon-selection callback compare against incoming ids. The selection callback is hooked in
 * OnDependenciesInjected and unhooked on framework destruction, while the zoom handler is hooked
 * per MachineInputNode. After a zoom press that reached a matching weapon, a fire-pressed event is
 * dispatched for the controller.
 */
using UnityEngine;
using Svelto.ES;
using System.Collections.Generic;
using Svelto.IoC;
using System;
using Simulation;
using Svelto.Context;

sealed class AutoAimEngine : INodeEngine<INode>, IDependencyAware, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Machine id taken from the most recently added owned weapon node; incoming player and
    /// controller ids are compared with it.
    /// </summary>
    int _entityId;
    /// <summary>
    /// Last sub-category reported for _entityId; only nodes whose weapon has this sub-category get
    /// auto-aim in OnZoomPressed.
    /// </summary>
    WeaponSubCategory _currentWeaponSubCategory;

    [Inject] internal ShieldTargetRegistry PlayerStateService { private set; get; }
    [Inject] internal RigidbodyRegistry PlayerViewProvider { private set; get; }
    [Inject] internal TargetRegistry TeamService { private set; get; }
    [Inject] internal TargetHierarchyMap PlayerIdResolver { private set; get; }
    [Inject] internal TargetRegistry2 TeamPlayersProvider { private set; get; }
    [Inject] internal AudioService WeaponSelectionNotifier { get; set; }

    /// <summary>
    /// Owned auto-aim nodes keyed by node ID; Add uses Dictionary.Add, so adding the same ID twice
    /// throws.
    /// </summary>
    readonly Dictionary<int, AutoAimNode> _autoAimNodes = new Dictionary<int, AutoAimNode>(24);
    readonly FirePressedObservable _firePressedObservable;

    public AutoAimEngine(FirePressedObservable firePressedObservable)
    {
        _firePressedObservable = firePressedObservable;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        WeaponSelectionNotifier.Add(OnSelectAnyWeapon);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        WeaponSelectionNotifier.Remove(OnSelectAnyWeapon);
    }

    void OnSelectAnyWeapon(int playerId, WeaponSubCategory weaponSubCategory)
    {
        if (_entityId == playerId)
        {
            _currentWeaponSubCategory = weaponSubCategory;
        }
    }
    
    public Type[] AcceptedNodes()
    {
        return new[]
        {
            typeof(AutoAimNode),
            typeof(MachineInputNode)
        };
    }

    public void Add(INode node)
    {
        if (node is AutoAimNode)
        {
            AutoAimNode autoAimNode = node as AutoAimNode;
            // Nodes not owned by this machine are ignored, so they never receive auto-aim.
            if (autoAimNode.ownerComponent.weaponOwnedByMe)
            {
                _autoAimNodes.Add(autoAimNode.ID, autoAimNode);
                _entityId = autoAimNode.ownerComponent.machineId;
            }
        }
        else if (node is MachineInputNode)
        {
            MachineInputNode machineInputNode = node as MachineInputNode;
            machineInputNode.machineInput.zoomPressed.observers += OnZoomPressed;
        }
    }

    public void Remove(INode node)
    {
        if (node is AutoAimNode)
        {
            AutoAimNode autoAimNode = node as AutoAimNode;
            if (_autoAimNodes.ContainsKey(autoAimNode.ID))
            {
                _autoAimNodes.Remove(autoAimNode.ID);
            }
        }
        else if (node is MachineInputNode)
        {
            MachineInputNode machineInputNode = node as MachineInputNode;
            machineInputNode.machineInput.zoomPressed.observers -= OnZoomPressed;
        }
    }

    /// <summary>
    /// Called by each MachineInputNode's zoomPressed observable. Example: fire2 = 0.5 gives
    /// zoomValue true, so matching weapons get a target search; fire2 = 0 leaves autoAimTransform
    /// null and switches auto-aim off for every stored node.
    /// </summary>
    void OnZoomPressed(IMachineInputComponent component, int controllerId)
    {
        Rigidbody autoAimTransform;
        bool fireTargeted;

        bool zoomValue = component.fire2 > 0;

        fireTargeted = false;

        if (controllerId == _entityId)
        {
            if (_autoAimNodes.Count > 0)
            {
                foreach (var node in _autoAimNodes)
                {
                    AutoAimNode autoAimNode = node.Value;
                    if (_currentWeaponSubCategory == autoAimNode.weaponSubCategoryComponent.weaponSubCategory)
                    {
                        autoAimTransform = null;

                        if (zoomValue)
                        {
                            autoAimTransform = FindTarget(autoAimNode);
                            // Set as soon as any matching weapon searched, even if FindTarget
                            // returned null, so the fire event still goes out below.
                            fireTargeted = true;
                        }

                        if (autoAimTransform != null)
                        {
                            autoAimNode.weaponAimingComponent.autoAimEnabled = true;
                            autoAimNode.weaponAimingComponent.autoAimPoint = autoAimTransform.worldCenterOfMass;
                        }
                        else
                        {
                            autoAimNode.weaponAimingComponent.autoAimEnabled = false;
                        }
                    }
                    else
                    {
                        autoAimNode.weaponAimingComponent.autoAimEnabled = false;
                    }
                }

                if (fireTargeted)
                {
                    _firePressedObservable.Dispatch(ref controllerId);
                }
            }
        }
    }

    /// <summary>
    /// Returns the enemy rigidbody with the lowest score rangeSqrd / (dot + 2), or null when none
    /// is in range. dot compares the unit direction from the muzzle to the enemy with the unit
    /// direction from the local machine's center of mass to the weapon transform. Example: at 10
    /// units (100 squared), an enemy along that direction (dot 1) scores 100 / 3 ≈ 33.3, and one
    /// straight behind (dot -1) scores 100 / 1 = 100, so the aligned one wins even when somewhat
    /// farther.
    /// </summary>
    Rigidbody FindTarget(AutoAimNode node)
    {
        int i, machineId;
        Rigidbody go = null;

        IList<int> machineIds;
        float dotRelVal;
        float targetScale;
        int id;
        float rangeSqrd;
        float maxRangeSqrd;
        float relativeScale;

        // Distances are measured from the first muzzle flash location, so the node needs at least
        // one.
        Vector3 sourcePos = node.muzzleComponent.muzzleFlashLocations[0].position;
        int ownerId = node.ownerComponent.ownerId;
        machineIds = TeamPlayersProvider.GetTargets(TargetType.Player);
        Vector3 killerPosition = PlayerViewProvider.Get(TargetType.Player, _entityId).worldCenterOfMass;
        relativeScale = float.PositiveInfinity;

        for (i = 0; i < machineIds.Count; i++)
        {
            machineId = machineIds[i];
            // The owner itself is skipped; only players outside the local player's group
            // count as candidates.
            if (machineId != ownerId && !TeamService.IsSameGroupAsPlayer(TargetType.Player, machineId))
            {
                // The resolved id, not the raw machine id, is used for the target check and
                // rigidbody lookup below.
                id = PlayerIdResolver.GetStored(TargetType.Player, machineId);
                if (PlayerStateService.HasTargets(TargetType.Player, id))
                {
                    Rigidbody go1 = PlayerViewProvider.Get(TargetType.Player, id);
                    if (go1 != null)
                    {
                        Vector3 center = go1.worldCenterOfMass;
                        Vector3 target = center - sourcePos;
                        rangeSqrd = target.sqrMagnitude;
                        // Compared squared to skip a square root: maxRange 50 gives 2500, so an
                        // enemy at 49 units (2401) is in range and one at exactly 50 is not.
                        maxRangeSqrd = node.weaponRangeComponent.maxRange;
                        maxRangeSqrd = maxRangeSqrd * maxRangeSqrd;

                        bool inRange = rangeSqrd < maxRangeSqrd;

                        if (inRange)
                        {
                            Vector3 toKiller = (node.transformComponent.Transform.position - killerPosition).normalized;
                            target.Normalize();

                            dotRelVal = Vector3.Dot(target, toKiller);

                            // The dot lies in [-1, 1]; adding 2 shifts it to [1, 3], so the
                            // divisor stays positive and never zero, and alignment can cut the
                            // score by at most a factor of three.
                            dotRelVal += 2;
                            targetScale = rangeSqrd / dotRelVal;

                            // The strict comparison keeps the first candidate on a tie.
                            if (targetScale < relativeScale)
                            {
                                relativeScale = targetScale;
                                go = go1;
                            }
                        }
                    }
                }
            }
        }
            
        return go;
    }
}
