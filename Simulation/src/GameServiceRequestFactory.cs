using System.Runtime.CompilerServices;

internal sealed class GameServiceRequestFactory : Svelto.ServiceLayer.ServiceRequestFactory
{
    public GameServiceRequestFactory()
    {
        // Each relation maps a request interface to the concrete class the factory builds for it;
        // an interface with no relation here cannot be created through this factory.
        AddRelation<ErrorDialogueRequest, AuthenticationRequest2>();
        AddRelation<ISessionRequest, QualityLevelsRequest>();
        AddRelation<SlotRequest, SlotRequestHandler>();
        AddRelation<IBinaryRequest, SaveDataServiceRequest, byte[]>();
    }
}
