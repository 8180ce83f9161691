/// <summary>
/// Holds one match setup: name, enabled flag, game mode, player cap and rules snapshot. The
/// constructor routes each argument through a private setter, so the fields are set only during
/// construction and exposed through getters. No argument is checked, so a null name or rules value
/// and a zero player cap are stored as given.
/// </summary>
internal sealed class MatchSetupData {
    private string name;
    private bool enabled;
    private GameModeType gameMode;
    private uint maxPlayers;
    private InputSnapshot rules;
    public MatchSetupData(string name, bool enabled, GameModeType gameMode, uint maxPlayers, InputSnapshot rules) {
        SetName(name);
        SetEnabled(enabled);
        SetGameMode(gameMode);
        SetMaxPlayers(maxPlayers);
        SetRules(rules);
    }
    public string GetName() {
        return name;
    }
    private void SetName(string value) {
        name = value;
    }
    public bool IsEnabled() {
        return enabled;
    }
    private void SetEnabled(bool value) {
        enabled = value;
    }
    public GameModeType GetGameMode() {
        return gameMode;
    }
    private void SetGameMode(GameModeType value) {
        gameMode = value;
    }
    public uint GetMaxPlayers() {
        return maxPlayers;
    }
    private void SetMaxPlayers(uint value) {
        maxPlayers = value;
    }
    public InputSnapshot GetRules() {
        return rules;
    }
    private void SetRules(InputSnapshot value) {
        rules = value;
    }
}
