/*
 * Tracks weapon fire cooldowns per machine and decides whether a fire press yields a shot. Weapon
 * nodes are grouped by owning machine and counted per subcategory, and the first node seen for a
 * subcategory supplies its shot delay, group fire scaling and fire cost for every machine. Node
 * add and remove, plus the destroyed, enabled, timings-loaded and weapon-selected callbacks,
 * change counts and recompute cooldowns. Tick counts down the active subcategory's timer. A fire
 * press must pass the count and power checks, and it fires only when the timer is at or below
 * zero, which then adds one cooldown back.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

sealed class WeaponCooldownEngine : INodeEngine<INode>, IDependencyAware, IWaitForFrameworkDestruction, ITickable
{
    /// <summary>
    /// Minimum gap in seconds between two no-fire or no-power feedbacks for the local player, and
    /// the quiet time after a shot.
    /// </summary>
    const float NoWeaponFireFlashTime = 0.2f;

    WeaponReadyObservable _weaponReadyObservable;
    WeaponNoFireObservable _weaponNoFireObservable;
    IPowerBarDataComponent _powerBarComponent;

    /// <summary>
    /// Every weapon timing node by node ID; ReplaceSubCategoryTimingNode scans it for a substitute
    /// representative.
    /// </summary>
    readonly Dictionary<int, WeaponFireTimingNode> _weaponFireTimings = new Dictionary<int, WeaponFireTimingNode>(200);
    
    /// <summary>
    /// One group per owning machine id, holding per-subcategory live counts, node lists, countdown
    /// timers and cooldowns.
    /// </summary>
    readonly Dictionary<int, MachineWeaponGroup> _weaponGroupFireTimingData = new Dictionary<int, MachineWeaponGroup>(24);
    /// <summary>
    /// The representative node per subcategory, whose timing and cost apply to all machines using
    /// that subcategory.
    /// </summary>
    readonly Dictionary<WeaponSubCategory, WeaponFireTimingNode> _subCategoryFireTimingData = new Dictionary<WeaponSubCategory, WeaponFireTimingNode>(5);
    /// <summary>
    /// Weapons whose count was already taken off by OnWeaponDestroyed.
    /// </summary>
    readonly HashSet<int> _destroyedWeaponIds = new HashSet<int>();

    /// <summary>
    /// Time.time before which further no-fire or no-power feedback is held back.
    /// </summary>
    float _timeToDelayAnimation;
    /// <summary>
    /// When true, the next power shortage past the throttle plays a sound instead of dispatching a
    /// no-fire event. It is cleared after that sound and set again once power suffices.
    /// </summary>
    bool _shouldPlayDelayAnimation = true;

    [Inject]
    internal AudioService TimingService { get; set; }

    [Inject]
    internal ModuleStateController FeedbackService { get; set; }

    public WeaponCooldownEngine(WeaponReadyObservable weaponReadyObservable, WeaponNoFireObservable weaponNoFireObservable, FirePressedObserver fireGroup1PressedObserver)
    {
        _weaponReadyObservable = weaponReadyObservable;
        _weaponNoFireObservable = weaponNoFireObservable;

        fireGroup1PressedObserver.AddAction(OnWeaponFire);
    }

    public void OnDependenciesInjected()
    {
        TimingService.AddWeaponSelectedListener(OnActiveWeaponChanged);
    }

    public void OnFrameworkDestroyed()
    {
        TimingService.RemoveWeaponSelectedListener(OnActiveWeaponChanged);
    }

    /// <summary>
    /// Only the active subcategory of each group counts down, so inactive subcategories keep their
    /// remaining time. The countdown stops once a timer is at or below zero, and it can overshoot:
    /// 0.05 left with deltaTime 0.1 gives -0.05, and the next shot adds its cooldown on top, so a
    /// cooldown of 0.5 leaves 0.45.
    /// </summary>
    public void Tick(float deltaTime)
    {
        WeaponSubCategory currentSubCategory;
        MachineWeaponGroup weaponGroupFireComponent;
        float fireTimingData;

        using (var weaponGroupFireTimingEnumerator = _weaponGroupFireTimingData.GetEnumerator())
        {
            while (weaponGroupFireTimingEnumerator.MoveNext())
            {
                weaponGroupFireComponent = weaponGroupFireTimingEnumerator.Current.Value;
                currentSubCategory = weaponGroupFireComponent.GetActiveSubCategory();

                if (currentSubCategory != null &&
                    weaponGroupFireComponent.fireTimingData.TryGetValue(currentSubCategory, out fireTimingData) && fireTimingData > 0)
                {
                    var mutableFireTimingData = weaponGroupFireComponent.fireTimingData;
                    mutableFireTimingData[currentSubCategory] = mutableFireTimingData[currentSubCategory] - deltaTime;
                }
            }
        }
    }

    public System.Type[] AcceptedNodes()
    {
        return new[] { typeof(WeaponFireTimingNode), typeof(PowerBarNode) };
    }

    public void Add(INode obj)
    {
        if (obj is WeaponFireTimingNode)
        {
            WeaponFireTimingNode node = obj as WeaponFireTimingNode;
            var ownerId = node.weaponOwner.machineId;
            // A duplicate node ID makes this Add throw before any subscription or count changes.
            _weaponFireTimings.Add(node.ID, node);

            node.healthStatusComponent.weaponDestroyed.observers += OnWeaponDestroyed;
            node.healthStatusComponent.weaponEnabled.observers += OnWeaponEnabled;
            node.fireTiming.timingsLoaded.observers += OnTimingsLoaded;

            MachineWeaponGroup groupFireComponent = null;

            // A machine's group is created on its first weapon and remembers whether the local
            // player owns it.
            if (!_weaponGroupFireTimingData.TryGetValue(ownerId, out groupFireComponent))
            {
                var newGroupFireComponent = new MachineWeaponGroup(node.weaponOwner.weaponOwnedByMe);
                _weaponGroupFireTimingData[ownerId] = newGroupFireComponent;
                groupFireComponent = newGroupFireComponent;
            }

            var weaponFireTimingSubCategory = node.weaponSubcategory.weaponSubCategory;

            // A later node of the same subcategory, even on another machine, never replaces the
            // representative here.
            if (_subCategoryFireTimingData.ContainsKey(weaponFireTimingSubCategory) == false)
            {
                _subCategoryFireTimingData.Add(weaponFireTimingSubCategory, node);
            }

            // The count tracks live weapons and the list tracks all nodes. A new subcategory on an
            // AI machine is also offered as the active one, so AI groups get an active subcategory
            // without a selection event.
            if (groupFireComponent.subcategoriesAmounts.ContainsKey(weaponFireTimingSubCategory))
            {
                groupFireComponent.subcategoriesAmounts[weaponFireTimingSubCategory]++;
                groupFireComponent.subWeaponFireTimingNode[weaponFireTimingSubCategory].Add(node);
            }
            else
            {
                groupFireComponent.AddSubcategory(weaponFireTimingSubCategory, 1);
                groupFireComponent.subWeaponFireTimingNode[weaponFireTimingSubCategory].Add(node);

                if (node.weaponOwner.ownedByAi)
                {
                    groupFireComponent.TryChangeActiveWeaponSubCategory(weaponFireTimingSubCategory);
                }
            }

            OnWeaponTimingsUpdated(groupFireComponent);
        }
        
        if (obj is PowerBarNode)
        {
            _powerBarComponent = ((PowerBarNode)obj).powerBarDataComponent;
        }
    }

    public void Remove(INode obj)
    {
        if (obj is WeaponFireTimingNode)
        {
            var node = obj as WeaponFireTimingNode;
            node.healthStatusComponent.weaponDestroyed.observers -= OnWeaponDestroyed;
            node.healthStatusComponent.weaponEnabled.observers -= OnWeaponEnabled;
            node.fireTiming.timingsLoaded.observers -= OnTimingsLoaded;

            var subCategory = node.weaponSubcategory.weaponSubCategory;
            var remoteId = node.weaponOwner.machineId;
        
            _weaponFireTimings.Remove(node.ID);
            // True when OnWeaponDestroyed already decremented the count for this weapon, so Remove
            // must not decrement it a second time. Example: two guns with one destroyed leaves a
            // count of 1; removing that destroyed gun keeps 1 and only drops it from the node
            // list.
            var wasDestroyed = _destroyedWeaponIds.Remove(node.ID);
            
            MachineWeaponGroup groupFireComponent = null;
            if (_weaponGroupFireTimingData.TryGetValue(remoteId, out groupFireComponent))
            {
                if (!wasDestroyed)
                {
                    groupFireComponent.subcategoriesAmounts[subCategory]--;
                }
                groupFireComponent.subWeaponFireTimingNode[subCategory].UnorderredRemove(node);

                // When no live weapon of the subcategory remains, its count and the machine's
                // whole group entry go away, and another machine's node is sought as the
                // representative.
                if (groupFireComponent.subcategoriesAmounts[subCategory] == 0)
                {
                    groupFireComponent.subcategoriesAmounts.Remove(subCategory);
                    _weaponGroupFireTimingData.Remove(remoteId);
                    ReplaceSubCategoryTimingNode(subCategory, remoteId);
                }
            }
        }
        
        if (obj is PowerBarNode)
        {
            _powerBarComponent = null;
        }
        
    }

    /// <summary>
    /// Picks the first matching node, in the dictionary's enumeration order, that belongs to
    /// another machine. If none exists, the subcategory has no representative until a later Add,
    /// and fire presses for it return early.
    /// </summary>
    void ReplaceSubCategoryTimingNode(WeaponSubCategory subCategory, int removedOwnerId)
    {
        _subCategoryFireTimingData.Remove(subCategory);
        foreach (var timingNode in _weaponFireTimings.Values)
        {
            if (timingNode.weaponOwner.machineId != removedOwnerId && timingNode.weaponSubcategory.weaponSubCategory.Equals(subCategory))
            {
                _subCategoryFireTimingData.Add(subCategory, timingNode);
                return;
            }
        }
    }

    void OnWeaponEnabled(IWeaponHealthStatusComponent component, int weaponId)
    {
        // Clears the destroyed mark so a later Remove decrements the count again. The indexers
        // throw for an unknown weapon or machine.
        var node = _weaponFireTimings[weaponId];
        _destroyedWeaponIds.Remove(weaponId);
        var subCategory = node.weaponSubcategory.weaponSubCategory;
        var ownerId = node.weaponOwner.machineId;

        var groupFireComponent = _weaponGroupFireTimingData[ownerId];

        if (groupFireComponent.subcategoriesAmounts.ContainsKey(subCategory))
        {
            groupFireComponent.subcategoriesAmounts[subCategory]++;
        }
        else
        {
            groupFireComponent.subcategoriesAmounts.Add(subCategory, 1);
        }
        
        OnWeaponTimingsUpdated(groupFireComponent);
    }

    void OnWeaponDestroyed(IWeaponHealthStatusComponent component, int weaponId)
    {
        var node = _weaponFireTimings[weaponId];
        var subCategory = node.weaponSubcategory.weaponSubCategory;
        var ownerId = node.weaponOwner.machineId;

        var groupFireComponent = _weaponGroupFireTimingData[ownerId];
        // The node stays in the group's list and only the live count drops, so OnWeaponFire
        // rejects presses once the count reaches zero.
        groupFireComponent.subcategoriesAmounts[subCategory]--;
        _destroyedWeaponIds.Add(weaponId);

        OnWeaponTimingsUpdated(groupFireComponent);
    }

    /// <summary>
    /// Ignores its arguments and recomputes every group, since the loaded timings may belong to any
    /// subcategory's representative.
    /// </summary>
    void OnTimingsLoaded(IFireTimingComponent sender, WeaponSubCategory activeSubCategory)
    {
        using (var weaponGroupFireTimingEnumerator = _weaponGroupFireTimingData.GetEnumerator())
        {
            while (weaponGroupFireTimingEnumerator.MoveNext())
            {
                MachineWeaponGroup weaponGroupFireComponent = weaponGroupFireTimingEnumerator.Current.Value;
                OnWeaponTimingsUpdated(weaponGroupFireComponent);
            }
        }
    }

    void OnActiveWeaponChanged(int ownerId, WeaponSubCategory subCategory)
    {
        MachineWeaponGroup groupFireComponent;

        // A selection for a machine with no weapons yet creates a locally owned group with a zero
        // count, so presses are rejected until weapons arrive.
        if (!_weaponGroupFireTimingData.TryGetValue(ownerId, out groupFireComponent))
        {
            groupFireComponent = new MachineWeaponGroup(true);
            groupFireComponent.AddSubcategory(subCategory, 0);
            _weaponGroupFireTimingData.Add(ownerId, groupFireComponent);
        }

        groupFireComponent.TryChangeActiveWeaponSubCategory(subCategory);
        OnWeaponTimingsUpdated(groupFireComponent);
    }

    void OnWeaponTimingsUpdated(MachineWeaponGroup weaponGroupFireComponent)
    {
        var activeSubCategory = weaponGroupFireComponent.GetActiveSubCategory();
        WeaponFireTimingNode weaponFireTimingNode;

        if (activeSubCategory != null && _subCategoryFireTimingData.TryGetValue(activeSubCategory, out weaponFireTimingNode))
        {
            var fireTiming = weaponFireTimingNode.fireTiming;
            var delayAmount = fireTiming.delayBetweenShots;
            
            if (fireTiming.groupFirePeriod != null && weaponGroupFireComponent.subcategoriesAmounts.ContainsKey(activeSubCategory))
            {
                var subWeaponAmount = weaponGroupFireComponent.subcategoriesAmounts[activeSubCategory];
                // The scale index is the live weapon count capped at the period array length,
                // minus one and floored at zero. Example: with delayBetweenShots 1.0 and
                // groupFirePeriod [1, 0.6, 0.4], two weapons use index 1 for 0.6, five weapons cap
                // to index 2 for 0.4, and zero weapons use index 0.
                var delayFactor = Mathf.Min(subWeaponAmount, fireTiming.groupFirePeriod.Length);
                delayAmount *= fireTiming.groupFirePeriod[Mathf.Max(0, delayFactor-1)];
            }
            
            // The stored cooldown is what HandleWeaponFire adds back after each shot; the node
            // list below includes destroyed weapons too.
            weaponGroupFireComponent.fireCooldownData[activeSubCategory] = delayAmount;

            //we are updating the weapon cooldown to match the group fire period time
            var fireWeaponNodeFromRemoteId = weaponGroupFireComponent.subWeaponFireTimingNode[activeSubCategory];
            for (int i = 0; i < fireWeaponNodeFromRemoteId.Count; i++)
            {
                fireWeaponNodeFromRemoteId[i].weaponCooldownComponent.weaponCooldown = delayAmount;
            }
        }
    }
    
    void OnWeaponFire(int firingId)
    {
        MachineWeaponGroup weaponGroupFireComponent;
        WeaponFireTimingNode weaponFireTimingNode;

        if (_weaponGroupFireTimingData.TryGetValue(firingId, out weaponGroupFireComponent))
        {
            // Rejects presses with no active subcategory, no representative node, or no live
            // weapon of the active subcategory.
            if (weaponGroupFireComponent.GetActiveSubCategory() == null ||
                _subCategoryFireTimingData.TryGetValue(weaponGroupFireComponent.GetActiveSubCategory(), out weaponFireTimingNode) == false ||
                weaponGroupFireComponent.subcategoriesAmounts[weaponGroupFireComponent.GetActiveSubCategory()] <= 0)
                return;

            if (!HasPlayerEnoughPower(weaponFireTimingNode, weaponGroupFireComponent))
                return;   

            HandleWeaponFire( weaponFireTimingNode,  weaponGroupFireComponent,  firingId);
        }
    }
    
    bool HasPlayerEnoughPower(WeaponFireTimingNode weaponFireTimingNode, MachineWeaponGroup weaponGroupFireComponent)
    {
        float requiredPower = weaponFireTimingNode.weaponFireCostComponent.weaponFireCost;

        bool spendPower = weaponGroupFireComponent.IsOwnedByMe();
        
        // Only locally owned groups check power, and for them _powerBarComponent must already be
        // set by a PowerBarNode; other machines always pass.
        if (spendPower)
        {
            var hasEnoughPower = _powerBarComponent.powerValue - requiredPower >= 0;

            if (!hasEnoughPower)
            {
                FeedbackService.NotifyNoPower(weaponGroupFireComponent.GetActiveSubCategory());
                _powerBarComponent.PlayNotEnoughPowerAnimation();
                
                // With the flag set, a shortage plays a sound; later shortages while the flag
                // stays cleared dispatch a no-fire event, each at most once per 0.2 s. Example: a
                // shortage at t=0 plays the sound, a press at 0.1 shows only the animation, and a
                // press at 0.25 dispatches no-fire.
                if (Time.time >= _timeToDelayAnimation)
                {
                    if (_shouldPlayDelayAnimation)
                    {
                        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700161797), Fabric.EventAction.PlaySound);
                        _shouldPlayDelayAnimation = false;
                    }
                    else
                    {
                        var fireTimingEntity = weaponFireTimingNode.ID;
                        _weaponNoFireObservable.Dispatch(ref fireTimingEntity);
                    }
                    _timeToDelayAnimation = Time.time + NoWeaponFireFlashTime;
                }
                return false;
                
            }//only send the delay without power in the owner of the weapons
            _shouldPlayDelayAnimation = true;
        }

        return true;
    }

    void HandleWeaponFire(WeaponFireTimingNode weaponFireTimingNode, MachineWeaponGroup weaponGroupFireComponent, int firingId)
    {
        // Adding rather than setting the cooldown keeps any overshoot from Tick. The ready event
        // carries the machine id, and a local shot also pushes back no-fire feedback by 0.2 s.
        if (weaponGroupFireComponent.fireTimingData[weaponGroupFireComponent.GetActiveSubCategory()] <= 0)
        {
            var subCategory = weaponGroupFireComponent.GetActiveSubCategory();
            var cooldown = weaponGroupFireComponent.fireCooldownData[subCategory];
            
            weaponGroupFireComponent.fireTimingData[subCategory] += cooldown;
            _weaponReadyObservable.Dispatch(ref firingId);

            if (weaponGroupFireComponent.IsOwnedByMe())
            {
                _timeToDelayAnimation = Time.time + NoWeaponFireFlashTime;
                FeedbackService.NotifyWeaponFired(subCategory, cooldown);
            }
            return;
        }

        // Presses during cooldown only give throttled no-fire feedback, and only to the local
        // player.
        if (weaponGroupFireComponent.IsOwnedByMe())
        {
            if (Time.time >= _timeToDelayAnimation)
            {
                var fireTimingEntity = weaponFireTimingNode.ID;
                _weaponNoFireObservable.Dispatch(ref fireTimingEntity);
                _timeToDelayAnimation = Time.time + NoWeaponFireFlashTime;
            }
        }
    }
    
}
