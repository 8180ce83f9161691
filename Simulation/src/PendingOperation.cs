/*
 * Photon operation that builds an OperationRequest and is handed either its OperationResponse or
 * an Exception.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal interface PendingOperation
{
    void OnOperationResponse(OperationResponse p0);

    void OnOperationError(Exception p0);

    OperationRequest CreateOperationRequest();
}
