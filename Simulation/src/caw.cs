/// <summary>
/// The request RequestRelationsFactory relates to kz. Nothing creates a kz, and no caller, answer
/// or operation code shows what it asks, so running it does nothing.
/// </summary>
internal sealed class caw : kz, Svelto.ServiceLayer.IServiceRequest
{
    public void Execute()
    {
    }
}
