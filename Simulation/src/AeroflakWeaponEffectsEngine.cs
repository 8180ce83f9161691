/*
 * Plays pooled particle and sound effects for aeroflak weapon hits. Nodes are kept per weapon
 * subcategory. Hits reach the On* handlers in two ways: through a node's own hit-event observers,
 * which are bound only for weapons owned by the local player or by AI, or through HitInfo actions
 * from the ActionHub given to the constructor, which OnHitSomething routes by target type. Each
 * handler picks the plain or the _E prefab from info.isEnemy and takes an instance from ObjectPool
 * through a New* method. It then places the instance with HitEnemySwapExplosion and usually posts
 * a Fabric audio event. Add preallocates the pool entries that the handlers later draw from.
 */
using System;
using System.Collections.Generic;
using Fabric;
using UnityEngine;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;

class AeroflakWeaponEffectsEngine : INodeEngine<INode>, IWaitForFrameworkDestruction
{
    [Inject] public GameObjectPool ObjectPool { get; private set; }
    /// <summary>
    /// This and EffectSettings are used only as arguments to GameObjectUtils.HasGroundBelow in
    /// OnHitEnemy.
    /// </summary>
    [Inject] public BoardService ShieldStats { get; private set; }
    [Inject] public ApplicationEvents EffectSettings { get; private set; }

    public void OnFrameworkDestroyed()
    {
        // Detaches OnHitSomething from the ActionHub it was added to in the ActionHub constructor.
        _ck.RemoveAction<HitInfo>(OnHitSomething);
    }

    public AeroflakWeaponEffectsEngine()
    {
        // Each factory is a lambda over this, so it reads the prefab field at the moment the pool
        // calls it, not at construction. That is why every New* method assigns its field before
        // calling ObjectPool.Use.
        _prefabCreationMethodParticles = () => ObjectPool.AddRecycleOnDisableForParticles(_impactEnvironmentPrefab, true, true);
        _pcpFuseParticles = () => ObjectPool.AddRecycleOnDisableForParticles(_impactExplosionPrefab, true, true);
        _procSuccessSwapParticles = () => ObjectPool.AddRecycleOnDisableForParticles(_impactSuccessfulPrefab, true, true);
        _procShieldSwapParticles = () => ObjectPool.AddRecycleOnDisableForParticles(_impactShieldPrefab, true, true);
        _procFusionShieldSwapParticles = () => ObjectPool.AddRecycleOnDisableForParticles(_impactFusionShieldPrefab, true, true);
        _procSelfSwapParticles = () => ObjectPool.AddRecycleOnDisableForParticles(_impactSelfPrefab, true, true);
        _procProteniumSwapParticles = () => ObjectPool.AddRecycleOnDisableForParticles(_impactProteniumPrefab, true, true);

        _prefabCreationMethodAudio = () => ObjectPool.AddRecycleOnDisableForAudio();
    }

    /// <summary>
    /// These fields hold the current prefab for each effect kind. Add and the New* methods
    /// overwrite them, and the factory lambdas build whichever prefab is stored when the pool needs
    /// a new instance.
    /// </summary>
    GameObject _impactSuccessfulPrefab;
    GameObject _impactExplosionPrefab;
    GameObject _impactShieldPrefab;
    GameObject _impactFusionShieldPrefab;
    GameObject _impactEnvironmentPrefab;
    GameObject _impactSelfPrefab;
    GameObject _impactProteniumPrefab;

    readonly Func<GameObject> _procSuccessSwapParticles;
    readonly Func<GameObject> _pcpFuseParticles;
    readonly Func<GameObject> _procShieldSwapParticles;
    readonly Func<GameObject> _procFusionShieldSwapParticles;
    readonly Func<GameObject> _prefabCreationMethodParticles;
    readonly Func<GameObject> _procSelfSwapParticles;
    readonly Func<GameObject> _procProteniumSwapParticles;

    readonly Func<GameObject> _prefabCreationMethodAudio;

    /// <summary>
    /// Holds one node per subcategory, and a later Add with the same subcategory replaces the
    /// earlier node. Every handler finds its node here by info.weaponSubCategory.
    /// </summary>
    Dictionary<WeaponSubCategory, AeroflakWeaponEffectsNode> _nodes = new Dictionary<WeaponSubCategory, AeroflakWeaponEffectsNode>();

