/*
 * Keeps the client's matchmaking registration in step with the server by tracking a
 * RegistrationState and reacting to the server's typed messages. ConnectToServer joins through
 * RoomManager, and OnConnected then queues for the current game mode. OnMessageReceived moves the
 * state and raises RegistrationChanged, ProgressChanged and the deregistered, blocked, connected
 * and disconnected handlers. A join reply makes HandleJoinResponse read the room's endpoint, asset
 * handles and payloads from one message, forward them as service requests and start the match
 * session. Failed joins and some disconnects retry after retryDelay until a match connection has
 * begun, and a watchdog coroutine checks the room every watchdogTimeout seconds once a room date
 * is known.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EasyAntiCheat.Client;
using PlayerEvriVex;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;
using Utility;
using Console = Utility.Console;

internal sealed class GameRegistration : IDependencyAware, IWaitForFrameworkDestruction
{
    private PlayerIoConnection connection;
    /// <summary>
    /// Seconds WaitAndRetry waits before calling ConnectToServer again after a failed join or a
    /// disconnect.
    /// </summary>
    private float retryDelay = 1f;
    /// <summary>
    /// Running watchdog coroutine, or null when stopped; StopWatchdog clears it.
    /// </summary>
    private ITaskRoutine watchdogTask;
    /// <summary>
    /// Seconds between watchdog room checks, counted down with Time.deltaTime, so at 60 fps one
    /// wait lasts about 3600 frames.
    /// </summary>
    private float watchdogTimeout = 60f;
    /// <summary>
    /// Set by SetupMatchConnection and cleared nowhere in this class, so once a match session has
    /// begun WaitAndRetry stops reconnecting.
    /// </summary>
    private bool matchConnectionStarted;
    /// <summary>
    /// Starts as Deregistered; Blocked, EnteringGame and Registering are the other values set here,
    /// and Blocked is matched by neither IsRegisteringOrRegistered nor IsDeregistered.
    /// </summary>
    private RegistrationState state = RegistrationState.Deregistered;
    /// <summary>
    /// Set by RequestDeregistration and cleared by RetryRegistration; while set, a Kicked message
    /// dequeues at once and OnConnected does not request a match.
    /// </summary>
    private bool deregistrationRequested;
    /// <summary>
    /// Maps a PlayerAddResult from the server to a localization key; the Dictionary indexer in
    /// GetFailureReason throws KeyNotFoundException for any result not listed here.
    /// </summary>
    private readonly Dictionary<PlayerAddResult, string> failureReasonKeys = new Dictionary<PlayerAddResult, string>
    {
        {
            PlayerAddResult.Success,
            string.Empty
        },
        {
            PlayerAddResult.Invalid,
            "GUI_PlayerAddInvalid"
        },
        {
            PlayerAddResult.GarageInvalid,
            "GUI_PlayerAddGarageInvalid"
        },
        {
            PlayerAddResult.PlatoonRequirementsInvalid,
            "GUI_PlayerAddPlatoonRequirementsInvalid"
        },
        {
            PlayerAddResult.RankTooLow,
            "GUI_PlayerAddRankTooLow"
        },
        {
            PlayerAddResult.MegabotCpuTooLow,
            "GUI_PlayerAddMegabotCpuTooLow"
        },
        {
            PlayerAddResult.MegabotCannotPlatoon,
            "GUI_PlayerAddMegabotCannotPlatoon"
        },
        {
            PlayerAddResult.MegabotNotAllowed,
            "GUI_PlayerAddMegabotNotAllowed"
        },
        {
            PlayerAddResult.PlatoonNotAllowed,
            "GUI_PlayerAddPlatoonNotAllowed"
        },
        {
            PlayerAddResult.PlayerLevelTooLow,
            "GUI_PlayerAddLevelTooLow"
        }
    };

    /// <summary>
    /// Starts as an empty delegate, so it can be invoked without a null check.
    /// </summary>
    public Action<bool> RegistrationChanged = delegate (bool registered)
    {
    };

    public Action<int, int> ProgressChanged = delegate (int current, int total)
    {
    };

    /// <summary>
    /// These two start as empty delegates and the Add/Remove methods only add or remove caller
    /// handlers, so they can be invoked directly.
    /// </summary>
    private Action onDeregistered = delegate ()
    {
    };

    private Action<long> onBlocked = delegate (long blockTime)
    {
    };

    /// <summary>
    /// onDisconnected and onConnected start null, so every call site checks for null first.
    /// </summary>
    private Action onDisconnected;

    private Action onConnected;

    private LocalServiceFactory serviceContext;

    private IServiceRequestFactory requestFactory;

    private RankingAvailabilityGate configStore;

    private EnterPlanetScreen reporter;

    private GameModeProvider statusSource;

    private CommandFactory2 builder;

    private LobbyFlow flow;

    private SecondsElapsedTicker clock;

    private GuiScreenManager navigator;

    private FriendsManager tracker;

    private RoomJoinService timeParser;

    private GarageController telemetry;

    private RequestFactory requests;

    private GameObjectFactory objects;
    /// <summary>
    /// Static, so every instance shares it; LoadAssets clears and refills it with uppercased keys
    /// for each join reply.
    /// </summary>
    private static Dictionary<string, AssetHandle> assetHandles = new Dictionary<string, AssetHandle>();
    /// <summary>
    /// DateTime.MinValue means no room date; a BlockedDueToServerOffline message sets it, and
    /// StopWatchdog resets it.
    /// </summary>
    private static DateTime roomDate = DateTime.MinValue;

    /// <summary>
    /// Synchronized locks on the instance, so concurrent Add/Remove calls cannot lose a combined
    /// handler.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDeregisteredHandler(Action handler)
    {
        onDeregistered = (Action)Delegate.Combine(onDeregistered, handler);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDeregisteredHandler(Action handler)
    {
        onDeregistered = (Action)Delegate.Remove(onDeregistered, handler);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddBlockedHandler(Action<long> handler)
    {
        onBlocked = (Action<long>)Delegate.Combine(onBlocked, handler);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveBlockedHandler(Action<long> handler)
    {
        onBlocked = (Action<long>)Delegate.Remove(onBlocked, handler);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDisconnectedHandler(Action handler)
    {
        onDisconnected = (Action)Delegate.Combine(onDisconnected, handler);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDisconnectedHandler(Action handler)
    {
        onDisconnected = (Action)Delegate.Remove(onDisconnected, handler);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddConnectedHandler(Action handler)
    {
        onConnected = (Action)Delegate.Combine(onConnected, handler);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveConnectedHandler(Action handler)
    {
        onConnected = (Action)Delegate.Remove(onConnected, handler);
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // Registers this instance with the injected LobbyFlow, so Flow must already be injected
        // when this runs.
        Flow.Registration = this;
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // The watchdog is stopped before the message and disconnect handlers are detached, so no
        // callback reaches this instance after the framework is gone.
        StopWatchdog();
        RemoveConnectionHandlers();
    }

    [Inject]
    public LocalServiceFactory ServiceContext
    {
        private get { return serviceContext; }
        set { serviceContext = value; }
    }

    [Inject]
    public IServiceRequestFactory RequestFactory
    {
        private get { return requestFactory; }
        set { requestFactory = value; }
    }

    [Inject]
    public RankingAvailabilityGate ConfigStore
    {
        private get { return configStore; }
        set { configStore = value; }
    }

    [Inject]
    public EnterPlanetScreen Reporter
    {
        private get { return reporter; }
        set { reporter = value; }
    }

    [Inject]
    internal GameModeProvider StatusSource
    {
        private get { return statusSource; }
        set { statusSource = value; }
    }

    [Inject]
    public CommandFactory2 Builder
    {
        private get { return builder; }
        set { builder = value; }
    }

    [Inject]
    public LobbyFlow Flow
    {
        private get { return flow; }
        set { flow = value; }
    }

    [Inject]
    public SecondsElapsedTicker Clock
    {
        private get { return clock; }
        set { clock = value; }
    }

    [Inject]
    public GuiScreenManager Navigator
    {
        private get { return navigator; }
        set { navigator = value; }
    }

    [Inject]
    public FriendsManager Tracker
    {
        private get { return tracker; }
        set { tracker = value; }
    }

    [Inject]
    public RoomJoinService TimeParser
    {
        private get { return timeParser; }
        set { timeParser = value; }
    }

    [Inject]
    internal GarageController Telemetry
    {
        private get { return telemetry; }
        set { telemetry = value; }
    }

    [Inject]
    internal RequestFactory Requests
    {
        private get { return requests; }
        set { requests = value; }
    }

    [Inject]
    internal GameObjectFactory Objects
    {
        private get { return objects; }
        set { objects = value; }
    }

    public void HandleJoinResponse(Message message)
    {
        // A second join reply that arrives while the first is still loading is ignored.
        if (state == RegistrationState.EnteringGame)
        {
            return;
        }
        state = RegistrationState.EnteringGame;
        ResetSession();

        // Fields 0 to 3 are the session key, host, port and asset count, so offset ends at 4; the
        // assets begin at index 4, and InitConnectionToGame continues at assetCount + 4.
        uint offset = 0u;
        string sessionKey = message.GetString(offset++);
        string hostAddress = message.GetString(offset++);
        int port = message.GetInt(offset++);
        int assetCount = message.GetInt(offset++);
        // The rest of the message is read only after the asset resources have resolved; LoadAssets
        // calls back on success and on failure alike.
        LoadAssets(message, assetCount, delegate
        {
            InitConnectionToGame(message, offset, sessionKey, hostAddress, port, assetCount);
        });
    }

    public void ResetSession()
    {
        Console.Log("Connected, switching to UDP");
        // Drops the current RoomManager connection; called when a join reply is handled and
        // whenever the server ends the queue.
        RoomManager.Instance().Disconnect();
    }

    public void RetryRegistration()
    {
        // The flow state and the cleared deregistration flag are set before the guard, so they
        // change even when a registration is already in progress.
        Flow.SetState(LobbyFlow.QueueState.RegistrationRequestSent);
        Console.Log("Beginning server connection process for " + StatusSource.GetGameMode());
        deregistrationRequested = false;
        if (IsRegisteringOrRegistered())
        {
            return;
        }
        // When still connected, the existing room is reused through ReconnectToGame instead of
        // opening a new join.
        if (IsOnline())
        {
            ReconnectToGame();
            return;
        }
        ConnectToServer();
    }

    public void OnStatusRequestSent()
    {
        Console.Log("None");
        SendDodgeRequest();
    }

    public void OnPresenceRequestSent()
    {
        Console.Log("None");
        SendContinuePlaying();
    }

    public void RequestDeregistration()
    {
        // The flag is recorded first so that OnConnected and a later Kicked message also honour
        // the request.
        deregistrationRequested = true;
        if (IsDeregistered())
        {
            // Already deregistered or deregistering, so the handlers are told at once without
            // sending anything.
            onDeregistered();
            return;
        }
        DequeueForAllGames();
    }

    public bool IsBlocked()
    {
        return state == RegistrationState.Blocked;
    }

    public bool IsRegisteringOrRegistered()
    {
        return state == RegistrationState.Registered || state == RegistrationState.Registering;
    }

    public bool IsDeregistered()
    {
        // Deregistering also counts, so a second RequestDeregistration during a pending dequeue
        // only raises onDeregistered.
        return state == RegistrationState.Deregistered || state == RegistrationState.Deregistering;
    }

    public bool IsRegistered()
    {
        return state == RegistrationState.Registered;
    }

    public bool IsOnline()
    {
        return RoomManager.Instance().IsConnected();
    }

    internal void SendStatusReport(Party party)
    {
        // Sent only while registered and only for an initialized local party, as its id and member
        // count cast to uint.
        if (IsRegistered() && party.IsInitialized() && party.IsLocal())
        {
            connection.SendMessage("NotifyPublicProfileItemsChanged", new object[]
            {
            party.GetId(),
            (uint)party.GetMemberCount()
            });
        }
    }

    private void OnMessageReceived(object sender, Message message)
    {
        if (this == null)
        {
            RemoveConnectionHandlers();
            Console.LogException(new Exception("GFH.OnMessageReceived - garbage collector issue. this == null!"));
            return;
        }

        // Dispatches on the message type string; each branch reads its own arguments by index from
        // 0.
        string type = message.Type;
        if (type == "BlockedDueToServerOffline")
        {
            DateTime dateTime = RoomJoinService.ParseRoomDate(message.GetString(0u));
            // Stores the parsed date for WatchdogRoutine, which validates the room only while this
            // is not DateTime.MinValue.
            roomDate = dateTime;
        }
        else if (type == "Kicked")
        {
            Console.Log("Got a Kicked Notification");
            Flow.OnKicked();
            // Registered is set before DequeueForAllGames, which moves the state on to
            // Deregistering when a deregistration is pending and the client is online.
            state = RegistrationState.Registered;
            if (deregistrationRequested)
            {
                DequeueForAllGames();
            }
            RegistrationChanged(true);
            StopWatchdog();
            // Stopping first cancels any previous watchdog and also resets roomDate, so the new
            // watchdog validates nothing until another BlockedDueToServerOffline arrives.
            StartWatchdog();
        }
        else if (type == "DeregistrationCompleted")
        {
            Console.Log("Got a DeregistrationCompleted");
            RetryRegistration();
            // The queue state is written again after RetryRegistration has run, so it is the last
            // flow state this branch leaves.
            Flow.SetState(LobbyFlow.QueueState.RegistrationRequestSent);
        }
        else if (type == "Afk")
        {
            Console.Log("Got an AFK Notification");
            bool warningRequired = message.GetBoolean(0u);
            // The warning is shown when the queuingMode preference is missing or the server's flag
            // demands it. Once the key has been written, a later Afk message with a false flag
            // re-registers instead, so without the flag the warning appears only once.
            if (!PlayerPrefs.HasKey("queuingMode") || warningRequired)
            {
                PlayerPrefs.SetInt("queuingMode", 0);
                ShowAfkWarning();
                Flow.SetState(LobbyFlow.QueueState.ShowingAFKWarning);
            }
            else
            {
                Flow.SetState(LobbyFlow.QueueState.RegistrationRequestSent);
                RetryRegistration();
            }
        }
        else if (type == "RegistrationFailed")
        {
            Console.Log("Got an Kicked Notification");
            // Argument 0 is the block time as a long, handed unchanged to the onBlocked handlers.
            long blockTime = message.GetLong(0u);
            Flow.SetState(LobbyFlow.QueueState.WaitingForBlockTimeCompletionDueToAFK);
            // While Blocked, IsRegisteringOrRegistered is false, so a later RetryRegistration is
            // not stopped by its guard.
            state = RegistrationState.Blocked;
            onBlocked(blockTime);
        }
        else if (type == "MatchFound")
        {
            // A match found is ignored in any state other than Registered.
            if (state == RegistrationState.Registered)
            {
                OnMatchFound(message);
            }
        }
        else if (type == "Queued")
        {
            Console.Log("You are registered for matchmaking, waiting for the server to configure your match");
            ResetSession();
            // This branch leaves the queue: it resets the session, marks the client Deregistered,
            // stops the watchdog and notifies listeners.
            state = RegistrationState.Deregistered;
            StopWatchdog();
            RegistrationChanged(false);
            onDeregistered();
        }
        else if (type == ResourceStrings.Lookup(-700060652))
        {
            StopWatchdog();
            // Listeners are notified and the error shown before state is set to Deregistered, so
            // handlers still see the previous state.
            RegistrationChanged(false);
            onDeregistered();
            // Argument 0 of the message is shown as the error text, and closing the error shows
            // the battle countdown screen.
            Flow.LeaveQueueWithError(ResourceStrings.Lookup(-700060224), ResourceStrings.Lookup(-700060356), message.GetString(0u), delegate
            {
                Navigator.SetScreenState(GuiScreens.BattleCountdown, GuiInputType.Show);
            });
            state = RegistrationState.Deregistered;
            ResetSession();
        }
        else if (type == ResourceStrings.Lookup(-700060648))
        {
            StopWatchdog();
            RegistrationChanged(false);
            onDeregistered();
            // Argument 0 is a PlayerAddResult code, turned into localized text through
            // failureReasonKeys.
            PlayerAddResult result = (PlayerAddResult)message.GetUInt(0u);
            string reason = GetFailureReason(result);
            Flow.LeaveQueueWithError(ResourceStrings.Lookup(-700060224), ResourceStrings.Lookup(-700060356), reason, ShowBattleCountdown);
            state = RegistrationState.Deregistered;
            ResetSession();
        }
        else if (type == "Queuing")
        {
            // Arguments 0 and 1 are passed on unchanged as the current and total queue progress.
            ProgressChanged(message.GetInt(0u), message.GetInt(1u));
        }
        else if (type == "GameModes")
        {
            // The join reply is processed only when Flow.IsWaitingForJoinReply() allows it.
            if (Flow.IsWaitingForJoinReply())
            {
                HandleJoinResponse(message);
            }
        }
    }

    private void InitConnectionToGame(Message message, uint offset, string sessionKey, string hostAddress, int port, int assetCount)
    {
        Console.Log("GFH.InitConnectionToGame");
        // Timers are reset before the new match so that values from a previous session are not
        // carried over.
        MachineRegistry.ResetTimer();
        NetworkRigidbodyState.ResetTimers();
        // Indices continue after the assets. For example, with assetCount 2 and offset 4,
        // matchFlag is at 6, then mode 7, version 8, page payload 9, blob payload 10, token 11,
        // metadata count 12, and with one pair its key at 13 and value at 14.
        bool matchFlag = message.GetBoolean((uint)assetCount + offset++);
        GameModeType gameMode = (GameModeType)message.GetUInt((uint)assetCount + offset++);
        uint versionNumber = message.GetUInt((uint)assetCount + offset++);
        byte[] pagePayload = message.GetByteArray((uint)assetCount + offset++);
        byte[] blobPayload = message.GetByteArray((uint)assetCount + offset++);
        string token = message.GetString((uint)assetCount + offset++);
        int metadataCount = message.GetInt((uint)assetCount + offset++);
        Dictionary<string, string> metadata = new Dictionary<string, string>();
        // Key/value string pairs follow the count; Dictionary.Add throws ArgumentException if a
        // key repeats.
        for (int i = 0; i < metadataCount; i++)
        {
            string key = message.GetString((uint)assetCount + offset++);
            string value = message.GetString((uint)assetCount + offset++);
            metadata.Add(key, value);
        }
        // A UTC timestamp entry is added last, so a server pair with the same key makes this Add
        // throw.
        metadata.Add(ResourceStrings.Lookup(-700060403), DateTime.UtcNow.ToString());
        // The metadata, page payload, blob payload, version and token requests are each fired in
        // this order without waiting for an answer, and only then is the match session set up.
        SendMetadata(metadata);
        SendPagePayload(pagePayload);
        SendBlobPayload(blobPayload);
        SendVersion(versionNumber);
        SendToken(token);
        SetupMatchConnection(hostAddress, port, sessionKey, matchFlag, gameMode, versionNumber, pagePayload);
    }

    private void StopWatchdog()
    {
        // Clearing roomDate here means no later watchdog validates a room date recorded before
        // this stop.
        roomDate = DateTime.MinValue;
        if (watchdogTask != null)
        {
            watchdogTask.Stop();
            watchdogTask = null;
        }
    }

    private void StartWatchdog()
    {
        // Overwrites watchdogTask without stopping the old one, so callers stop the previous
        // watchdog first, as the Kicked branch does.
        watchdogTask = TaskRunner.Instance.AllocateNewTask().Start(WatchdogRoutine(connection), true);
    }

    private void LoadAssets(Message message, int assetCount, Action onLoaded)
    {
        // The registry and the shared handle map are emptied before refilling, so no handles from
        // an earlier join remain.
        MachineRegistry.Clear();
        assetHandles.Clear();
        for (int i = 0; i < assetCount; i++)
        {
            // Asset i is the byte array at index i + 4, just after the four header fields read in
            // HandleJoinResponse.
            AssetHandle handle = new AssetHandle(message.GetByteArray((uint)(i + 4)));
            MachineRegistry.Register(handle);
            // Keys are uppercased; a repeated key replaces the earlier handle in the map, although
            // each handle is still registered.
            assetHandles[handle.GetKey().ToUpper()] = handle;
        }
        // onLoaded is passed for both success and failure, so the join always continues even when
        // resolving the resources fails.
        ResolveAssetResources(assetHandles, onLoaded, delegate
        {
            onLoaded();
        });
        ((IServiceRequestFactory)ServiceContext).Create<ICatalogInjectable, Dictionary<string, AssetHandle>>(assetHandles).Execute();
    }

    private void ResolveAssetResources(Dictionary<string, AssetHandle> handles, Action onComplete, Action<ServiceBehaviour> onError)
    {
        // The handles and callback are copied into locals that the answer closure captures.
        Dictionary<string, AssetHandle> dictionary = handles;
        Action action = onComplete;
        IOperationRequest2 request = RequestFactory.Create<IOperationRequest2, RobotMap>(new RobotMap(dictionary));
        request.SetAnswer(new ServiceAnswer<ResourceDictionaryHolder>(delegate (ResourceDictionaryHolder holder)
        {
            Dictionary<string, AssetHandle>.Enumerator enumerator = dictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, AssetHandle> current = enumerator.Current;
                // Each handle gets the resource found under its own GetKey, not under the
                // uppercased map key.
                dictionary[current.Key].colorMapData = holder.ResourcesByName[current.Value.GetKey()];
            }
            action();
        }, onError));
        request.Execute();
    }

    private void SendPagePayload(byte[] payload)
    {
        ((IServiceRequestFactory)ServiceContext).Create<PagePayloadRequest, byte[]>(payload).SetAnswer(new ServiceAnswer(ShowPagePayloadError)).Execute();
    }

    private void SendBlobPayload(byte[] payload)
    {
        BlobPayloadRequest request = ((IServiceRequestFactory)ServiceContext).Create<BlobPayloadRequest, byte[]>(payload);
        request.SetAnswer(new ServiceAnswer(ShowBlobPayloadError));
        request.Execute();
    }

    private void SendVersion(uint versionNumber)
    {
        ((IServiceRequestFactory)ServiceContext).Create<VersionRequest, uint>(versionNumber).SetAnswer(new ServiceAnswer(ShowVersionError)).Execute();
    }

    private void SendToken(string token)
    {
        ((IServiceRequestFactory)ServiceContext).Create<TokenRequest, string>(token).SetAnswer(new ServiceAnswer(ShowRequestError)).Execute();
    }

    private void SendMetadata(Dictionary<string, string> metadata)
    {
        ((IServiceRequestFactory)ServiceContext).Create<MetadataRequest, Dictionary<string, string>>(metadata).SetAnswer(new ServiceAnswer(ShowRequestError)).Execute();
    }

    private void ShowPagePayloadError(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    private void ShowBlobPayloadError(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    private void ShowVersionError(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    private void ShowRequestError(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    private void OnMatchFound(Message message)
    {
        // The three integers at indices 0 to 2 are forwarded to LobbyFlow in message order.
        int first = message.GetInt(0u);
        int second = message.GetInt(1u);
        int third = message.GetInt(2u);
        Flow.OnMatchFound(first, second, third);
    }

    private void ConnectToServer()
    {
        Console.Log("GFH Server end: " + state);
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        // The EasyAntiCheat user token bytes are sent base64-encoded as the eacToken join
        // argument.
        dictionary["eacToken"] = Convert.ToBase64String(EasyAntiCheatClient.GetUserToken());
        Console.Log("Got EAC token");
        RoomManager.Instance().Join(dictionary, TimeParser, OnConnected, delegate (Exception exception, bool flag)
        {
            RemoteLogger.LogErrorWithDefaults(exception.Message, string.Empty, exception.StackTrace, null);
            // Any join failure is logged remotely and then retried through ScheduleRetry after
            // retryDelay.
            ScheduleRetry();
        });
    }

    private void OnConnectionToServerSucceeded(PlayerIoConnection newConnection)
    {
        Console.Log("GFH.OnConnectionToServerSucceeded");
        connection = newConnection;
        // Handlers are attached before the first message is sent, so no reply to it is missed.
        AddConnectionHandlers();
        newConnection.SendMessage("GetAllCommonGalleryItems", new object[0]);
        if (onConnected != null)
        {
            onConnected();
        }
    }

    private void OnServerDisconnected(object sender, string reason)
    {
        // Handlers are removed before connection is nulled, because RemoveConnectionHandlers does
        // nothing when connection is null.
        RemoveConnectionHandlers();
        Console.LogWarning("GFH.OnMatchmakingServerDisconnected: " + reason);
        connection = null;
        StopWatchdog();
        if (onDisconnected != null)
        {
            onDisconnected();
        }
        // A retry is scheduled only from Registered or Deregistered; in any other state the state
        // is kept and no reconnect is scheduled.
        if (state == RegistrationState.Registered || state == RegistrationState.Deregistered)
        {
            state = RegistrationState.Deregistered;
            ScheduleRetry();
        }
    }

    private void AddConnectionHandlers()
    {
        connection.AddDisconnectHandler(OnServerDisconnected);
        connection.AddMessageHandler(OnMessageReceived);
    }

    private void RemoveConnectionHandlers()
    {
        if (connection != null)
        {
            connection.RemoveMessageHandler(OnMessageReceived);
            connection.RemoveDisconnectHandler(OnServerDisconnected);
        }
    }

    private IEnumerator WaitAndRetry(float delay, float startTime)
    {
        // Waits frame by frame until delay seconds of Time.time have passed since startTime; with
        // retryDelay 1 that is about one second.
        while (Time.time - startTime < delay)
        {
            yield return null;
        }
        if (!matchConnectionStarted)
        {
            ConnectToServer();
        }
        yield break;
    }

    private void ScheduleRetry()
    {
        Console.Log("Disconnected, switching to TCP");
        // The wait is started through MainThreadCaller, so StartRetryWait runs on the main thread.
        MainThreadCaller.Instance.PushAction(StartRetryWait);
    }

    private void ShowAfkWarning()
    {
        Builder.Build<RegistrationErrorCommand>().Execute();
    }

    private void QueueForGame()
    {
        if (IsOnline() && connection != null)
        {
            Message messageToSend;
            Console.Log("Requesting to queue for a game");
            messageToSend = Message.Create("QueueForGame", new object[0]);
            // The game mode is added as a uint; the party fields are added later, inside the party
            // callback.
            messageToSend.Add((uint)StatusSource.GetGameMode());
            RequestParty(delegate (Party party)
            {
                // Party id and member count are appended only for an initialized party, so a solo
                // queue message carries just the game mode.
                if (party.IsInitialized())
                {
                    messageToSend.Add(party.GetId());
                    messageToSend.Add(party.GetMemberCount());
                }
                // Sent only when the party request succeeds; on failure the standard error window
                // is shown and nothing is queued.
                this.connection.SendMessage(messageToSend);
            });
            return;
        }
        Console.Log("Cannot queue for a game, we are not connected");
    }

    private void SendDodgeRequest()
    {
        if (IsOnline() && connection != null)
        {
            Console.Log("Sending Dodge Request");
            Message message = Message.Create("RequestGameDodge", new object[0]);
            connection.SendMessage(message);
            return;
        }
        Console.Log("Failed to Dodge, Not connected, trying to reconnect");
        // When offline, the dodge request is not resent; a new join is started instead.
        ConnectToServer();
    }

    private void SendContinuePlaying()
    {
        if (IsOnline() && connection != null)
        {
            Console.Log("Sending Continue Playing");
            Message message = Message.Create("RequestContinuePlaying", new object[0]);
            connection.SendMessage(message);
            return;
        }
        Console.Log("Failed to Continue playing, Not connected, trying to reconnect");
        // As with dodging, the continue request is dropped and only a reconnect is started.
        ConnectToServer();
    }

    private void RequestParty(Action<Party> onParty)
    {
        ((IServiceRequestFactory)Requests).Create<IAnswerRequest>().SetAnswer(new ServiceAnswer<Party>(onParty, delegate (ServiceBehaviour behaviour)
        {
            ErrorWindow.ShowStandardErrorWindow(behaviour);
        })).Execute();
    }

    private void DequeueForAllGames()
    {
        if (IsOnline() && connection != null)
        {
            // Deregistering is set before sending; the server's reply in OnMessageReceived
            // completes the change.
            state = RegistrationState.Deregistering;
            Console.Log("Sending Dequeue For All Games");
            connection.SendMessage("DequeueForAllGames", new object[0]);
            return;
        }
        // Offline, the handlers run before state becomes Deregistered, so they still see the
        // previous state.
        onDeregistered();
        state = RegistrationState.Deregistered;
    }

    /// <summary>
    /// If the last room is wrong for the party or mode, the connection is dropped through
    /// ResetSession instead of reused. Otherwise a match is requested at once.
    /// </summary>
    private void ReconnectToGame()
    {
        Console.Log("Reconnect to game");
        if (TimeParser.IsWrongRoom(RoomManager.Instance().GetCurrentRoomId(), RoomManager.Instance().GetCurrentGameMode()))
        {
            Console.Log(string.Format("Last destination: {0} - {1} - causing not reconnecting but requesting new match", RoomManager.Instance().GetCurrentRoomId(), RoomManager.Instance().GetCurrentGameMode()));
            ResetSession();
            return;
        }
        StartRequestingMatch();
    }

    private void StartRequestingMatch()
    {
        // Registering is set before the queue request; Registered is set only by the Kicked branch
        // of OnMessageReceived.
        state = RegistrationState.Registering;
        Console.Log("StartRequestingMatch");
        if (deregistrationRequested)
        {
            Console.Log("Not connecting to game as we are waiting to connect to another server to cancel!");
        }
        if (IsRegistered())
        {
            Console.Log("Already registered for matchmaking, skipping call to deregister");
            return;
        }
        Console.Log("Attempting to deregister from matchmaking before requesting a new match");
        QueueForGame();
    }

    private void SetupMatchConnection(string hostAddress, int port, string sessionKey, bool matchFlag, GameModeType gameMode, uint versionNumber, byte[] pagePayload)
    {
        // Only the party's initialized flag is sent to analytics; this request is not awaited.
        RequestParty(TrackPartyFlag);
        // Set before anything else can fail, so WaitAndRetry will not reconnect to the matchmaking
        // server from here on.
        matchConnectionStarted = true;
        // Host, port and session key are stored in MachineRegistry's DefaultName, InvalidId and
        // DefaultKey.
        MachineRegistry.DefaultName = hostAddress;
        MachineRegistry.InvalidId = port;
        MachineRegistry.DefaultKey = sessionKey;
        try
        {
            Navigator.SetScreenState(GuiScreens.None, GuiInputType.Hide);
            Navigator.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        }
        catch
        {
            // Any exception from hiding the screen is logged and ignored, so the session connect
            // below still runs.
            Console.Log("GFH.SetupMatchConnection - Unable to hide screen as we havn't connected to the game");
        }
        InputSnapshot snapshot = Navigator.GetDefaultScreenMode();
        MatchSetupData setupData = new MatchSetupData(sessionKey, matchFlag, gameMode, versionNumber, snapshot);
        // The session connect command runs last, with the session key, match flag, mode, version
        // and the default screen snapshot.
        Builder.Build<SessionConnectCommand>().Inject(setupData).Execute();
    }

    private IEnumerator WatchdogRoutine(PlayerIoConnection watchedConnection)
    {
        while (true)
        {
            // The countdown restarts from watchdogTimeout on every pass, so checks happen about
            // once per timeout for as long as the task runs.
            float timer = this.watchdogTimeout;
            while ((timer -= Time.deltaTime) > 0f)
            {
                yield return null;
            }
            if (GameRegistration.roomDate != DateTime.MinValue)
            {
                // Uses the client of the current connection together with the connection captured
                // when the watchdog started.
                this.TimeParser.ValidateRoom(this.connection.GetClient(), watchedConnection, GameRegistration.roomDate, RoomManager.Instance().GetCurrentRoomId(), "Matchmaking");
            }
        }
    }

    private string GetFailureReason(PlayerAddResult result)
    {
        // Success maps to an empty key; any result missing from failureReasonKeys throws here.
        return Localization.Get(failureReasonKeys[result]);
    }

    private void ShowBattleCountdown()
    {
        Navigator.SetScreenState(GuiScreens.BattleCountdown, GuiInputType.Show);
    }

    private void OnConnected(PlayerIoConnection newConnection)
    {
        OnConnectionToServerSucceeded(newConnection);
        // While a deregistration is pending, the new connection is kept, but no match is
        // requested.
        if (!deregistrationRequested)
        {
            StartRequestingMatch();
        }
    }

    private void StartRetryWait()
    {
        // Time.time is captured now as the start of the wait that WaitAndRetry measures against.
        TaskRunner.Instance.Run(WaitAndRetry(retryDelay, Time.time), true);
    }

    private static void TrackPartyFlag(Party party)
    {
        AnalyticsTracker.TrackBoolFlag(party.IsInitialized());
    }
}
