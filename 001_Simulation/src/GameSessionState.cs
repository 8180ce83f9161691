using System;
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class GameSessionState : akf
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

    protected override void OnStart()
    {
        this.ory = false;
        this.ScoreService.abyt(new Action<PlayerInfo>(this.onPlayerInfoReceived));
        string hash = StringUtil.CalculateMD5Hash(string.Concat(new object[] { MachineRegistry.DefaultName, ResourceStrings.Lookup(-700094061), MachineRegistry.InvalidId, ResourceStrings.Lookup(-700094061), MachineRegistry.DefaultKey }));
        this.orx = hash + ResourceStrings.Lookup(-700094061) + MachineRegistry.GetCurrentMachineId().ToString();
        this.orw = new List<string>();
    }

    protected override void OnStop()
    {
        this.ScoreService.abyu(new Action<PlayerInfo>(this.onPlayerInfoReceived));
        this.osp(new Action<Party>(this.onPartyReceived));
    }

    protected override void OnReset()
    {
        this.orx = null;
        base.OnReset();
    }

    protected override string GetStateName()
    {
        return akf.akh.InGame.ToString();
    }

    private void onPlayerInfoReceived(PlayerInfo player)
    {
        if (this.TeamService.IsSameGroupAsPlayer(TargetType.Player, player.playerId))
        {
            this.orw.Add(player.playerName);
        }
        this.osn(null);
    }

    private void onPartyReceived(Party party)
    {
        if (!party.IsInitialized())
        {
            this.oso();
        }
    }
}