    ActionHub _ck;
    public AeroflakWeaponEffectsEngine(ActionHub ck)
        : this()
    {
        _ck = ck;

        _ck.AddAction<HitInfo>(OnHitSomething);
    }

    void OnHitSomething(HitInfo hitInfo)
    {
        WeaponSubCategory aeroflakCategory = hitInfo.weaponSubCategory;

        // HitInfos for subcategories with no added node are ignored, so the handlers' dictionary
        // lookups below always find a node on this path.
        if (_nodes.ContainsKey(aeroflakCategory))
        {
            switch (hitInfo.targetType)
            {
                // The handlers never read their component argument, so null is passed throughout
                // this switch.
                case TargetType.Player:
                    // hitSelf is tested before hitElectroplate, so when both are set the self
                    // effect is shown instead of the shield effect.
                    if(hitInfo.hitSelf)
                        OnHitSelf(null, hitInfo);
                    else if (hitInfo.hitElectroplate)
                        OnHitShield(null, hitInfo);
                    else
                        OnHitEnemy(null, hitInfo);
                    break;

                case TargetType.Environment:
                    // An environment hit with hit set shows the splash explosion; otherwise the
                    // plain environment impact is shown.
                    if (hitInfo.hit)
                        OnHitEnemySplash(null, hitInfo);
                    else
                        OnHitEnvironment(null, hitInfo);
                    break;
                case TargetType.FusionShield:
                    OnHitFusionShield(null, hitInfo);
                    break;
                // TeamBase and FusionTower both fall through to the protonium effect; any other
                // target type shows nothing.
                case TargetType.TeamBase:
                case TargetType.FusionTower:
                    OnHitProtonium(null, hitInfo);
                    break;
            }
        }
    }

    public Type[] AcceptedNodes()
    {
        return new[] { typeof(AeroflakWeaponEffectsNode) };
    }

    public void Add(INode zone)
    {
        var node = zone as AeroflakWeaponEffectsNode;
        // Registering before binding means handlers fired by this node's events already find it in
        // _nodes.
        _nodes[node.weaponSubcategory.weaponSubCategory] = node;

        // Only weapons owned by the local player or by AI get direct observers; other nodes get
        // effects only from HitInfo actions on the hub.
        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
            BindToGameEvents(node.hitSomethingComponent);
        
        // ownerComponent.isEnemy selects whether the _E variants or the plain prefabs are
        // preallocated.
        AddAndPreallocateEffectsPrefabsToPool(node, node.ownerComponent.isEnemy);
    }

    /// <summary>
    /// Subscribes the same method groups that UnBindFromGameEvents removes. The two lists must stay
    /// in step, or a handler stays attached to the component after Remove.
    /// </summary>
    void BindToGameEvents(IHitSomethingComponent hitSomethingComponent)
    {
        hitSomethingComponent.hitEnemy.observers += OnHitEnemy;
        hitSomethingComponent.hitEnemySplash.observers += OnHitEnemySplash;
        hitSomethingComponent.hitShield.observers += OnHitShield;
        hitSomethingComponent.hitSelf.observers += OnHitSelf;
        hitSomethingComponent.hitEnvironment.observers += OnHitEnvironment;
        hitSomethingComponent.hitProtonium.observers += OnHitProtonium;
        hitSomethingComponent.hitFusionShield.observers += OnHitFusionShield;
    }

    public void Remove(INode zone)
    {
        var node = zone as AeroflakWeaponEffectsNode;

        // Uses the same ownership test as Add and undoes only the observer bindings; the _nodes
        // entry remains.
        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
            UnBindFromGameEvents(node.hitSomethingComponent);
    }

    void UnBindFromGameEvents(IHitSomethingComponent hitSomethingComponent)
    {
        hitSomethingComponent.hitEnemy.observers -= OnHitEnemy;
        hitSomethingComponent.hitEnemySplash.observers -= OnHitEnemySplash;
        hitSomethingComponent.hitShield.observers -= OnHitShield;
        hitSomethingComponent.hitSelf.observers -= OnHitSelf;
        hitSomethingComponent.hitEnvironment.observers -= OnHitEnvironment;
        hitSomethingComponent.hitProtonium.observers -= OnHitProtonium;
        hitSomethingComponent.hitFusionShield.observers -= OnHitFusionShield;
    }

