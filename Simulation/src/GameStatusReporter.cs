/*
 * Keeps a small JSON status file describing the player's current screen, party members and party
 * id, written on Windows player builds only. Subclasses supply the screen name and may set
 * payloadNames and extraText as fallbacks, then call Initialize. Initialize writes the file once,
 * hooks a Loading rewrite to world switching, and subscribes a forced rewrite on application quit.
 * When no Party is passed in, the data comes from an asynchronous service request and the file is
 * written in its answer callback.
 */
using System.Collections.Generic;
using Svelto.Context;
using Svelto.ServiceLayer;
using System.Linq;
using RoboCraft.MiniJSON;
using System.IO;
using System;
using UnityEngine;
using System.Collections;

#pragma warning disable

abstract class GameStatusReporter : IWaitForFrameworkDestruction
{
    protected List<string>                              payloadNames;
    protected string                                    extraText;
    protected bool                                      forceUpdate;
    bool                                                _isLoading = false;
    string                                              _filePath = string.Empty;
    bool                                                _isEnabled = true;
    WorldSwitcher                                       _gameModeService;
    RequestFactory                                      _serviceRequestFactory;

    public GameStatusReporter()
    {
        // The path is the data folder plus resource suffixes; on other platforms the reporter is
        // disabled and every entry point returns early, though the path is still built.
        _filePath = Application.dataPath;
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            _filePath += ResourceStrings.Lookup(-700110567);
        }
        else
        {
            _isEnabled = false;
        }
        _filePath += ResourceStrings.Lookup(-700110580);
    }

    [Svelto.IoC.Inject]
    internal WorldSwitcher GameModeService
    {
        private get { return _gameModeService; }
        set { _gameModeService = value; }
    }

    [Svelto.IoC.Inject]
    internal RequestFactory                             ServiceRequestFactory
    {
        private get { return _serviceRequestFactory; }
        set { _serviceRequestFactory = value; }
    }

    QuitNotifier                                        _applicationEvents;

    [Svelto.IoC.Inject]
    internal QuitNotifier                               ApplicationEvents
    {
        private get { return _applicationEvents; }
        set { _applicationEvents = value; }
    }

    protected abstract string GetCurrentScreenName();
    protected void Initialize()
    {
        if (_isEnabled == false)
        {
            return;
        }
        // The first write needs GameModeService and ServiceRequestFactory already injected.
        UpdateStatus(null);
        // Calling RefreshOnWorldSwitch here only creates the iterator; its body, and so
        // RefreshLoading, runs when the switching service steps it.
        GameModeService.OnWorldIsSwitching.Add(RefreshOnWorldSwitch());
        OnStatusInitialized();
        ApplicationEvents.SubscribeQuit(OnApplicationQuit);
    }

    public virtual void OnFrameworkDestroyed()
    {
        if (_isEnabled == false)
        {
            return;
        }
        OnStatusDestroyed();
        ApplicationEvents.UnsubscribeQuit(OnApplicationQuit);
    }

    protected virtual void RefreshLoading()
    {
        // WriteStatus reads this flag to report GameScreen.Loading instead of the subclass's
        // screen name.
        if (_isEnabled == false)
        {
            return;
        }
        RequestServiceStatus(delegate(Party party)
        {
            _isLoading = true;
            WriteStatus(party);
            _isLoading = false;
        });
    }

    protected virtual void OnStatusInitialized()
    {}

    protected virtual void OnStatusDestroyed()
    {}

    protected void UpdateStatus(Party party)
    {
        if (_isEnabled == false)
        {
            return;
        }
        if (party != null)
        {
            WriteStatus(party);
        }
        else
        {
            // Without a party, a service request fetches one and WriteStatus runs from its success
            // callback; on failure the standard error window is shown and nothing is written.
            RequestServiceStatus(WriteStatus);
        }
    }

    protected void ForceUpdateStatus()
    {
        forceUpdate = true;
        UpdateStatus(null);
    }

    protected void RequestServiceStatus(Action<Party> onDataGathered)
    {
        ServiceRequestFactory.Create<IAnswerRequest>().SetAnswer(new ServiceAnswer<Party>(onDataGathered, OnServiceError)).Execute();
    }

    void OnApplicationQuit()
    {
        // Quit writes are marked as forced so that the file carries the force key.
        forceUpdate = true;
        UpdateStatus(null);
    }

    void WriteStatus(Party result)
    {
        Dictionary<string, object> loadConfig;
        string localPlayerId = GetLocalPlayerId();
        string[] requestedConfigs = GetPayloadNames(result);
        int configsCount = requestedConfigs.Length;
        string itemIdentifier = GetExtraText(result);

        Dictionary<string, object> config = new Dictionary<string, object>();
        config[ResourceStrings.Lookup(-700110490)] = localPlayerId;
        loadConfig = new Dictionary<string, object>();
        loadConfig[ResourceStrings.Lookup(-700110508)] = config;
        loadConfig[ResourceStrings.Lookup(-700110503)] = _isLoading == true ? GameScreen.Loading.ToString() : GetCurrentScreenName();
        loadConfig[ResourceStrings.Lookup(-700110519)] = requestedConfigs;

        if (forceUpdate == true)
        {
            loadConfig[ResourceStrings.Lookup(-700110172)] = true;
            forceUpdate = false;
        }

        // The extra block, holding the party or extra id and the member count, is written only
        // when GetExtraText returns non-null.
        if (itemIdentifier != null)
        {
            Dictionary<string, object> extraData = new Dictionary<string, object>();
            extraData[ResourceStrings.Lookup(-700110177)] = itemIdentifier;
            extraData[ResourceStrings.Lookup(-700110193)] = configsCount;
            loadConfig[ResourceStrings.Lookup(-700110083)] = extraData;
        }

        string json = Json.Serialize(loadConfig);

        // FileMode.Create truncates, so each write replaces the whole file.
        using (var fs = new FileStream(_filePath, FileMode.Create))
        using (var sw = new StreamWriter(fs))
            sw.Write(json);
    }

    void OnServiceError(ServiceBehaviour errorMessage)
    {
        ErrorWindow.ShowStandardErrorWindow(errorMessage);
    }

    IEnumerator RefreshOnWorldSwitch()
    {
        RefreshLoading();

        yield break;
    }

    string[] GetPayloadNames(Party result)
    {
        // Fallback order for member ids: an initialized party's members, then payloadNames, then
        // only the local player.
        if (result.IsInitialized())
        {
            QueueSlot[] members = result.GetMembers();
            return members.Select(slot => slot.playerId).ToArray();
        }
        if (payloadNames != null)
        {
            return payloadNames.ToArray();
        }
        return new string[] { GetLocalPlayerId() };
    }

    string GetExtraText(Party result)
    {
        if (result.IsInitialized())
        {
            return result.GetId();
        }
        if (extraText != null)
        {
            return extraText;
        }
        return null;
    }

    string GetLocalPlayerId()
    {
        return ServiceLocator.GetInstance().GetUserName();
    }

    protected enum GameScreen
    {
        InGame,
        Loading,
        Lobby
    }
}
