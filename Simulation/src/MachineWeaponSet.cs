/// <summary>
/// A built machine's structure: the building-graph node of its root cube and the collider groups
/// built from the links between its cubes.
/// </summary>
internal sealed class MachineWeaponSet
{
    public BuildingNode rootNode;
    public PhysicsColliderCache graphRoot;

    /// <summary>
    /// Links one way, from node to neighbour through the given connection point; a link both ways
    /// takes a call for each side.
    /// </summary>
    public static void LinkNodes(BuildingNode node, BuildingNode neighbour, ConnectionPoint point)
    {
        node.AddConnection(neighbour, point);
    }
}
