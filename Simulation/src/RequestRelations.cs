/*
 * Registers two pairings at construction, each linking a requested type to the class provided for
 * it.
 */
using Svelto.ServiceLayer;

sealed class RequestRelations : ServiceRequestFactory, ServiceRequestProvider
{
    public RequestRelations()
    {
        AddRelation<IRoomRequest, RoomRequest>();
        AddRelation<ErrorDialogueRequest, AuthenticationRequest2>();
    }
}
