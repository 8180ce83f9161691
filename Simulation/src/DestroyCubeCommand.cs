#pragma warning disable 109
		 
/// <summary>
/// Forwards DamageData as a DestroyCube network event, but only while the gate is open; otherwise
/// it is dropped.
/// </summary>
internal sealed class DestroyCubeCommand : global::Svelto.Command.IInjectableCommand<object>, global::Svelto.Command.Dispatcher.IInjectableCommand, global::Svelto.Command.ICommand
{
    private global::DamageData damageData;

    [Svelto.IoC.Inject]
    public global::WorldSwitchGate NetworkState
    {
        private get;
        set;
    }

    [Svelto.IoC.Inject]
    public global::NetworkEventDispatcher3 EventDispatcher
    {
        private get;
        set;
    }

    public global::Svelto.Command.ICommand Inject( object obj )
    {
        // A non-DamageData argument becomes null and is still dispatched.
        global::DamageData data = obj as global::DamageData;
		this.damageData = data;
		return this;
    }

    public void Execute()
    {
        if (NetworkState.IsOpen())
		{
		    EventDispatcher.SendEvent( NetworkEvents.NetworkEvent.DestroyCube, this.damageData );
		}
    }
}
