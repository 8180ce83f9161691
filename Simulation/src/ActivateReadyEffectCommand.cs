/*
 * Command that takes a ModuleMessage and sends it as an ActivateReadyEffect network event to the
 * player at the message's slot index.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ActivateReadyEffectCommand : IInjectableCommand<object>
{
	ModuleMessage parameters;

	[Inject] internal NetworkEventDispatcher3 EventDispatcher { private get; set; }

	ICommand IInjectableCommand<object>.Inject(object parameters)
	{
		// If the argument is not a ModuleMessage, parameters is null and Execute then fails when
		// it reads SlotIndex.
		this.parameters = parameters as ModuleMessage;

		return this;
	}

	void ICommand.Execute()
	{
		EventDispatcher.SendEventToPlayer(NetworkEvents.NetworkEvent.ActivateReadyEffect, parameters.SlotIndex, parameters);
	}
}
