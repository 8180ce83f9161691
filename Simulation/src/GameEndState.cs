/*
 * Holds whether a game has ended and with which result; SetResult marks it ended, while
 * SetHasEnded changes only the flag and leaves the last result in place.
 */
using Simulation;

internal sealed class GameEndState
{
    bool _hasEnded;
    GameStateResult _result;

    public GameEndState()
    {
    }

    public bool GetHasEnded()
    {
        return _hasEnded;
    }

    public bool GetIsNotQuit()
    {
        return _result != GameStateResult.Quit;
    }

    public string GetResultName()
    {
        return _result.ToString();
    }

    public void SetHasEnded(bool hasEnded)
    {
        _hasEnded = hasEnded;
    }

    public void SetResult(GameStateResult result)
    {
        _hasEnded = true;
        _result = result;
    }
}
