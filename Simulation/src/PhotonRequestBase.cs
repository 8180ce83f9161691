using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Root of the Photon operation requests. The three constructor arguments build the failure
/// behaviour (a T, AlertController) that the failed callback receives: its level is the return
/// code of an error response, its exception the one that stopped the request.
/// </summary>
internal abstract class PhotonRequestBase<T> : PendingOperation, IServiceRequest where T : ResponseData
{
    protected IServiceFailedAnswer serviceAnswer;

    protected T AlertController;

    protected PhotonRequestBase(string name, string key, int code)
    {
        AlertController = (T)Activator.CreateInstance(typeof(T), name, key, code);
    }

    public abstract void Execute();

    protected abstract byte GetOperationCode();

    protected abstract OperationRequest BuildOperationRequest();

    /// <summary>
    /// Called with a response whose return code is 0.
    /// </summary>
    protected abstract void OnSuccessResponse(OperationResponse response);

    protected virtual byte GetChannelId()
    {
        return 0;
    }

    protected virtual bool RequiresAck()
    {
        return false;
    }

    /// <summary>
    /// Hands this operation to the connection's dispatcher once the connection is up.
    /// </summary>
    protected void SendRequest(RequestDispatcher dispatcher)
    {
        dispatcher.Send(this, RequiresAck(), GetChannelId());
    }

    protected virtual void OnOperationResponse(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            AlertController.SetLevel(response.ReturnCode);
            Fail();
            return;
        }
        OnSuccessResponse(response);
    }

    public virtual void OnOperationError(Exception exception)
    {
        AlertController.exceptionThrown = exception;
        Fail();
    }

    void Fail()
    {
        if (serviceAnswer != null && serviceAnswer.failed != null)
        {
            serviceAnswer.failed(AlertController);
        }
    }

    void PendingOperation.OnOperationResponse(OperationResponse response)
    {
        OnOperationResponse(response);
    }

    OperationRequest PendingOperation.CreateOperationRequest()
    {
        return BuildOperationRequest();
    }
}
