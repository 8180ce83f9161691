using System;
using System.Reflection;
using ExitGames.Client.Photon;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

namespace Tests.Social
{
    // A social test's first player: signed in afresh, with the game's chat and social classes bound as the garage
    // binds them. The chat connection keeps the name of the first player the program had, so it is dropped and
    // made again under this player's name.
    sealed class SocialPlayer : IDisposable
    {
        public readonly string Name;
        public readonly ContextContainer Container;
        readonly Tests.Svelto.ContainerTests.Notifier notifier = new Tests.Svelto.ContainerTests.Notifier();

        public SocialPlayer(string name)
        {
            Name = name;
            Tests.Garage.GaragePlayer.SignIn(name);
            ResetConnection(SessionManager.GetInstance());
            ResetConnection(NetworkSession.GetInstance());
            CachedGameData.lastState = null;
            Container = new ContextContainer(notifier);
            GameObjectFactory factory = new GameObjectFactory(new Tests.Svelto.ContainerTests.Hierarchy());
            Container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(factory);
            Container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
            Container.Bind<RequestFactoryProxy>().AsSingle<ServerRequestFactory>();
            Container.Bind<RequestFactory>().AsSingle<AppServiceRequestFactory>();
            Container.Bind<NotificationSourceFactory>().AsSingle<NotificationSource>();
            Container.Bind<ContextInterface>().AsSingle<ContextRegistrations>();
            Container.Bind<ChatPresenterBase>().AsSingle<ServerSelector>();
            Container.Bind<IPlayerLevel>().AsSingle<Level>();
            Container.Bind<ILeagueChangeNotifier>().AsSingle<LeagueChangeNotifier>();
            Container.Bind<IDispatchWorldSwitching>().AsSingle<WorldSwitcher>();
            Container.BindSelf<ContextProvider>();
            Container.BindSelf<ChatCommandHandler>();
            Container.BindSelf<NoticeCommandHandler>();
            Container.BindSelf<ConsoleCommandRegistry>();
            Container.BindSelf<UnitCollection>();
            Container.BindSelf<ChatMessageSender>();
            Container.BindSelf<ApplicationModel>();
            Container.BindSelf<RemoteSettings>();
            Container.BindSelf<ProfanityFilter>();
            Container.BindSelf<ChatPresenter>();
            Container.BindSelf<ChatHistory>();
            Container.Bind<FriendsFactory>().AsSingle<GameViewFactory>();
            Container.Bind<ModuleBase>().AsSingle<ListenerFactory>();
            Container.Bind<CommandFactory2>().AsSingle<global::Svelto.IoC.CommandFactory>();
            Container.BindSelf<SocialScreenMediator>();
            Container.BindSelf<GuiScreenManager>();
            Container.BindSelf<FriendsManager>();
        }

        public ChatPresenterBase Chat
        {
            get { return Container.Build<ChatPresenterBase>(); }
        }

        public void Start()
        {
            Container.Build<NoticeCommandHandler>();
            notifier.NotifyFrameworkInitialized();
        }

        /// <summary>
        /// Runs a social request as another player: the social connection is one a program, so the request goes
        /// out while that player's own connection stands in its place.
        /// </summary>
        public static void As(ConnectionProxy other, Action request)
        {
            FieldInfo client = typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic);
            object mine = client.GetValue(NetworkSession.GetInstance());
            client.SetValue(NetworkSession.GetInstance(), other);
            try { request(); }
            finally { client.SetValue(NetworkSession.GetInstance(), mine); }
        }

        public void Dispose()
        {
            notifier.NotifyFrameworkDeinitialized();
            SessionManager.GetInstance().GetSession().Disconnect();
            GameConnections.CloseAll();
        }

        // The player's level as the garage's level service keeps it; that service waits on the weapon classes.
        internal sealed class Level : IPlayerLevel
        {
            public void UpdatePlayerLevel(uint level) { }
            public bool SetPlayerLevelAfterLoad(uint level) { return false; }
            public void OnPlayerLevelChanged(Action<uint> listener) { }
            public void UnregisterOnPlayerLevelChanged(Action<uint> listener) { }
            public void OnPlayerLevelChangedAfterLoading(Action<uint> listener) { }
            public void UnregisterOnPlayerLevelChangedAfterLoading(Action<uint> listener) { }
            public uint GetPlayerLevel() { return 10; }
        }

        static void ResetConnection(ConnectionBase connection)
        {
            FieldInfo client = typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic);
            ConnectionProxy old = (ConnectionProxy)client.GetValue(connection);
            if (old != null) old.Disconnect();
            client.SetValue(connection, null);
        }
    }
}
