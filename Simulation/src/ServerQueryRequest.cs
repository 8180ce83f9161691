/*
 * Builds a Photon operation request with code 30 and an empty parameter dictionary, using two
 * looked-up strings and zero as base-class settings. SetAnswer stores the answer in the inherited
 * field and returns the request, so calls can be chained.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ServerQueryRequest : ServiceRequestBase, ServiceRequestKey, IAnswerOnComplete, IServiceRequest
{
	public ServerQueryRequest()
		: base(ResourceStrings.Lookup(-700080216), ResourceStrings.Lookup(-700080255), (int)(0))
	{
	}

	protected override byte GetOperationCode()
	{
		return (byte)(30);
	}

	public IServiceRequest SetAnswer(IServiceAnswer answer)
	{
		serviceAnswer = answer;
		return (IServiceRequest)(this);
	}

	protected override OperationRequest BuildOperationRequest()
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		return (OperationRequest)(new OperationRequest
		{
			Parameters = parameters,
			OperationCode = (byte)GetOperationCode()
		});
	}
}
