/// <summary>
/// The request RequestRelationsFactory relates to bsw. Nothing creates a bsw, and no caller, answer
/// or operation code shows what it asks, so running it does nothing.
/// </summary>
internal sealed class cq : bsw, Svelto.ServiceLayer.IServiceRequest
{
    public void Execute()
    {
    }
}
