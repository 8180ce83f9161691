/// <summary>
/// The server's answer to a code redemption: whether it succeeded and the message to show.
/// </summary>
internal sealed class PurchaseAnswer
{
    bool _success;
    string _message;

    public void SetSuccess(bool success)
    {
        _success = success;
    }

    public bool GetSuccess()
    {
        return _success;
    }

    public void SetMessage(string message)
    {
        _message = message;
    }

    public string GetMessage()
    {
        return _message;
    }
}
