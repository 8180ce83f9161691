using PlayerEvriVex;
using Svelto.ServiceLayer;
using System;

abstract class DialogRequestBase : OperationHandler<ChatError>
{
    /// <summary>
    /// Every request built on this base sets the alert's alternative action to a no-op cancel with
    /// the connection-required text.
    /// </summary>
    public DialogRequestBase(string requestName, string answerName, int options) : base(requestName, answerName, options)
    {
        AlertController.SetAlternativeBehaviourAsCancel(new Action(() => { }), StringTableBase<StringTable>.Instance.GetString("ERROR_CONNECTION_REQUIRED"));
    }

    protected override byte GetChannelId()
    {
        return 0;
    }

    /// <summary>
    /// The request is sent only once a session is available; session failures go to
    /// OnOperationError.
    /// </summary>
    public override void Execute()
    {
        SessionManager.GetInstance().RequestSession(new Action<RequestDispatcher>(SendRequest), new Action<Exception>(OnOperationError));
    }
}
