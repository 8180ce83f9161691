/*
 * Finds what a blast reaches: every machine (players), team base and fusion tower with a cube
 * inside the blast's radius, each with its cube nearest to the blast's centre and that cube's
 * distance (never more than the radius). The cube a direct hit struck counts at distance 0.
 */
using System.Collections.Generic;
using UnityEngine;

internal static class AreaDamageSolver
{
    public struct AreaDamageInput
    {
        public Vector3 center;
        public float radius;
    }

    public struct AreaDamageContext
    {
        public BoardService boardService;
        public RigidbodyRegistry rigidbodies;
        public TargetViewRegistry viewRegistry;
    }

    public struct AreaDamageEntry
    {
        public Cube cube;
        public float distance;
    }

    public struct AreaDamageResult
    {
        public Dictionary<int, AreaDamageEntry> players;
        public Dictionary<int, AreaDamageEntry> teamBases;
        public Dictionary<int, AreaDamageEntry> fusionTowers;
    }

    public static AreaDamageResult Solve(ref AreaDamageInput input, ref AreaDamageContext context)
    {
        var result = new AreaDamageResult
        {
            players = new Dictionary<int, AreaDamageEntry>(),
            teamBases = new Dictionary<int, AreaDamageEntry>(),
            fusionTowers = new Dictionary<int, AreaDamageEntry>()
        };

        Collider[] colliders = Physics.OverlapSphere(input.center, input.radius, PhysicsLayers.LAYER_FILTER_DAMAGE);
        for (int i = 0; i < colliders.Length; i++)
        {
            TargetType type = TargetRules.LayerToTargetType(colliders[i].gameObject.layer);
            Dictionary<int, AreaDamageEntry> entries = EntriesOf(ref result, type);
            GameObject root = GameObjectUtils.GetRootObject(colliders[i].transform);
            if (entries == null || context.boardService.HasTarget(type, root) == false)
                continue;

            int id = context.boardService.GetTargetId(type, root);
            Rigidbody body = context.rigidbodies.Get(type, id);
            Vector3 cubePosition = colliders[i].transform.position;
            Int3 cell = VoxelMath.ToGridCell(Quaternion.Inverse(body.rotation) * (cubePosition - body.position), type);
            PlacementInfo placement = context.viewRegistry.GetView(type, id).GetChunkData(cell);
            if (placement == null || placement.GetOwner() == null)
                continue;

            float distance = Mathf.Min(Vector3.Distance(input.center, cubePosition), input.radius);
            AreaDamageEntry entry;
            if (entries.TryGetValue(id, out entry) == false || distance < entry.distance)
                entries[id] = new AreaDamageEntry { cube = placement.GetOwner(), distance = distance };
        }

        return result;
    }

    public static AreaDamageResult Solve(ref AreaDamageInput input, ref AreaDamageContext context, ref HitResult hit)
    {
        AreaDamageResult result = Solve(ref input, ref context);

        Dictionary<int, AreaDamageEntry> entries = EntriesOf(ref result, hit.targetType);
        if (entries != null && hit.hitTargetMachineId >= 0)
        {
            PlacementInfo placement = context.viewRegistry.GetView(hit.targetType, hit.hitTargetMachineId).GetChunkData(hit.hitInfo.voxel);
            if (placement != null && placement.GetOwner() != null)
                entries[hit.hitTargetMachineId] = new AreaDamageEntry { cube = placement.GetOwner(), distance = 0f };
        }

        return result;
    }

    static Dictionary<int, AreaDamageEntry> EntriesOf(ref AreaDamageResult result, TargetType type)
    {
        switch (type)
        {
            case TargetType.Player:
                return result.players;
            case TargetType.TeamBase:
                return result.teamBases;
            case TargetType.FusionTower:
                return result.fusionTowers;
            default:
                return null;
        }
    }
}
