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
		this.Handler.__n4e17434dddc02ffc0893cba9();
	}

	private GameplayEventListener handler;
}
