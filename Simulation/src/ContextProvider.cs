/// <summary>
/// Returns the session held by the SessionManager singleton, typed as a ChatClient.
/// </summary>
internal sealed class ContextProvider
{
    public ChatClient ResolveRuntime()
    {
        return SessionManager.GetInstance().GetSession();
    }
}
