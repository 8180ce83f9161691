/// <summary>
/// The request RequestRelationsFactory relates to ConfigUpdateRequest. Nothing creates a
/// ConfigUpdateRequest, and the FiringStub it takes holds nothing, so running it does nothing.
/// </summary>
internal sealed class ConfigUpdateServiceRequest : ConfigUpdateRequest, Svelto.ServiceLayer.IServiceRequest<FiringStub>, Svelto.ServiceLayer.IServiceRequest
{
    public void Inject(FiringStub stub)
    {
    }

    public void Execute()
    {
    }
}
