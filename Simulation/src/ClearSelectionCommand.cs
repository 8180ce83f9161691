/*
 * Command that resets the injected cube stats tracker when it runs.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ClearSelectionCommand : ICommand
{
	[Inject]
	internal ICubeStatsTracker   MachineService   { private get; set; }

	public void Execute()
	{
		MachineService.Reset();
	}
}
