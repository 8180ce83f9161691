/*
 * Builds the friends facade as a LobbyScreenBridge over the injected DataProvider. Create passes
 * whatever DataProvider holds, so injection must run first.
 */
using Svelto.IoC;

internal sealed class GameViewFactory : IFactory<FriendsFacade>, FriendsFactory
{
    public GameViewFactory()
    {
    }

    FriendsFacade IFactory<FriendsFacade>.Create()
    {
        return new LobbyScreenBridge(DataProvider);
    }

    [Inject]
    internal ModuleBase DataProvider { private get; set; }
}
