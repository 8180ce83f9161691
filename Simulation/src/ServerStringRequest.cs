/*
 * Message request that sends a fixed message and passes the first string of the reply to the
 * stored answer's success callback.
 */
using PlayerEvriVex;
using Svelto.ServiceLayer;

internal sealed class ServerStringRequest : MessageServiceRequest, CubeDataRequest2, IAnswerOnComplete<string>
{
  public ServerStringRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700081599))
  {
  }

  public IServiceRequest SetAnswer(IServiceAnswer<string> answer)
  {
    // The answer is kept in the base field failureAnswer, which the success action later reads
    // back as the string answer.
    failureAnswer = answer;
    return this;
  }

  protected override Message BuildRequest()
  {
    return Message.Create(ResourceStrings.Lookup(-700081243));
  }

  protected override void ProcessResponse(Message message)
  {
    string response = string.Empty;
    response = response + message.GetString(0u);

    // Delivery is deferred: the response is captured in successAction, which calls succeed only
    // when an answer with a success callback has been set.
    successAction = () =>
    {
      IServiceAnswer<string> answer = failureAnswer as IServiceAnswer<string>;
      if (answer != null && answer.succeed != null)
      {
        answer.succeed(response);
      }
    };
  }
}
