/*
 * Sends one float, set beforehand through Inject, to the server and reports true to the stored
 * answer once a response arrives.
 */
using System;
using PlayerEvriVex;
using Svelto.ServiceLayer;

internal sealed class SendFloatValueRequest : MessageServiceRequest, IAnswerOnComplete<System.Boolean>, IServiceRequest<System.Single>, ExposureRequest
{
    private float number;

    public SendFloatValueRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700082479))
    {
    }

    public void Inject(float value)
    {
        number = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700082628), new object[0]);
        // The value is added to the message after it is created, so Inject must be called before
        // the request is built.
        message.Add(number);
        return message;
    }

    protected override void ProcessResponse(Message message)
    {
        // The response content is ignored; success alone makes fire pass true to succeed.
        successAction = () => fire();
    }

    private void fire()
    {
        if(failureAnswer as IServiceAnswer<bool> != null && (failureAnswer as IServiceAnswer<bool>).succeed != null)
        {
            (failureAnswer as IServiceAnswer<bool>).succeed(true);
        }
    }
}
