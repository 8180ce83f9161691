/// <summary>
/// The hidden command that shows the caller the roles the server gives them.
/// </summary>
internal sealed partial class ConsoleCommandRegistry
{
    private void ShowCallerRoles(CallerRoles roles)
    {
        Echo(string.Format("{0}={1} {2}={3} {4}={5}", nameof(roles.IsAdmin), roles.IsAdmin, nameof(roles.IsUser), roles.IsUser,
                           nameof(roles.IsModerator), roles.IsModerator));
    }
}
