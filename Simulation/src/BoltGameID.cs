/// <summary>
/// Keys the game shares with its servers: room data keys, a lobby message type and string-table
/// keys of error texts. Each is an opaque token, its own name as text.
/// </summary>
internal static class BoltGameID
{
    public const string GameModeType = nameof(GameModeType);
    public const string RefreshTime = nameof(RefreshTime);
    public const string ClosedAndPrivated = nameof(ClosedAndPrivated);
    public const string CubeConnectedPlayerDataKey = nameof(CubeConnectedPlayerDataKey);
    public const string GetHighDefImagesAsMarketPlacePicture = nameof(GetHighDefImagesAsMarketPlacePicture);
    public const string PictureMarketplace = nameof(PictureMarketplace);
    public const string NetworkServiceSet = nameof(NetworkServiceSet);
    public const string Rooms = nameof(Rooms);
    public const string NetworkLevelSet = nameof(NetworkLevelSet);
}
