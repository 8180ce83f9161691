/*
 * Wraps each remote operation of Channel in a pair of overloads: a blocking one and a callback
 * one. Each overload builds a typed argument object and hands it, with a fixed number, to the
 * generic Call. The blocking overload returns one of three things: Call's output as it is, a
 * single field of that output, or nothing. The callback overload passes the same number and
 * arguments, plus an adapted success callback and the caller's error callback. Dictionary
 * arguments go through DictionaryConverter.Convert, while lists, strings and ints are assigned to
 * the argument object directly.
 */
namespace PlayerEvriVex.Internal
{
	public abstract partial class Channel
	{
		/// <summary>
		/// Returns Call's output object unchanged. The number 216 is shared with the callback
		/// overload below, so change both together or the two overloads stop matching.
		/// </summary>
		public NotificationsRegisterEndpointsOutput NotificationsRegisterEndpoints(string lastVersion, System.Collections.Generic.List<NotificationsEndpoint> endpoints)
		{
			var res = Call<NotificationsRegisterEndpointsArgs, NotificationsRegisterEndpointsOutput, PlayerIOError>(216, new NotificationsRegisterEndpointsArgs { LastVersion = lastVersion, Endpoints = endpoints });
			return res;
		}
		public void NotificationsRegisterEndpoints(string lastVersion, System.Collections.Generic.List<NotificationsEndpoint> endpoints, Callback<NotificationsRegisterEndpointsOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			// onSuccess.Invoke is a method group converted into a new
			// Callback<NotificationsRegisterEndpointsOutput>. Building a delegate from a null
			// instance throws NullReferenceException, which is why the null test comes first and
			// lets a caller pass null to skip success handling. onError is handed to Call
			// untouched, whether null or not.
			Call<NotificationsRegisterEndpointsArgs, NotificationsRegisterEndpointsOutput, PlayerIOError>(216, new NotificationsRegisterEndpointsArgs { LastVersion = lastVersion, Endpoints = endpoints }, onSuccess != null ? onSuccess.Invoke : (Callback<NotificationsRegisterEndpointsOutput>)null, onError);
		}
		/// <summary>
		/// Call's output is discarded here, so this overload gives the caller nothing back from the
		/// call itself.
		/// </summary>
		public void NotificationsSend(System.Collections.Generic.List<Notification> notifications)
		{
			Call<NotificationsSendArgs, NotificationsSendOutput, PlayerIOError>(219, new NotificationsSendArgs { Notifications = notifications });
		}
		public void NotificationsSend(System.Collections.Generic.List<Notification> notifications, Callback onSuccess, Callback<PlayerIOError> onError)
		{
			// The lambda adapts the parameterless Callback to the
			// Callback<NotificationsSendOutput> that Call is given, ignoring the result. The cast
			// on the lambda gives the conditional a delegate type, the same job the cast on null
			// does in overloads that pass onSuccess.Invoke.
			Call<NotificationsSendArgs, NotificationsSendOutput, PlayerIOError>(219, new NotificationsSendArgs { Notifications = notifications }, onSuccess != null ? (Callback<NotificationsSendOutput>)(result => onSuccess()) : null, onError);
		}
		/// <summary>
		/// Puts lastVersion, endpoints and enabled into one args object and returns the
		/// CheckForUpdateResponse exactly as Call produced it.
		/// </summary>
		public CheckForUpdateResponse NotificationsToggleEndpoints(string lastVersion, System.Collections.Generic.List<Endpoint> endpoints, bool enabled)
		{
			var res = Call<NotificationsToggleEndpointsArgs, CheckForUpdateResponse, PlayerIOError>(222, new NotificationsToggleEndpointsArgs { LastVersion = lastVersion, Endpoints = endpoints, Enabled = enabled });
			return res;
		}
		/// <summary>
		/// Same arguments and number 222 as the blocking form; only the delivery of the result
		/// differs.
		/// </summary>
		public void NotificationsToggleEndpoints(string lastVersion, System.Collections.Generic.List<Endpoint> endpoints, bool enabled, Callback<CheckForUpdateResponse> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<NotificationsToggleEndpointsArgs, CheckForUpdateResponse, PlayerIOError>(222, new NotificationsToggleEndpointsArgs { LastVersion = lastVersion, Endpoints = endpoints, Enabled = enabled }, onSuccess != null ? onSuccess.Invoke : (Callback<CheckForUpdateResponse>)null, onError);
		}
		/// <summary>
		/// Builds a GetRequestsRequest from the same two values NotificationsToggleEndpoints sends,
		/// minus the enabled flag, and returns the GetRequestsResponse unchanged.
		/// </summary>
		public GetRequestsResponse NotificationsDeleteEndpoints(string lastVersion, System.Collections.Generic.List<Endpoint> endpoints)
		{
			var res = Call<GetRequestsRequest, GetRequestsResponse, PlayerIOError>(225, new GetRequestsRequest { LastVersion = lastVersion, Endpoints = endpoints });
			return res;
		}
		/// <summary>
		/// The callback overload rebuilds its own GetRequestsRequest rather than sharing one with
		/// the blocking form, so a new field must be added in both bodies.
		/// </summary>
		public void NotificationsDeleteEndpoints(string lastVersion, System.Collections.Generic.List<Endpoint> endpoints, Callback<GetRequestsResponse> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<GetRequestsRequest, GetRequestsResponse, PlayerIOError>(225, new GetRequestsRequest { LastVersion = lastVersion, Endpoints = endpoints }, onSuccess != null ? onSuccess.Invoke : (Callback<GetRequestsResponse>)null, onError);
		}
		public void GameRequestsSend(string requestType, System.Collections.Generic.Dictionary<string, string> requestData, System.Collections.Generic.List<string> requestRecipients)
		{
			// requestData goes through DictionaryConverter.Convert before sending, as do the other
			// dictionaries in this file. Keep that step when adding dictionary parameters, because
			// the request field is not typed as the dictionary.
			Call<NotifyRequest, NotifyResponse, PlayerIOError>(241, new NotifyRequest { RequestType = requestType, RequestData = DictionaryConverter.Convert(requestData), RequestRecipients = requestRecipients });
		}
		/// <summary>
		/// Builds its own NotifyRequest, separate from the blocking overload's, so any change to
		/// how requestData or requestRecipients is filled in must be made in both bodies. The
		/// success lambda drops the NotifyResponse.
		/// </summary>
		public void GameRequestsSend(string requestType, System.Collections.Generic.Dictionary<string, string> requestData, System.Collections.Generic.List<string> requestRecipients, Callback onSuccess, Callback<PlayerIOError> onError)
		{
			Call<NotifyRequest, NotifyResponse, PlayerIOError>(241, new NotifyRequest { RequestType = requestType, RequestData = DictionaryConverter.Convert(requestData), RequestRecipients = requestRecipients }, onSuccess != null ? (Callback<NotifyResponse>)(result => onSuccess()) : null, onError);
		}
		/// <summary>
		/// playCodes is placed in a PlayCodesResponse object, which is the argument type given to
		/// Call here. The UpdateBroadcastsResponse comes back whole.
		/// </summary>
		public UpdateBroadcastsResponse GameRequestsRefresh(System.Collections.Generic.List<string> playCodes)
		{
			var res = Call<PlayCodesResponse, UpdateBroadcastsResponse, PlayerIOError>(244, new PlayCodesResponse { PlayCodes = playCodes });
			return res;
		}
		public void GameRequestsRefresh(System.Collections.Generic.List<string> playCodes, Callback<UpdateBroadcastsResponse> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<PlayCodesResponse, UpdateBroadcastsResponse, PlayerIOError>(244, new PlayCodesResponse { PlayCodes = playCodes }, onSuccess != null ? onSuccess.Invoke : (Callback<UpdateBroadcastsResponse>)null, onError);
		}
		/// <summary>
		/// requestIds goes into a GetAchievementProgressArgs. The output object is returned
		/// unchanged, so callers read any result fields from it directly.
		/// </summary>
		public GetAchievementProgressOutput GameRequestsDelete(System.Collections.Generic.List<string> requestIds)
		{
			var res = Call<GetAchievementProgressArgs, GetAchievementProgressOutput, PlayerIOError>(247, new GetAchievementProgressArgs { RequestIds = requestIds });
			return res;
		}
		public void GameRequestsDelete(System.Collections.Generic.List<string> requestIds, Callback<GetAchievementProgressOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<GetAchievementProgressArgs, GetAchievementProgressOutput, PlayerIOError>(247, new GetAchievementProgressArgs { RequestIds = requestIds }, onSuccess != null ? onSuccess.Invoke : (Callback<GetAchievementProgressOutput>)null, onError);
		}
		/// <summary>
		/// lastVersion is the only argument sent; the GetAchievementsOutput is returned as it is.
		/// </summary>
		public GetAchievementsOutput AchievementsRefresh(string lastVersion)
		{
			var res = Call<GetAchievementsArgs, GetAchievementsOutput, PlayerIOError>(271, new GetAchievementsArgs { LastVersion = lastVersion });
			return res;
		}
		public void AchievementsRefresh(string lastVersion, Callback<GetAchievementsOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<GetAchievementsArgs, GetAchievementsOutput, PlayerIOError>(271, new GetAchievementsArgs { LastVersion = lastVersion }, onSuccess != null ? onSuccess.Invoke : (Callback<GetAchievementsOutput>)null, onError);
		}
		/// <summary>
		/// Returns only the UserAchievements list, so the caller never sees the
		/// GetUsersAchievementsOutput wrapper. The callback overload unwraps the same field.
		/// </summary>
		public System.Collections.Generic.List<UserAchievementsInfo> AchievementsLoad(System.Collections.Generic.List<string> userIds)
		{
			var res = Call<GetUsersAchievementsArgs, GetUsersAchievementsOutput, PlayerIOError>(274, new GetUsersAchievementsArgs { UserIds = userIds });
			return res.UserAchievements;
		}
		public void AchievementsLoad(System.Collections.Generic.List<string> userIds, Callback<System.Collections.Generic.List<UserAchievementsInfo>> onSuccess, Callback<PlayerIOError> onError)
		{
			// The lambda reads result.UserAchievements only when Call invokes the adapter, not
			// when this method runs. Success callbacks therefore receive the same list type the
			// blocking form returns.
			Call<GetUsersAchievementsArgs, GetUsersAchievementsOutput, PlayerIOError>(274, new GetUsersAchievementsArgs { UserIds = userIds }, onSuccess != null ? (Callback<GetUsersAchievementsOutput>)(result => onSuccess(result.UserAchievements)) : null, onError);
		}
		/// <summary>
		/// AchievementsProgressSet, AchievementsProgressAdd and AchievementsProgressMax share one
		/// shape: an id plus an int. They differ in their types, in the add case naming its field
		/// ProgressDelta, and in the numbers 277, 280 and 283. Check all three parts when copying
		/// one as a template.
		/// </summary>
		public AchievementProgressAddOutput AchievementsProgressSet(string achievementId, int progress)
		{
			var res = Call<AchievementProgressAddArgs, AchievementProgressAddOutput, PlayerIOError>(277, new AchievementProgressAddArgs { AchievementId = achievementId, Progress = progress });
			return res;
		}
		public void AchievementsProgressSet(string achievementId, int progress, Callback<AchievementProgressAddOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<AchievementProgressAddArgs, AchievementProgressAddOutput, PlayerIOError>(277, new AchievementProgressAddArgs { AchievementId = achievementId, Progress = progress }, onSuccess != null ? onSuccess.Invoke : (Callback<AchievementProgressAddOutput>)null, onError);
		}
		/// <summary>
		/// progressDelta is sent as ProgressDelta, not Progress. The int is passed unchecked, so a
		/// zero or negative delta reaches Call as given.
		/// </summary>
		public ProgressAchievementOutput AchievementsProgressAdd(string achievementId, int progressDelta)
		{
			var res = Call<ProgressAchievementInput, ProgressAchievementOutput, PlayerIOError>(280, new ProgressAchievementInput { AchievementId = achievementId, ProgressDelta = progressDelta });
			return res;
		}
		public void AchievementsProgressAdd(string achievementId, int progressDelta, Callback<ProgressAchievementOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<ProgressAchievementInput, ProgressAchievementOutput, PlayerIOError>(280, new ProgressAchievementInput { AchievementId = achievementId, ProgressDelta = progressDelta }, onSuccess != null ? onSuccess.Invoke : (Callback<ProgressAchievementOutput>)null, onError);
		}
		/// <summary>
		/// progress is passed as given in a SetProgressionInput; no range check happens on this
		/// side.
		/// </summary>
		public SetProgressionOutput AchievementsProgressMax(string achievementId, int progress)
		{
			var res = Call<SetProgressionInput, SetProgressionOutput, PlayerIOError>(283, new SetProgressionInput { AchievementId = achievementId, Progress = progress });
			return res;
		}
		public void AchievementsProgressMax(string achievementId, int progress, Callback<SetProgressionOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<SetProgressionInput, SetProgressionOutput, PlayerIOError>(283, new SetProgressionInput { AchievementId = achievementId, Progress = progress }, onSuccess != null ? onSuccess.Invoke : (Callback<SetProgressionOutput>)null, onError);
		}
		/// <summary>
		/// Only the achievement id is sent; the StartAchievementOutput is returned whole.
		/// </summary>
		public StartAchievementOutput AchievementsProgressComplete(string achievementId)
		{
			var res = Call<StartAchievementInput, StartAchievementOutput, PlayerIOError>(286, new StartAchievementInput { AchievementId = achievementId });
			return res;
		}
		public void AchievementsProgressComplete(string achievementId, Callback<StartAchievementOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<StartAchievementInput, StartAchievementOutput, PlayerIOError>(286, new StartAchievementInput { AchievementId = achievementId }, onSuccess != null ? onSuccess.Invoke : (Callback<StartAchievementOutput>)null, onError);
		}
		/// <summary>
		/// Sends a GetAchievementsInput with no fields set and returns just State from the output.
		/// </summary>
		public PlayerInsightState PlayerInsightRefresh()
		{
			var res = Call<GetAchievementsInput, PlayerInsightRefreshOutput, PlayerIOError>(301, new GetAchievementsInput());
			return res.State;
		}
		public void PlayerInsightRefresh(Callback<PlayerInsightState> onSuccess, Callback<PlayerIOError> onError)
		{
			// The callback form unwraps the same field as the blocking form, so both give the
			// caller an PlayerInsightState.
			Call<GetAchievementsInput, PlayerInsightRefreshOutput, PlayerIOError>(301, new GetAchievementsInput(), onSuccess != null ? (Callback<PlayerInsightRefreshOutput>)(result => onSuccess(result.State)) : null, onError);
		}
		/// <summary>
		/// segments is assigned as the list reference itself. State is unwrapped the same way
		/// PlayerInsightRefresh does it.
		/// </summary>
		public PlayerInsightState PlayerInsightSetSegments(System.Collections.Generic.List<string> segments)
		{
			var res = Call<GetStateForSegmentsInput, GetStateForSegmentsOutput, PlayerIOError>(304, new GetStateForSegmentsInput { Segments = segments });
			return res.State;
		}
		/// <summary>
		/// The adapter reads result.State, so success callbacks get a PlayerInsightState rather
		/// than a GetStateForSegmentsOutput.
		/// </summary>
		public void PlayerInsightSetSegments(System.Collections.Generic.List<string> segments, Callback<PlayerInsightState> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<GetStateForSegmentsInput, GetStateForSegmentsOutput, PlayerIOError>(304, new GetStateForSegmentsInput { Segments = segments }, onSuccess != null ? (Callback<GetStateForSegmentsOutput>)(result => onSuccess(result.State)) : null, onError);
		}
		/// <summary>
		/// Both strings go in as given, null included, and Call's output is dropped.
		/// </summary>
		public void PlayerInsightTrackInvitedBy(string invitingUserId, string invitationChannel)
		{
			Call<TrackEnteredForSegmentsInput, TrackEnteredForSegmentsOutput, PlayerIOError>(307, new TrackEnteredForSegmentsInput { InvitingUserId = invitingUserId, InvitationChannel = invitationChannel });
		}
		public void PlayerInsightTrackInvitedBy(string invitingUserId, string invitationChannel, Callback onSuccess, Callback<PlayerIOError> onError)
		{
			// The success callback is parameterless; the lambda ignores the
			// TrackEnteredForSegmentsOutput it receives.
			Call<TrackEnteredForSegmentsInput, TrackEnteredForSegmentsOutput, PlayerIOError>(307, new TrackEnteredForSegmentsInput { InvitingUserId = invitingUserId, InvitationChannel = invitationChannel }, onSuccess != null ? (Callback<TrackEnteredForSegmentsOutput>)(result => onSuccess()) : null, onError);
		}
		/// <summary>
		/// events is passed as the list reference. Nothing is returned to the caller.
		/// </summary>
		public void PlayerInsightTrackEvents(System.Collections.Generic.List<PlayerInsightEvent> events)
		{
			Call<PlayerInsightTrackEventsArgs, PlayerInsightTrackEventsOutput, PlayerIOError>(311, new PlayerInsightTrackEventsArgs { Events = events });
		}
		public void PlayerInsightTrackEvents(System.Collections.Generic.List<PlayerInsightEvent> events, Callback onSuccess, Callback<PlayerIOError> onError)
		{
			Call<PlayerInsightTrackEventsArgs, PlayerInsightTrackEventsOutput, PlayerIOError>(311, new PlayerInsightTrackEventsArgs { Events = events }, onSuccess != null ? (Callback<PlayerInsightTrackEventsOutput>)(result => onSuccess()) : null, onError);
		}
		/// <summary>
		/// amount is an int passed as it is alongside currency; nothing here scales or validates
		/// it.
		/// </summary>
		public void PlayerInsightTrackExternalPayment(string currency, int amount)
		{
			Call<PlayerInsightTrackExternalPaymentArgs, PlayerInsightTrackExternalPaymentOutput, PlayerIOError>(314, new PlayerInsightTrackExternalPaymentArgs { Currency = currency, Amount = amount });
		}
		public void PlayerInsightTrackExternalPayment(string currency, int amount, Callback onSuccess, Callback<PlayerIOError> onError)
		{
			Call<PlayerInsightTrackExternalPaymentArgs, PlayerInsightTrackExternalPaymentOutput, PlayerIOError>(314, new PlayerInsightTrackExternalPaymentArgs { Currency = currency, Amount = amount }, onSuccess != null ? (Callback<PlayerInsightTrackExternalPaymentOutput>)(result => onSuccess()) : null, onError);
		}
		/// <summary>
		/// The empty object initializer builds an args object with every property left at its
		/// default, so Call still receives an instance rather than null.
		/// </summary>
		public void PlayerInsightSessionKeepAlive()
		{
			Call<PlayerInsightSessionKeepAliveArgs, PlayerInsightSessionKeepAliveOutput, PlayerIOError>(317, new PlayerInsightSessionKeepAliveArgs
			{
			});
		}
		/// <summary>
		/// Same empty args and number 317 as the blocking form. Success is reported through a
		/// parameterless Callback that drops the output.
		/// </summary>
		public void PlayerInsightSessionKeepAlive(Callback onSuccess, Callback<PlayerIOError> onError)
		{
			Call<PlayerInsightSessionKeepAliveArgs, PlayerInsightSessionKeepAliveOutput, PlayerIOError>(317, new PlayerInsightSessionKeepAliveArgs
			{
			}, onSuccess != null ? (Callback<PlayerInsightSessionKeepAliveOutput>)(result => onSuccess()) : null, onError);
		}
		/// <summary>
		/// Follows the PlayerInsightSessionKeepAlive pattern exactly, with number 320 and its own
		/// args and output types.
		/// </summary>
		public void PlayerInsightSessionStop()
		{
			Call<PlayerInsightSessionStopArgs, PlayerInsightSessionStopOutput, PlayerIOError>(320, new PlayerInsightSessionStopArgs
			{
			});
		}
		public void PlayerInsightSessionStop(Callback onSuccess, Callback<PlayerIOError> onError)
		{
			Call<PlayerInsightSessionStopArgs, PlayerInsightSessionStopOutput, PlayerIOError>(320, new PlayerInsightSessionStopArgs
			{
			}, onSuccess != null ? (Callback<PlayerInsightSessionStopOutput>)(result => onSuccess()) : null, onError);
		}
		/// <summary>
		/// Returns only OneScores from the output. An empty userIds list is sent as it is rather
		/// than short-circuited here.
		/// </summary>
		public System.Collections.Generic.List<OneScore> OneScoreLoad(System.Collections.Generic.List<string> userIds)
		{
			var res = Call<OneScoreLoadArgs, OneScoreLoadOutput, PlayerIOError>(351, new OneScoreLoadArgs { UserIds = userIds });
			return res.OneScores;
		}
		/// <summary>
		/// The adapter unwraps OneScores so both overloads deliver the same list type.
		/// </summary>
		public void OneScoreLoad(System.Collections.Generic.List<string> userIds, Callback<System.Collections.Generic.List<OneScore>> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<OneScoreLoadArgs, OneScoreLoadOutput, PlayerIOError>(351, new OneScoreLoadArgs { UserIds = userIds }, onSuccess != null ? (Callback<OneScoreLoadOutput>)(result => onSuccess(result.OneScores)) : null, onError);
		}
		/// <summary>
		/// OneScoreSet and OneScoreAdd both send a single int in the field Score. Here they differ
		/// only in their types and in the numbers 354 and 357, and each returns only the OneScore
		/// field.
		/// </summary>
		public OneScore OneScoreSet(int score)
		{
			var res = Call<OneScoreSetArgs, OneScoreSetOutput, PlayerIOError>(354, new OneScoreSetArgs { Score = score });
			return res.OneScore;
		}
		public void OneScoreSet(int score, Callback<OneScore> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<OneScoreSetArgs, OneScoreSetOutput, PlayerIOError>(354, new OneScoreSetArgs { Score = score }, onSuccess != null ? (Callback<OneScoreSetOutput>)(result => onSuccess(result.OneScore)) : null, onError);
		}
		/// <summary>
		/// Same Score field and unwrapping as OneScoreSet; only the types and the number 357 tell
		/// them apart here.
		/// </summary>
		public OneScore OneScoreAdd(int score)
		{
			var res = Call<OneScoreAddArgs, OneScoreAddOutput, PlayerIOError>(357, new OneScoreAddArgs { Score = score });
			return res.OneScore;
		}
		public void OneScoreAdd(int score, Callback<OneScore> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<OneScoreAddArgs, OneScoreAddOutput, PlayerIOError>(357, new OneScoreAddArgs { Score = score }, onSuccess != null ? (Callback<OneScoreAddOutput>)(result => onSuccess(result.OneScore)) : null, onError);
		}
		/// <summary>
		/// Takes no inputs and sends an empty args object. It returns the OneScore field, like
		/// OneScoreSet and OneScoreAdd.
		/// </summary>
		public OneScore OneScoreRefresh()
		{
			var res = Call<OneScoreRefreshArgs, OneScoreRefreshOutput, PlayerIOError>(360, new OneScoreRefreshArgs { });
			return res.OneScore;
		}
		public void OneScoreRefresh(Callback<OneScore> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<OneScoreRefreshArgs, OneScoreRefreshOutput, PlayerIOError>(360, new OneScoreRefreshArgs { }, onSuccess != null ? (Callback<OneScoreRefreshOutput>)(result => onSuccess(result.OneScore)) : null, onError);
		}
		/// <summary>
		/// Login overloads pass clientInfo through DictionaryConverter.Convert, and pass
		/// playerInsightSegments as the raw list.
		/// </summary>
		public SimpleConnectOutput SimpleConnect(string gameId, string usernameOrEmail, string password, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo)
		{
			// The six parameters map one to one onto SimpleConnectArgs properties, and the
			// SimpleConnectOutput is returned unchanged.
			var res = Call<SimpleConnectArgs, SimpleConnectOutput, PlayerIOError>(400, new SimpleConnectArgs { GameId = gameId, UsernameOrEmail = usernameOrEmail, Password = password, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) });
			return res;
		}
		public void SimpleConnect(string gameId, string usernameOrEmail, string password, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo, Callback<SimpleConnectOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			// The error callback type here is Callback<PlayerIOError>, unlike in SimpleRegister.
			Call<SimpleConnectArgs, SimpleConnectOutput, PlayerIOError>(400, new SimpleConnectArgs { GameId = gameId, UsernameOrEmail = usernameOrEmail, Password = password, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) }, onSuccess != null ? onSuccess.Invoke : (Callback<SimpleConnectOutput>)null, onError);
		}
		/// <summary>
		/// This is the only pair in this file whose third type argument is
		/// PlayerIORegistrationError instead of PlayerIOError, so its callback overload takes a
		/// Callback&lt;PlayerIORegistrationError&gt; for onError. extraData and clientInfo are each
		/// converted separately.
		/// </summary>
		public SimpleRegisterOutput SimpleRegister(string gameId, string username, string password, string email, string captchaKey, string captchaValue, System.Collections.Generic.Dictionary<string, string> extraData, string partnerId, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo)
		{
			var res = Call<SimpleRegisterArgs, SimpleRegisterOutput, PlayerIORegistrationError>(403, new SimpleRegisterArgs { GameId = gameId, Username = username, Password = password, Email = email, CaptchaKey = captchaKey, CaptchaValue = captchaValue, ExtraData = DictionaryConverter.Convert(extraData), PartnerId = partnerId, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) });
			return res;
		}
		public void SimpleRegister(string gameId, string username, string password, string email, string captchaKey, string captchaValue, System.Collections.Generic.Dictionary<string, string> extraData, string partnerId, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo, Callback<SimpleRegisterOutput> onSuccess, Callback<PlayerIORegistrationError> onError)
		{
			// onError has the PlayerIORegistrationError type given to Call. Keep the two in step
			// if the error type of this pair changes.
			Call<SimpleRegisterArgs, SimpleRegisterOutput, PlayerIORegistrationError>(403, new SimpleRegisterArgs { GameId = gameId, Username = username, Password = password, Email = email, CaptchaKey = captchaKey, CaptchaValue = captchaValue, ExtraData = DictionaryConverter.Convert(extraData), PartnerId = partnerId, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) }, onSuccess != null ? onSuccess.Invoke : (Callback<SimpleRegisterOutput>)null, onError);
		}
		/// <summary>
		/// Call's output is discarded, so the blocking form returns nothing.
		/// </summary>
		public void SimpleRecoverPassword(string gameId, string usernameOrEmail)
		{
			Call<SimpleRecoverPasswordArgs, SimpleRecoverPasswordOutput, PlayerIOError>(406, new SimpleRecoverPasswordArgs { GameId = gameId, UsernameOrEmail = usernameOrEmail });
		}
		public void SimpleRecoverPassword(string gameId, string usernameOrEmail, Callback onSuccess, Callback<PlayerIOError> onError)
		{
			// The adapter drops the SimpleRecoverPasswordOutput and calls onSuccess with no
			// arguments.
			Call<SimpleRecoverPasswordArgs, SimpleRecoverPasswordOutput, PlayerIOError>(406, new SimpleRecoverPasswordArgs { GameId = gameId, UsernameOrEmail = usernameOrEmail }, onSuccess != null ? (Callback<SimpleRecoverPasswordOutput>)(result => onSuccess()) : null, onError);
		}
		/// <summary>
		/// Same field layout as SimpleConnect, with userId and gameAuthToken in place of the
		/// username and password. clientInfo is converted; playerInsightSegments is not.
		/// </summary>
		public KongregateConnectOutput KongregateConnect(string gameId, string userId, string gameAuthToken, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo)
		{
			var res = Call<KongregateConnectArgs, KongregateConnectOutput, PlayerIOError>(412, new KongregateConnectArgs { GameId = gameId, UserId = userId, GameAuthToken = gameAuthToken, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) });
			return res;
		}
		public void KongregateConnect(string gameId, string userId, string gameAuthToken, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo, Callback<KongregateConnectOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<KongregateConnectArgs, KongregateConnectOutput, PlayerIOError>(412, new KongregateConnectArgs { GameId = gameId, UserId = userId, GameAuthToken = gameAuthToken, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) }, onSuccess != null ? onSuccess.Invoke : (Callback<KongregateConnectOutput>)null, onError);
		}
		/// <summary>
		/// width and height are passed as given with no bounds check, and the GetCaptchaImageResult
		/// is returned whole.
		/// </summary>
		public GetCaptchaImageResult SimpleGetCaptcha(string gameId, int width, int height)
		{
			var res = Call<SimpleGetCaptchaArgs, GetCaptchaImageResult, PlayerIOError>(415, new SimpleGetCaptchaArgs { GameId = gameId, Width = width, Height = height });
			return res;
		}
		public void SimpleGetCaptcha(string gameId, int width, int height, Callback<GetCaptchaImageResult> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<SimpleGetCaptchaArgs, GetCaptchaImageResult, PlayerIOError>(415, new SimpleGetCaptchaArgs { GameId = gameId, Width = width, Height = height }, onSuccess != null ? onSuccess.Invoke : (Callback<GetCaptchaImageResult>)null, onError);
		}
		/// <summary>
		/// The RandomAccessTokenRequest carries accessToken and partnerId, plus the usual segments,
		/// clientAPI and converted clientInfo fields. The result is returned unchanged.
		/// </summary>
		public RandomAccessTokenResult FacebookOAuthConnect(string gameId, string accessToken, string partnerId, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo)
		{
			var res = Call<RandomAccessTokenRequest, RandomAccessTokenResult, PlayerIOError>(418, new RandomAccessTokenRequest { GameId = gameId, AccessToken = accessToken, PartnerId = partnerId, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) });
			return res;
		}
		public void FacebookOAuthConnect(string gameId, string accessToken, string partnerId, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo, Callback<RandomAccessTokenResult> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<RandomAccessTokenRequest, RandomAccessTokenResult, PlayerIOError>(418, new RandomAccessTokenRequest { GameId = gameId, AccessToken = accessToken, PartnerId = partnerId, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) }, onSuccess != null ? onSuccess.Invoke : (Callback<RandomAccessTokenResult>)null, onError);
		}
		/// <summary>
		/// Same layout as the other connect methods, with steamAppId and steamSessionTicket as the
		/// login-specific fields.
		/// </summary>
		public ExchangeSteamSessionTicketResult SteamConnect(string gameId, string steamAppId, string steamSessionTicket, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo)
		{
			var res = Call<ExchangeSteamSessionTicketRequest, ExchangeSteamSessionTicketResult, PlayerIOError>(421, new ExchangeSteamSessionTicketRequest { GameId = gameId, SteamAppId = steamAppId, SteamSessionTicket = steamSessionTicket, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) });
			return res;
		}
		public void SteamConnect(string gameId, string steamAppId, string steamSessionTicket, System.Collections.Generic.List<string> playerInsightSegments, string clientAPI, System.Collections.Generic.Dictionary<string, string> clientInfo, Callback<ExchangeSteamSessionTicketResult> onSuccess, Callback<PlayerIOError> onError)
		{
			Call<ExchangeSteamSessionTicketRequest, ExchangeSteamSessionTicketResult, PlayerIOError>(421, new ExchangeSteamSessionTicketRequest { GameId = gameId, SteamAppId = steamAppId, SteamSessionTicket = steamSessionTicket, PlayerInsightSegments = playerInsightSegments, ClientAPI = clientAPI, ClientInfo = DictionaryConverter.Convert(clientInfo) }, onSuccess != null ? onSuccess.Invoke : (Callback<ExchangeSteamSessionTicketResult>)null, onError);
		}
		/// <summary>
		/// Takes no input, sends an empty args object and returns the output as it is.
		/// </summary>
		public SimpleUserGetSecureLoginInfoOutput SimpleUserGetSecureLoginInfo()
		{
			var res = Call<SimpleUserGetSecureLoginInfoArgs, SimpleUserGetSecureLoginInfoOutput, PlayerIOError>(424, new SimpleUserGetSecureLoginInfoArgs { });
			return res;
		}
		public void SimpleUserGetSecureLoginInfo(Callback<SimpleUserGetSecureLoginInfoOutput> onSuccess, Callback<PlayerIOError> onError)
		{
			// Callback form of the same empty request with number 424. It forwards the whole
			// output through onSuccess.Invoke.
			Call<SimpleUserGetSecureLoginInfoArgs, SimpleUserGetSecureLoginInfoOutput, PlayerIOError>(424, new SimpleUserGetSecureLoginInfoArgs { }, onSuccess != null ? onSuccess.Invoke : (Callback<SimpleUserGetSecureLoginInfoOutput>)null, onError);
		}
	}
}
