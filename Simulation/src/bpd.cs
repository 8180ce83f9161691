/// <summary>
/// The request RequestRelationsFactory relates to bqk. Nothing creates a bqk, and no caller, answer
/// or operation code shows what it asks, so running it does nothing.
/// </summary>
internal sealed class bpd : bqk, Svelto.ServiceLayer.IServiceRequest
{
    public void Execute()
    {
    }
}
