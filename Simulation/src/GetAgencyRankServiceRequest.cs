using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the game services for the player's rank model: the reply holds the number of values at
/// index 0, then the values, the first of them the rank points earned in all.
/// </summary>
internal sealed class GetAgencyRankServiceRequest : MessageServiceRequest, IAnswerOnComplete<uint[]>, GetAgencyRankRequest, IServiceRequest
{
    public GetAgencyRankServiceRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint[]> answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        return Message.Create(nameof(GetAgencyRankRequest));
    }

    protected override void ProcessResponse(Message message)
    {
        uint[] rankModel = new uint[message.GetInt(0)];
        for (uint i = 0; i < rankModel.Length; i++)
        {
            rankModel[i] = message.GetUInt(i + 1);
        }
        successAction = delegate
        {
            IServiceAnswer<uint[]> answer = failureAnswer as IServiceAnswer<uint[]>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(rankModel);
            }
        };
    }
}
