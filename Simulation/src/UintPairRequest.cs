using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Fetches a reward id and slot id pair, cached after the first reply.
/// </summary>
internal sealed class UintPairRequest : ServerRequest, IAnswerOnComplete<uint[]>, GetLeagueParametersRequest, IServiceRequest
{
	uint _rewardId;
	uint _slotId;

	public UintPairRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700081274), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 57;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = this.GetOperationCode()
		};
	}

	public override void Execute()
	{
		// Both ids must be cached; one alone triggers a server request.
		if (CachedGameData.lastRewardId.HasValue && CachedGameData.lastSlotId.HasValue)
		{
			IServiceAnswer<uint[]> answer = serviceAnswer as IServiceAnswer<uint[]>;
			if (answer != null && answer.succeed != null)
			{
				// The answer is always given as reward id first, then slot id.
				answer.succeed(new uint[] { CachedGameData.lastRewardId.Value, CachedGameData.lastSlotId.Value });
			}
		}
		else
		{
			base.Execute();
		}
	}

	protected override void HandleResponse(OperationResponse response)
	{
		Dictionary<string, object> data = (Dictionary<string, object>)response.Parameters[1];
		// Missing keys throw here, before the completion is set.
		_rewardId = Convert.ToUInt32(data[ResourceStrings.Lookup(-700081181)]);
		_slotId = Convert.ToUInt32(data[ResourceStrings.Lookup(-700081191)]);
		SetCompletion();
	}

	public IServiceRequest SetAnswer(IServiceAnswer<uint[]> answer)
	{
		serviceAnswer = answer;
		return this;
	}

	void SetCompletion()
	{
		onCompleted = () =>
		{
			// The cache is written only when the completion runs, not when the reply arrives.
			CachedGameData.lastRewardId = _rewardId;
			CachedGameData.lastSlotId = _slotId;

			IServiceAnswer<uint[]> answer = serviceAnswer as IServiceAnswer<uint[]>;
			if (answer != null && answer.succeed != null)
			{
				answer.succeed(new uint[] { _rewardId, _slotId });
			}
		};
	}
}
