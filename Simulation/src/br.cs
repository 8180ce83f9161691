/// <summary>
/// The request RequestRelationsFactory relates to bqn. Nothing creates a bqn, and no caller, answer
/// or operation code shows what it asks, so running it does nothing.
/// </summary>
internal sealed class br : bqn, Svelto.ServiceLayer.IServiceRequest
{
    public void Execute()
    {
    }
}
