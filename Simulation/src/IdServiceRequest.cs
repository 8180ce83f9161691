/*
 * Service request that sends the stored invite ID as the only argument of a GetPlatoonInvite
 * message. When a response arrives, it arms a success action that calls the answer's succeed
 * delegate.
 */
using PlayerEvriVex;
using Svelto.ServiceLayer;

internal sealed class IdServiceRequest: MessageServiceRequest, IServiceMarker, Svelto.ServiceLayer.IServiceRequest<ulong>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest 
{
    private ulong __inviteId;
    public IdServiceRequest() 
    {
        serviceBehaviour = new ServiceBehaviour("GetPlatoonInvite",
        "GetPlatoonInvite", Service.OtherCode, 0);
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer answer)
    {
        failureAnswer = answer;
        return this;
    }  

    /// <summary>
    /// Must run before the request is built, or the message carries 0.
    /// </summary>
    public void Inject(ulong id)
    {
        this.__inviteId = id;
    }

    protected override Message BuildRequest()
    {
        Message m = Message.Create ("GetPlatoonInvite", new object[] {__inviteId});

        return m;
    }

    protected override void ProcessResponse(Message message)
    {
        successAction = () => {
            var action = failureAnswer as IServiceAnswer;
            // Does nothing when no answer was set, when the answer is of another type, or when it
            // has no succeed delegate.
            if (action?.succeed != null) action.succeed();
        };
    }
}
