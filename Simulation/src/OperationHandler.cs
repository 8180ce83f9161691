using System;
using PlayerEvriVex;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Utility;

	internal abstract class OperationHandler<T> : PhotonRequestBase<T> where T : ResponseData
{
    public OperationHandler(string name, string key, int code) : base(name, key, code)
    {
    }

    protected virtual void HandleResponse(OperationResponse response)
    {
    }
	
    /// <summary>
    /// Runs the subclass handler. If it throws, the client is flagged with a data-corrupted reason
    /// and set to quit, and the success answer is skipped.
    /// </summary>
    protected override void OnSuccessResponse(OperationResponse response)
    {
        try
        {
            HandleResponse(response);
        }
        catch (Exception exception)
        {
            AlertController.reasonID = ConnectionReasonCode.STR_REASON_CODE_DATA_CORRUPTED;
            AlertController.SetAlternativeBehaviourAsQuit(UnityEngine.Application.Quit, "EXCEPT CAUGHT__executeErrorResponse()");
            OnOperationError(exception);
            return;
        }
        // Success is only signalled when HandleResponse completed without throwing.
        IServiceAnswer serviceAnswer = this.serviceAnswer as IServiceAnswer;
        if (serviceAnswer != null && serviceAnswer.succeed != null)
        {
            serviceAnswer.succeed();
        }
    }
}
