/*
 * Fetches a list of tier models from the server once and caches it in CachedGameData.itemList;
 * later executions answer straight from that cache without sending a message. The answer's success
 * callback receives a holder wrapping the cached list. After that the done flag and progress are
 * set and any OnComplete callbacks run with true. SetAnswer must be called before Execute for any
 * result to be delivered.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using PlayerEvriVex;
using System;

sealed class FetchCubeListRequest : MessageServiceRequest, GetGarageSlotsRequest, IAnswerOnComplete<ItemListHolder>
{
    public FetchCubeListRequest() : base("GetFameAccount", "RecieveFameAccount")
    {
    }

    public bool isDone
    {
        get
        {
            return _done;
        }
    }

    void SetDone(bool value)
    {
        _done = value;
    }

    public float progress
    {
        get
        {
            return _progress;
        }
    }

    void SetProgress(float value)
    {
        _progress = value;
    }

    public IAbstractTask OnComplete(Action<bool> onComplete)
    {
        // Callbacks accumulate with +=, and each one runs on every successful answer.
        _onComplete += onComplete;
        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ItemListHolder> answer)
    {
        failureAnswer = answer;
        return this;
    }

    public override void Execute()
    {
        if (CachedGameData.itemList != null)
        {
            var answer = failureAnswer as IServiceAnswer<ItemListHolder>;
            SetSucceeded(answer);
        }
        else
        {
            base.Execute();
        }
    }

    protected override Message BuildRequest()
    {
        var request = Message.Create(ResourceStrings.Lookup(-700083062));
        return request;
    }

    protected override void ProcessResponse(Message message)
    {
        uint i = 0;
        var fameModelList = new List<DamageCalculator>();
        // The reply is a flat sequence: an entry count, then per entry a uint rank, five doubles
        // and a uint quota, read in that order by one running index.
        var numEntries = message.GetInt(i++);
        for (int j = 0; j < numEntries; j++)
        {
            uint rank = message.GetUInt(i++);
            double windCutoff = message.GetDouble(i++);
            double waterCutoff = message.GetDouble(i++);
            double earthCutoff = message.GetDouble(i++);
            double fireCutoff = message.GetDouble(i++);
            double fameCutoff = message.GetDouble(i++);
            uint rankQuota = message.GetUInt(i++);
            
            DamageCalculator model = new DamageCalculator(rank, windCutoff, waterCutoff, earthCutoff, fireCutoff, fameCutoff, rankQuota);

            fameModelList.Add(model);
        }
        
        CachedGameData.itemList = fameModelList;

        SetSucceeded(failureAnswer as IServiceAnswer<ItemListHolder>);
    }

    void SetSucceeded(IServiceAnswer<ItemListHolder> answer)
    {
        // With no answer or no success callback, nothing is delivered and isDone stays false, even
        // though the list may already be cached.
        if (answer != null && answer.succeed != null)
        {
            var ioAnswer = new ItemListHolder();
            ioAnswer.Items = CachedGameData.itemList;
            SetDone(true);
            SetProgress(1);

            answer.succeed(ioAnswer);

            if (_onComplete != null)
            {
                _onComplete(true);
            }
        }
    }

    Action<bool> _onComplete;
    bool _done;
    float _progress;
}
