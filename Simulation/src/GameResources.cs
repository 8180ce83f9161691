/*
 * Names of the prefabs built by name. The names are not in the sources; each stands for itself
 * and, like every prefab name, is an opaque token to the object factory.
 */
internal static class GameResources
{
    public const string LoadingUI = nameof(LoadingUI);
}
