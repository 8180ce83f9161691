/*
 * Sends a claim_player_reward message, reads the first boolean of the response into _claimed, and
 * hands it to the answer's success callback. The answer passed to SetAnswer is stored in the
 * inherited failureAnswer field.
 */
using Svelto.ServiceLayer;
#pragma warning disable 0649
internal sealed class ServerLoginRequest : MessageServiceRequest, IAnswerOnComplete<bool>, IClaimPlayerRewardRequest
{
    bool _claimed;

    public ServerLoginRequest() : base("claim_player_reward", "claimed") { }
    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        failureAnswer = answer;
        return this;
    }
    protected override PlayerEvriVex.Message BuildRequest()
    {
        return PlayerEvriVex.Message.Create("claim_player_reward"); ;
    }

    void ExecuteAnswer(IServiceAnswer<bool> answer)
    {
        if (answer != null && answer.succeed != null)
            answer.succeed(_claimed);
    }

    /// <summary>
    /// The response value is stored right away, but the callback is only wrapped in successAction.
    /// It is delivered only when that action runs, and ExecuteAnswer skips it when the answer or
    /// its success callback is null.
    /// </summary>
    protected override void ProcessResponse(PlayerEvriVex.Message msg)
    {
        _claimed = msg.GetBoolean(0);
        successAction = () =>
        {
            var pa = failureAnswer as IServiceAnswer<bool>;
            ExecuteAnswer(pa);
        };
    }
}
#pragma warning restore 0649