    void AddAndPreallocateEffectsPrefabsToPool(AeroflakWeaponEffectsNode node, bool showDifferentEffects)
    {
        // The protonium prefab is chosen and preallocated only in Normal and Ranked modes. In
        // other modes _impactProteniumPrefab keeps its earlier value until NewProtenium sets it.
        var gamemode = WorldSwitcher.GetGameMode();
        
        if (gamemode == GameModeType.Normal || gamemode == GameModeType.Ranked)
        {
            _impactProteniumPrefab = (showDifferentEffects) ? node.impactProtonium.prefab_E : node.impactProtonium.prefab;
            ObjectPool.Preallocate(_impactProteniumPrefab.name, 1, _procProteniumSwapParticles);
        }

        if (showDifferentEffects)
        {
            _impactSuccessfulPrefab = node.impactSuccessful.prefab_E;
            _impactExplosionPrefab = node.impactExplosion.prefab_E;
            _impactShieldPrefab = node.impactShield.prefab_E;
            _impactFusionShieldPrefab = node.impactFusionShield.prefab_E;
        }
        else
        {
            _impactSuccessfulPrefab = node.impactSuccessful.prefab;
            _impactExplosionPrefab = node.impactExplosion.prefab;
            _impactShieldPrefab = node.impactShield.prefab;
            _impactFusionShieldPrefab = node.impactFusionShield.prefab;
        }

        // Environment and self impacts have no enemy variant, so their plain prefabs are used
        // either way.
        _impactEnvironmentPrefab = node.impactEnvironment.prefab;
        _impactSelfPrefab = node.impactSelf.prefab;

        // Pool entries are keyed by prefab name, the same key the New* methods later pass to
        // ObjectPool.Use.
        ObjectPool.Preallocate(_impactSuccessfulPrefab.name, 1, _procSuccessSwapParticles);
        ObjectPool.Preallocate(_impactExplosionPrefab.name, 1, _pcpFuseParticles);
        ObjectPool.Preallocate(_impactShieldPrefab.name, 1, _procShieldSwapParticles);
        ObjectPool.Preallocate(_impactFusionShieldPrefab.name, 1, _procFusionShieldSwapParticles);
        ObjectPool.Preallocate(_impactEnvironmentPrefab.name, 1, _prefabCreationMethodParticles);
        ObjectPool.Preallocate(_impactSelfPrefab.name, 1, _procSelfSwapParticles);

        // The audio pool is keyed by the integer 1 rather than by a name, and PlaySound uses the
        // same key.
        ObjectPool.Preallocate(1, 1, _prefabCreationMethodAudio);
    }

    void OnHitEnemy(IHitSomethingComponent obj, HitInfo info)
    {
        // Precondition: a node for info.weaponSubCategory has been added. The dictionary indexer
        // throws otherwise, and the same holds in every handler below.
        AeroflakWeaponEffectsNode node = _nodes[info.weaponSubCategory];

        bool showDifferentEffects = info.isEnemy;
        GameObject prefab;
        var hitPos = info.hitPos;
        var rot = info.rotation;

        // When HasGroundBelow finds ground within aeroflakStats.groundClearance, the
        // impactSuccessful effect is shown; otherwise the impactExplosion effect is shown.
        bool closeToTheGround = GameObjectUtils.HasGroundBelow(info.target, info.targetType, node.aeroflakStats.groundClearance, ShieldStats, EffectSettings);

        var clipIfGrounded = node.impactSuccessful;
        if (!closeToTheGround)
        {
            prefab = (showDifferentEffects) ? node.impactExplosion.prefab_E : node.impactExplosion.prefab;
            HitEnemySwapExplosion(NewExplosion(prefab), hitPos, rot);
        }
        else
        {
            prefab = (showDifferentEffects) ? clipIfGrounded.prefab_E : clipIfGrounded.prefab;
            HitEnemySwapExplosion(NewSuccesfulHit(prefab), hitPos, rot);
        }

        // The sound always comes from impactSuccessful, whichever visual was shown. For example,
        // with shooterIsMe false, isEnemy true and targetIsMe true, audioEventHitMe plays; the
        // same case with targetIsMe false plays audioEventEnemyHitOther.
        if (info.shooterIsMe)
            PlaySound(clipIfGrounded.audioEvent, info.hitPos);
        else if ((showDifferentEffects && info.targetIsMe))
            PlaySound(clipIfGrounded.audioEventHitMe, info.hitPos);
        else
            PlaySound(clipIfGrounded.audioEventEnemyHitOther, info.hitPos);
    }

