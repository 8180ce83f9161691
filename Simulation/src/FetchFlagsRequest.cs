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

internal sealed class FetchFlagsRequest : ServiceRequestBase2<CallerRoles>, IAnswerOnComplete<CallerRoles>, ConsoleCommandRequest, IServiceRequest
{
	public FetchFlagsRequest()
		: base("BackOffice", "AntiCheatStates", 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 14;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<CallerRoles> answer)
	{
		serviceAnswer = answer;
		return this;
	}

	public void ClearCachedValue()
	{
		CachedGameData.cubeStats = null;
	}

	/// <summary>
	/// Once flags have been fetched, later executions answer from the cache and make no server
	/// round trip. ClearCachedValue does not reset lastState, so the cache lasts for the session.
	/// </summary>
	public override void Execute()
	{
		if (CachedGameData.lastState.HasValue)
		{
			IServiceAnswer<CallerRoles> serviceAnswer = this.serviceAnswer as IServiceAnswer<CallerRoles>;
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(CachedGameData.lastState.Value);
			}
		}
		else
		{
			base.Execute();
		}
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	protected override CallerRoles ParseResponse(OperationResponse response)
	{
		bool firstFlag = (bool)response.Parameters[(byte)10];
		bool secondFlag = (bool)response.Parameters[(byte)11];
		bool thirdFlag = (bool)response.Parameters[(byte)12];
		// The cache is stored before returning, so a later Execute takes the cached branch.
		CachedGameData.lastState = new CallerRoles(firstFlag, secondFlag, thirdFlag);
		return CachedGameData.lastState.Value;
	}
}
