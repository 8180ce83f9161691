/*
 * Service request with operation code 2 that sends one envelope text to the server. When the
 * response arrives, it removes the matching envelope from the shared ChatSessionState.FriendsList.
 * The response content is not read, and the result is a read-only view of the list after the
 * removal.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ConsumePendingRequest : CancelableServiceRequest<IList<PayloadEnvelope>>, IServiceRequest<string>, IAnswerOnComplete<IList<PayloadEnvelope>>, CancelInviteRequest
{
	string _envelopeText;

	public ConsumePendingRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166764), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 2;
	}

	public void Inject(string envelopeText)
	{
		_envelopeText = envelopeText;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<IList<PayloadEnvelope>> answer)
	{
		serviceAnswer = answer;
		return this;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		OperationRequest request = new OperationRequest();
		request.OperationCode = GetOperationCode();
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		// Parameter key 1 carries the text passed to Inject, so Inject must run before the request
		// is built.
		parameters[1] = _envelopeText;
		request.Parameters = parameters;
		return request;
	}

	protected override IList<PayloadEnvelope> ParseResponse(OperationResponse response)
	{
		// Find returns only the first envelope with equal text. If nothing matches, the list is
		// returned unchanged.
		PayloadEnvelope envelope = ChatSessionState.FriendsList.Find(pending => pending.GetText() == _envelopeText);
		if (envelope != null)
		{
			ChatSessionState.FriendsList.Remove(envelope);
		}
		return ChatSessionState.FriendsList.AsReadOnly();
	}
}
