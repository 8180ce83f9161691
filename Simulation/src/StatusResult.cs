/// <summary>
/// A flag and a message, both set only through the constructor.
/// </summary>
sealed class StatusResult
{
    bool _flag;
    string _message;

    public StatusResult(bool flag, string message)
    {
        SetFlag(flag);
        SetMessage(message);
    }

    public bool GetFlag()
    {
        return _flag;
    }

    void SetFlag(bool flag)
    {
        _flag = flag;
    }

    public string GetMessage()
    {
        return _message;
    }

    void SetMessage(string message)
    {
        _message = message;
    }
}
