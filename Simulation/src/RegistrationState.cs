/// <summary>
/// Int states numbered 0 to 5 from Registering to Deregistered, so the default value is
/// Registering.
/// </summary>
internal enum RegistrationState : int
{
    Registering,
    Registered,
    Blocked,
    EnteringGame,
    Deregistering,
    Deregistered
}
