using Svelto.Context;

/// <summary>
/// The platoon the garage lobby shows: each platoon update refreshes it, and the scene's end
/// drops it.
/// </summary>
internal sealed class LobbyScreen : IWaitForFrameworkDestruction
{
    public void Refresh(Party party)
    {
        _party = party;
    }

    public void OnFrameworkDestroyed()
    {
        _party = null;
    }

    Party _party;
}
