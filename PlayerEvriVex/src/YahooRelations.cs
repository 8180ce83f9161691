namespace PlayerEvriVex
{
	/// <summary>
	/// The player's Yahoo relations: the friends and blocked users the last refresh loaded, and the dialogs that
	/// change them.
	/// </summary>
	public abstract class YahooRelations
	{
		public abstract YahooProfile[] Friends { get; }

		public abstract bool IsFriend(string userId);

		public abstract bool IsBlocked(string userId);

		public abstract void ShowRequestFriendshipDialog(string userId, Callback closedCallback);

		public abstract void ShowRequestBlockUserDialog(string userId, Callback closedCallback);

		public abstract void ShowFriendsManager(Callback closedCallback);

		public abstract void ShowBlockedUsersManager(Callback closedCallback);
	}
}
