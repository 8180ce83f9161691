/// <summary>
/// Makes the social service's event registry.
/// </summary>
internal interface FriendsFactory : IFactory<FriendsFacade>
{
}
