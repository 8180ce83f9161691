/// <summary>
/// The request ServiceRequestRegistry relates to IStatusQueryRequest. Nothing creates an
/// IStatusQueryRequest, and no caller, answer or cache entry shows what it asks, so running it does
/// nothing.
/// </summary>
internal sealed class StatusQueryRequest : IStatusQueryRequest, Svelto.ServiceLayer.IServiceRequest
{
    public void Execute()
    {
    }
}
