/*
 * Holds the numeric codes for the single-player service over Photon. Error codes are typed as
 * short, and event, operation and parameter codes as byte, so each fits the message field it
 * fills. These values must match the other side of the connection.
 */
namespace SinglePlayerServiceLayer.Photon
{
    public enum SinglePlayerErrorCode : short
    {
        None = 0,
        DatabaseError = 8,
        UnexpectedError = 9,
        WrongNumberOfAuthParams = 10,
    }

    public enum SinglePlayerEventCode : byte
    {
        DuplicateLogin = 0,
        DevMessage = 1,
        NewSessionId = 2,
        SpawnRobot = 3,
        SpawnRobotError = 4,
        UpdateExperience = 5,
        NoRobotFoundError = 6,
    }

    public enum SinglePlayerOperationCode : byte
    {
        /// <summary>
        /// Operation codes begin at 10 and form a separate enum from the event codes, which begin
        /// at 0.
        /// </summary>
        GetInitialRobotSinglePlayer = 10,
        GetNextRobotSinglePlayer = 11,

        SinglePlayerGameEnded = 12,
        SinglePlayerGameStarted = 13,
    }

    public enum SinglePlayerParameterCode : byte
    {
        Guid = 0,
        StaticData = 1,
        Text = 2,
        SessionId = 3,
        MachineModel = 4,
        FloatNumber = 5,
        RobotName = 6,
        Flag = 7,
        ExperienceValue = 8,
        MachineColors = 9,
    }
}