    void OnHitEnemySplash(IHitSomethingComponent obj, HitInfo info)
    {
        AeroflakWeaponEffectsNode node = _nodes[info.weaponSubCategory];

        bool showDifferentEffects = info.isEnemy;
        var hitPos = info.hitPos;
        var rot = info.rotation;

        // Splash hits always use the explosion prefab and its audioEvent.
        var clip = node.impactExplosion;
        GameObject prefab = (showDifferentEffects) ? clip.prefab_E : clip.prefab;
        HitEnemySwapExplosion(NewExplosion(prefab), hitPos, rot);

        PlaySound(clip.audioEvent, hitPos);
    }

    void OnHitShield(IHitSomethingComponent obj, HitInfo info)
    {
        AeroflakWeaponEffectsNode node = _nodes[info.weaponSubCategory];

        bool showDifferentEffects = info.isEnemy;
        var hitPos = info.hitPos;
        var rot = info.rotation;

        var clip = node.impactShield;
        GameObject prefab = (showDifferentEffects) ? clip.prefab_E : clip.prefab;
        ShieldSwapExplosion(NewShield(prefab), hitPos, rot);

        string audioString;
        // The hit-me sound is used only when the shooter is an enemy and the target is the local
        // player; every other shield hit uses audioEvent.
        if (showDifferentEffects && info.targetIsMe)
            audioString = clip.audioEventHitMe;
        else
            audioString = clip.audioEvent;
        PlaySound(audioString, hitPos);
    }

    void OnHitSelf(IHitSomethingComponent obj, HitInfo info)
    {
        AeroflakWeaponEffectsNode node = _nodes[info.weaponSubCategory];

        var hitPos = info.hitPos;
        var rot = info.rotation;

        var clip = node.impactSelf;
        // Self hits never use the _E variant, whatever info.isEnemy holds.
        GameObject prefab = clip.prefab;
        SelfSwapExplosion(NewHitSelf(prefab), hitPos, rot);

        PlaySound(clip.audioEvent, hitPos);
    }

    void OnHitEnvironment(IHitSomethingComponent obj, HitInfo info)
    {
        AeroflakWeaponEffectsNode node = _nodes[info.weaponSubCategory];

        GameObject prefab;
        bool showDifferentEffects = info.isEnemy;
        var hitPos = info.hitPos;
        var rot = info.rotation;

        // With info.hit set, the explosion visual is shown, but the sound is
        // impactEnvironment.audioEvent in both branches.
        if (info.hit)
        {
            prefab = (showDifferentEffects) ? node.impactExplosion.prefab_E : node.impactExplosion.prefab;
            HitEnemySwapExplosion(NewExplosion(prefab), hitPos, rot);
        }
        else
        {
            prefab = node.impactEnvironment.prefab;
            HitEnviroSwapExplosion(NewHitEnviro(prefab), hitPos, rot);
        }
        
        PlaySound(node.impactEnvironment.audioEvent, hitPos);
    }

    void OnHitProtonium(IHitSomethingComponent obj, HitInfo info)
    {
        AeroflakWeaponEffectsNode node = _nodes[info.weaponSubCategory];

        bool showDifferentEffects = info.isEnemy;
        var hitPos = info.hitPos;
        var rot = info.rotation;

        // Protonium hits show only the visual; no sound is posted.
        var clip = node.impactProtonium;
        GameObject prefab = (showDifferentEffects) ? clip.prefab_E : clip.prefab;
        ProteniumSwapExplosion(NewProtenium(prefab), hitPos, rot);
    }

    void OnHitFusionShield(IHitSomethingComponent obj, HitInfo info)
    {
        AeroflakWeaponEffectsNode node = _nodes[info.weaponSubCategory];

        bool showDifferentEffects = info.isEnemy;
        var hitPos = info.hitPos;
        var rot = info.rotation;
        
        var clip = node.impactFusionShield;
        GameObject prefab = (showDifferentEffects) ? clip.prefab_E : clip.prefab;
        FusionShieldSwapExplosion(NewFusionShield(prefab), hitPos, rot);

        PlaySound(clip.audioEvent, info.hitPos);
    }

