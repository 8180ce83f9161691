using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Leaves the current world for the garage: starts the world switch, at once when given true,
/// otherwise after the switcher's delay.
/// </summary>
internal sealed class ConfirmCommand : IInjectableCommand<bool>, ICommand
{
	private bool instant;

	[Inject]
	internal WorldSwitcher WorldSwitcher
	{
		private get;
		set;
	}

	public ICommand Inject(bool parameter)
	{
		this.instant = parameter;
		return this;
	}

	public void Execute()
	{
		this.WorldSwitcher.StartSwitch(this.instant);
	}
}
