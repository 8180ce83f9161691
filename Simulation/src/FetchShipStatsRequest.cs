using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.Context;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Service request for the ship stat block (operation code 54). Results are cached in
/// CachedGameData.gameConfig, and later executions can be answered from that cache.
/// </summary>
internal sealed class FetchShipStatsRequest : ServerRequest, IAnswerOnComplete<StatsSnapshot>, IFetchShipStatsRequest, IServiceRequest, IAbstractTask, ITask
{
    Action<bool> onComplete;
    bool _isDone;
    float _progress;

    public FetchShipStatsRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700169952), 0)
    {
    }

    public bool isDone { get { return _isDone; } }

    void _SetDone(bool value)
    {
        this._isDone = value;
    }

    public float progress { get { return _progress; } }

    void _SetProgress(float value)
    {
        this._progress = value;
    }

    public IAbstractTask OnComplete(Action<bool> onComplete)
    {
        // Callbacks are combined rather than replaced, so every caller that registered is told
        // when the request completes.
        this.onComplete += onComplete;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 54;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<StatsSnapshot> information)
    {
        serviceAnswer = information;
        return this;
    }

    /// <summary>
    /// Short-circuit: once CachedGameData.overclockerLevels is populated, the answer is built from
    /// the cached gameConfig and no operation is sent. A copy is handed out, so the caller never
    /// holds the cached instance.
    /// </summary>
    public override void Execute()
    {
        if (CachedGameData.overclockerLevels != null)
        {
            var answer = serviceAnswer as IServiceAnswer<StatsSnapshot>;
            if (answer != null && answer.succeed != null)
                answer.succeed(new StatsSnapshot(CachedGameData.gameConfig));
            _DoSucceed();
            return;
        }
        base.Execute();
    }

    protected override OperationRequest BuildOperationRequest()
    {
        var _operationRequest = new OperationRequest()
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
        return _operationRequest;
    }

    protected override void HandleResponse(OperationResponse response)
    {
        // The outer lookups use Dictionary indexers and throw KeyNotFoundException if a key is
        // absent. The Hashtable lookups below return null for a missing key, and
        // Convert.ToUInt32(null) yields 0, so an absent stat reads as zero.
        var dicc1 = (Dictionary<string, Hashtable>)response.Parameters[(byte)1];
        var hashtable = dicc1[ResourceStrings.Lookup(-700169970)];
        var ctas = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169873)]);
        var cpu_cooling_block = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169894)]);
        var hp_boost_block = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169539)]);
        var graviton_bomb = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700089631)]);
        var armor_patch_block = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169583)]);
        var ruin_mod = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169598)]);
        var weapon_levelup1 = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169484)]);
        var weapon_levelup2 = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169499)]);
        var weapon_levelup3 = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169511)]);
        var titan_cannons_patch = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700097456)]);
        var ware_discount = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169523)]);
        var primary_swap = Convert.ToUInt32(hashtable[ResourceStrings.Lookup(-700169665)]);
        var o = new StatsSnapshot(ctas, cpu_cooling_block, hp_boost_block, graviton_bomb, armor_patch_block, ruin_mod, weapon_levelup1, weapon_levelup2, weapon_levelup3, titan_cannons_patch, ware_discount, primary_swap);
        // The cache is written before completion is signalled, so any callback that reads
        // CachedGameData already sees the new values.
        CachedGameData.gameConfig = o;
        // On this path the typed answer is delivered through onCompleted rather than directly,
        // unlike the cached path in Execute, which calls succeed itself.
        onCompleted = _DoSuceedWithDelegate;
        _DoSucceed();
    }

    /// <summary>
    /// Marks the task finished (done, progress 1) and notifies the OnComplete callbacks with
    /// success.
    /// </summary>
    void _DoSucceed()
    {
        _SetDone(true);
        _SetProgress(1f);
        if (onComplete != null)
            onComplete(true);
    }

    void _DoSuceedWithDelegate()
    {
        var answer = serviceAnswer as IServiceAnswer<StatsSnapshot>;
        if (answer != null && answer.succeed != null)
            answer.succeed(new StatsSnapshot(CachedGameData.gameConfig));
    }
}
