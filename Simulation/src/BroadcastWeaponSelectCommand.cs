/*
 * Command that relays a player's weapon selection over the network: Inject stores the payload,
 * then Execute sends it with the BroadcastWeaponSelect event.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class BroadcastWeaponSelectCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
  private WeaponSelectionData weaponSelection;

  private NetworkEventDispatcher3 networkSender;

  [Inject]
  public NetworkEventDispatcher3 NetworkSender {
    private get
    {
      return this.networkSender;
    }
    set
    {
      this.networkSender = value;
    }
  }

  public ICommand Inject (object payload)
  {
    // A payload of another type leaves this null, and Execute then dereferences it.
    this.weaponSelection = (payload as WeaponSelectionData);
    return this;
  }

  public void Execute ()
  {
    this.NetworkSender.RelayEventToPlayer(NetworkEvents.NetworkEvent.BroadcastWeaponSelect, this.weaponSelection.Value, this.weaponSelection);
  }
}
