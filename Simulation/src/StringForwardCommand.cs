/*
 * Command that stores a member name on Inject and passes it to InviteMember on Execute, so Inject
 * must run first.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class StringForwardCommand : IInjectableCommand<string>
{
  [Inject]
  internal PlatoonController OutputService { private get; set; }

  string _memberName;

  public ICommand Inject(string memberName)
  {
    _memberName = memberName;
    return this;
  }

  public void Execute()
  {
    OutputService.InviteMember(_memberName);
  }
}
