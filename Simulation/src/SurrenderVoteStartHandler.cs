/*
 * A command that applies a snapshot to the injected progress timer: Inject stores a
 * BoolListSnapshot, and Execute passes the snapshot's version to Tick and its flags to
 * ProcessItems.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class SurrenderVoteStartHandler : IInjectableCommand<object>, IInjectableCommand, ICommand
{
  private BoolListSnapshot _snapshot;
  private ProgressTimer _progressTimer;

  [Inject]
  internal ProgressTimer ProgressTimer
  {
    private get
    {
      return _progressTimer;
    }
    set
    {
      _progressTimer = value;
    }
  }

  public ICommand Inject(object a)
  {
    // Any other argument type yields null here, and Execute would then throw.
    _snapshot = a as BoolListSnapshot;
    return (ICommand) this;
  }

  public void Execute()
  {
    // The version is applied before the flags are processed.
    ProgressTimer.Tick(_snapshot.GetVersion());
    ProgressTimer.ProcessItems(_snapshot.GetFlags());
  }
}
