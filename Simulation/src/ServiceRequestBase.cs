using System;

/// <summary>
/// Web-services operation: it is sent over the profile connection, which is opened first.
/// </summary>
internal abstract class ServiceRequestBase : ServiceRequestBase<ResponseData>
{
    public ServiceRequestBase(string name, string key, int code) : base(name, key, code)
    {
    }

    public override void Execute()
    {
        ProfileServiceSingleton.Instance().RequestProfile(new Action<RequestDispatcher>(SendRequest), new Action<Exception>(OnOperationError));
    }
}
