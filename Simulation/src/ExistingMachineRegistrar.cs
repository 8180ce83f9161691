/*
 * A command that spawns a remote machine from saved data: Inject stores the MachineSaveData and
 * Execute passes all of its fields to SpawnRemoteMachine.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class ExistingMachineRegistrar : RemoteMachineSpawner, IInjectableCommand<object>, IInjectableCommand, ICommand
{
  private MachineSaveData _machineSaveData;

  public ICommand Inject(object a)
  {
    // An argument of another type becomes null through the as cast, and Execute then throws, so
    // Inject must receive MachineSaveData before Execute runs.
    _machineSaveData = a as MachineSaveData;
    return (ICommand) this;
  }

  public void Execute()
  {
    SpawnRemoteMachine(_machineSaveData.OwnerId, _machineSaveData.MachineType, _machineSaveData.ComponentValues, _machineSaveData.Position, _machineSaveData.Rotation, _machineSaveData.Label, _machineSaveData.Health);
  }
}
