using ExitGames.Client.Photon;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class FetchIdMapRequest : ServiceRequestBase2<Dictionary<uint, uint>>, GetCooldownsRequest, IAnswerOnComplete<Dictionary<uint, uint>>, IServiceRequest
{
	public FetchIdMapRequest()
		: base("BackOffice", "GetHallOfFameNotification", 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 16;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<uint, uint>> answer)
	{
		serviceAnswer = answer;
		return this;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	protected override Dictionary<uint, uint> ParseResponse(OperationResponse response)
	{
		Dictionary<uint, uint> dictionary = new Dictionary<uint, uint>();
		// The server sends signed ints, which are cast to uint. Negative values wrap, so -1
		// becomes 4294967295.
		Dictionary<int, int> dictionary2 = (Dictionary<int, int>)response.Parameters[(byte)16];
		foreach (KeyValuePair<int, int> current in dictionary2)
		{
			dictionary.Add((uint)current.Key, (uint)current.Value);
		}
		// A copy is cached, so callers who change the returned map also change the cached one,
		// while the local dictionary is left alone.
		CachedGameData.idMap = new Dictionary<uint, uint>(dictionary);
		return CachedGameData.idMap;
	}
}
