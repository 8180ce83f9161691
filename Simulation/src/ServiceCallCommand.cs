/*
 * A command whose Execute only calls MarkReady on the injected gameplay event listener, which must
 * be injected before Execute runs.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ServiceCallCommand : ICommand
{
	[Inject]
	internal GameplayEventListener Handler
	{
		private get
		{
			return this.handler;
		}
		set
		{
			this.handler = value;
		}
	}

	public void Execute()
	{
		this.Handler.MarkReady();
	}

	private GameplayEventListener handler;
}
