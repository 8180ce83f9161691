/*
 * Sends operation 46 with a slot's version as an integer and its new label. On response, it writes
 * the label into the cached garage slot at that version index and returns the label as the answer.
 */
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using UnityEngine;

sealed class SetPlayerNameRequest : ServiceRequestBase2<string>, IServiceRequest<VersionedLabel>, RenameSlotRequest
{
	VersionedLabel slotName;
	public SetPlayerNameRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700080476), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 46;
	}

	public void Inject(VersionedLabel data)
	{
		slotName = data;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<string> serviceAnswer)
	{
		this.serviceAnswer = serviceAnswer;

		return this;
	}

	protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
	{
		ExitGames.Client.Photon.OperationRequest result = new ExitGames.Client.Photon.OperationRequest();
		result.Parameters = new Dictionary<byte, object>();
		// Inject must run first, because both parameters come from slotName.
		result.Parameters[(byte)45] = Convert.ToInt32(slotName.version);
		result.Parameters[(byte)42] = slotName.label;
		result.OperationCode = GetOperationCode();

		return result;
	}

	protected override string ParseResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		// The version is used as an index into garageSlots, so it must be within that collection's
		// range.
		CachedGameData.garageSlots[slotName.version].name = slotName.label;

		return slotName.label;
	}
}
