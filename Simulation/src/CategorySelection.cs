/// <summary>
/// Holds the selected cube category, starting at Chassis.
/// </summary>
internal sealed class CategorySelection
{
    public CubeCategory category = CubeCategory.Chassis;
}
