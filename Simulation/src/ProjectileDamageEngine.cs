using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Deals what the laser, rail and nano projectiles hit, once ProjectileHitEngine signals their
/// damage: each machine struck (up to the shot's hit depth) loses the cubes the shot's damage
/// reaches, sent as the plasma's are; a nano shot heals an ally's cubes from the one it struck
/// instead. Only the shooter's client (or the AI's host) deals it, so each hit counts once.
/// </summary>
sealed class ProjectileDamageEngine : INodeEngine<INode>, IDependencyAware
{
    [Inject]
    internal TargetViewRegistry TargetResolver { get; private set; }
    [Inject]
    internal RigidbodyRegistry MachineBodies { get; private set; }
    [Inject]
    internal CallbackRegistry DamageCalculator { get; private set; }
    [Inject]
    internal ShieldTargetRegistry HealerRegistry { get; private set; }
    [Inject]
    internal CommandFactory2 CommandBuilder { get; private set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        _fireWeaponCommand = CommandBuilder.Build<FireWeaponCommand>();
        _fireAtBaseCommand = CommandBuilder.Build<FireWeaponAtBaseCommand>();
        _fusionTowerDamageCommand = CommandBuilder.Build<FusionTowerDamageCommand>();
        _healAllyCommand = CommandBuilder.Build<HealAllyCommand>();
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(LaserProjectileNode), typeof(RailProjectileNode), typeof(NanoProjectileNode) };
    }

    public void Add(INode node)
    {
        var projectileNode = (ProjectileNode)node;
        projectileNode.weaponDamageComponent.weaponDamage.observers += OnWeaponDamage;
        _nodes.Add(projectileNode.ID, projectileNode);
    }

    public void Remove(INode node)
    {
        var projectileNode = (ProjectileNode)node;
        projectileNode.weaponDamageComponent.weaponDamage.observers -= OnWeaponDamage;
        _nodes.Remove(projectileNode.ID);
    }

    void OnWeaponDamage(IWeaponDamageComponent damage, int projectileId)
    {
        ProjectileNode node;
        if (!_nodes.TryGetValue(projectileId, out node) || !node.projectileOwnerComponent.reportDamage)
        {
            return;
        }

        bool heals = node.weaponSubcategory.weaponSubCategory.weaponCategory == WeaponCategory.NanoBeam;
        for (int i = 0; i < damage.numHits; i++)
        {
            HitResult hit = damage.hitResults[i];
            if (!TargetRules.IsMachine(hit.targetType) || hit.hitSelf || hit.hitOwnBase || !TargetResolver.HasView(hit.targetType, hit.hitTargetMachineId))
            {
                continue;
            }

            IWorldGrid grid = TargetResolver.GetView(hit.targetType, hit.hitTargetMachineId);
            Cube hitCube = BoundsCalculator.GetCube(hit.hitInfo.voxel, grid);
            if (!hit.hitAlly)
            {
                Dictionary<Cube, int> damaged = DamageCalculator.ApplyDamageToCubes(hitCube, node.projectileDamageStats.damage, node.projectileDamageStats, grid, MachineBodies.Get(hit.targetType, hit.hitTargetMachineId), hit.targetType);
                _chunks.Clear();
                DamageCalculator.FindParentSafeCubes(hit.hitTargetMachineId, damaged, ref _chunks, hit.targetType, grid);
                SendDamage(node, ref hit);
            }
            else if (heals && hit.targetType == TargetType.Player)
            {
                Heal(node, ref hit, hitCube);
            }
        }
    }

    void SendDamage(ProjectileNode node, ref HitResult hit)
    {
        if (_chunks.Count == 0)
        {
            return;
        }

        Vector3 cubePosition = VoxelMath.GetWorldPosition(_chunks[0].Position, MachineBodies.Get(hit.targetType, hit.hitTargetMachineId), hit.targetType);
        _damageData.Fill(node.projectileMovementStats.startPosition, hit.hitPoint, hit.hitPoint - cubePosition, hit.normal, node.projectileOwnerComponent.machineId,
                         node.weaponSubcategory.weaponSubCategory, _chunks, MachineRegistry.GetElapsedSeconds());
        if (hit.targetType == TargetType.Player)
        {
            _fireWeaponCommand.Inject(_damageData).Execute();
        }
        else if (hit.targetType == TargetType.TeamBase)
        {
            _fireAtBaseCommand.Inject(_damageData).Execute();
        }
        else
        {
            _fusionTowerDamageCommand.Inject(_damageData).Execute();
        }
    }

    void Heal(ProjectileNode node, ref HitResult hit, Cube hitCube)
    {
        _tilesToHeal.Clear();
        HealerRegistry.GetTilesToHeal(TargetType.Player, hit.hitTargetMachineId, hitCube, node.projectileDamageStats.damage, ref _tilesToHeal);
        if (_tilesToHeal.Count == 0)
        {
            return;
        }

        var healed = new List<ChunkInfo>();
        HealerRegistry.BuildHealingList(hit.hitTargetMachineId, _tilesToHeal, healed);
        var message = new TargetedSkillMessage();
        message.Initialize(hit.hitTargetMachineId, node.projectileOwnerComponent.machineId, node.projectileOwnerComponent.ownerId, healed, TargetType.Player, MachineRegistry.GetElapsedSeconds());
        _healAllyCommand.Inject(message).Execute();
    }

    readonly Dictionary<int, ProjectileNode> _nodes = new Dictionary<int, ProjectileNode>();
    readonly DamageData _damageData = new DamageData();
    List<ChunkInfo> _chunks = new List<ChunkInfo>();
    Dictionary<Cube, int> _tilesToHeal = new Dictionary<Cube, int>();
    FireWeaponCommand _fireWeaponCommand;
    FireWeaponAtBaseCommand _fireAtBaseCommand;
    FusionTowerDamageCommand _fusionTowerDamageCommand;
    HealAllyCommand _healAllyCommand;
}
