// Stand-in for the game's account service: one account as the auth server keeps it in memory.
using System.Collections.Generic;

public sealed class AuthAccount
{
    public string Name;
    public string Password;
    public string PasswordHash;
    public string Email = string.Empty;
    public bool EmailValidated;
    public List<string> Flags = new List<string>();
    public string AuthToken;
    public string GameAuth;
    public string SteamId;
}
