using System;

/// <summary>
/// The game mode the player picked for the next battle; listeners hear each change.
/// </summary>
internal sealed class GameModeProvider
{
    public void SelectGameMode(GameModeType gameMode)
    {
        _gameMode = gameMode;
        _onGameModeChanged(gameMode);
    }

    public GameModeType GetGameMode()
    {
        return _gameMode;
    }

    public void AddGameModeChangedListener(Action<GameModeType> listener)
    {
        _onGameModeChanged += listener;
    }

    public void RemoveGameModeChangedListener(Action<GameModeType> listener)
    {
        _onGameModeChanged -= listener;
    }

    Action<GameModeType> _onGameModeChanged = delegate { };
    GameModeType _gameMode;
}
