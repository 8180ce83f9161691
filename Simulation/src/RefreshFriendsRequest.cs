using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Opens the squad panel, as the friend list does after a friend was invited into the squad.
/// </summary>
internal sealed class RefreshFriendsRequest : ICommand
{
  [Inject]
  internal PlatoonController PanelService { private get; set; }

  public void Execute()
  {
    PanelService.OpenPlatoonPanel();
  }
}
