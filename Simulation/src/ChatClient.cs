using System;
using System.Collections.Generic;
using Fabric.GameLogic;
using PlayerEvriVex;

internal sealed class ChatClient : ConnectionProxy, IServiceClient
{
    public ChatClient(string address) : base(address, ExitGames.Client.Photon.ConnectionProtocol.Tcp)
    {
    }

    /// <summary>
    /// Parameters 2 and 12 are only sent when given. A null extra or a limit of zero or less leaves
    /// them out.
    /// </summary>
    public void SendNotice(MessageKind kind, string text, Action<Exception> onError, string extra = null, bool flag = true, int limit = 0)
    {
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>
        {
            {
                8,
                text
            },
            {
                10,
                kind
            },
            {
                11,
                flag
            }
        };
        if (extra != null)
        {
            dictionary[2] = extra;
        }
        if (limit > 0)
        {
            dictionary[12] = limit;
        }
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = 7,
            Parameters = dictionary
        };
        SendRequest(request, onError, false, 0);
    }

    /// <summary>
    /// Throws while connected. Otherwise connecting starts if it has not, and the callback runs if
    /// it fails.
    /// </summary>
    public void Disconnect(Action onSignedIn)
    {
        if (IsReady())
        {
            throw new Exception(ResourceStrings.Lookup(-700098204));
        }
        FetchProfile(delegate (RequestDispatcher dispatcher) { }, delegate (Exception error) { onSignedIn(); });
    }

    /// <summary>
    /// Starts connecting if the client is not yet; a failure to connect goes to onError.
    /// </summary>
    public void Connect(Action<Exception> onError)
    {
        FetchProfile(delegate (RequestDispatcher dispatcher) { }, onError);
    }

    public void RemoveFriend(string name)
    {
        Utility.Console.Log(ResourceStrings.Lookup(-700097871) + name);
        // A name that is not registered is ignored.
        if (handlers.ContainsKey(name))
        {
            handlers.Remove(name);
        }
    }

    public bool IsConnectedToChat()
    {
        return IsReady();
    }

    public bool IsLoggedIn()
    {
        return ConnectStarted;
    }

    public void JoinRoom(ChatChannelBase.ChatChannelType channelType, string roomName, Action<Exception> onError, int slot = -1)
    {
        System.Console.WriteLine(ResourceStrings.Lookup(-700097914) + roomName);
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>
        {
            {
                1,
                channelType
            },
            {
                3,
                roomName
            }
        };
        // A slot of -1 means none, and parameter 13 is omitted.
        if (slot != -1)
        {
            dictionary[13] = slot;
        }
        SendRequest(new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = 1,
            Parameters = dictionary
        }, onError, false, 0);
    }

    public void LoginWithName(string name, Action<Exception> onError)
    {
        System.Console.WriteLine(ResourceStrings.Lookup(-700097806));
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>
        {
            {
                1,
                ChatChannelBase.ChatChannelType.Mothership
            },
            {
                4,
                name
            }
        };
        SendRequest(new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = 1,
            Parameters = dictionary
        }, onError, false, 0);
    }

    /// <summary>
    /// The second IsReady check repeats the guard above, so the warning at the end is reached only if
    /// the state changes between the two calls.
    /// </summary>
    public void RequestChannelInfo(string channelName, Action<Exception> onError)
    {
        if (!IsReady())
        {
            Utility.Console.LogWarning(ResourceStrings.Lookup(-700097836));
            return;
        }
        Utility.Console.Log(ResourceStrings.Lookup(-700096651) + channelName);
        if (IsReady())
        {
            SendRequest(new ExitGames.Client.Photon.OperationRequest
            {
                OperationCode = 5,
                Parameters = new Dictionary<byte, object>
                {
                    {
                        3,
                        channelName
                    }
                }
            }, onError, false, 0);
            return;
        }
        Utility.Console.LogWarning(ResourceStrings.Lookup(-700097997));
    }

    public void RequestMothershipInfo(Action<Exception> onError)
    {
        if (!IsReady())
        {
            Utility.Console.LogWarning(ResourceStrings.Lookup(-700097836));
            return;
        }
        Utility.Console.Log(ResourceStrings.Lookup(-700097938));
        SendRequest(new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = 5,
            Parameters = new Dictionary<byte, object>
            {
                {
                    1,
                    ChatChannelBase.ChatChannelType.Mothership
                }
            }
        }, onError, false, 0);
    }

    public override void OnEvent(ExitGames.Client.Photon.EventData eventData)
    {
        switch ((ChatServiceLayer.Photon.ChatEventCode)eventData.Code)
        {
        case ChatServiceLayer.Photon.ChatEventCode.ChatMessage:
        {
            // The casts assume the server sent every key with exactly these types. A missing key
            // throws KeyNotFoundException, and a different boxed type throws InvalidCastException.
            string nickname = (string)((Dictionary<byte, object>)eventData.Parameters)[5];
            string message = (string)((Dictionary<byte, object>)eventData.Parameters)[2];
            int messageType = (int)((Dictionary<byte, object>)eventData.Parameters)[7];
            ChatChannelKind channelKind = (ChatChannelKind)((int)((Dictionary<byte, object>)eventData.Parameters)[20]);
            int statusFlags = (int)((Dictionary<byte, object>)eventData.Parameters)[21];
            bool gift = (bool)((Dictionary<byte, object>)eventData.Parameters)[6];
            bool hideStatus = (bool)((Dictionary<byte, object>)eventData.Parameters)[15];
            bool showReporting = (bool)((Dictionary<byte, object>)eventData.Parameters)[16];
            ChatChannelBase.ChatChannelType channelType = (ChatChannelBase.ChatChannelType)((int)((Dictionary<byte, object>)eventData.Parameters)[1]);
            // Only non-mothership events carry the server name, the op flag and the GM flag.
            // Mothership messages are routed under the enum's name instead.
            if (channelType != ChatChannelBase.ChatChannelType.Mothership)
            {
                bool opsituser = (bool)((Dictionary<byte, object>)eventData.Parameters)[14];
                bool isGmMessage = (bool)((Dictionary<byte, object>)eventData.Parameters)[19];
                string servername = (string)((Dictionary<byte, object>)eventData.Parameters)[3];
                this.DispatchChannelMessage(servername, nickname, message, messageType, gift, hideStatus, showReporting, channelKind, statusFlags, isGmMessage, opsituser);
            }
            else
            {
                this.DispatchMothershipMessage(nickname, message, messageType, gift, hideStatus, showReporting, channelKind, statusFlags);
            }
            break;
        }
        case ChatServiceLayer.Photon.ChatEventCode.PrivateChatMessage:
        {
            string nickname = (string)((Dictionary<byte, object>)eventData.Parameters)[5];
            string message = (string)((Dictionary<byte, object>)eventData.Parameters)[2];
            int messageType = (int)((Dictionary<byte, object>)eventData.Parameters)[7];
            bool gift = (bool)((Dictionary<byte, object>)eventData.Parameters)[6];
            this.DispatchPrivateMessage(nickname, message, messageType, gift);
            break;
        }
        }
        // Base handling runs after dispatch for every event code.
        base.OnEvent(eventData);
    }

    public override void OnOperationResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // Join responses carry the GUID sent by JoinChatChannel in parameter 0. A key with no
        // pending entry throws.
        if (response.OperationCode == 2)
        {
            string key = (string)((Dictionary<byte, object>)response.Parameters)[0];
            this.pendingJoins[key]((ChatServiceLayer.ChatReturnCode)response.ReturnCode);
            this.pendingJoins.Remove(key);
        }
        base.OnOperationResponse(response);
    }

    public void SendMessageTo(string channelName, IMessageHandler handler)
    {
        Utility.Console.Log(ResourceStrings.Lookup(-700097969) + channelName);
        // Only weak references are held, so a handler the GC collects simply stops receiving
        // messages. Adding the same channel name twice throws.
        this.handlers.Add(channelName, new Svelto.DataStructures.WeakReference<IMessageHandler>(handler));
    }

    public void JoinChatChannel(ChatChannelBase.ChatChannelType channelType, string channelName, string password, Action onSuccess, Action<ChatReasonCode> onReasonFailure, Action<Exception> onError, bool flag = true)
    {
        // The GUID pairs this join with its response. The callback is registered before sending so
        // a fast reply still finds it.
        Guid g = Guid.NewGuid();
        this.pendingJoins.Add(g.ToString(), delegate(ChatServiceLayer.ChatReturnCode code)
        {
            this.HandleJoinResult(code, onSuccess, onReasonFailure);
        });
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>
        {
            {
                1,
                channelType
            },
            {
                3,
                channelName
            },
            {
                2,
                password
            },
            {
                14,
                flag
            },
            {
                0,
                g.ToString()
            }
        };
        SendRequest(new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = 2,
            Parameters = dictionary
        }, onError, false, 0);
    }

    /// <summary>
    /// The onCreated argument is never called here.
    /// </summary>
    public void CreateRoom(string name, string password, string id, Action onCreated, Action<Exception> onError)
    {
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>
        {
            {
                0,
                id
            },
            {
                8,
                name
            },
            {
                2,
                password
            }
        };
        SendRequest(new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = 3,
            Parameters = dictionary
        }, onError, false, 0);
    }

    protected override int GetSendQueueLimit()
    {
        return 200;
    }

    protected override string GetLobbyEndpoint()
    {
        return ResourceStrings.Lookup(-700097646);
    }

    protected override string GetGameId()
    {
        return ResourceStrings.Lookup(-700097661);
    }

    protected override int ConnectionDisconnectReason()
    {
        return 2;
    }

    protected override byte GetChannelCount()
    {
        return 0;
    }

    protected override int GetTimeoutMs()
    {
        return 10000;
    }

    protected override byte GetPriorityLevel()
    {
        return 50;
    }

    protected override int GetReceiveQueueLimit()
    {
        return 200;
    }

    protected override int GetConnectTimeoutMs()
    {
        return 30000;
    }

    protected override int GetInitialRetryCount()
    {
        return 2000;
    }

    protected override string GetAuthEndpoint()
    {
        return ResourceStrings.Lookup(-700097656);
    }

    protected override string GetEndpoint()
    {
        return ResourceStrings.Lookup(-700097568);
    }

    protected override int GetRequestQueueLimit()
    {
        return 100;
    }

    protected override void HandleReady()
    {
        Utility.Console.Log(ResourceStrings.Lookup(-700097573));
        tryConnect();
    }

    private void DispatchChannelMessage(string servername, string nickname, string message, int type, bool gift, bool hideStatus, bool showReporting, ChatChannelKind chatColorType, int statusFlags, bool isGmMessage, bool opsituser)
    {
        LevelRecord value = new LevelRecord(nickname, type, isGmMessage, gift, hideStatus, showReporting, message, opsituser, chatColorType, statusFlags, false);
        Svelto.DataStructures.WeakReference<IMessageHandler> weakReference;
        // A message for a server name with no handler is dropped without logging. Only a collected
        // handler is logged.
        if (this.handlers.TryGetValue(servername, out weakReference))
        {
            IMessageHandler target = weakReference.Target;
            if (target != null)
            {
                target.HandleMessage(value, this);
            }
            else
            {
                Utility.Console.LogWarning(string.Format(ResourceStrings.Lookup(-700097748), servername));
            }
        }
    }

    private void DispatchMothershipMessage(string nickname, string message, int type, bool gift, bool hideStatus, bool showReporting, ChatChannelKind chatColorType, int statusFlags)
    {
        // The key is the enum's ToString, which must match the name used when the mothership
        // handler was added.
        this.DispatchChannelMessage(ChatChannelBase.ChatChannelType.Mothership.ToString(), nickname, message, type, gift, hideStatus, showReporting, chatColorType, statusFlags, false, false);
    }

    private void HandleJoinResult(ChatServiceLayer.ChatReturnCode code, Action onSuccess, Action<ChatReasonCode> onReasonFailure)
    {
        if (code != ChatServiceLayer.ChatReturnCode.None)
        {
            // Any non-success return code is cast straight to ChatReasonCode, which assumes the
            // two enums share values.
            onReasonFailure((ChatReasonCode)code);
        }
        else
        {
            onSuccess();
        }
    }

    /// <summary>
    /// Private messages go to every live handler, whatever channel it is registered under. Type and
    /// gift are not passed on.
    /// </summary>
    private void DispatchPrivateMessage(string nickname, string message, int type, bool gift)
    {
        PrivateMessage value = new PrivateMessage(nickname, message);
        using (Dictionary<string, Svelto.DataStructures.WeakReference<IMessageHandler>>.Enumerator enumerator = this.handlers.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, Svelto.DataStructures.WeakReference<IMessageHandler>> current = enumerator.Current;
                IMessageHandler target = current.Value.Target;
                if (target != null)
                {
                    target.HandleMessage(value, this);
                }
                else
                {
                    Utility.Console.LogWarning(string.Format(ResourceStrings.Lookup(-700097748), current.Key));
                }
            }
        }
    }

    public void AddDisconnectListener(Action callback)
    {
        AddFailedListener(callback);
    }

    public void RemoveDisconnectListener(Action callback)
    {
        RemoveFailedListener(callback);
    }

    public void AddConnectListener(Action callback)
    {
        AddReadyListener(callback);
    }

    public void RemoveConnectListener(Action callback)
    {
        RemoveReadyListener(callback);
    }

    private readonly Dictionary<string, Svelto.DataStructures.WeakReference<IMessageHandler>> handlers = new Dictionary<string, Svelto.DataStructures.WeakReference<IMessageHandler>>();

    private readonly Dictionary<string, Action<ChatServiceLayer.ChatReturnCode>> pendingJoins = new Dictionary<string, Action<ChatServiceLayer.ChatReturnCode>>();
}
