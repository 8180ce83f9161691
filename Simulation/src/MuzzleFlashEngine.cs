using Simulation;
using Svelto.ES;
using Svelto.IoC;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a pooled muzzle flash at a weapon's active muzzle when it fires, following the barrel;
/// enemies' weapons use their enemy flash when they have one.
/// </summary>
internal sealed class MuzzleFlashEngine : INodeEngine<INode>
{
    public MuzzleFlashEngine()
    {
        _createMuzzleFlash = () => Pool.AddRecycleOnDisableForGameObject(_muzzleFlashPrefab, true, true);
    }

    [Inject]
    internal GameObjectPool Pool { private get; set; }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(MuzzleFlashNode) };
    }

    public void Add(INode node)
    {
        var flashNode = (MuzzleFlashNode)node;
        _nodes.Add(flashNode.ID, flashNode);
        flashNode.shootingComponent.shotIsGoingTobeFired.observers += OnShot;
    }

    public void Remove(INode node)
    {
        var flashNode = (MuzzleFlashNode)node;
        _nodes.Remove(flashNode.ID);
        flashNode.shootingComponent.shotIsGoingTobeFired.observers -= OnShot;
    }

    void OnShot(IShootingComponent shooting, int weaponId)
    {
        MuzzleFlashNode node;
        if (_nodes.TryGetValue(weaponId, out node) == false)
            return;

        IWeaponMuzzleFlash muzzleFlash = node.muzzleFlashComponent;
        _muzzleFlashPrefab = node.weaponOwner.isEnemy && muzzleFlash.muzzleFlashPrefabEnemy != null
                             ? muzzleFlash.muzzleFlashPrefabEnemy : muzzleFlash.muzzleFlashPrefab;
        if (_muzzleFlashPrefab == null)
            return;

        GameObject flash = Pool.Use(_muzzleFlashPrefab.name, _createMuzzleFlash);
        Transform flashTransform = flash.transform;

        flash.SetActive(true);
        flashTransform.parent = node.weaponRotationTransforms.verticalTransform;
        flashTransform.localRotation = Quaternion.identity;
        flashTransform.position = muzzleFlash.muzzleFlashLocations[muzzleFlash.activeMuzzleFlash].position;
    }

    readonly Func<GameObject> _createMuzzleFlash;
    readonly Dictionary<int, MuzzleFlashNode> _nodes = new Dictionary<int, MuzzleFlashNode>();
    GameObject _muzzleFlashPrefab;
}
