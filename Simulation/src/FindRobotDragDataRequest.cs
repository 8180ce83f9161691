/// <summary>
/// The request RequestRelationsFactory relates to IRobotDragRequest. Nothing creates a IRobotDragRequest, and no caller, answer
/// or operation code shows what it asks, so running it does nothing.
/// </summary>
internal sealed class FindRobotDragDataRequest : IRobotDragRequest, Svelto.ServiceLayer.IServiceRequest
{
    public void Execute()
    {
    }
}
