/// <summary>
/// The handler factory of the single-player service's events.
/// </summary>
internal sealed class SinglePlayerListenerFactory : ListenerFactoryBase, IDataSource
{
    public SinglePlayerListenerFactory()
    {
        RegisterRelation<IRobotSpawnListener, RobotSpawnEventHandler, RobotSpawnData>();
    }
}
