/*
 * Keeps a cached list of friend entries from the social service and checks each friend action
 * against that list before sending a service request. Each answer or pushed facade event carries a
 * whole new list, which replaces the cached one. NotifyDataChanged then pushes the list to the
 * attached FriendLayout, if any, and raises onDataChanged, while status and refresh events tell
 * other subscribers which friend changed. OnFrameworkInitialized must run after the injected
 * properties are set: it hooks screen shows, creates the facade, binds its events and loads the
 * list. OnFrameworkDestroyed unbinds and drops the facade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Mothership;
using Svelto.Context;

sealed partial class FriendsManager : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    /// <summary>
    /// True only between OnFrameworkInitialized and OnFrameworkDestroyed, and only while the facade
    /// reports a connection.
    /// </summary>
    public bool IsInitialized()
    {
        return friendsFacade != null && friendsFacade.IsConnected();
    }

    /// <summary>
    /// Pushes the current list at once, so a view attached after loading does not stay empty until
    /// the next change.
    /// </summary>
    public void AttachView(FriendLayout layout)
    {
        this.friendLayout = layout;
        UpdateView();
    }

    public void DetachView()
    {
        this.friendLayout = null;
    }

    /// <summary>
    /// The checks run in this order and the first failing one ends the call: valid name, no send
    /// outstanding, not self, under 200 entries, no existing entry.
    /// </summary>
    public void SendFriendRequest(string friendName)
    {
        // IsValidName takes the name by ref, so every later check and the request use the possibly
        // rewritten value rather than friendName.
        string value = friendName;
        if (!NameValidator.IsValidName(ref value))
        {
            this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_INVALID_USERNAME.ToString()), false);
            return;
        }

        // While an earlier request has no answer yet, the call returns without showing an error;
        // OnFriendRequestSent or OnFriendRequestFailed clears the flag.
        if (!this.isSendingRequest)
        {
            if (FriendsManager.IsLocalUser(value))
            {
                this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
            }
            else if (this.friends.Count >= 200)
            {
                // Every entry counts toward the 200, pending invites included, so 150 friends plus
                // 50 pending invites already refuse a new request.
                this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_MAX_FRIENDS.ToString()), false);
            }
            else
            {
                // The name match here and in the other lookups is exact and case-sensitive, unlike
                // IsLocalUser, and the first matching entry is used.
                PayloadEnvelope friend = this.friends.Where(new Func<PayloadEnvelope, bool>((PayloadEnvelope x) =>
                {
                    return x.GetText() == value;
                })).FirstOrDefault<PayloadEnvelope>();
                if (friend != null)
                {
                    SocialReason reason;
                    // An Accepted entry means the two are already friends; any other status,
                    // pending included, is reported as an invite already sent.
                    if (friend.GetSender() == FriendInviteStatus.Accepted)
                    {
                        reason = SocialReason.STR_SOCIAL_REASON_USER_ALREADY_FRIENDS;
                    }
                    else
                    {
                        reason = SocialReason.STR_SOCIAL_REASON_INVITE_ALREADY_SENT;
                    }
                    this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(reason.ToString()), false);
                }
                else
                {
                    // The answer carries the full new list, which OnFriendRequestSent stores in
                    // place of the cached one.
                    Svelto.ServiceLayer.IServiceRequest request = this.RequestFactoryProperty.Create<AddFriendRequest, string>(value).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<System.Collections.Generic.IList<PayloadEnvelope>>(new System.Action<System.Collections.Generic.IList<PayloadEnvelope>>(this.OnFriendRequestSent), new Action<Svelto.ServiceLayer.ServiceBehaviour>(OnFriendRequestFailed)));
                    request.Execute();
                    this.isSendingRequest = true;
                    AnalyticsTracker.TrackStoreOpen();
                }
            }
        }
    }

    /// <summary>
    /// Allowed only for an entry whose status is InvitePending; a missing entry or any other status
    /// shows the generic unexpected-error text.
    /// </summary>
    public void ResendFriendInvite(string friendName)
    {
        if (FriendsManager.IsLocalUser(friendName))
        {
            this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
        }
        else
        {
            PayloadEnvelope friend = this.friends.Where(new Func<PayloadEnvelope, bool>((PayloadEnvelope x) =>
            {
                return x.GetText() == friendName;
            })).FirstOrDefault<PayloadEnvelope>();
            if (friend == null || friend.GetSender() != FriendInviteStatus.InvitePending)
            {
                this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()), false);
            }
            else
            {
                // On success ApplyFriendChange stores the returned list. Failures go to
                // OnFriendActionFailed, which leaves the SendFriendRequest guard untouched.
                Svelto.ServiceLayer.IServiceRequest request = this.RequestFactoryProperty.Create<IRoomRequest2, string>(friendName).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<System.Collections.Generic.IList<PayloadEnvelope>>(new System.Action<System.Collections.Generic.IList<PayloadEnvelope>>((System.Collections.Generic.IList<PayloadEnvelope> list) =>
                {
                    this.ApplyFriendChange(friendName, list);
                }), new Action<Svelto.ServiceLayer.ServiceBehaviour>(OnFriendActionFailed)));
                request.Execute();
                // Raised right after sending, before any answer, so subscribers hear about this
                // friend now and again from ApplyFriendChange on success.
                this.onFriendStatusChanged.Invoke(friendName);
                AnalyticsTracker.TrackStoreClose();
            }
        }
    }

    /// <summary>
    /// Same pending-only rule as ResendFriendInvite.
    /// </summary>
    public void CancelFriendInvite(string friendName)
    {
        if (FriendsManager.IsLocalUser(friendName))
        {
            this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
        }
        else
        {
            PayloadEnvelope friend = this.friends.Where(new Func<PayloadEnvelope, bool>((PayloadEnvelope x) =>
            {
                return x.GetText() == friendName;
            })).FirstOrDefault<PayloadEnvelope>();
            if (friend == null || friend.GetSender() != FriendInviteStatus.InvitePending)
            {
                this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()), false);
            }
            else
            {
                // The answer goes through OnFriendAdded to ApplyFriendRemoval, which stores the
                // list and also calls RemoveFriendList for this name.
                Svelto.ServiceLayer.IServiceRequest request = this.RequestFactoryProperty.Create<CancelInviteRequest, string>(friendName).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<System.Collections.Generic.IList<PayloadEnvelope>>(new System.Action<System.Collections.Generic.IList<PayloadEnvelope>>((System.Collections.Generic.IList<PayloadEnvelope> list) =>
                {
                    this.OnFriendAdded(friendName, list);
                }), new Action<Svelto.ServiceLayer.ServiceBehaviour>(OnFriendActionFailed)));
                request.Execute();
                this.onFriendStatusChanged.Invoke(friendName);
                AnalyticsTracker.TrackStoreItemView();
            }
        }
    }

    /// <summary>
    /// Only an Accepted entry can be removed. Unlike the invite and block paths, no status event is
    /// raised before the answer arrives.
    /// </summary>
    public void RemoveFriend(string friendName)
    {
        if (FriendsManager.IsLocalUser(friendName))
        {
            this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
        }
        else
        {
            PayloadEnvelope friend = this.friends.Where(new Func<PayloadEnvelope, bool>((PayloadEnvelope x) =>
            {
                return x.GetText() == friendName;
            })).FirstOrDefault<PayloadEnvelope>();
            if (friend == null || friend.GetSender() != FriendInviteStatus.Accepted)
            {
                this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()), false);
            }
            else
            {
                Svelto.ServiceLayer.IServiceRequest request = this.RequestFactoryProperty.Create<RemoveFriendRequest, string>(friendName).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<System.Collections.Generic.IList<PayloadEnvelope>>(new System.Action<System.Collections.Generic.IList<PayloadEnvelope>>((System.Collections.Generic.IList<PayloadEnvelope> list) =>
                {
                    this.OnFriendRemoved(friendName, list);
                }), new Action<Svelto.ServiceLayer.ServiceBehaviour>(OnFriendActionFailed)));
                request.Execute();
                AnalyticsTracker.TrackStoreItemBuy();
            }
        }
    }

    public void BlockFriend(string friendName)
    {
        if (FriendsManager.IsLocalUser(friendName))
        {
            this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()), false);
        }
        else
        {
            PayloadEnvelope friend = this.friends.Where(new Func<PayloadEnvelope, bool>((PayloadEnvelope x) =>
            {
                return x.GetText() == friendName;
            })).FirstOrDefault<PayloadEnvelope>();
            if (friend == null || friend.GetSender() != FriendInviteStatus.Accepted)
            {
                this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR.ToString()), false);
            }
            else
            {
                Svelto.ServiceLayer.IServiceRequest request = this.RequestFactoryProperty.Create<BlockFriendRequest, string>(friendName).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<System.Collections.Generic.IList<PayloadEnvelope>>(new System.Action<System.Collections.Generic.IList<PayloadEnvelope>>((System.Collections.Generic.IList<PayloadEnvelope> list) =>
                {
                    this.ApplyFriendRemoval(friendName, list);
                }), new Action<Svelto.ServiceLayer.ServiceBehaviour>(OnFriendActionFailed)));
                request.Execute();
                this.onFriendStatusChanged.Invoke(friendName);
                AnalyticsTracker.TrackStoreItemBuy();
                // RemoveFriendList runs here straight away and again from ApplyFriendRemoval once
                // the answer succeeds, so it happens even if the block request later fails.
                this.FriendshipServiceProperty.RemoveFriendList(friendName);
            }
        }
    }

    /// <summary>
    /// The callback gets the service's ClientState. Ok sets the GUI screen state to None with Hide,
    /// the three error states show their messages in the layout, and any other state does nothing.
    /// </summary>
    public void CreateFriendList(string friendName)
    {
        this.FriendshipServiceProperty.RequestFriendList(friendName, new Action<ApplicationModel.ClientState>((ApplicationModel.ClientState state) =>
        {
            switch (state)
            {
                case ApplicationModel.ClientState.Ok:
                    this.GuiControllerProperty.SetScreenState(GuiScreens.None, GuiInputType.Hide);
                    break;
                case ApplicationModel.ClientState.AlreadyExists:
                    this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700069025)), false);
                    break;
                case ApplicationModel.ClientState.TooMany:
                    this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700070726)), false);
                    break;
                case ApplicationModel.ClientState.TheyTooMany:
                    this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700070754)), false);
                    break;
            }
        }));
    }

    /// <summary>
    /// False when the name has no entry; otherwise the entry's own IsActive decides, whatever its
    /// invite status.
    /// </summary>
    public bool IsFriendAvailable(string friendName)
    {
        PayloadEnvelope friend = this.friends.Where(new Func<PayloadEnvelope, bool>((PayloadEnvelope x) =>
        {
            return x.GetText() == friendName;
        })).FirstOrDefault<PayloadEnvelope>();
        return friend != null && friend.IsActive();
    }

    public void ShowFriendsScene()
    {
        this.ContextBuilderProperty.Build<RefreshFriendsRequest>().Execute();
    }

    public void OpenFriendProfile(string friendName)
    {
        this.ContextBuilderProperty.Build<StringForwardCommand>().Inject(friendName).Execute();
    }

    public void SetPlatoon(Party party)
    {
        this.platoon = party;
        // With no view attached, the platoon is only stored.
        if (this.friendLayout != null)
        {
            this.friendLayout.PlatoonUpdate();
        }
    }

    public Party GetPlatoon()
    {
        return this.platoon;
    }

    /// <summary>
    /// Loads the full list. It is also the facade's reconnect handler, so every reconnection
    /// reloads from scratch. Inside the answer the list is stored and the view updated before
    /// OnFriendsLoaded and onFriendsRefreshed run, so their handlers already see the new list.
    /// </summary>
    private void RefreshFriends()
    {
        GetFriendsRequest request = this.RequestFactoryProperty.Create<GetFriendsRequest>();
        request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<System.Collections.Generic.IList<PayloadEnvelope>>(new System.Action<System.Collections.Generic.IList<PayloadEnvelope>>((System.Collections.Generic.IList<PayloadEnvelope> list) =>
        {
            this.friends = list;
            this.NotifyDataChanged();
            this.OnFriendsLoaded();
            this.onFriendsRefreshed.Invoke();
            AnalyticsTracker.TrackStage(this.friends.Count);
        }), new Action<Svelto.ServiceLayer.ServiceBehaviour>(OnGetFriendsFailed)));
        request.Initialize();
        request.Execute();
    }

    private void OnRequestFailed(System.Exception exception)
    {
        Utility.Console.LogError(ResourceStrings.Lookup(-700069119));
    }

    /// <summary>
    /// Added, blocked and unfriended events all end in ApplyFriendRemoval, so each also drops that
    /// name's friend list from FriendshipServiceProperty. Invite events end in ApplyFriendChange.
    /// The two list events only replace the list and notify.
    /// </summary>
    private void RegisterListeners()
    {
        this.friendsFacade.Bind<FriendsUpdatedEvent, NamedItems>(new System.Action<NamedItems>(this.HandleFriendsUpdated));
        this.friendsFacade.Bind<FriendAddedEvent, NamedItems>(new System.Action<NamedItems>(delegate(NamedItems data)
        {
            this.OnFriendAdded(data.Name, data.Items);
        }));
        this.friendsFacade.Bind<FriendBlockedEvent, NamedItems>(new System.Action<NamedItems>(delegate(NamedItems data)
        {
            this.ApplyFriendRemoval(data.Name, data.Items);
        }));
        this.friendsFacade.Bind<FriendUnfriendedEvent, NamedItems>(new System.Action<NamedItems>(this.HandleFriendUnfriended));
        this.friendsFacade.Bind<FriendInviteEvent, NamedItems>(new System.Action<NamedItems>(delegate(NamedItems data)
        {
            this.OnFriendInvited(data.Name, data.Items);
        }));
        this.friendsFacade.Bind<FriendsRefreshedEvent, System.Collections.Generic.IList<PayloadEnvelope>>(new System.Action<System.Collections.Generic.IList<PayloadEnvelope>>(this.OnFriendsRefreshed));
        this.friendsFacade.Bind<FriendsListChangedEvent, System.Collections.Generic.IList<PayloadEnvelope>>(new System.Action<System.Collections.Generic.IList<PayloadEnvelope>>(this.OnFriendsListChanged));
    }

    /// <summary>
    /// Stores the answer's list and clears the guard set by SendFriendRequest, so another request
    /// can be sent.
    /// </summary>
    private void OnFriendRequestSent(System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.friends = list;
        this.isSendingRequest = false;
        this.NotifyDataChanged();
    }

    /// <summary>
    /// Reached from FriendsUpdatedEvent; for the name it raises only onFriendUpdated, not
    /// onFriendStatusChanged.
    /// </summary>
    private void OnFriendsUpdated(string friendName, System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.friends = list;
        this.NotifyDataChanged();
        this.onFriendUpdated.Invoke(friendName);
    }

    /// <summary>
    /// ApplyFriendChange already raises both events, so each handler of onFriendStatusChanged and
    /// onFriendsRefreshed runs twice here.
    /// </summary>
    private void OnFriendAccepted(string friendName, System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.ApplyFriendChange(friendName, list);
        this.onFriendStatusChanged.Invoke(friendName);
        this.onFriendsRefreshed.Invoke();
    }

    private void OnFriendInvited(string friendName, System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.ApplyFriendChange(friendName, list);
    }

    /// <summary>
    /// Order: list stored, status event, view and data-changed event, refresh event. Status
    /// handlers therefore run before the view shows the new list.
    /// </summary>
    private void ApplyFriendChange(string friendName, System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.friends = list;
        this.onFriendStatusChanged.Invoke(friendName);
        this.NotifyDataChanged();
        this.onFriendsRefreshed.Invoke();
    }

    /// <summary>
    /// Same order as ApplyFriendChange, with RemoveFriendList for the name as the last step.
    /// </summary>
    private void ApplyFriendRemoval(string friendName, System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.friends = list;
        this.onFriendStatusChanged.Invoke(friendName);
        this.NotifyDataChanged();
        this.onFriendsRefreshed.Invoke();
        this.FriendshipServiceProperty.RemoveFriendList(friendName);
    }

    private void OnFriendAdded(string friendName, System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.ApplyFriendRemoval(friendName, list);
    }

    private void OnFriendRemoved(string friendName, System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.ApplyFriendRemoval(friendName, list);
    }

    /// <summary>
    /// Refresh handlers run before the view is updated and before onDataChanged, the reverse of the
    /// other paths.
    /// </summary>
    private void OnFriendsRefreshed(System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.friends = list;
        this.onFriendsRefreshed.Invoke();
        this.NotifyDataChanged();
    }

    /// <summary>
    /// Same steps and order as OnFriendsRefreshed.
    /// </summary>
    private void OnFriendsListChanged(System.Collections.Generic.IList<PayloadEnvelope> list)
    {
        this.friends = list;
        this.onFriendsRefreshed.Invoke();
        this.NotifyDataChanged();
    }

    /// <summary>
    /// Clears the guard before the shared failure handling, so a failed send does not block later
    /// requests.
    /// </summary>
    private void OnFriendRequestFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
    {
        this.isSendingRequest = false;
        this.OnFriendActionFailed(behaviour);
    }

    /// <summary>
    /// The behaviour must be a LevelsAnswerType, and its SocialReason name is the string-table key
    /// for the message. Unexpected errors also go to the remote log. The message is shown with true
    /// as the second argument, where every other ShowError call here passes false.
    /// </summary>
    private void OnGetFriendsFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
    {
        SocialReason reason = (behaviour as LevelsAnswerType).GetTypedValue();
        if (reason == SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
        {
            RemoteLogger.LogErrorWithDefaults(behaviour.errorTitle, behaviour.errorBody, null, null);
        }
        this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(reason.ToString()), true);
    }

    /// <summary>
    /// Unexpected errors open the standard error window with a cancel option that does nothing. Any
    /// other reason is shown inline in the layout, keyed by the reason's name.
    /// </summary>
    private void OnFriendActionFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
    {
        SocialReason reason = ((behaviour as LevelsAnswerType)).GetTypedValue();

        if (reason == SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
        {
            behaviour.SetAlternativeBehaviourAsCancel(new Action(() => { }), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700097707)));
            ErrorWindow.ShowStandardErrorWindow(behaviour);
        }
        else
        {
            this.friendLayout.ShowError(StringTableBase<StringTable>.Instance.GetString(reason.ToString()), false);
        }
    }

    /// <summary>
    /// The view is updated first, then onDataChanged is raised, so its handlers run after the
    /// layout has the list.
    /// </summary>
    private void NotifyDataChanged()
    {
        this.UpdateView();
        this.onDataChanged.Invoke();
    }

    /// <summary>
    /// Counts entries whose status is InvitePending; this is 0 on the empty starting list.
    /// </summary>
    private int CountPendingInvites()
    {
        return this.friends.Count(x => x.GetSender() == FriendInviteStatus.InvitePending);
    }

    private void RaiseFriendStatusChanged(string friendName)
    {
        this.onFriendStatusChanged.Invoke(friendName);
    }

    private void OnFriendStatusChanged(string friendName)
    {
        this.RefreshView();
    }

    private void RefreshView()
    {
        this.UpdateView();
    }

    /// <summary>
    /// Skipped while no layout is attached; AttachView later pushes the list it missed.
    /// </summary>
    private void UpdateView()
    {
        if (this.friendLayout != null)
        {
            this.friendLayout.SetFriendStatus(this.friends);
        }
    }

    /// <summary>
    /// Registered as the screen's show listener, so each show pushes the list again and raises
    /// onDataChanged.
    /// </summary>
    private void OnScreenShown()
    {
        this.NotifyDataChanged();
    }

    /// <summary>
    /// Puts the name that sorts later by CompareTo first, so both users get the same string. Local
    /// "bob" with friend "amy" gives "bobamy" plus the suffix, and local "amy" with friend "bob"
    /// gives the same. Equal names fall to the else branch.
    /// </summary>
    private string GetPrivateChannelName(string friendName)
    {
        string localName = FriendsManager.GetLocalUserName();
        string result = string.Empty;
        if (localName.CompareTo(friendName) > 0)
        {
            result = localName + friendName + ResourceStrings.Lookup(-700069016);
        }
        else
        {
            result = friendName + localName + ResourceStrings.Lookup(-700069016);
        }
        return result;
    }

    private static string GetLocalUserName()
    {
        return FriendsManager.StripUserPrefix(ServiceLocator.GetInstance().GetUserName());
    }

    /// <summary>
    /// The comparison ignores case, so "Bob" and "bob" both count as the local user, while list
    /// lookups elsewhere match case exactly.
    /// </summary>
    private static bool IsLocalUser(string userName)
    {
        string localName = FriendsManager.GetLocalUserName();
        return string.Compare(userName, localName, true) == 0;
    }

    /// <summary>
    /// Adds the prefix only when it is missing, so calling it twice gives the same result.
    /// </summary>
    private static string AddUserPrefix(string userName)
    {
        if (!userName.StartsWith(ResourceStrings.Lookup(-700061297)))
        {
            return ResourceStrings.Lookup(-700061297) + userName;
        }
        return userName;
    }

    /// <summary>
    /// Removes one leading copy of the prefix; a name without it comes back unchanged.
    /// </summary>
    private static string StripUserPrefix(string userName)
    {
        string text = ResourceStrings.Lookup(-700061297);
        if (userName.StartsWith(text))
        {
            return userName.Substring(text.Length);
        }
        return userName;
    }

    private void HandleFriendsUpdated(NamedItems data)
    {
        this.OnFriendsUpdated(data.Name, data.Items);
    }

    private void HandleFriendUnfriended(NamedItems data)
    {
        this.OnFriendRemoved(data.Name, data.Items);
    }

    /// <summary>
    /// Synchronized locks the instance for each add or remove, but invoking the delegates takes no
    /// lock. Each event field starts with an empty delegate that callers cannot remove, so the
    /// fields never become null and Invoke needs no null check.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRefreshedHandler(System.Action handler)
    {
        this.onFriendsRefreshed += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRefreshedHandler(System.Action handler)
    {
        this.onFriendsRefreshed -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDataChangedHandler(System.Action handler)
    {
        this.onDataChanged += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDataChangedHandler(System.Action handler)
    {
        this.onDataChanged -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddFriendUpdatedHandler(System.Action<string> handler)
    {
        this.onFriendUpdated += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveFriendUpdatedHandler(System.Action<string> handler)
    {
        this.onFriendUpdated -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddFriendStatusHandler(System.Action<string> handler)
    {
        this.onFriendStatusChanged += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveFriendStatusHandler(System.Action<string> handler)
    {
        this.onFriendStatusChanged -= handler;
    }

    /// <summary>
    /// The null checks let this run even if initialization never did. The new delegate passed for
    /// OnScreenShown names the same method and target as the one added. Setting the facade to null
    /// makes IsInitialized return false afterwards.
    /// </summary>
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        if (this.Lifecycle != null)
        {
            this.Lifecycle.RemoveShowListener(new System.Action(this.OnScreenShown));
        }
        if (this.friendsFacade != null)
        {
            this.friendsFacade.UnbindAll();
            this.friendsFacade = null;
        }
    }

    /// <summary>
    /// Needs every injected property to be set first. The facade must exist before
    /// RegisterListeners binds to it, and the reconnect handler is set before the first load.
    /// </summary>
    void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        this.Lifecycle.AddShowListener(new System.Action(this.OnScreenShown));
        this.friendsFacade = this.FriendsFactoryProperty.Create();
        this.friendsFacade.SetReconnectHandler(new System.Action(this.RefreshFriends));
        this.RegisterListeners();
        this.RefreshFriends();
    }

    /// <summary>
    /// Each injected dependency has a public setter for the container and a private getter used
    /// only inside this class.
    /// </summary>
    [Svelto.IoC.Inject]
    public SocialScreenMediator Lifecycle
    {
        private get
        {
            return this.lifecycle;
        }
        set
        {
            this.lifecycle = value;
        }
    }

    [Svelto.IoC.Inject]
    public RequestFactory RequestFactoryProperty
    {
        private get
        {
            return this.requestFactory;
        }
        set
        {
            this.requestFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public FriendsFactory FriendsFactoryProperty
    {
        private get
        {
            return this.friendsFactory;
        }
        set
        {
            this.friendsFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public CommandFactory2 ContextBuilderProperty
    {
        private get
        {
            return this.contextBuilder;
        }
        set
        {
            this.contextBuilder = value;
        }
    }

    [Svelto.IoC.Inject]
    public ApplicationModel FriendshipServiceProperty
    {
        private get
        {
            return this.friendshipService;
        }
        set
        {
            this.friendshipService = value;
        }
    }

    [Svelto.IoC.Inject]
    public GuiScreenManager GuiControllerProperty
    {
        private get
        {
            return this.guiController;
        }
        set
        {
            this.guiController = value;
        }
    }

    /// <summary>
    /// Starts empty so counts and lookups work before the first load; every update replaces the
    /// whole list rather than editing it.
    /// </summary>
    private IList<PayloadEnvelope> friends = new List<PayloadEnvelope>();

    private FriendLayout friendLayout;

    private FriendsFacade friendsFacade;

    /// <summary>
    /// True from sending an AddFriendRequest until its answer or failure arrives.
    /// </summary>
    private bool isSendingRequest;

    private Party platoon;

    private Action onFriendsRefreshed = delegate { };

    private Action onDataChanged = delegate { };

    private Action<string> onFriendUpdated = delegate { };

    private Action<string> onFriendStatusChanged = delegate { };

    private SocialScreenMediator lifecycle;

    private RequestFactory requestFactory;

    private FriendsFactory friendsFactory;

    private CommandFactory2 contextBuilder;

    private ApplicationModel friendshipService;

    private GuiScreenManager guiController;
}
