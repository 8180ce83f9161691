/*
 * Maps request types, mostly interfaces, to the concrete request classes behind them by
 * registering each pair with the inherited AddRelation in the constructor. Some pairs carry a
 * third type argument, such as string, SettingEntry, OfferEntry or a string-to-object dictionary,
 * while others have only two. Nothing else runs here, since all behaviour comes from the
 * ServiceRequestFactory base.
 */
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;

internal sealed class AppServiceRequestFactory : ServiceRequestFactory, RequestFactory
{
    /// <summary>
    /// Each request type on the left appears only once in this list of nineteen pairs.
    /// </summary>
    public AppServiceRequestFactory()
    {
        AddRelation<GetFriendsRequest, ItemListFetchRequest>();
        AddRelation<AddFriendRequest, AddFriendServiceRequest, string>();
        AddRelation<IRoomRequest2, RoomJoinRequest, string>();
        AddRelation<CancelInviteRequest, ConsumePendingRequest, string>();
        AddRelation<RemoveFriendRequest, RemoveFriendServiceRequest, string>();
        AddRelation<BlockFriendRequest, RemovePlayerRequest, string>();
        AddRelation<IOperationRequest, StringParameterRequest2, string>();
        AddRelation<IChatAnswer, RoomInfoRequest, string>();
        AddRelation<IRoomCacheRequest, RoomCacheRemoveRequest, string>();
        AddRelation<IAnswerRequest, AnswerRequest>();
        AddRelation<ILeagueInviteRequest, LeagueInviteRequest, SettingEntry>();
        AddRelation<ICachedProfileRequest, CachedProfileRequest, string>();
        AddRelation<IProfileRequest, ProfileRequest>();
        AddRelation<IStringRequest, FetchByKeyRequest, string>();
        AddRelation<IOfferRequest, OfferRequest, OfferEntry>();
        AddRelation<IRequestMarker3, FriendListRequest>();
        AddRelation<IRoomOperationRequest, RoomOperationRequest>();
        AddRelation<ILoadOptInSettingsRequest, FetchProfileRequest>();
        AddRelation<ISaveOptInSettingsRequest, PlayerDataSyncRequest, Dictionary<string, object>>();
    }
}
