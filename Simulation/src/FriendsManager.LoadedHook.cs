/// <summary>
/// The other half of the friends manager: the hook run when the friend list has loaded, which
/// nothing here fills in.
/// </summary>
sealed partial class FriendsManager
{
    partial void OnFriendsLoaded();
}
