using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Returns per-cube balances, served from the cache when cubeStats is set and otherwise fetched
/// from the server.
/// </summary>
internal sealed class BalanceRequest : ServerRequest, IAnswerOnComplete<BalanceSnapshot>, BalanceItemCatalog, ITask
{
    private event Action<bool> _onComplete;
    private bool _isDone;
    private float _progress;

    public BalanceRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700084673), 3)
    {
    }

    public bool isDone
    {
        get { return _isDone; }
    }

    private void SetDone(bool value)
    {
        _isDone = value;
    }

    public float progress
    {
        get { return _progress; }
    }

    private void SetProgress(float value)
    {
        _progress = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<BalanceSnapshot> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    public IAbstractTask OnComplete(Action<bool> action)
    {
        _onComplete += action;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 4;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    public override void Execute()
    {
        // The cache check is on cubeStats, but the reply comes from cubeBalances, which this class
        // fills; the two must be set together.
        if (CachedGameData.cubeStats != null)
        {
            IServiceAnswer<BalanceSnapshot> answer = serviceAnswer as IServiceAnswer<BalanceSnapshot>;
            SetDone(true);
            SetProgress(1f);
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(new BalanceSnapshot(CachedGameData.cubeBalances));
            }
            if (_onComplete != null)
            {
                _onComplete(true);
            }
        }
        else
        {
            base.Execute();
        }
    }

    /// <summary>
    /// Clearing cubeStats makes the next Execute go to the server.
    /// </summary>
    public void ResetSharedData()
    {
        CachedGameData.cubeStats = null;
    }

    protected override void HandleResponse(OperationResponse response)
    {
        IServiceAnswer<BalanceSnapshot> answer = serviceAnswer as IServiceAnswer<BalanceSnapshot>;
        Dictionary<CubeTypeID, Balance> balances = new Dictionary<CubeTypeID, Balance>();

        foreach (KeyValuePair<string, Hashtable> pair in (Dictionary<string, Hashtable>)response.Parameters[1])
        {
            // Cube ids arrive as hex strings. A duplicate id makes Add throw.
            uint cubeId = Convert.ToUInt32(pair.Key, 16);
            Balance balance = ReadBalance(cubeId, pair.Value);
            balances.Add((CubeTypeID)cubeId, balance);
        }

        SetDone(true);
        SetProgress(1f);
        CachedGameData.cubeBalances = new Dictionary<CubeTypeID, Balance>(balances);
        // On the server path, the success answer is deferred to onCompleted, while _onComplete
        // fires immediately.
        onCompleted = () =>
        {
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(new BalanceSnapshot(CachedGameData.cubeBalances));
            }
        };
        if (_onComplete != null)
        {
            _onComplete(true);
        }
    }

    private Balance ReadBalance(uint cubeId, Hashtable data)
    {
        // Each missing key falls back to zero or false.
        uint softCurrency = 0u;
        if (data.ContainsKey(ResourceStrings.Lookup(-700084720)))
        {
            softCurrency = Convert.ToUInt32(data[ResourceStrings.Lookup(-700084720)]);
        }
        uint hardCurrency = 0u;
        if (data.ContainsKey(ResourceStrings.Lookup(-700084711)))
        {
            hardCurrency = Convert.ToUInt32(data[ResourceStrings.Lookup(-700084711)]);
        }
        bool firstFlag = false;
        if (data.ContainsKey(ResourceStrings.Lookup(-700084722)))
        {
            firstFlag = Convert.ToBoolean(data[ResourceStrings.Lookup(-700084722)]);
        }
        bool secondFlag = false;
        if (data.ContainsKey(ResourceStrings.Lookup(-700084621)))
        {
            secondFlag = Convert.ToBoolean(data[ResourceStrings.Lookup(-700084621)]);
        }
        return new Balance(softCurrency, hardCurrency, firstFlag, secondFlag);
    }
}
