/// <summary>
/// Roles returned by the server for the console caller, used to decide which commands may run.
/// </summary>
internal struct CallerRoles
{
    public readonly bool IsAdmin;
    public readonly bool IsUser;
    public readonly bool IsModerator;

    public CallerRoles(bool isAdmin, bool isUser, bool isModerator)
    {
        IsAdmin = isAdmin;
        IsUser = isUser;
        IsModerator = isModerator;
    }
}
