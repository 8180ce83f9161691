/*
 * Handles a client leaving the world. Inject stores the value that identifies the leaving target,
 * and Execute uses that value to check the target registry and remove the target's machine
 * updater.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ClientExitWorldHandler : IInjectableCommand<object>, IInjectableCommand, ICommand
{
  private ValueSerializer _valueSerializer;
  private NetworkSender _networkSender;
  private TargetRegistry _targetRegistry;
  private MachineUpdaterRegistry _machineUpdaterRegistry;

  [Inject]
  public NetworkSender NetworkSender
  {
    private get
    {
      return _networkSender;
    }
    set
    {
      _networkSender = value;
    }
  }

  [Inject]
  public TargetRegistry TargetRegistry
  {
    private get
    {
      return _targetRegistry;
    }
    set
    {
      _targetRegistry = value;
    }
  }

  [Inject]
  public MachineUpdaterRegistry MachineUpdaterRegistry
  {
    get
    {
      return _machineUpdaterRegistry;
    }
    set
    {
      _machineUpdaterRegistry = value;
    }
  }

  public ICommand Inject(object a)
  {
    // Inject must run before Execute, and the argument must be a ValueSerializer; any other object
    // leaves this field null.
    _valueSerializer = a as ValueSerializer;
    return (ICommand) this;
  }

  /// <summary>
  /// Only non-player targets lose their machine updater; player exits are ignored here.
  /// </summary>
  public void Execute()
  {
    if (TargetRegistry.IsPlayer(TargetType.Player, _valueSerializer.Value))
      return;
    MachineUpdaterRegistry.RemoveUpdater(_valueSerializer.Value);
  }
}
