/// <summary>
/// Passes each constructor's arguments unchanged to the base service call and keeps a short level
/// that callers read and overwrite without any checks.
/// </summary>
internal class ResponseData : Svelto.ServiceLayer.ServiceBehaviour
{
    /// <summary>
    /// Holds 0 until SetLevel is first called.
    /// </summary>
    private short level;

    public ResponseData(string service, string method) : base(service, method) { }

    public ResponseData(string service, string method, int option) : base(service, method, option) { }

    public ResponseData(string service, string method, string argument, int option) : base(service, method, argument, option) { }

    public ConnectionReasonCode reasonID;

    /// <summary>
    /// The alternative button quits: it runs the given action.
    /// </summary>
    public void SetAlternativeBehaviourAsQuit(System.Action quit, string text)
    {
        SetAlternativeBehaviourAsCancel(quit, text);
    }

    public short GetLevel()
    {
        return level;
    }

    public void SetLevel(short value)
    {
        level = value;
    }
}
