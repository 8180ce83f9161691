/*
 * Base for level-answer operations. Construction registers a no-op cancel on the alert controller,
 * and requests go out on channel 0. Execute connects the network session before sending and routes
 * connection failures to the error handler.
 */
using System;

internal abstract class ServiceActionBase : OperationHandler<LevelsAnswerType>
{
    public ServiceActionBase(string url, string method, int version) : base(url, method, version)
    {
        AlertController.SetAlternativeBehaviourAsCancel(new Action(() => { }), ResourceStrings.Lookup(-700097707));
    }

    protected override byte GetChannelId()
    {
        return 0;
    }

    public override void Execute()
    {
        NetworkSession.GetInstance().Connect(new Action<RequestDispatcher>(this.SendRequest), new Action<Exception>(this.OnOperationError));
    }
}
