/*
 * Takes WeaponSelectionData and, when executed, sends it as a weapon-select network event through
 * the injected sender; an argument of any other type is sent as null.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.Context;

sealed class WeaponSelectCommand : IInjectableCommand<object>, IInjectableCommand
{
	WeaponSelectionData selection;

	[Svelto.IoC.Inject]
	public NetworkSender Dispatcher { private get; set;}

	public ICommand Inject(object data)
	{
		selection = data as WeaponSelectionData;
		return this;
	}

	public void Execute()
	{
		Dispatcher.SendEvent(NetworkEvents.NetworkEvent.WeaponSelect, selection);
	}
}
