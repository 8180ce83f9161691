/// <summary>
/// The request RequestRelationsFactory relates to zu. Nothing creates a zu, and no caller, answer
/// or operation code shows what it asks, so running it does nothing.
/// </summary>
internal sealed class aws : zu, Svelto.ServiceLayer.IServiceRequest
{
    public void Execute()
    {
    }
}