    /// <summary>
    /// A pooled instance is activated and then moved to the hit position and rotation. A null from
    /// the pool is skipped, so no effect appears.
    /// </summary>
    void HitEnemySwapExplosion(GameObject explosionPrefab, Vector3 position, Quaternion rotation)
    {
        if (explosionPrefab != null)
        {
            explosionPrefab.SetActive (true);
            explosionPrefab.transform.position = position;
            explosionPrefab.transform.rotation = rotation;
        }
    }

    void PlaySound (string audioEvent, Vector3 position)
    {
        // Null or empty event names skip the pool entirely, so a clip with no sound configured
        // takes no audio object.
        if (!string.IsNullOrEmpty(audioEvent))
        {
            GameObject ballSystem = ObjectPool.Use(1, _prefabCreationMethodAudio);
            ballSystem.SetActive(true);
            ballSystem.transform.position = position;
            // The pooled object, already moved to the hit position, is passed to Fabric as the
            // object the event plays on.
            EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, ballSystem);
        }
    }

    void ShieldSwapExplosion(GameObject shieldInstance, Vector3 position, Quaternion rotation)
    {
        // This and the other *SwapExplosion wrappers only forward to HitEnemySwapExplosion, so
        // every effect kind is placed the same way.
        HitEnemySwapExplosion(shieldInstance, position, rotation);
    }

    void SelfSwapExplosion(GameObject selfInstance, Vector3 position, Quaternion rotation)
    {
        HitEnemySwapExplosion(selfInstance, position, rotation);
    }

    void ProteniumSwapExplosion(GameObject proteniumInstance, Vector3 position, Quaternion rotation)
    {
        HitEnemySwapExplosion(proteniumInstance, position, rotation);
    }

    void HitEnviroSwapExplosion(GameObject environmentHitInstance, Vector3 position, Quaternion rotation)
    {
        HitEnemySwapExplosion(environmentHitInstance, position, rotation);
    }

    void FusionShieldSwapExplosion(GameObject explosionInstance, Vector3 position, Quaternion rotation)
    {
        HitEnemySwapExplosion(explosionInstance, position, rotation);
    }

    GameObject NewShield(GameObject explosionPrefab)
    {
        // The field is set before Use so that, if the pool must build a new instance,
        // _procShieldSwapParticles builds this prefab. Every New* method below follows the same
        // pattern.
        _impactShieldPrefab = explosionPrefab;

        return ObjectPool.Use(_impactShieldPrefab.name, _procShieldSwapParticles);
    }

    GameObject NewSuccesfulHit(GameObject explosionPrefab)
    {
        _impactSuccessfulPrefab = explosionPrefab;

        return ObjectPool.Use(_impactSuccessfulPrefab.name, _procSuccessSwapParticles);
    }

    GameObject NewExplosion(GameObject explosionPrefab)
    {
        _impactExplosionPrefab = explosionPrefab;

        return ObjectPool.Use(_impactExplosionPrefab.name, _pcpFuseParticles);
    }

    GameObject NewHitEnviro(GameObject window)
    {
        _impactEnvironmentPrefab = window;

        return ObjectPool.Use(_impactEnvironmentPrefab.name, _prefabCreationMethodParticles);
    }

    GameObject NewHitSelf(GameObject shrapnelPrefab)
    {
        _impactSelfPrefab = shrapnelPrefab;

        return ObjectPool.Use(_impactSelfPrefab.name, _procSelfSwapParticles);
    }

    GameObject NewProtenium(GameObject proteniumPrefab)
    {
        _impactProteniumPrefab = proteniumPrefab;

        return ObjectPool.Use(_impactProteniumPrefab.name, _procProteniumSwapParticles);
    }

    GameObject NewFusionShield(GameObject fusionShieldPrefab)
    {
        _impactFusionShieldPrefab = fusionShieldPrefab;

        return ObjectPool.Use(_impactFusionShieldPrefab.name, _procFusionShieldSwapParticles);
    }
}
