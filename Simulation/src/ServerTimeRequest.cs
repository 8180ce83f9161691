/*
 * Asks the server for its time and hands the answer back as a string of day, month, year, hour and
 * minute joined by underscores. The operation code comes from GetOperationCode, and ParseResponse
 * turns the returned file time into that string.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ServerTimeRequest : ServiceRequestBase2<string>, IAnswerOnComplete<string>, CubeSummaryRequest, IServiceRequest
{
	public ServerTimeRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700086331), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 63;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<string> answer)
	{
		// Returns this request so Execute can be chained after SetAnswer.
		this.serviceAnswer = answer;
		return this;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		// The request carries only the operation code, with an empty parameter table.
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override string ParseResponse(OperationResponse response)
	{
		// Parameter 71 must hold a long file time; a missing key throws.
		long fileTime = (long)response.Parameters[71];
		// FromFileTimeUtc reads the value as UTC, so every formatted field is UTC, not local time.
		DateTime time = DateTime.FromFileTimeUtc(fileTime);
		StringBuilder builder = new StringBuilder();
		// Fields are not zero-padded, e.g. 5 March 2014 09:07 becomes "5_3_2014_9_7".
		builder.Append(time.Day);
		builder.Append('_');
		builder.Append(time.Month);
		builder.Append('_');
		builder.Append(time.Year);
		builder.Append('_');
		builder.Append(time.Hour);
		builder.Append('_');
		builder.Append(time.Minute);
		return builder.ToString();
	}
}
