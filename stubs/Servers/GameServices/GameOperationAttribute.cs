// Stand-in for the game's Photon services: marks a static method
// `OperationResponse M(GameSession, OperationRequest)` as the answer of one operation of one service
// (the application name its peers connect with), or, with no operation code, of every operation of
// that service that no other method answers. GameServicesServer builds its handler table from these.
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class GameOperationAttribute : Attribute
{
    public GameOperationAttribute(string service)
    {
        Service = service;
    }

    public GameOperationAttribute(string service, byte operationCode)
    {
        Service = service;
        OperationCode = operationCode;
    }

    public string Service { get; private set; }

    public byte? OperationCode { get; private set; }
}
