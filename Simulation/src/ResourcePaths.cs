/// <summary>
/// Names of prefabs the game builds by path, grouped by feature. Each name is an opaque token the
/// game-object factory resolves.
/// </summary>
internal static class ResourcePaths
{
    internal static class GalaxyCash
    {
        public const string LOADING_SCREEN_ICON_PATH = nameof(GalaxyCash) + "/" + nameof(LOADING_SCREEN_ICON_PATH);
        public const string SHOP_DOWN_DIALOGUE_PATH = nameof(GalaxyCash) + "/" + nameof(SHOP_DOWN_DIALOGUE_PATH);
    }
}
