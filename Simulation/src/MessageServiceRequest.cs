using System;
using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Request sent as one message over the game-services connection; the reply is the next message of
/// the same type. The answer given to SetAnswer is kept in failureAnswer. ProcessResponse reads the
/// reply and may leave a successAction, which runs after it. A failed connection or send, or a
/// reply that can't be read, reaches the answer's failed callback.
/// </summary>
internal abstract class MessageServiceRequest : IServiceRequest
{
    protected IServiceFailedAnswer failureAnswer;

    protected Action successAction;

    protected ServiceBehaviour serviceBehaviour;

    protected MessageServiceRequest()
    {
    }

    protected MessageServiceRequest(string errorTitle, string errorBody)
    {
        serviceBehaviour = new ServiceBehaviour(errorTitle, errorBody);
    }

    protected MessageServiceRequest(string errorTitle, string errorBody, int code)
    {
        serviceBehaviour = new ServiceBehaviour(errorTitle, errorBody, code);
    }

    protected abstract Message BuildRequest();

    protected abstract void ProcessResponse(Message message);

    public virtual void Execute()
    {
        ServiceLocator.GetInstance().RequestGameConnection(delegate(GameConnection connection)
        {
            Message request = BuildRequest();
            answered = false;
            connection.AddHandler(new string[] { request.Type }, new MessageReceivedEventHandler(OnReply));
            connection.Send(request, OnError);
        }, delegate(Exception exception, bool flag)
        {
            OnError(exception);
        });
    }

    void OnReply(object sender, Message reply)
    {
        if (answered)
        {
            return;
        }
        answered = true;
        try
        {
            ProcessResponse(reply);
        }
        catch (Exception exception)
        {
            OnError(exception);
            return;
        }
        if (successAction != null)
        {
            successAction();
        }
    }

    void OnError(Exception exception)
    {
        serviceBehaviour.exceptionThrown = exception;
        if (failureAnswer != null && failureAnswer.failed != null)
        {
            failureAnswer.failed(serviceBehaviour);
        }
    }

    bool answered;
}
