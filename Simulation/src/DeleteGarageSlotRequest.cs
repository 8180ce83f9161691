using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Deletes a garage slot on the web services (operation 39), the slot under parameter 45 as the
/// garage operations send it. The slot leaves CachedGameData.garageSlots once the server agrees.
/// </summary>
internal sealed class DeleteGarageSlotRequest : ServiceRequestBase, IAnswerOnComplete, IServiceRequest<uint>, IDeleteGarageSlotRequest, IServiceRequest
{
    uint _slotId;

    public DeleteGarageSlotRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public void Inject(uint slotId)
    {
        _slotId = slotId;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 39;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[45] = Convert.ToInt32(_slotId);
        return new OperationRequest { Parameters = parameters, OperationCode = GetOperationCode() };
    }

    protected override void HandleResponse(OperationResponse response)
    {
        CachedGameData.garageSlots.Remove(_slotId);
        IServiceAnswer answer = serviceAnswer as IServiceAnswer;
        if (answer != null && answer.succeed != null)
        {
            answer.succeed();
        }
    }
}
