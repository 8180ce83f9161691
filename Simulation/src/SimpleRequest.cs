/*
 * Sends a parameterless server operation and ignores the reply's content, only calling StopFetch
 * when the response arrives. The answer given through SetAnswer is kept in the inherited field.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class SimpleRequest : RemoteRequestCommand, ISimpleRequest, IAnswerOnComplete
{
  public SimpleRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700156930), 0)
  {
  }

  protected override byte GetOperationCode() => 12;

  public IServiceRequest SetAnswer(IServiceAnswer answer)
  {
    serviceAnswer = answer;
    return this;
  }

  protected override void HandleResponse(OperationResponse operationResponse)
  {
    StopFetch();
  }

  protected override OperationRequest BuildOperationRequest()
  {
    return new OperationRequest
    {
      OperationCode = GetOperationCode(),
      Parameters = new System.Collections.Generic.Dictionary<byte, object>()
    };
  }
}
