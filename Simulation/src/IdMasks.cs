/// <summary>
/// Keeps the id's top eight bits, cast to a table kind.
/// </summary>
static class IdMasks
{
    public static TokenTableKind GetCategoryMask(int id)
    {
        return (TokenTableKind)(id & -16777216);
    }
}
