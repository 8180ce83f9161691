/*
 * While displayConnectedCubes is on, each frame draws debug lines from this object's position.
 * Magenta lines go to every child node of the cube at this grid cell. Green lines show each
 * connection point's offset and direction, rotated by the owner's orientation. The injected
 * machineMap must be set before Update runs.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class DebugTestConnectionPoints : MonoBehaviour
{
    public bool displayConnectedCubes;

    private Transform T;

    [Inject]
    internal IWorldGrid machineMap { private get; set; }

    void Awake()
    {
        T = transform;
    }

    void Update()
    {
        if (displayConnectedCubes)
        {
            Vector3 start = T.position;

            // Player is used while a world is active; otherwise the target type comes from the
            // object's layer and is passed to the cell lookup.
            TargetType layer = TargetType.Player;

            if (!WorldSwitcher.IsWorldActive)
                layer = TargetRules.LayerToTargetType(T.gameObject.layer);

            Int3 coord = VoxelMath.ToGridCell(start, layer);

            var machine = machineMap.GetChunkData(coord);

            var rot = OrientationCodec.GetOrientation(machine.GetOwner().rotationIndex);

            var connections = machine.GetOwner().GetNode().GetChildren();

            for (int i = 0; i < connections.Count; i++)
            {
                var connection = connections[i];

                var endPt = VoxelMath.ToWorldScale(connection.GetElement().gridPosition, TargetType.Player);

                // Shifts the end by half a cell on each axis, in world scale, so the line aims at
                // the cell's middle.
                endPt += VoxelMath.ToWorldScale((Vector3.one * 0.5f), TargetType.Player);

                Debug.DrawLine(start, endPt, Color.magenta, 0f, false);
            }

            var connectionPointses = machine.GetOwner().GetNode().GetConnectionList();

            for (int i = 0; i < connectionPointses.Count; i++)
            {
                var connectionPoints = connectionPointses[i];

                //I want to see the real connection points
                var endPt = VoxelMath.ToWorldScale(rot * connectionPoints.offset, TargetType.Player);

                var direction = VoxelMath.ToWorldScale(rot * connectionPoints.direction, TargetType.Player);

                // The first line shows the rotated offset, and the second continues along the
                // rotated direction; duration 0 draws for one frame, and false skips depth
                // testing.
                Debug.DrawLine(start, start + endPt, Color.green, 0f, false);
                Debug.DrawLine(start + endPt, start + endPt + direction, Color.green, 0f, false);
            }
        }
    }
}
