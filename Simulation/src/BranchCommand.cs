/*
 * Switches the injected bonus tracker on or off according to the flag in the message given to
 * Inject, which must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class BranchCommand : IInjectableCommand<object>
{
  FlagMessage _message;

  [Inject]
  internal BaseBonusTracker Target { get; private set; }

  public ICommand Inject(object extraInfo)
  {
    _message = extraInfo as FlagMessage;
    return this;
  }

  public void Execute()
  {
    if (_message.GetFlag())
    {
      Target.Activate();
    }
    else
    {
      Target.Deactivate();
    }
  }
}
