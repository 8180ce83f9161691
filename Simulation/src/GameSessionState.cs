/*
 * Status reporter for the in-game screen, started when the framework finishes initializing. On
 * setup it subscribes to player registrations, collects the names of players in the local player's
 * group and pushes a status update for each registration. It also sets the extra text to a hash of
 * default machine values joined to the current machine id. On teardown it unsubscribes and
 * requests the service status, forcing an update if the returned party is not initialized.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;

internal sealed class GameSessionState : GameStatusReporter, IWaitForFrameworkInitialization
{
    private TargetRegistry _teamService;
    private EventBus _scoreService;

    [Inject]
    internal TargetRegistry TeamService
    {
        private get
        {
            return this._teamService;
        }
        set
        {
            this._teamService = value;
        }
    }

    [Inject]
    internal EventBus ScoreService
    {
        private get
        {
            return this._scoreService;
        }
        set
        {
            this._scoreService = value;
        }
    }

    public void OnFrameworkInitialized()
    {
        Initialize();
    }

    protected override void OnStatusInitialized()
    {
        this.forceUpdate = false;
        this.ScoreService.RegisterOnPlayerRegistered(new Action<PlayerInfo>(this.onPlayerInfoReceived));
        // The hash covers the default name, the invalid id and the default key joined by one
        // separator. The same separator and the current machine id are then appended after the
        // hash.
        string hash = StringUtil.CalculateMD5Hash(string.Concat(new object[] { MachineRegistry.DefaultName, ResourceStrings.Lookup(-700094061), MachineRegistry.InvalidId, ResourceStrings.Lookup(-700094061), MachineRegistry.DefaultKey }));
        this.extraText = hash + ResourceStrings.Lookup(-700094061) + MachineRegistry.GetCurrentMachineId().ToString();
        this.payloadNames = new List<string>();
    }

    protected override void OnStatusDestroyed()
    {
        this.ScoreService.UnregisterOnPlayerRegistered(new Action<PlayerInfo>(this.onPlayerInfoReceived));
        this.RequestServiceStatus(new Action<Party>(this.onPartyReceived));
    }

    protected override void RefreshLoading()
    {
        // Extra text is cleared first, so the base refresh starts with none.
        this.extraText = null;
        base.RefreshLoading();
    }

    protected override string GetCurrentScreenName()
    {
        return GameScreen.InGame.ToString();
    }

    private void onPlayerInfoReceived(PlayerInfo player)
    {
        if (this.TeamService.IsSameGroupAsPlayer(TargetType.Player, player.playerId))
        {
            this.payloadNames.Add(player.playerName);
        }
        this.UpdateStatus(null);
    }

    private void onPartyReceived(Party party)
    {
        if (!party.IsInitialized())
        {
            this.ForceUpdateStatus();
        }
    }
}
