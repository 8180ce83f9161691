using ExitGames.Client.Photon;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches a shield value from the server, or answers at once from the static cache when a value or
/// property table is already held.
/// </summary>
internal sealed class FloatSettingRequest : ServerRequest, IAnswerOnComplete<ShieldData>, IPhotonRequest2
{
    Action <bool> onComplete;
    Boolean done;
    float currentProgress;

    [MethodImpl(MethodImplOptions.Synchronized)] private void AddOnComplete(Action<bool> value) { onComplete += value; }
    [MethodImpl(MethodImplOptions.Synchronized)] private void RemoveOnComplete(Action<bool> value) { onComplete -= value; }
    
    public bool isDone { get { return done; } }
    private void SetIsDone(Boolean value) { done = value; }

    public float progress { get { return currentProgress; } }
    private void SetProgress(float value) { currentProgress = value; }
    
    public IServiceRequest SetAnswer(IServiceAnswer<ShieldData> answer) { serviceAnswer = answer; return this; }
    public IAbstractTask OnComplete(Action <bool> proc) { onComplete += proc; return this; }

    public FloatSettingRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700086260), 3) { }

    [SpecialName] protected override byte GetOperationCode() { return 5; }
    protected override OperationRequest BuildOperationRequest() 
    { return new OperationRequest() { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() }; }

    public override void Execute()
    {
        // The cached parsed value comes first; the raw table is the fallback; only when neither
        // exists is a server request made.
        if (CachedGameData.selectedValue != null)
        {
            var hAnswer = serviceAnswer as IServiceAnswer<ShieldData>;
            var answer = new ShieldData()
            {
                shieldValue = CachedGameData.selectedValue.Value
            };
            SetIsDone(true);
            SetProgress(1);
            if (hAnswer != null && hAnswer.succeed != null) hAnswer.succeed(answer); //always synchronous
            if (onComplete != null) onComplete(true);
        }
        else if (CachedGameData.propertyTables != null && CachedGameData.propertyTables.ContainsKey(ResourceStrings.Lookup(-700086172)))
        {
            var hAnswer = serviceAnswer as IServiceAnswer<ShieldData>;
            var answer = new ShieldData()
            {
                shieldValue = (float)Convert.ToDouble(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086172)][ResourceStrings.Lookup(-700086185)])
            };
            SetIsDone(true);
            SetProgress(1);
            if (hAnswer != null && hAnswer.succeed != null) hAnswer.succeed(answer); //always synchronous
            if (onComplete != null) onComplete(true);
        }
        else
            base.Execute();
    }

    /// <summary>
    /// Clears both caches so the next Execute goes to the server.
    /// </summary>
    public void ClearCachedState()
    {
        CachedGameData.propertyTables = null;
        CachedGameData.selectedValue = null;
    }

    protected override void HandleResponse(OperationResponse response)
    {
        IServiceAnswer<ShieldData> hAnswer = serviceAnswer as IServiceAnswer<ShieldData>;

        ShieldData answer = ParseAnswer((Dictionary<string, Hashtable>)response.Parameters[1]);
        SetIsDone(true);
        SetProgress(1);

        // Caches are filled before the success callback is built, because the callback reads
        // selectedValue.
        CachedGameData.propertyTables = (Dictionary<string, Hashtable>)response.Parameters[1];
        CachedGameData.selectedValue = answer.shieldValue;

        // On this path the answer is delivered through onCompleted rather than inline, so it is
        // not synchronous as it is in Execute.
        onCompleted = () =>
        {
            if (hAnswer != null && hAnswer.succeed != null)
            {
                ShieldData cachedAnswer = new ShieldData()
                {
                    shieldValue = CachedGameData.selectedValue.Value
                };
                hAnswer.succeed(cachedAnswer);
            }
        };
        if (onComplete != null) onComplete(true);
    }

    ShieldData ParseAnswer(Dictionary<string, Hashtable> parameters)
    {
        var answer = new ShieldData();
        // When the key is absent, the default shieldValue of zero is returned and still cached.
        if (parameters.ContainsKey(ResourceStrings.Lookup(-700086172)))
            answer.shieldValue = (float)Convert.ToDouble(parameters[ResourceStrings.Lookup(-700086172)][ResourceStrings.Lookup(-700086185)]);
        
        return answer;
    }
}
