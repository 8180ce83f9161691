using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Takes the player from the lobby into the match it was given: the world switcher loads the
/// match's level with the setup data.
/// </summary>
internal sealed class SessionConnectCommand : IInjectableCommand<MatchSetupData>, ICommand
{
	[Inject]
	public WorldSwitcher WorldSwitcher
	{
		private get
		{
			return this.worldSwitcher;
		}
		set
		{
			this.worldSwitcher = value;
		}
	}

	public ICommand Inject(MatchSetupData setupData)
	{
		this.setupData = setupData;
		return this;
	}

	public void Execute()
	{
		this.WorldSwitcher.SwitchToLevel(this.setupData);
	}

	private WorldSwitcher worldSwitcher;

	private MatchSetupData setupData;
}
