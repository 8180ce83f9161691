/// <summary>
/// Photon operation request whose failure behaviour is a TData.
/// </summary>
internal abstract class ServiceRequestBase<TData> : OperationHandler<TData> where TData : ResponseData
{
    public ServiceRequestBase(string name, string key, int code) : base(name, key, code)
    {
    }
}
