/*
 * Turns an injected SlotUpdate into an operation request with code 45, placing the room mode as
 * text and the privacy flag and player count as integers under fixed parameter keys. SetAnswer
 * stores the answer on the base class.
 */
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;

sealed class CreateRoomRequest : ServiceRequestBase, IServiceRequest<SlotUpdate>, SlotUpdateRequest
{
	SlotUpdate slotUpdate;

	public CreateRoomRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700080600), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 45;
	}

	public void Inject(SlotUpdate data)
	{
		slotUpdate = data;
	}

	protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
	{
		ExitGames.Client.Photon.OperationRequest result = new ExitGames.Client.Photon.OperationRequest();
		result.Parameters = new Dictionary<byte, object>();
		// Inject must run before this request is built, since every parameter is read from
		// slotUpdate.
		result.Parameters[(byte)54] = slotUpdate.roomMode.ToString();
		// Convert.ToInt32 on a bool gives 1 for true and 0 for false.
		result.Parameters[(byte)55] = Convert.ToInt32(slotUpdate.isPrivate);
		result.Parameters[(byte)45] = Convert.ToInt32(slotUpdate.playerCount);
		result.OperationCode = GetOperationCode();

		return result;
	}

	public IServiceRequest SetAnswer(IServiceAnswer serviceAnswer)
	{
		this.serviceAnswer = serviceAnswer;

		return this;
	}
}
