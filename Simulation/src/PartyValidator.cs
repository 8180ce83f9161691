using Svelto.Context;

/// <summary>
/// The status reporter of the lobby: once the framework is up it writes the status file, and each
/// squad the platoon controller sets up is written to it.
/// </summary>
internal sealed class PartyValidator : GameStatusReporter, IWaitForFrameworkInitialization
{
	public void OnFrameworkInitialized()
	{
		Initialize();
	}

	public void Validate(Party party)
	{
		UpdateStatus(party);
	}

	protected override string GetCurrentScreenName()
	{
		return GameScreen.Lobby.ToString();
	}
}
