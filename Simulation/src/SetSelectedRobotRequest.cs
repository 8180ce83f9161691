using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Tells the web services which garage slot is selected (operation 44, slot under parameter 45);
/// the answer names the slot the server now has selected.
/// </summary>
internal sealed class SetSelectedRobotRequest : ServiceRequestBase2<IdHolder>, IAnswerOnComplete<IdHolder>, IServiceRequest<IdHolder>, GarageSelectRequest, IServiceRequest
{
    uint slotId;

    public SetSelectedRobotRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public void Inject(IdHolder slot)
    {
        slotId = slot.GetId();
    }

    public IServiceRequest SetAnswer(IServiceAnswer<IdHolder> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 44;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object> { { 45, (int)slotId } }, OperationCode = GetOperationCode() };
    }

    protected override IdHolder ParseResponse(OperationResponse response)
    {
        return new IdHolder((uint)Convert.ToInt32(response.Parameters[45]));
    }
}
