using System;

internal abstract class CancelableServiceRequest<T> : PhotonServiceRequest<LevelsAnswerType, T>
{
    /// <summary>
    /// Every instance sets the alert's alternative action to an empty cancel callback, replacing
    /// whatever was set before.
    /// </summary>
    public CancelableServiceRequest(string controllerName, string actionName, int value) : base(controllerName, actionName, value)
    {
        AlertController.SetAlternativeBehaviourAsCancel(new Action(() =>
        { 
            return;
        }), ResourceStrings.Lookup(-700106662));
    }

    protected override byte GetChannelId() { return 0; }

    /// <summary>
    /// Each execution first goes through the shared network session and continues in SendRequest or
    /// OnOperationError.
    /// </summary>
    public override void Execute()
    {
        NetworkSession.GetInstance().Connect(new Action<RequestDispatcher>(SendRequest), new Action<Exception>(OnOperationError));
    }
}
