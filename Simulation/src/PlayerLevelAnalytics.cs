using UnityEngine;

internal partial class PlayerLevelAnalytics : IDependencyAware
{
    protected Svelto.DataStructures.ReadOnlyDictionary<string, AssetHandle> loadedAssets;

    [Svelto.IoC.Inject]
    public IPlayerLevel PlayerLevel { private get; set; }

    [Svelto.IoC.Inject]
    public IPlayerLevelAdvancementController LevelAdvancement { private get; set; }

    [Svelto.IoC.Inject]
    public IConnectionProvider Channel { get; set; }

    [Svelto.IoC.Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory RequestFactory { private get; set; }

    [Svelto.IoC.Inject]
    public LocalServiceFactory Profiles { private get; set; }

    [Svelto.IoC.Inject]
    public TargetRegistry AppState { get; set; }

    public PlayerLevelAnalytics()
    {
    }

    /// <summary>
    /// Player info is sent only after the asset list arrives, so the first transaction is never
    /// committed before that callback.
    /// </summary>
    public virtual void OnDependenciesInjected()
    {
        Channel.RequestRoomList((Svelto.DataStructures.ReadOnlyDictionary<string, AssetHandle> assets) =>
        {
            loadedAssets = assets;
            SendPlayerInfo();
        });
    }

    /// <summary>
    /// Both handlers unregister themselves after one call, so level and progress are each reported
    /// once per SendPlayerInfo.
    /// </summary>
    protected void SendPlayerInfo()
    {
        PlayerLevel.OnPlayerLevelChanged(HandlePlayerLevelChanged);
        LevelAdvancement.OnPlayerLevelProgressChanged(HandleLevelProgressChanged);

        GameModeType gameMode = WorldSwitcher.GetGameMode();

        // Keys set between begin and commit are sent as one transaction; a SetInfoKey outside this
        // pair would not be grouped with the others.
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(Channel.GetNativeHandle());
        SetInfoKey(AnalyticsKeys.PlayerCategory, AnalyticsKeys.PlayerNameKey, ServiceLocator.GetInstance().GetUserName());
        SetInfoKey(AnalyticsKeys.SessionCategory, AnalyticsKeys.GameModeKey, gameMode.ToString());
        SetInfoKey(AnalyticsKeys.SessionCategory, AnalyticsKeys.SessionLevelKey, Application.loadedLevelName);
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(Channel.GetNativeHandle());
    }

    protected void SetInfoKey(string category, string key, string value)
    {
        // The length passed natively is the character count of the round-tripped string, so the
        // value and its length always come from the same string.
        string encoded = GameObjectUtils.RoundTripUtf8(value);
        uint length = (uint)encoded.Length;
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_set_info_key(Channel.GetNativeHandle(), category, key, length, encoded);
    }

    void HandlePlayerLevelChanged(uint level)
    {
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(Channel.GetNativeHandle());
        SetInfoKey(AnalyticsKeys.PlayerCategory, AnalyticsKeys.PlayerLevelKey, level.ToString());
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(Channel.GetNativeHandle());
        // Unregistering here makes this a one-shot report; later level changes go unreported until
        // SendPlayerInfo registers again.
        PlayerLevel.UnregisterOnPlayerLevelChanged(HandlePlayerLevelChanged);
    }

    void HandleLevelProgressChanged(float progress)
    {
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(Channel.GetNativeHandle());
        // float.ToString uses the current culture, so the decimal separator in the sent value can
        // differ between machines.
        SetInfoKey(AnalyticsKeys.PlayerCategory, AnalyticsKeys.PlayerProgressKey, progress.ToString());
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(Channel.GetNativeHandle());
        LevelAdvancement.RemovePlayerLevelProgressChanged(HandleLevelProgressChanged);
    }
}
