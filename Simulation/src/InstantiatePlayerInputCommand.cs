/*
 * Execute sends an InstantiatePlayerInput network event with a new BinaryPayload2 through the
 * injected sender, then pauses the injected WeaponAimReporter.
 */
using Svelto.Command;
using Svelto.IoC;

class InstantiatePlayerInputCommand : ICommand
{
    [Inject]
    public NetworkSender InputFactory { private get; set; }

    [Inject]
    public WeaponAimReporter PlayerPool { private get; set; }

    public void Execute()
    {      
        InputFactory.SendEvent(NetworkEvents.NetworkEvent.InstantiatePlayerInput, new BinaryPayload2());
        PlayerPool.Pause();
    }
}
