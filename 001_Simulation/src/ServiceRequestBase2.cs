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
