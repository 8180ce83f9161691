using Fabric;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows pooled impact effects and plays impact sounds where laser shots hit, for the weapons of
/// its weapon category: the local player's and AI's hits come from the weapons' hit signals, other
/// players' hits through the hit bus. Each target kind has its effect (enemies' weapons use the
/// enemy variants) and sound.
/// </summary>
internal class LaserWeaponEffectsEngine : INodeEngine<INode>, IWaitForFrameworkDestruction
{
    public LaserWeaponEffectsEngine(ActionHub events) : this(events, WeaponCategory.LaserCannon)
    {
    }

    protected LaserWeaponEffectsEngine(ActionHub events, WeaponCategory weaponCategory)
    {
        _weaponCategory = weaponCategory;
        _createEffect = () => Pool.AddRecycleOnDisableForParticles(_effectPrefab, true, true);
        _actionHub = events;
        _actionHub.AddAction<HitInfo>(OnHit);
    }

    [Inject]
    internal GameObjectPool Pool { private get; set; }

    public void OnFrameworkDestroyed()
    {
        _actionHub.RemoveAction<HitInfo>(OnHit);
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(LaserWeaponEffectsNode) };
    }

    public void Add(INode obj)
    {
        var node = (LaserWeaponEffectsNode)obj;
        if (node.weaponSubcategory.weaponSubCategory.weaponCategory != _weaponCategory)
            return;

        _effectNodes[node.weaponSubcategory.weaponSubCategory] = node;
        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
            SubscribeHits(node.hitSomethingComponent, true);
    }

    public void Remove(INode obj)
    {
        var node = (LaserWeaponEffectsNode)obj;
        if (node.weaponSubcategory.weaponSubCategory.weaponCategory != _weaponCategory)
            return;

        _effectNodes.Remove(node.weaponSubcategory.weaponSubCategory);
        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
            SubscribeHits(node.hitSomethingComponent, false);
    }

    void SubscribeHits(IHitSomethingComponent hits, bool subscribe)
    {
        Action<IHitSomethingComponent, HitInfo> handler = OnWeaponHit;
        var dispatchers = new[] { hits.hitEnemy, hits.hitAlly, hits.hitShield, hits.hitSelf, hits.hitEnvironment, hits.hitProtonium, hits.hitFusionShield };
        foreach (var dispatcher in dispatchers)
        {
            if (subscribe)
                dispatcher.observers += handler;
            else
                dispatcher.observers -= handler;
        }
    }

    void OnWeaponHit(IHitSomethingComponent hits, HitInfo hit)
    {
        OnHit(hit);
    }

    void OnHit(HitInfo hit)
    {
        LaserWeaponEffectsNode node;
        if (_effectNodes.TryGetValue(hit.weaponSubCategory, out node) == false)
            return;

        ILaserWeaponHitVFX effects = node.hitEffects;
        ILaserWeaponAudio audio = node.hitAudio;
        GameObject prefab;
        string sound;

        if (hit.hitSelf)
        {
            prefab = effects.impactPrefab;
            sound = audio.audioImpactSelf;
        }
        else
        {
            switch (hit.targetType)
            {
                case TargetType.Player:
                    prefab = hit.isEnemy ? effects.successfulImpactPrefabEnemy : effects.successfulImpactPrefab;
                    if (hit.hitElectroplate)
                        sound = hit.shooterIsMe ? audio.audioImpactFeedbackElectroplate : audio.audioImpactElectroplate;
                    else
                        sound = hit.targetIsMe ? audio.audioImpactPlayerCube : audio.audioImpactCube;
                    break;
                case TargetType.TeamBase:
                case TargetType.FusionTower:
                    prefab = hit.isEnemy ? effects.protoniumHitPrefabEnemy : effects.protoniumHitPrefab;
                    sound = audio.audioImpactCube;
                    break;
                case TargetType.FusionShield:
                    prefab = hit.isEnemy ? effects.fusionShieldHitPrefabEneny : effects.fusionShieldHitPrefab;
                    sound = audio.audioImpactFusionShield;
                    break;
                default:
                    prefab = effects.impactPrefab;
                    sound = audio.audioImpactMiss;
                    break;
            }
        }

        if (prefab == null)
            return;

        _effectPrefab = prefab;
        GameObject effect = Pool.Use(prefab.name, _createEffect);
        effect.transform.position = hit.hitPos;
        effect.transform.rotation = hit.rotation;
        effect.SetActive(true);
        EventManager.Instance.PostEvent(sound, EventAction.PlaySound, effect);
    }

    readonly WeaponCategory _weaponCategory;
    readonly ActionHub _actionHub;
    readonly Func<GameObject> _createEffect;
    readonly Dictionary<WeaponSubCategory, LaserWeaponEffectsNode> _effectNodes = new Dictionary<WeaponSubCategory, LaserWeaponEffectsNode>();
    GameObject _effectPrefab;
}
