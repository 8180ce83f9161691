/*
 * Command that raises a map ping through the injected ping bus, using the position, ping type and
 * owner from the arguments given to Inject.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class PayloadCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
	[Inject]
	private PingEventBus PingBus
	{
		get
		{
			return this.pingBus;
		}
		set
		{
			this.pingBus = value;
		}
	}

	[Inject]
	private NameIdRegistry NameRegistry
	{
		get
		{
			return this.nameRegistry;
		}
		set
		{
			this.nameRegistry = value;
		}
	}

	public ICommand Inject(object pingArgs)
	{
		// The as cast yields null for any other argument type, so Inject must get MapPingEventArgs
		// before Execute runs.
		this.pingArgs = (pingArgs as MapPingEventArgs);
		return this;
	}

	public void Execute()
	{
		this.PingBus.RaisePing(this.pingArgs.position, this.pingArgs.pingType, this.pingArgs.owner);
	}

	private MapPingEventArgs pingArgs;

	private PingEventBus pingBus;

	private NameIdRegistry nameRegistry;
}
