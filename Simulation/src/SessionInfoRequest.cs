/*
 * Fetches a three-part version from the service and caches it in CachedGameData.skinData. Later
 * executions answer from that cache without sending a request. Each answer gets a new
 * SemanticVersion constructed from the cached value.
 */
using PlayerEvriVex;
using Svelto.ServiceLayer;

internal sealed class SessionInfoRequest : MessageServiceRequest, IServiceAnswerable, IAnswerOnComplete<SemanticVersion>, IServiceRequest
{
    public SessionInfoRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700081422))
    { }

    public IServiceRequest SetAnswer(IServiceAnswer<SemanticVersion> answer)
    {
        // As in the other requests, the answer is stored in failureAnswer and read back from there
        // for success.
        failureAnswer = answer;
        return this;
    }

    public override void Execute()
    {
        // A null cache means the version has not been fetched yet, so a network request is made.
        if (CachedGameData.skinData == null)
        {
            base.Execute();
        }
        else
        {
            IServiceAnswer<SemanticVersion> answer = failureAnswer as IServiceAnswer<SemanticVersion>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(new SemanticVersion(CachedGameData.skinData));
            }
        }
    }

    protected override Message BuildRequest()
    {
        return Message.Create(ResourceStrings.Lookup(-700081449));
    }

    protected override void ProcessResponse(Message message)
    {
        uint index = 0;
        // The response holds major, minor and patch at indices 0, 1 and 2, read in that order by
        // the post-increment.
        uint major = message.GetUInt(index++);
        uint minor = message.GetUInt(index++);
        uint patch = message.GetUInt(index++);
        CachedGameData.skinData = new SemanticVersion(major, minor, patch);
        // The cache is filled before delivery, so DispatchVersion and every later Execute read the
        // same value.
        successAction = DispatchVersion;
    }

    void DispatchVersion()
    {
        IServiceAnswer<SemanticVersion> answer = failureAnswer as IServiceAnswer<SemanticVersion>;
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(new SemanticVersion(CachedGameData.skinData));
        }
    }
}
