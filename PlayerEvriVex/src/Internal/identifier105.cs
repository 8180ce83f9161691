/*
 * Keeps one social refresh result as a friends array and two lookup tables, answers friend and
 * blocked queries from them, and opens named dialogs through identifier96.ShowDialog, refreshing
 * through the held identifier96 after dialogs that can change those lists. The lookups answer only
 * after Refreshed has run once. identifier111 holds null-tolerant conversion and search helpers.
 * PlayCodeStorage reads and writes play codes through native iOS calls or an Android bridge,
 * stored as one '|'-joined string.
 */
using System;
using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	internal class identifier105 : YahooRelations
	{
		internal Channel Channel;
		private identifier96 yahoo;
		/// <summary>
		/// Stays null until Refreshed runs; the accessors below use that null to detect that no
		/// refresh has happened yet.
		/// </summary>
		private YahooProfile[] friends;
		/// <summary>
		/// Only the keys matter; the dictionary is used as a set of user ids, and the bool value is
		/// always true.
		/// </summary>
		private Dictionary<string, bool> friendLookup;
		private Dictionary<string, bool> blockedLookup;

		public identifier105(Channel channel, identifier96 yahoo)
		{
			Channel = channel;
			this.yahoo = yahoo;
		}
		
		/// <summary>
		/// Both lookups are filled in local dictionaries and assigned only when complete. Add
		/// throws on a duplicate id, which ends the call before that lookup is assigned.
		/// </summary>
		internal void Refreshed(Channel.SocialRefreshOutput content)
		{
			// A null Friends list becomes an empty array, so friends is non-null after any
			// refresh.
			friends = identifier111.ConvertToArray(content.Friends, delegate(Channel.SocialProfile f) {
				return new identifier959(f);
			});

            Dictionary<string, bool> _friendLookup = new Dictionary<string, bool>();
			foreach (YahooProfile item in friends)
				_friendLookup.Add(item.UserId, true);
			friendLookup = _friendLookup;

            Dictionary<string, bool> _blockedLookup = new Dictionary<string, bool>();
            // A null Blocked list is treated as nobody blocked, giving an empty lookup rather than
            // leaving it null.
            if (content.Blocked != null)
            {
                foreach (string item in content.Blocked)
                    _blockedLookup.Add(item, true);
            }
			blockedLookup = _blockedLookup;
		}

		#region YahooRelations

		public override YahooProfile[] Friends
		{
			get
			{
				if (friends == null)
					throw new PlayerIOError(ErrorCode.YahooNotLoaded, "Cannot access friends before Yahoo has loaded. Please call client.Yahoo.Refresh() first.");
				return friends;
			}
		}

		public override bool IsFriend(string userId)
		{
			if (friendLookup == null)
				throw new PlayerIOError(ErrorCode.YahooNotLoaded, "Cannot access friends before Yahoo has loaded. Please call client.Yahoo.Refresh() first.");
			// Lookup is exact and case-sensitive; a null userId makes ContainsKey throw
			// ArgumentNullException.
			return friendLookup.ContainsKey(userId);
		}

		public override bool IsBlocked(string userId)
		{
			if (blockedLookup == null)
				throw new PlayerIOError(ErrorCode.YahooNotLoaded, "Cannot access blocked users before Yahoo has loaded. Please call client.Yahoo.Refresh() first.");
			return blockedLookup.ContainsKey(userId);
		}

		/// <summary>
		/// The dialog result is ignored and no refresh follows; closedCallback is optional.
		/// </summary>
		public override void ShowRequestFriendshipDialog(string userId, Callback closedCallback)
		{
			identifier96.ShowDialog("requestfriendship", new Dictionary<string, string>
			{
				{ "userId", userId }
			}, Channel, delegate(Dictionary<string, string> _) {
				if (closedCallback != null)
					closedCallback();
			});
		}
		
		public override void ShowRequestBlockUserDialog(string userId, Callback closedCallback)
		{
			identifier96.ShowDialog("requestblockuser", new Dictionary<string, string>
			{
				{ "userId", userId }
			}, Channel, delegate(Dictionary<string, string> _) {
				// Refreshes after every close of this dialog, and closedCallback runs after the
				// refresh on both success and error.
				yahoo.Refresh(delegate {
					if (closedCallback != null)
						closedCallback();
				}, delegate(PlayerIOError error) {
					if (closedCallback != null)
						closedCallback();
				});
			});
		}

		public override void ShowFriendsManager(Callback closedCallback)
		{
			identifier96.ShowDialog("friendsmanager", new Dictionary<string, string>(), Channel, delegate(Dictionary<string, string> result) {
				// Refreshes only when the result carries an "updated" key; otherwise
				// closedCallback runs at once.
				if (result.ContainsKey("updated"))
					yahoo.Refresh(delegate {
						if (closedCallback != null)
							closedCallback();
						}, delegate {
							if (closedCallback != null)
								closedCallback();
						});
				else
				if (closedCallback != null)
					closedCallback();
			});
		}

		public override void ShowBlockedUsersManager(Callback closedCallback)
		{
			identifier96.ShowDialog("blockedusersmanager", new Dictionary<string, string>(), Channel, delegate(Dictionary<string, string> result) {
				// Same flow as the friends manager: refresh only when "updated" is present, and
				// the callback runs on every path.
				if (result.ContainsKey("updated"))
					yahoo.Refresh(delegate {
						if (closedCallback != null)
							closedCallback();
						}, delegate {
							if (closedCallback != null)
								closedCallback();
						});
				else
				if (closedCallback != null)
					closedCallback();
			});
		}

		#endregion
	}

    internal class identifier111
    {
        internal static List<O> ConvertAll<T, O>(List<T> list, Converter<T, O> converter)
        {
            // A null input gives an empty list, not null.
            if (list == null)
                return new List<O>();
            return list.ConvertAll(converter);
        }

        internal static List<O> ConvertAll<T, O>(T[] array, Converter<T, O> converter)
        {
            if (array == null)
                return new List<O>();
            // Capacity is set to the array length up front, so the list does not grow while
            // filling.
            List<O> result = new List<O>(array.Length);
            for (int i = 0; i != array.Length; i++)
                result.Add(converter(array[i]));
            return result;
        }

        /// <summary>
        /// Keeps order and length, e.g. a list of three items gives an array of three converted
        /// items; a null list gives an empty array.
        /// </summary>
        internal static O[] ConvertToArray<T, O>(List<T> list, Converter<T, O> converter)
        {
            if (list == null)
                return new O[0];
            O[] array = new O[list.Count];
            for (int i = 0; i != list.Count; i++)
                array[i] = converter(list[i]);
            return array;
        }

        /// <summary>
        /// Returns the first match, or default(T) when nothing matches or the array is null, so a
        /// match that equals default(T) looks the same as no match.
        /// </summary>
        internal static T Find<T>(T[] list, Predicate<T> predicate)
        {
            if (list != null)
                for (int i = 0; i != list.Length; i++)
                    if (predicate(list[i]))
                        return list[i];
            return default(T);
        }
    }

    internal class PlayCodeStorage
    {

        public static List<string> GetPlayCodes()
        {
            // Any platform other than iOS and Android reads an empty list.
            switch (UnityEngine.Application.platform)
            {
                case UnityEngine.RuntimePlatform.IPhonePlayer:
                    return PlayCodeStorageIOS.GetPlayCodes();
                case UnityEngine.RuntimePlatform.Android:
                    UnityAndroidJNI bridge = new UnityAndroidJNI();
                    // A new bridge is created and bound to the Java class on every call.
                    bridge.Setup("com.playerio.PlayCodeStorage");

                    string raw = bridge.Call<string>("getPlayCodes");
                    // Empty pieces are dropped, e.g. "a||b" gives ["a","b"] and "" gives an empty
                    // list. A code that itself contains '|' comes back as separate codes.
                    return new List<string>(raw.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
            }

            return new List<string>();
        }

        public static void SetPlayCodes(List<string> playCodes)
        {
            // An empty list is stored as an empty string, which clears the stored codes.
            if (playCodes == null || playCodes.Count == 0)
                playCodes = new List<string>();
            // On other platforms nothing is stored.
            switch (UnityEngine.Application.platform)
            {
                case UnityEngine.RuntimePlatform.IPhonePlayer:
                    PlayCodeStorageIOS.SetPlayCodes(playCodes);
                    break;
                case UnityEngine.RuntimePlatform.Android:
                    UnityAndroidJNI bridge = new UnityAndroidJNI();
                    bridge.Setup("com.playerio.PlayCodeStorage");
                    bridge.Call("setPlayCodes", string.Join("|", playCodes.ToArray()));
                    break;
            }
        }
    }

    /// <summary>
    /// Calls into native functions linked into the iOS player binary; these are only resolvable on
    /// iOS, so callers go through PlayCodeStorage.
    /// </summary>
    internal class PlayCodeStorageIOS
    {
        /// <summary>
        /// The setter takes every code joined by '|' in one string, despite the parameter name.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void __PlayerIO_PlayCodeStorage_IOS_SetPlayCodes(string playCode);

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern string __PlayerIO_PlayCodeStorage_IOS_GetPlayCodes();

        public static List<string> GetPlayCodes()
        {
            return new List<string>(__PlayerIO_PlayCodeStorage_IOS_GetPlayCodes().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public static void SetPlayCodes(List<string> playCodes)
        {
            __PlayerIO_PlayCodeStorage_IOS_SetPlayCodes(string.Join("|", playCodes.ToArray()));
        }
    }
}
