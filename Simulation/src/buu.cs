/// <summary>
/// The request RequestRelationsFactory relates to bwq. Nothing creates a bwq, and no caller, answer
/// or operation code shows what it asks, so running it does nothing.
/// </summary>
internal sealed class buu : bwq, Svelto.ServiceLayer.IServiceRequest
{
    public void Execute()
    {
    }
}
