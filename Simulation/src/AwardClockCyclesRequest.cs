/*
 * Photon operation request with operation code 6 that sends an injected stamped message as its
 * source and a formatted timestamp. Inject must be called before the request is built, because the
 * builder reads the stored message.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;

internal sealed class AwardClockCyclesRequest : DialogRequestBase, IServiceRequest<StampedMessage>, IPhotonOperation
{
  StampedMessage _message;

  public AwardClockCyclesRequest() : base
  (
      ResourceStrings.Lookup(-700098106),
      ResourceStrings.Lookup(-700098242),
      0
  )
  {

  }

  protected override byte GetOperationCode()
  {
    return 6;
  }

  public void Inject(StampedMessage message)
  {
    _message = message;
  }

  protected override OperationRequest BuildOperationRequest()
  {
    OperationRequest request = new OperationRequest()
    {
      OperationCode = GetOperationCode()
    };

    // Parameter keys are byte codes: 10 carries the message source and 9 carries the timestamp
    // formatted as a string.
    Dictionary<byte, object> parameters = new Dictionary<byte, object>()
    {
      { 10, _message.Source },
      { 9, _message.Timestamp.ToString(ResourceStrings.Lookup(-700098278)) }
    };

    request.Parameters = parameters;
    return request;
  }
}
