/*
 * Keeps the local player's platoon in sync with the social service and the platoon layout. After
 * framework initialization it creates a friends facade, binds its notifications, listens for
 * game-mode and registration changes and requests the platoon. Most answers and notifications end
 * in UpdatePlatoon, which redraws the layout and runs an InitializeUnitCommand with the party.
 * Actions that need the current party go through WithPlatoon, with a small handler object carrying
 * their arguments to the callback, and failed requests land in OnRequestFailed. The layout must be
 * set before any request or notification completes, as most callbacks use it without a null check.
 */
using System;
using System.Linq;
using UnityEngine;
internal sealed class PlatoonController : Svelto.Context.IWaitForFrameworkDestruction, Svelto.Context.IWaitForFrameworkInitialization
{
	[Svelto.IoC.Inject]
	internal FriendsFactory PlatoonContextFactory
	{
		private get
		{
			return this.platoonContextFactory;
		}

		set
		{
			this.platoonContextFactory = value;
		}
	}

	[Svelto.IoC.Inject]
	internal RequestFactory RequestFactory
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
	internal GameModeProvider GameModeService
	{
		private get
		{
			return this.gameModeService;
		}

		set
		{
			this.gameModeService = value;
		}
	}

	[Svelto.IoC.Inject]
	internal BonusModifierService SquadSettings
	{
		private get
		{
			return this.squadSettings;
		}

		set
		{
			this.squadSettings = value;
		}
	}

	[Svelto.IoC.Inject]
	internal RoomJoinService UserDataService
	{
		private get
		{
			return this.userDataService;
		}

		set
		{
			this.userDataService = value;
		}
	}

	[Svelto.IoC.Inject]
	internal GameRegistration SocialEvents
	{
		private get
		{
			return this.socialEvents;
		}

		set
		{
			this.socialEvents = value;
		}
	}

	[Svelto.IoC.Inject]
	internal CommandFactory2 CommandBuilder
	{
		private get
		{
			return this.commandBuilder;
		}

		set
		{
			this.commandBuilder = value;
		}
	}

	public PlatoonController()
	{
	}



