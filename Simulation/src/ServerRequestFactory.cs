/*
 * The constructor registers the concrete request class that the base factory maps to each
 * requested type. Seven of the relations also name the parameter type the request is injected
 * with, and three name none.
 */
using Svelto.ServiceLayer;

internal sealed class ServerRequestFactory : ServiceRequestFactory, RequestFactoryProxy
{
  public ServerRequestFactory()
  {
    AddRelation<IInjectable, AuthenticationRequest, AuthCredentials>();
    AddRelation<IRequestAnswerTarget, StringParameterRequest, string>();
    AddRelation<ISessionOperationRequest, SessionOperationRequest, NamedKind>();
    AddRelation<NoticeServiceRequest, NoticeRequest, ClientInfo>();
    AddRelation<IPhotonOperation, AwardClockCyclesRequest, StampedMessage>();
    AddRelation<CubeListRequest, LoadCubeListRequest>();
    AddRelation<FriendAddRequest, ChatFriendAddRequest, string>();
    AddRelation<FriendRemoveRequest, ChatFriendRemoveRequest, string>();
    AddRelation<IQueryRequest, QueryRequest>();
    AddRelation<IRequest, NoParameterRequest>();
  }
}
