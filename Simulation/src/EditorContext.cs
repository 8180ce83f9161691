/// <summary>
/// Binds MainLevel as the root of a UnityContext and adds no members of its own.
/// </summary>
public sealed class EditorContext : UnityContext<MainLevel>
{
    public EditorContext()
    {
    }
}
