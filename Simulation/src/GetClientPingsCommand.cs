/*
 * Sends ping arguments back to one client. Inject takes ClientPingEventArgs and copies Value into
 * ReturnFlag, then Execute sends that same object to ClientId as a GetClientPings event.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class GetClientPingsCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	[Inject]
	public NetworkEventDispatcher3 NetworkService { private get; set; }

	public Svelto.Command.ICommand Inject(object dependency)
	{
		this.pingArgs = (dependency as ClientPingEventArgs);
		this.pingArgs.ReturnFlag = this.pingArgs.Value;
		return this;
	}

	public void Execute()
	{
		this.NetworkService.SendEventToPlayer(NetworkEvents.NetworkEvent.GetClientPings, this.pingArgs.ClientId, this.pingArgs);
	}

	private ClientPingEventArgs pingArgs;
}