	/// <summary>
	/// Synchronized locks on this instance, so adding and removing listeners from different threads
	/// does not lose updates to the multicast delegate.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddPlatoonIdListener(System.Action<string> listener)
	{
		this.platoonIdListeners += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemovePlatoonIdListener(System.Action<string> listener)
	{
		this.platoonIdListeners -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddInviteListener(System.Action<string> listener)
	{
		this.inviteListeners += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveInviteListener(System.Action<string> listener)
	{
		this.inviteListeners -= listener;
	}

	/// <summary>
	/// Unbinds the facade's listeners before dropping it. The null checks let this part run even if
	/// initialization never created the facade.
	/// </summary>
	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		if (this.friendsFacade != null)
		{
			this.friendsFacade.UnbindAll();
			this.friendsFacade = null;
		}

		if (this.GameModeService != null)
		{
			this.GameModeService.RemoveGameModeChangedListener(this.OnGameModeChanged);
		}

		this.SocialEvents.RegistrationChanged -= this.OnRegistrationChanged;
	}

	/// <summary>
	/// The reconnect handler re-requests the platoon without initializing the request, while the
	/// start-up call uses RequestFreshPlatoon, which initializes it first.
	/// </summary>
	void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		this.friendsFacade = this.PlatoonContextFactory.Create();
		this.friendsFacade.SetReconnectHandler(this.RequestPlatoon);
		this.RegisterSocialListeners();
		this.GameModeService.AddGameModeChangedListener(this.OnGameModeChanged);
		this.RequestFreshPlatoon();
		this.SocialEvents.RegistrationChanged += this.OnRegistrationChanged;
	}

	/// <summary>
	/// The facade exists only between initialization and destruction, and it must also report a
	/// connection.
	/// </summary>
	public bool IsContextReady()
	{
		return this.friendsFacade != null && this.friendsFacade.IsConnected();
	}

	/// <summary>
	/// Strips a configured prefix from the service user name. A prefixed name is returned without
	/// being cached, so it is looked up again on each call. An unprefixed name is cached in a
	/// static field shared by all instances and never refreshed.
	/// </summary>
	public static string GetLocalUserName()
	{
		if (PlatoonController.cachedLocalUserName == null)
		{
			string name = ServiceLocator.GetInstance().GetUserName();
			string prefix = ResourceStrings.Lookup(-700061297);
			if (name.StartsWith(prefix))
			{
				return name.Substring(prefix.Length);
			}

			PlatoonController.cachedLocalUserName = name;
		}

		return PlatoonController.cachedLocalUserName;
	}

	/// <summary>
	/// The cap is 4 members once the purchase has finished and 3 otherwise. With no purchase, a
	/// platoon of 3 already counts as full in ValidateInvite.
	/// </summary>
	private int GetMaxPlatoonSize()
	{
		int result;
		if (this.SquadSettings.DidPurchaseFinish())
		{
			result = 4;
		}
		else
		{
			result = 3;
		}

		return result;
	}

	public void SetPlatoonLayout(PlatoonLayout layout)
	{
		this.platoonLayout = layout;
	}

	public void ClearPlatoonLayout()
	{
		this.platoonLayout = null;
	}

	public void SetPlatoonBlocker(PlatoonBlocker blocker)
	{
		this.platoonBlocker = blocker;
	}

	/// <summary>
	/// Checks run in order: name format first (the validator takes the name by ref and may change
	/// it), then a pending invite, then the checks that need the current party in ValidateInvite.
	/// Only the first failing check shows its error.
	/// </summary>
	public void InviteMember(string username)
	{
		PlatoonController.InviteHandler handler = new PlatoonController.InviteHandler();
		handler.username = username;
		handler.owner = this;
		if (!NameValidator.IsValidName(ref handler.username))
		{
			this.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_INVALID_USERNAME.ToString()));
		}
		else if (this.waitingForInviteResponse)
		{
			this.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_WAITING_FOR_INVITE_RESPONSE.ToString()));
		}
		else
		{
			this.WithPlatoon(handler.ValidateInvite);
		}
	}

	public void SendJoinRequest(string username)
	{
		PlatoonController.JoinRequestHandler handler = new PlatoonController.JoinRequestHandler();
		handler.username = username;
		handler.owner = this;
		this.WithPlatoon(handler.SendJoinRequestNow);
	}

	public void ClearInvites()
	{
		this.RequestFactory.Create<IRoomOperationRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer(this.OnInvitesCleared, this.OnRequestFailed)).Execute();
	}

	/// <summary>
	/// The answer's label goes to inviteListeners and its values become the layout's invite list.
	/// </summary>
	public void RefreshInvites(string roomId)
	{
		this.RequestFactory.Create<IRoomCacheRequest, string>(roomId).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<LabeledStrings>(delegate(LabeledStrings result)
		{
			// Like the notification handlers, this calls inviteListeners only when one is
			// registered.
			if (this.inviteListeners != null)
			{
				this.inviteListeners(result.label);
			}
			this.platoonLayout.SetInvites(result.values);
		}, this.OnRequestFailed)).Execute();
	}

	public void FetchPlatoon()
	{
		this.RequestFactory.Create<IProfileRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Party>(this.OnPlatoonFetched, this.OnRequestFailed)).Execute();
	}

	public void QueryMemberNames(Action<string[]> onNames)
	{
		this.RequestFactory.Create<IRequestMarker3>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<string[]>(onNames, this.OnRequestFailed)).Execute();
	}

	/// <summary>
	/// Differs from QueryMemberNames only by calling Initialize on the request before it is
	/// answered and executed.
	/// </summary>
	public void QueryMemberNamesFresh(Action<string[]> onNames)
	{
		IRequestMarker3 request = this.RequestFactory.Create<IRequestMarker3>();
		request.Initialize();
		request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<string[]>(onNames, this.OnRequestFailed)).Execute();
	}

	public void JoinPlatoonByName(string username)
	{
		PlatoonController.JoinByNameHandler handler = new PlatoonController.JoinByNameHandler();
		handler.username = username;
		handler.owner = this;
		this.WithPlatoon(handler.ValidateAndJoin);
	}

	public void OpenPlatoonPanel()
	{
		this.platoonLayout.ShowPlatoonPanel();
	}

	public void NoOp()
	{
	}

	public void HidePlatoonBlocker()
	{
		this.HideBlocker();
	}

 

	/// <summary>
	/// waitingForInviteResponse stays true from here until the answer or the failure callback
	/// clears it. While it is set, InviteMember refuses new invites.
	/// </summary>
	private void SendInvite(string username, string roomId)
	{
		this.SyncRoom(roomId);
		SettingEntry entry = new SettingEntry(PlatoonController.GetLocalUserName(), username, roomId, this.SquadSettings.DidPurchaseFinish());
		this.RequestFactory.Create<ILeagueInviteRequest, SettingEntry>(entry).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Party>(this.OnInviteSent, delegate(Svelto.ServiceLayer.ServiceBehaviour behaviour)
		{
			this.waitingForInviteResponse = false;
			this.OnRequestFailed(behaviour);
		})).Execute();
		this.waitingForInviteResponse = true;
	}

	private void RequestFreshPlatoon()
	{
		IAnswerRequest request = this.RequestFactory.Create<IAnswerRequest>();
		request.Initialize();
		request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Party>(this.OnPlatoonRequested, this.OnRequestFailed)).Execute();
	}

	private void RequestPlatoon()
	{
		this.RequestFactory.Create<IAnswerRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Party>(this.OnPlatoonRequested, this.OnRequestFailed)).Execute();
	}

	/// <summary>
	/// Clears the pending flag before redrawing, so a new invite can be sent as soon as this answer
	/// arrives.
	/// </summary>
	private void OnInviteSent(Party platoon)
	{
		this.waitingForInviteResponse = false;
		this.UpdatePlatoon(platoon);
	}

	/// <summary>
	/// Takes the party and its pending invites from the channel answer, then syncs to the party's
	/// room code.
	/// </summary>
	private void OnJoinRequestAnswered(ChannelInfo info)
	{
		Party platoon = info.platoon;
		// Also calls inviteListeners only when one is registered.
		if (this.inviteListeners != null)
		{
			this.inviteListeners(platoon.GetTitle());
		}
		this.UpdatePlatoon(platoon);
		this.platoonLayout.SetInvites(info.pendingInvites);
		this.SyncRoom(info.platoon.GetCode());
	}

	private void OnPlatoonFetched(Party platoon)
	{
		this.UpdatePlatoon(platoon);
	}

	private void OnGameModeChanged(GameModeType mode)
	{
		this.WithPlatoon(this.OnPlatoonForGameMode);
	}

	/// <summary>
	/// Fetches the current party and hands it to the callback. Failures skip the callback and go to
	/// OnRequestFailed.
	/// </summary>
	private void WithPlatoon(Action<Party> onPlatoon)
	{
		this.RequestFactory.Create<IAnswerRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Party>(onPlatoon, this.OnRequestFailed)).Execute();
	}

	private void OnPlatoonRequested(Party platoon)
	{
		this.UpdatePlatoon(platoon);
	}

	/// <summary>
	/// Two notification kinds carry an id and invites: IInviteEvents feeds platoonIdListeners,
	/// while ISocialEventHandler feeds inviteListeners. Several party notifications share
	/// UpdatePlatoon, but PlatoonRefreshedEvent only redraws the layout and skips the
	/// InitializeUnitCommand. IEventMarker also syncs the room first.
	/// </summary>
	private void RegisterSocialListeners()
	{
		this.friendsFacade.CreateListener<IInviteEvents, string, string[]>(this.OnPlatoonIdNotification);
		this.friendsFacade.Bind<IEventReceiver2, Party>(this.OnPlatoonChangedNotification);
		this.friendsFacade.Bind<IEventSubscriber, Party>(this.OnSubscriberNotification);
		this.friendsFacade.Bind<IEventMarker, Party>(this.ApplyPlatoonWithRoom);
		this.friendsFacade.Bind<PlatoonRefreshedEvent, Party>(delegate(Party platoon)
		{
			this.platoonLayout.UpdatePlatoon(PlatoonController.GetLocalUserName(), platoon);
		});
		this.friendsFacade.Bind<ISocialHandler, Party>(this.OnMemberNotification);
		this.friendsFacade.Bind<IPhotonEventHandler, Party>(delegate(Party platoon)
		{
			this.UpdatePlatoon(platoon);
		});
		this.friendsFacade.Bind<ISocialEventListener, Party>(this.OnPlatoonStateNotification);
		this.friendsFacade.CreateListener<ISocialEventHandler, string, string[]>(delegate(string platoonId, string[] invites)
		{
			if (this.inviteListeners != null)
			{
				this.inviteListeners(platoonId);
			}

			this.platoonLayout.SetInvites(invites);
		});
	}

	/// <summary>
	/// platoonIdListeners may be empty, hence the null check; invites are applied regardless.
	/// </summary>
	private void OnPlatoonIdNotification(string platoonId, string[] invites)
	{
		if (this.platoonIdListeners != null)
		{
			this.platoonIdListeners(platoonId);
		}

		this.platoonLayout.SetInvites(invites);
	}

	private void OnPlatoonChangedNotification(Party platoon)
	{
		this.UpdatePlatoon(platoon);
	}

	/// <summary>
	/// Every full party update goes through here. The layout gets the local user name and party,
	/// then the InitializeUnitCommand is built, injected with the same party and run.
	/// </summary>
	private void UpdatePlatoon(Party platoon)
	{
		this.platoonLayout.UpdatePlatoon(PlatoonController.GetLocalUserName(), platoon);

		this.CommandBuilder.Build<InitializeUnitCommand>().Inject(platoon).Execute();
	}

	private void OnSubscriberNotification(Party platoon)
	{
		this.UpdatePlatoon(platoon);
	}

	private void OnMemberNotification(Party platoon)
	{
		this.UpdatePlatoon(platoon);
	}

	private void OnPlatoonStateNotification(Party platoon)
	{
		this.UpdatePlatoon(platoon);
	}

	/// <summary>
	/// Syncing first means the session is reset, if the room changed, before the layout and command
	/// see the new party.
	/// </summary>
	private void ApplyPlatoonWithRoom(Party platoon)
	{
		this.SyncRoom(platoon.GetCode());
		this.UpdatePlatoon(platoon);
	}

	/// <summary>
	/// Treats every failure behaviour as a LevelsAnswerType. An unexpected error opens the standard
	/// error window with a no-op cancel option. Any other reason shows a small layout error,
	/// localized by the enum member's name.
	/// </summary>
	private void OnRequestFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
	{
		SocialReason reason = (behaviour as LevelsAnswerType).GetTypedValue();
		if (reason == SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
		{
			behaviour.SetAlternativeBehaviourAsCancel(delegate()
			{
			}, ResourceStrings.Lookup(-700097707));
			ErrorWindow.ShowStandardErrorWindow(behaviour);
		}
		else
		{
			this.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(reason.ToString()));
		}
	}

	/// <summary>
	/// RenameHandler keeps the room id. The party is fetched again, and the rename request goes out
	/// only if the local user still holds the party title.
	/// </summary>
	private void OnRoomCreated(string roomId)
	{
		PlatoonController.RenameHandler handler = new PlatoonController.RenameHandler();
		handler.newName = roomId;
		handler.owner = this;
		this.SyncRoom(handler.newName);
		this.WithPlatoon(handler.OnRenameConfirmed);
	}

	/// <summary>
	/// Comparing with the room manager's current id means repeated syncs to the same room cause no
	/// reset; only a different id resets the social session.
	/// </summary>
	private void SyncRoom(string roomId)
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700071350) + roomId);
		if (RoomManager.Instance().GetCurrentRoomId() != roomId)
		{
			this.SocialEvents.ResetSession();
		}
	}

	/// <summary>
	/// Enabled maps to InQueue and disabled to Ready, and the status is sent only for an
	/// initialized party (see ModeChangeHandler).
	/// </summary>
	private void OnRegistrationChanged(bool isEnabled)
	{
		PlatoonController.ModeChangeHandler handler = new PlatoonController.ModeChangeHandler();
		handler.isEnabled = isEnabled;
		handler.owner = this;
		this.WithPlatoon(handler.ApplyModeChange);
	}

	private void OnQueueStatusChanged(Party platoon)
	{
		this.UpdatePlatoon(platoon);
	}


	private void OnInvitesCleared()
	{
		this.platoonLayout.SetInvites(null);
	}

	/// <summary>
	/// The blocker is optional; without one, hiding does nothing.
	/// </summary>
	private void HideBlocker()
	{
		if (this.platoonBlocker != null)
		{
			this.platoonBlocker.SetActive(false);
		}
	}

	/// <summary>
	/// Creates a room for the new game mode only for an initialized party whose title is the local
	/// user name. The room id then goes to OnRoomCreated.
	/// </summary>
	private void OnPlatoonForGameMode(Party platoon)
	{
		if (platoon.IsInitialized() && platoon.GetTitle() == PlatoonController.GetLocalUserName())
		{
			RoomManager.Instance().CreateRoom(this.UserDataService, this.GameModeService.GetGameMode(), this.OnRoomCreated);
		}
	}

	private static string cachedLocalUserName;

    private PlatoonBlocker platoonBlocker;
    private PlatoonLayout platoonLayout;
    private FriendsFacade friendsFacade;
    private bool waitingForInviteResponse;
    private Action<string> platoonIdListeners;
	private Action<string> inviteListeners;

	private FriendsFactory platoonContextFactory;
	private RequestFactory requestFactory;
	 private GameModeProvider gameModeService;
	 private BonusModifierService squadSettings;
	 private RoomJoinService userDataService;
	 private GameRegistration socialEvents;
	 private CommandFactory2 commandBuilder;

	/// <summary>
	/// Holds the invitee name and the owner so that both the party callback and the later room
	/// callback can reach them.
	/// </summary>
	private sealed class InviteHandler
	{
		internal string username;
		internal PlatoonController owner;

		public InviteHandler()
		{
		}

		/// <summary>
		/// A self-invite is rejected even when no party exists, while the size and membership
		/// checks apply only to an initialized party. For example, without the purchase, 3 members
		/// reach the cap of 3 and show the full error. Passing all checks creates a room and sends
		/// the invite into it.
		/// </summary>
		internal void ValidateInvite(Party platoon)
		{
			if (this.username == PlatoonController.GetLocalUserName())
			{
				this.owner.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString()));
				return;
			}
			if (platoon.IsInitialized())
			{
				if (platoon.GetMembers().Length >= this.owner.GetMaxPlatoonSize())
				{
					this.owner.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_PLATOON_IS_FULL.ToString()));
					return;
				}
				if (platoon.HasMember(this.username))
				{
					this.owner.platoonLayout.ShowSmallError(StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_ALREADY_INVITED.ToString()));
					return;
				}
			}
			RoomManager.Instance().CreateRoom(this.owner.UserDataService, this.owner.GameModeService.GetGameMode(), new Action<string>(this.SendInviteToUser));
		}

		internal void SendInviteToUser(string roomId)
		{
			this.owner.SendInvite(this.username, roomId);
		}
	}

	private sealed class JoinRequestHandler
	{
		internal string username;
		internal PlatoonController owner;

		public JoinRequestHandler()
		{
		}

		internal void SendJoinRequestNow(Party platoon)
		{
			this.owner.RequestFactory.Create<IChatAnswer, string>(this.username).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<ChannelInfo>(new Action<ChannelInfo>(this.owner.OnJoinRequestAnswered), new Action<Svelto.ServiceLayer.ServiceBehaviour>(this.owner.OnRequestFailed))).Execute();
		}
	}

	private sealed class ModeChangeHandler
	{
		internal bool isEnabled;
		internal PlatoonController owner;

		public ModeChangeHandler()
		{
		}

		/// <summary>
		/// An uninitialized party makes this a no-op, so toggling registration outside a platoon
		/// sends nothing.
		/// </summary>
		internal void ApplyModeChange(Party platoon)
		{
			if (platoon.IsInitialized())
			{
				string userName = PlatoonController.GetLocalUserName();
				QueueSlot.QueueStatus status;
				if (this.isEnabled)
				{
					status = QueueSlot.QueueStatus.InQueue;
				}
				else
				{
					status = QueueSlot.QueueStatus.Ready;
				}
				OfferEntry entry = new OfferEntry(userName, status);
				this.owner.RequestFactory.Create<IOfferRequest, OfferEntry>(entry).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Party>(new Action<Party>(this.owner.OnQueueStatusChanged), new Action<Svelto.ServiceLayer.ServiceBehaviour>(this.owner.OnRequestFailed))).Execute();
			}
		}
	}

	private sealed class JoinByNameHandler
	{
		internal string username;
		internal PlatoonController owner;

		public JoinByNameHandler()
		{
		}

		/// <summary>
		/// Unlike the other handlers, failed preconditions throw instead of showing a layout error.
		/// The party must be initialized, titled by the local user and already contain the named
		/// member.
		/// </summary>
		internal void ValidateAndJoin(Party platoon)
		{
			if (!platoon.IsInitialized())
			{
				throw new Exception(ResourceStrings.Lookup(-700071192));
			}
			if (platoon.GetTitle() != PlatoonController.GetLocalUserName())
			{
				throw new Exception(ResourceStrings.Lookup(-700071221));
			}
			if (!platoon.HasMember(this.username))
			{
				throw new Exception(ResourceStrings.Lookup(-700071384));
			}
			this.owner.RequestFactory.Create<ICachedProfileRequest, string>(this.username).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Party>(delegate(Party updated)
			{
				this.owner.UpdatePlatoon(updated);
			}, this.owner.OnRequestFailed)).Execute();
		}
	}

    private sealed class RenameHandler
    {
        public RenameHandler()
        {
          
        }
        internal string newName;
        internal PlatoonController owner;
        /// <summary>
        /// The check runs on a party fetched after room creation, so the rename is skipped if the
        /// title changed in between.
        /// </summary>
        internal void OnRenameConfirmed(Party platoon)
        {
            if (platoon.IsInitialized() && platoon.GetTitle() == PlatoonController.GetLocalUserName())
            {
                this.owner.RequestFactory.Create<IStringRequest, string>(this.newName).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Party>(new Action<Party>(this.owner.ApplyPlatoonWithRoom), new Action<Svelto.ServiceLayer.ServiceBehaviour>(this.owner.OnRequestFailed))).Execute();
            }
        }

       
    }
}
