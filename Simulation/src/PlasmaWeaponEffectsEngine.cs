/*
 * Spawns pooled impact particles and positional sounds for plasma weapon hits. Each weapon node
 * added by the entity framework is stored by weapon subcategory, and its prefabs are preallocated
 * in the injected GameObjectPool. For weapons owned by the local player or an AI, the engine also
 * subscribes to the node's hit dispatchers, while hits from the ActionHub arrive as HitInfo and
 * OnHit maps their target type to one or more handlers. Each handler looks the node up by
 * subcategory, picks the enemy or friendly prefab, takes a pooled instance and positions it, and
 * may post a Fabric sound on a pooled audio object.
 */
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable

sealed class PlasmaWeaponEffectsEngine : INodeEngine<INode>, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Factories handed to the pool; it calls them only when no recycled instance is available, and
    /// they read the prefab fields below at call time.
    /// </summary>
    readonly Func<GameObject>           _createAudioEmpty;
    readonly Func<GameObject>           _createSuccessfulEffect;
    readonly Func<GameObject>           _createShieldEffect;
    readonly Func<GameObject>           _createSelfEffect;
    readonly Func<GameObject>           _createProtoniumEffect;
    readonly Func<GameObject>           _createFusionShieldEffect;
    readonly Func<GameObject>           _createSecondaryEffect;

    // Prefabs
    GameObject                          _successfulPrefab;
    /// <summary>
    /// Shared by all nodes: every Use* and PreallocateEffects call overwrites the matching field
    /// just before asking the pool, so a factory clones whichever prefab was requested last.
    /// </summary>
    GameObject                          _shieldPrefab;
    GameObject                          _selfPrefab;
    GameObject                          _protoniumPrefab;
    GameObject                          _fusionShieldPrefab;
    GameObject                          _secondaryPrefab;

    /// <summary>
    /// One node per weapon subcategory; the handlers index this directly, so a subcategory never
    /// added throws KeyNotFoundException on the observer path.
    /// </summary>
    Dictionary<WeaponSubCategory, PlasmaWeaponEffectsNode>
                                        _effectNodes = new Dictionary<WeaponSubCategory, PlasmaWeaponEffectsNode>();
    ActionHub _actionHub;
    GameObjectPool _pool;

    public PlasmaWeaponEffectsEngine()
    {
        _createAudioEmpty = CreateAudioEmpty;
        // Created once here so the same delegate instances are reused on every pool call.
        _createSuccessfulEffect = () => Pool.AddRecycleOnDisableForParticles(_successfulPrefab, true, true);
        _createShieldEffect = () => Pool.AddRecycleOnDisableForParticles(_shieldPrefab, true, true);
        _createSelfEffect = CreateSelfEffect;
        _createProtoniumEffect = () => Pool.AddRecycleOnDisableForParticles(_protoniumPrefab, true, true);
        _createFusionShieldEffect = () => Pool.AddRecycleOnDisableForParticles(_fusionShieldPrefab, true, true);
        _createSecondaryEffect = CreateSecondaryEffect;
    }

    public PlasmaWeaponEffectsEngine(ActionHub events) : this()
    {
        _actionHub = events;
        // OnFrameworkDestroyed removes this same handler from the hub.
        _actionHub.AddAction<HitInfo>(OnHit);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _actionHub.RemoveAction<HitInfo>(OnHit);
    }

    [Inject]
    internal GameObjectPool                 Pool
    {
        get
        {
            return _pool;
        }

        private set
        {
            _pool = value;
        }
    }

    void OnHit(HitInfo hit)
    {
        WeaponSubCategory weaponSubCategory = hit.weaponSubCategory;
        // Hits for a subcategory with no stored node are ignored, which keeps the handlers'
        // dictionary lookups from failing.
        if (_effectNodes.ContainsKey(weaponSubCategory))
        {
            switch (hit.targetType)
            {
                case TargetType.Player:
                    if (hit.hitSelf == true)
                    {
                        // Handlers never read their first argument, so null is passed; a self-hit
                        // shows only the self effect and sound.
                        OnHitSelf(null, hit);
                    }
                    else
                    {
                        OnHitSuccessful(null, hit);
                        // A player hit always shows the normal impact; hit.hit then chooses the
                        // shield effect when true and the secondary impact otherwise.
                        if (hit.hit == true)
                        {
                            OnHitShield(null, hit);
                        }
                        else
                        {
                            OnHitSecondary(null, hit);
                        }
                    }
                break;
                case TargetType.Environment:
                    OnHitSuccessful(null, hit);
                break;
                case TargetType.FusionShield:
                    OnHitSuccessful(null, hit);
                    OnHitFusionShield(null, hit);
                break;
                case TargetType.TeamBase:
                // Base and tower hits add the protonium effect to the normal impact; any other
                // target type produces nothing.
                case TargetType.FusionTower:
                    OnHitSuccessful(null, hit);
                    OnHitProtonium(null, hit);
                break;
            }
        }
    }

    public Type[] AcceptedNodes()
    {
        return new[] { typeof(PlasmaWeaponEffectsNode) };
    }

    public void Add(INode obj)
    {
        PlasmaWeaponEffectsNode node = obj as PlasmaWeaponEffectsNode;
        // Indexer assignment, so adding a subcategory again overwrites the stored node instead of
        // throwing.
        _effectNodes[node.weaponSubcategory.weaponSubCategory] = node;
        PreallocateEffects(node, node.ownerComponent.isEnemy);

        // Remove must test this same condition so that it detaches exactly the handlers attached
        // here.
        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
        {
            IHitSomethingComponent hitSomething = node.hitSomethingComponent;
            hitSomething.hitEnemy.observers        += OnHitSuccessful;
            hitSomething.hitEnvironment.observers  += OnHitSuccessful;
            hitSomething.hitShield.observers       += OnHitShield;
            hitSomething.hitSelf.observers         += OnHitSelf;
            hitSomething.hitProtonium.observers    += OnHitProtonium;
            hitSomething.hitFusionShield.observers += OnHitFusionShield;
            hitSomething.hitSecondaryImpact.observers += OnHitSecondary;
        }
    }

    public void Remove(INode obj)
    {
        PlasmaWeaponEffectsNode node = obj as PlasmaWeaponEffectsNode;

        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
        {
            IHitSomethingComponent hitSomething = node.hitSomethingComponent;
            hitSomething.hitEnemy.observers -= OnHitSuccessful;
            hitSomething.hitEnvironment.observers -= OnHitSuccessful;
            hitSomething.hitShield.observers -= OnHitShield;
            hitSomething.hitSelf.observers -= OnHitSelf;
            hitSomething.hitProtonium.observers -= OnHitProtonium;
            hitSomething.hitFusionShield.observers -= OnHitFusionShield;
            hitSomething.hitSecondaryImpact.observers -= OnHitSecondary;
        }
    }

    void PreallocateEffects(PlasmaWeaponEffectsNode node, bool isEnemy)
    {
        // The protonium prefab is only preallocated in Standard and Ranked modes; in other modes
        // it is first created on use.
        switch (WorldSwitcher.GetGameMode())
        {
            case GameModeType.Normal:
            case GameModeType.Ranked:
                _protoniumPrefab = isEnemy == true ? node.impactProtonium.prefab_E : node.impactProtonium.prefab;
                Pool.Preallocate(_protoniumPrefab.name, 1, _createProtoniumEffect);
            break;
        }

        if (isEnemy)
        {
            _successfulPrefab = node.impactSuccessful.prefab_E;
            _shieldPrefab = node.impactShield.prefab_E;
            _fusionShieldPrefab = node.impactFusionShield.prefab_E;
            _secondaryPrefab = node.impactSecondary.prefab_E;
        }
        else
        {
            _successfulPrefab = node.impactSuccessful.prefab;
            _shieldPrefab = node.impactShield.prefab;
            _fusionShieldPrefab = node.impactFusionShield.prefab;
            _secondaryPrefab = node.impactSecondary.prefab;
        }
        // The self-hit effect has no enemy variant.
        _selfPrefab = node.impactSelf.prefab;

        // Pool keys are prefab names, one instance each; the audio pool uses the integer key 1,
        // shared with PlayAudio.
        Pool.Preallocate(_successfulPrefab.name, 1, _createSuccessfulEffect);
        Pool.Preallocate(_shieldPrefab.name, 1, _createShieldEffect);
        Pool.Preallocate(_fusionShieldPrefab.name, 1, _createFusionShieldEffect);
        Pool.Preallocate(_secondaryPrefab.name, 1, _createSecondaryEffect);
        Pool.Preallocate(_selfPrefab.name, 1, _createSelfEffect);
        Pool.Preallocate(1, 1, _createAudioEmpty);
    }

    void OnHitSuccessful(IHitSomethingComponent hitSomething, HitInfo info)
    {
        PlasmaWeaponEffectsNode node = _effectNodes[info.weaponSubCategory];
        bool isEnemy = info.isEnemy;
        GameObject prefab = isEnemy ? node.impactSuccessful.prefab_E : node.impactSuccessful.prefab;

        PlaceEffect(UseSuccessfulEffect(prefab), info.hitPos, info.rotation);

        // The shooter hears audioEvent, an enemy hit on the local player plays audioEventHitMe,
        // and any other hit plays audioEventEnemyHitOther.
        if (info.shooterIsMe)
        {
            PlayAudio(node.impactSuccessful.audioEvent, info.hitPos);
        }
        else
        {
            if (isEnemy && info.targetIsMe)
            {
                PlayAudio(node.impactSuccessful.audioEventHitMe, info.hitPos);
            }
            else
            {
                PlayAudio(node.impactSuccessful.audioEventEnemyHitOther, info.hitPos);
            }
        }
    }

    void OnHitShield(IHitSomethingComponent hitSomething, HitInfo info)
    {
        PlasmaWeaponEffectsNode node = _effectNodes[info.weaponSubCategory];
        bool isEnemy = info.isEnemy;
        GameObject prefab = isEnemy ? node.impactShield.prefab_E : node.impactShield.prefab;

        PlaceEffect(UseShieldEffect(prefab), info.hitPos, info.rotation);

        // Shield hits use only two sounds: audioEventHitMe for an enemy hit on the local player,
        // audioEvent otherwise.
        string eventToPlay = (isEnemy && info.targetIsMe) ? node.impactShield.audioEventHitMe : node.impactShield.audioEvent;
        PlayAudio(eventToPlay, info.hitPos);
    }

    void OnHitSelf(IHitSomethingComponent hitSomething, HitInfo info)
    {
        PlasmaWeaponEffectsNode node = _effectNodes[info.weaponSubCategory];
        GameObject prefab = node.impactSelf.prefab;

        PlaceEffect(UseSelfEffect(prefab), info.hitPos, info.rotation);

        string audioEvent = node.impactSelf.audioEvent;
        PlayAudio(audioEvent, info.hitPos);
    }

    void OnHitProtonium(IHitSomethingComponent hitSomething, HitInfo info)
    {
        PlasmaWeaponEffectsNode node = _effectNodes[info.weaponSubCategory];
        bool isEnemy = info.isEnemy;

        GameObject prefab = isEnemy ? node.impactProtonium.prefab_E : node.impactProtonium.prefab;
        // Protonium and secondary impacts are visual only and post no sound.
        PlaceEffect(UseProtoniumEffect(prefab), info.hitPos, info.rotation);
    }

    void OnHitFusionShield(IHitSomethingComponent hitSomething, HitInfo info)
    {
        PlasmaWeaponEffectsNode node = _effectNodes[info.weaponSubCategory];
        bool isEnemy = info.isEnemy;
        GameObject prefab = isEnemy ? node.impactFusionShield.prefab_E : node.impactFusionShield.prefab;

        PlaceEffect(UseFusionShieldEffect(prefab), info.hitPos, info.rotation);

        string audioEvent = node.impactFusionShield.audioEvent;
        PlayAudio(audioEvent, info.hitPos);
    }

    void OnHitSecondary(IHitSomethingComponent hitSomething, HitInfo info)
    {
        PlasmaWeaponEffectsNode node = _effectNodes[info.weaponSubCategory];
        bool isEnemy = info.isEnemy;
        GameObject prefab = isEnemy ? node.impactSecondary.prefab_E : node.impactSecondary.prefab;

        PlaceEffect(UseSecondaryEffect(prefab), info.hitPos, info.rotation);
    }

    void PlaceEffect(GameObject effect, Vector3 pos, Quaternion rot)
    {
        if (effect != null)
        {
            effect.SetActive(true);
            effect.transform.position = pos;
            effect.transform.rotation = rot;
        }
    }

    void PlayAudio(string audioEventToPlay, Vector3 pos)
    {
        if (string.IsNullOrEmpty(audioEventToPlay) == false)
        {
            // Each sound gets its own pooled empty placed at the hit so Fabric plays it there; a
            // null or empty event name skips the pool entirely.
            GameObject audioEmpty = Pool.Use(1, _createAudioEmpty);
            audioEmpty.SetActive(true);
            audioEmpty.transform.position = pos;
            Fabric.EventManager.Instance.PostEvent(audioEventToPlay, Fabric.EventAction.PlaySound, null, audioEmpty.gameObject);
        }
    }

    GameObject UseShieldEffect(GameObject effectShield)
    {
        // Stores the prefab before Pool.Use so that on a pool miss _createShieldEffect clones this
        // prefab rather than one from an earlier call; the other Use* methods follow the same
        // order.
        _shieldPrefab = effectShield;
        return Pool.Use(_shieldPrefab.name, _createShieldEffect);
    }

    GameObject UseSuccessfulEffect(GameObject effectSuccessful)
    {
        _successfulPrefab = effectSuccessful;
        return Pool.Use(_successfulPrefab.name, _createSuccessfulEffect);
    }

    GameObject UseSelfEffect(GameObject effectSelf)
    {
        _selfPrefab = effectSelf;
        return Pool.Use(_selfPrefab.name, _createSelfEffect);
    }

    GameObject UseProtoniumEffect(GameObject effectProtonium)
    {
        _protoniumPrefab = effectProtonium;
        return Pool.Use(_protoniumPrefab.name, _createProtoniumEffect);
    }

    GameObject UseFusionShieldEffect(GameObject effectFusionShield)
    {
        _fusionShieldPrefab = effectFusionShield;
        return Pool.Use(_fusionShieldPrefab.name, _createFusionShieldEffect);
    }

    GameObject UseSecondaryEffect(GameObject effectSecondaryImpact)
    {
        _secondaryPrefab = effectSecondaryImpact;
        return Pool.Use(_secondaryPrefab.name, _createSecondaryEffect);
    }

    GameObject CreateAudioEmpty()
    {
        return Pool.AddRecycleOnDisableForAudio();
    }

    /// <summary>
    /// Like the lambdas in the constructor, these read the current prefab field only when the pool
    /// calls them.
    /// </summary>
    GameObject CreateSelfEffect()
    {
        return Pool.AddRecycleOnDisableForParticles(_selfPrefab, true, true);
    }

    GameObject CreateSecondaryEffect()
    {
        return Pool.AddRecycleOnDisableForParticles(_secondaryPrefab, true, true);
    }
}
