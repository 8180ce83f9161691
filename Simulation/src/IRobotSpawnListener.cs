/// <summary>
/// Handler of the single-player service's event 3: it completes with the robot to spawn.
/// </summary>
internal interface IRobotSpawnListener : IEventHandler<RobotSpawnData>, IEventHandler2
{
}
