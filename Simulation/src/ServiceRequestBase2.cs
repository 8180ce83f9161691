using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Web-services operation whose response is parsed into a T and handed to the typed success
/// callback. A parse that throws goes to the failure path instead.
/// </summary>
internal abstract class ServiceRequestBase2<T> : ServiceRequestBase
{
    public ServiceRequestBase2(string name, string key, int code) : base(name, key, code)
    {
    }

    /// <summary>
    /// A request that names no error text of its own fails under the common error title.
    /// </summary>
    public ServiceRequestBase2() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    protected abstract T ParseResponse(OperationResponse response);

    protected override void HandleResponse(OperationResponse response)
    {
        T result = ParseResponse(response);
        IServiceAnswer<T> answer = serviceAnswer as IServiceAnswer<T>;
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(result);
        }
    }
}
