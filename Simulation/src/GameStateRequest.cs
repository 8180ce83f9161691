using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;

internal sealed class GameStateRequest : ServiceRequestBase2<RangeRecord>, IAnswerOnComplete<RangeRecord>, IPhotonRequest, IServiceRequest
{
	public GameStateRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700085344), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 58;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override RangeRecord ParseResponse(OperationResponse response)
	{
		Hashtable data = response.Parameters[(byte)66] as Hashtable;
		uint first = Convert.ToUInt32(data[ResourceStrings.Lookup(-700085364)]);
		uint second = Convert.ToUInt32(data[ResourceStrings.Lookup(-700085263)]);
		bool flag = Convert.ToBoolean(data[ResourceStrings.Lookup(-700085275)]);
		return new RangeRecord(first, second, flag);
	}

	public IServiceRequest SetAnswer(IServiceAnswer<RangeRecord> serviceAnswer)
	{
		this.serviceAnswer = serviceAnswer;
		return this;
	}
}
