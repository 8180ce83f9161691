/// <summary>
/// Base for calls that act through ConnectionService instead of sending an operation; the operation
/// code is always 0.
/// </summary>
internal abstract class ServiceCall<T> : ServiceRequestBase<T> where T : ResponseData
{
    public ServiceCall(string name, string errorText, int retryCount)
        : base(name, errorText, retryCount)
    {
    }

    protected override byte GetOperationCode()
    {
        return 0;
    }

    public override void Execute()
    {
        ConnectionService.GetInstance().Connect(SendRequest, OnOperationError);
    }

    /// <summary>
    /// Cancelling disconnects the shared connection service instance rather than only this call.
    /// </summary>
    protected void CancelRequest()
    {
        ConnectionService.GetInstance().Disconnect();
    }
}
