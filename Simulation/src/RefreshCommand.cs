/*
 * Command whose execution asks the platoon controller to fetch the platoon.
 */
using Svelto.IoC;

internal sealed class RefreshCommand : Svelto.Command.ICommand
{
	[Inject]
	internal PlatoonController MachineService
	{
		private get; set;
	}

	public void Execute()
	{
		MachineService.FetchPlatoon();
	}
}
