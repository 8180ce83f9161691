using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Sends the three StatusRecord fields and, on reply, copies them into CachedGameData.audioData.
/// </summary>
class GetStrikeFollowingDataRequest : ServiceRequestBase, IServiceRequest<StatusRecord>, IIdentityRequest, IAnswerOnComplete
{
    StatusRecord _statusRecord;

    public GetStrikeFollowingDataRequest() 
        : base(OnlinePlay.OperationName, OnlinePlay.GetStrikeFollowingData, 0)
    {
    }

    protected override byte GetOperationCode() { return 19; }
    bool _isDone;
    float _progress;

    public bool isDone
    {
        get { return _isDone; }
        private set { _isDone = value; }
    }
    public float progress
    {
        get { return _progress; }
        private set { _progress = value; }
    }

    /// <summary>
    /// Inject must be called before the request is built, because CreateOperationRequest reads
    /// _statusRecord.
    /// </summary>
    public void Inject(StatusRecord statusRecord)
    {
        _statusRecord = statusRecord;
    }

    Action<bool> _onCompleteCallback;

    public IAbstractTask OnComplete(Action<bool> onComplete)
    {
        _onCompleteCallback += onComplete;

        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer serviceResponse)
    {
        serviceAnswer = serviceResponse;

        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest operationRequest = new OperationRequest();
        operationRequest.OperationCode = GetOperationCode();
        // Parameter keys 2, 7 and 18 carry title, isEnabled and isHidden respectively.
        Dictionary<byte, object> parameters = new Dictionary<byte, object>
        {
            {
                (byte)2, _statusRecord.title
            },
            {
                (byte)7, _statusRecord.isEnabled
            },
            {
                (byte)18, _statusRecord.isHidden
            }
        };
        operationRequest.Parameters = parameters;
        return operationRequest;
    }

    protected override void HandleResponse(OperationResponse operationResponse)
    {
        // Callbacks fire only after the local values are stored, so handlers see the updated data.
        CalculateNewLocalStrikeFollowingValues();
        TriggerCallbacks();
    }

    void CalculateNewLocalStrikeFollowingValues()
    {
        // Throws when audioData has not been loaded, and in that case the callbacks never run.
        if (CachedGameData.audioData == null)
            throw new Exception("RemotePlayerIndexCheckHelpers.RemotePlayerIndexCheck is null");
		
        CachedGameData.audioData.name = _statusRecord.title;
        CachedGameData.audioData.isEnabled = _statusRecord.isEnabled;
        CachedGameData.audioData.isVisible = _statusRecord.isHidden;
    }

    void TriggerCallbacks()
    {
        isDone = true;
        progress = 1;

        if (_onCompleteCallback != null)
        {
            _onCompleteCallback(true);
        }
    }
}
