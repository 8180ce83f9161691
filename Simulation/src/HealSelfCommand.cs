/*
 * Sends the position packet given to Inject to the injected network sender as a HealSelf event;
 * Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;
using NetworkEvents;

internal sealed class HealSelfCommand : IInjectableCommand<object>
{
  private PositionPacket _repairCommandProperties;

  [Inject]
  public NetworkSender EventBus
  {
    private get; set;
  }

  public ICommand Inject(object options)
  {
    _repairCommandProperties = options as PositionPacket;

    return this;
  }

  public void Execute()
  {
    EventBus.SendEvent(NetworkEvent.HealSelf, _repairCommandProperties);
  }
}
