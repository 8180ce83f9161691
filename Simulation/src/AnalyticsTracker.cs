/*
 * Turns gameplay events into calls on AchievementTracker, mostly TrackEvent, with event names and
 * sub-keys looked up by number from ResourceStrings on each call. Most methods keep no state: they
 * pick keys, format ids or build range labels, and many follow their main event with a second
 * event under one shared key. Two timestamps throttle the heartbeat and the periodic sync to one
 * send per 60 seconds each. The damage stored by TrackSpendStep becomes the divisor in later
 * TrackScaledAmount calls, so the order of those two calls matters. The enabled flag set by
 * SetAnalyticsEnabled affects only the one-time first-session event, which also writes a
 * PlayerPrefs flag.
 */
using UnityEngine;

/// <summary>
/// Static forwarder from gameplay events to AchievementTracker. Event names come from
/// ResourceStrings.
/// </summary>
internal static class AnalyticsTracker
{
	/// <summary>
	/// Only gates the one-time first-session event. All other methods send events whatever this
	/// flag is.
	/// </summary>
	static bool analyticsEnabled;
	/// <summary>
	/// Written by TrackSpendStep and read by TrackScaledAmount. It starts at 0, which
	/// TrackScaledAmount turns into a divisor of 1.
	/// </summary>
	static int lastDealtDamage;
	/// <summary>
	/// Starting at -60 lets the first throttled call go through as soon as Time.time is above zero.
	/// </summary>
	static float lastHeartbeatTime = -60f;
	/// <summary>
	/// Read and written only by TrackPeriodicSync. With the -60 start, a first call at Time.time
	/// 0.5 sees a gap of 60.5, which is above 60, so it sends.
	/// </summary>
	static float lastSyncTime = -60f;

	/// <summary>
	/// Takes effect on the next TrackFirstSessionOnce call. Events already sent are not affected.
	/// </summary>
	public static void SetAnalyticsEnabled(bool enabled)
	{
		analyticsEnabled = enabled;
	}

	public static void TrackCustomEvent(string authProviderName, string errLogMsg)
	{
		// Passes both strings unchanged to SetBuild instead of TrackEvent, so no ResourceStrings
		// key is added.
		AchievementTracker.SetBuild(authProviderName, errLogMsg);
	}

	public static void TrackSessionStart()
	{
		// A single event with no value. Unlike most methods here, it sends no follow-up event
		// under the shared key.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096406));
	}

	/// <summary>
	/// The first event is always sent. The second is sent once per install, only while analytics is
	/// enabled, and is guarded by a PlayerPrefs flag.
	/// </summary>
	public static void TrackFirstSessionOnce()
	{
		// Uses the same first key as TrackScreenView and TrackScreenName. Those methods change
		// only the second or third argument.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096448), ResourceStrings.Lookup(-700096080), ResourceStrings.Lookup(-700096092));
		// GetInt returns 0 when the key has never been set, so a fresh install passes. While
		// analytics is disabled the flag is not written, so the event can still fire on a later
		// call once it is enabled.
		if (analyticsEnabled && PlayerPrefs.GetInt(ResourceStrings.Lookup(-700096107), 0) != 1)
		{
			// The shared key from -700096118 is used here and as the first argument of the
			// follow-up event in most methods below.
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700096003));
			// Save right away so the flag survives a crash before the next automatic save.
			PlayerPrefs.SetInt(ResourceStrings.Lookup(-700096107), 1);
			// Save forces PlayerPrefs to disk right away instead of waiting for Unity's own save
			// on a clean quit.
			PlayerPrefs.Save();
		}
	}

	public static void TrackScreenView()
	{
		// Same key and sub-key as TrackScreenVisit, but with a fixed third value instead of a
		// caller-supplied one.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096448), ResourceStrings.Lookup(-700096023), ResourceStrings.Lookup(-700096092));
	}

	public static void TrackScreenName(string authProviderName)
	{
		// The caller's string takes the place of the fixed third value that TrackFirstSessionOnce
		// sends under the same two keys.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096448), ResourceStrings.Lookup(-700096080), authProviderName);
	}

	public static void TrackScreenVisit(string loginSource)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096448), ResourceStrings.Lookup(-700096023), loginSource);
		// The follow-up goes under the shared key, with a value unique to this method.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700096036));
	}

	/// <summary>
	/// Sends at most once every 60 seconds of game time. Calls in between are dropped, not queued.
	/// </summary>
	public static void TrackPeriodicSync()
	{
		// The check is strict. With the last send at 10 and Time.time at 70 the gap is exactly 60,
		// so the call is dropped, while 70.1 passes. Time.time is Unity's scaled time, so a
		// timeScale of 0 stretches the interval.
		if (Time.time - lastSyncTime > 60f)
		{
			// The stamp is this call's time, not a fixed 60-second slot, so later sends move with
			// the timing of the calls.
			lastSyncTime = Time.time;
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096205));
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700096224));
		}
	}

	public static void TrackGameStart()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096227));
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700096245));
	}

	/// <summary>
	/// Has its own timestamp, so it throttles separately from TrackPeriodicSync.
	/// </summary>
	public static void TrackThrottledHeartbeat()
	{
		// Same strict 60-second test as TrackPeriodicSync, but against lastHeartbeatTime. Both can
		// send in the same frame.
		if (Time.time - lastHeartbeatTime > 60f)
		{
			lastHeartbeatTime = Time.time;
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096155));
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700096176));
		}
	}

	public static void TrackMenuSelection(string roomName)
	{
		// The caller's room name goes out as the value of the first event without any change.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096181), roomName);
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095813));
	}
	
	public static void TrackBuildStart()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095856));
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095862));
	}

	public static void TrackBuildFinish()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095776));
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095804));
	}

	public static void TrackMatchStart()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095962));
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095980));
	}

	public static void TrackMatchEnd()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095986));
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095899));
	}

	public static void TrackPause()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095932));
	}

	public static void TrackResume()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095560));
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095593));
	}

	public static void TrackQuit()
	{
		// Only the shared-key event is sent. There is no separate event of its own, unlike
		// TrackResume and TrackRetry.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095602));
	}

	public static void TrackRetry()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095495));
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095524));
	}

	public static void TrackLevelReached(uint matchId)
	{
		// The uint is cast to int without a check. Values above int.MaxValue wrap, for example
		// 4294967295 becomes -1.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095681), ResourceStrings.Lookup(-700095702), (int)matchId);
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095725));
	}

	public static void TrackScoreGain(uint matchId)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095729), (int)matchId);
	}

	public static void TrackCoinsSpent(int playerId)
	{
		// TrackLevel gets the raw id. The two events below carry a fixed value and the id
		// formatted as a string.
		AchievementTracker.TrackLevel(playerId);
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700095642));
		// The format string from -700095674 is the same one used for ids in TrackIndexRange,
		// TrackIdLabel and TrackScaledAmount, so they all render ids the same way.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700095660), playerId.ToString(ResourceStrings.Lookup(-700095674)));
	}

	/// <summary>
	/// Message is the player id, a separator string, then the score.
	/// </summary>
	public static void TrackRatio(int playerId, int playerScore)
	{
		// For example, playerId 3 and playerScore 40 give "3", then the separator, then "40".
		string msg = string.Empty + playerId.ToString() + ResourceStrings.Lookup(-700095665) + playerScore.ToString();
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089161), msg);
	}

	/// <summary>
	/// Sends the percentage and its complement under the same key. For example, 70 sends 70 and 30.
	/// playerName is not used.
	/// </summary>
	public static void TrackPercentSplit(string playerName, int playerId, int winPercent)
	{
		// The sub-key is the looked-up prefix with the id appended through string concatenation,
		// for example prefix plus "7". The two events use different event names.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089183), ResourceStrings.Lookup(-700089186) + playerId, winPercent);
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089211), ResourceStrings.Lookup(-700089186) + playerId, 100 - winPercent);
	}

	/// <summary>
	/// Reports two adjacent levels, minValue and minValue+1. When the next level would pass 10,
	/// both become level 10, with currentValue 10 and maxValue 0. For example, minValue 10 gives
	/// num 11, which clamps to 10.
	/// </summary>
	public static void TrackUpgradeLevel(int xpLevel, int minValue, int currentValue, int maxValue)
	{
		// For example, minValue 3 gives num 4, so level 3 carries currentValue and level 4 carries
		// maxValue. minValue 9 gives num 10, which does not clamp.
		int num = minValue + 1;
		if (num > 10)
		{
			minValue = 10;
			currentValue = 10;
			num = 10;
			maxValue = 0;
		}
		// The key is the looked-up prefix with xpLevel appended. Both events share it and differ
		// only in the formatted level and the value.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089102) + xpLevel, ResourceStrings.Lookup(-700089107) + minValue.ToString(ResourceStrings.Lookup(-700089136)), currentValue);
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089102) + xpLevel, ResourceStrings.Lookup(-700089107) + num.ToString(ResourceStrings.Lookup(-700089136)), maxValue);
	}

	public static void TrackUpgradeTier(int xpLevel, int newpLevel)
	{
		// Same prefix and format as TrackUpgradeLevel's sub-key, but under a different event
		// prefix and with no value.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089127) + xpLevel, ResourceStrings.Lookup(-700089107) + newpLevel.ToString(ResourceStrings.Lookup(-700089136)));
	}

	/// <summary>
	/// Ratio is turned into a whole percentage. For example, 0.456 gives 46.
	/// </summary>
	public static void TrackProgressPercent(int killReason, float historyRatio)
	{
		// Mathf.RoundToInt rounds exact halves to the even neighbour, so 0.125 gives 12.5, which
		// rounds to 12.
		int historyValue = Mathf.RoundToInt(historyRatio * 100f);
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089288), ResourceStrings.Lookup(-700089316) + killReason.ToString(ResourceStrings.Lookup(-700089136)), historyValue);
	}

    /// <summary>
    /// Half-open range [first, second), one event per index. Nothing is sent when first &gt;=
    /// second.
    /// </summary>
    public static void TrackIndexRange(uint firstMatchId, uint secondMatchId)
	{
		// For example, 3 and 6 send 3, 4 and 5. The loop sends second minus first events in one
		// call, so a wide range sends many. Because the test is strict, i never passes
		// uint.MaxValue and the loop ends.
		for (uint i = firstMatchId; i < secondMatchId; i++)
		{
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089344), i.ToString(ResourceStrings.Lookup(-700095674)));
		}
	}

	public static void TrackTutorialComplete()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089221));
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700089260));
	}
	
	/// <summary>
	/// Same half-open range rule as TrackIndexRange, under a different event name.
	/// </summary>
	public static void TrackRangeEvents(uint firstMatchId, uint secondMatchId)
	{
		for (uint i = firstMatchId; i < secondMatchId; i++)
		{
			// Same id format as TrackIndexRange, so the two differ only by event name.
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089267), i.ToString(ResourceStrings.Lookup(-700095674)));
		}
	}

	/// <summary>
	/// The bool picks one of two label strings. The same pair is used by the toggle, switch and
	/// weapon methods below.
	/// </summary>
	public static void TrackSettingChange(uint i, uint playerId, bool isReady)
	{
		string isReadyName;
		if (isReady)
		{
			isReadyName = ResourceStrings.Lookup(-700088921);
		}
		else
		{
			isReadyName = ResourceStrings.Lookup(-700088919);
		}
		// The argument order is event, sub-key, label, player id as text, then i cast to int.
		// TrackSettingToggle and TrackSettingSwitch change only the sub-key.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088936), ResourceStrings.Lookup(-700088947), isReadyName, playerId.ToString(), (int)i);
	}

	public static void TrackSettingToggle(uint i, uint playerId, bool isResyncReceiving)
	{
		string isReadyName;
		if (isResyncReceiving)
		{
			isReadyName = ResourceStrings.Lookup(-700088921);
		}
		else
		{
			isReadyName = ResourceStrings.Lookup(-700088919);
		}
		// The sub-key from -700088834 is what separates this from TrackSettingChange.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088936), ResourceStrings.Lookup(-700088834), isReadyName, playerId.ToString(), (int)i);
	}

	public static void TrackSettingSwitch(uint i, uint playerId, bool isResyncSent)
	{
		string isReadyName;
		if (isResyncSent)
		{
			isReadyName = ResourceStrings.Lookup(-700088921);
		}
		else
		{
			isReadyName = ResourceStrings.Lookup(-700088919);
		}
		// The sub-key from -700088849 is also used by TrackWeaponChange, under a different event
		// name.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088936), ResourceStrings.Lookup(-700088849), isReadyName, playerId.ToString(), (int)i);
	}

	public static void TrackNamedCount(string playerName, uint playerId)
	{
		// Always sends a count of 1 per call.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088875), playerId.ToString(), playerName, 1);
	}

	public static void TrackLevelStart(uint money)
	{
		// The uint is cast to int, so amounts above int.MaxValue wrap to negative. The same
		// applies to TrackLevelEnd and TrackLevelFail.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088886), (int)money);
	}

	public static void TrackLevelEnd(uint money)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089030), (int)money);
	}

	public static void TrackLevelFail(uint earnedMoney)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089043), (int)earnedMoney);
	}

	public static void TrackChoiceResult(int newValue, bool isStandalone)
	{
		// Both branches use the same event name. The flag picks only the sub-key, and the value is
		// sent the same way.
		if (isStandalone)
		{
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089059), ResourceStrings.Lookup(-700088969), newValue);
		}
		else
		{
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089059), ResourceStrings.Lookup(-700088987), newValue);
		}
	}

	public static void TrackOptInChoice(bool isFractalProgressionMode)
	{
		// Only the value differs between the branches. Both go under the shared key.
		if (isFractalProgressionMode)
		{
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700089008));
		}
		else
		{
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700089014));
		}
	}

	/// <summary>
	/// The first value is always sent. The second is sent only when it is non-empty.
	/// </summary>
	public static void TrackLinkOpen(string oldMatchmakingAttributes, string newMatchmakingAttributes)
	{
		// This event is sent even when the first value is null or empty.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088667), oldMatchmakingAttributes);
		// IsNullOrEmpty treats null and "" the same, so either one skips the second event.
		if (!string.IsNullOrEmpty(newMatchmakingAttributes))
		{
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088687), newMatchmakingAttributes);
		}
	}

	public static void TrackLinkShare(string maxLengthBonusDistribution, string totalRepaired)
	{
		// Same pattern as TrackLinkOpen with different event names. An empty or null second value
		// is not sent.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088691), maxLengthBonusDistribution);
		if (!string.IsNullOrEmpty(totalRepaired))
		{
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088605), totalRepaired);
		}
	}

	public static void TrackShareOpen()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088615));
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700088780));
	}
	
	/// <summary>
	/// Sends a fixed 1 alongside the id, under the same key.
	/// </summary>
	public static void TrackCounterIncrement(uint currectOutpostTournamentId)
	{
		// Both calls use the same key. The resource-gain call gets a fixed 1 and the purchase call
		// gets the id.
		AchievementTracker.TrackResourceGain(ResourceStrings.Lookup(-700088785), 1u);
		AchievementTracker.TrackPurchase(ResourceStrings.Lookup(-700088785), currectOutpostTournamentId);
	}

	public static void TrackCounterSet(uint currentOutpostTournamentId, uint lastProcessedOutpostTournamentId)
	{
		// Same pair of calls as TrackCounterIncrement, but the last-processed id takes the place
		// of the fixed 1.
		AchievementTracker.TrackResourceGain(ResourceStrings.Lookup(-700088804), lastProcessedOutpostTournamentId);
		AchievementTracker.TrackPurchase(ResourceStrings.Lookup(-700088804), currentOutpostTournamentId);
	}

	public static void TrackCount(int interval)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088831), interval);
	}

	/// <summary>
	/// Buckets a time into 10-unit ranges. Negative input counts as 10, and values above 59 cap at
	/// 59. For example, 25 gives 20–30. An exact multiple such as 30 would give equal bounds, so
	/// the upper bound is bumped to 30–40.
	/// </summary>
	public static void TrackTimeBucket(float deathTime, string deathReason)
	{
		if (deathTime < 0f)
		{
			deathTime = 10f;
		}
		if (deathTime > 59f)
		{
			deathTime = 59f;
		}
		// For example, 59 gives floor 5 and ceil 6, so the label is 50, the separator, then 60. A
		// negative input becomes 10, then floor 1 and ceil 1, which is bumped to 2, giving 10 and
		// 20.
		int minutesToDeath = Mathf.FloorToInt(deathTime / 10f);
		int minutesAfterDeath = Mathf.CeilToInt(deathTime / 10f);
		if (minutesAfterDeath == minutesToDeath)
		{
			minutesAfterDeath++;
		}
		// The separator from -700088710 is shared with TrackDistanceBucket and
		// TrackDurationBucket.
		string deathRange = (minutesToDeath * 10).ToString() + ResourceStrings.Lookup(-700088710) + (minutesAfterDeath * 10).ToString();
		// The event name depends on whether a world switch is pending while no world is active.
		if (WorldSwitcher.IsPendingSwitch() && !WorldSwitcher.IsWorldActive)
		{
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088736), ResourceStrings.Lookup(-700088746), deathReason, deathRange);
		}
		else
		{
			AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088736), ResourceStrings.Lookup(-700088737), deathReason, deathRange);
		}
	}

	public static void TrackStoreOpen()
	{
		// All four store methods share this event name. Open and close share one sub-key, view and
		// buy share another, and the third value tells them apart.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088764), ResourceStrings.Lookup(-700088759), ResourceStrings.Lookup(-700088388));
	}

	public static void TrackStoreClose()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088764), ResourceStrings.Lookup(-700088759), ResourceStrings.Lookup(-700088403));
	}

	public static void TrackStoreItemView()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088764), ResourceStrings.Lookup(-700088424), ResourceStrings.Lookup(-700088433));
	}

	public static void TrackStoreItemBuy()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088764), ResourceStrings.Lookup(-700088424), ResourceStrings.Lookup(-700088325));
	}

	/// <summary>
	/// Each team has its own key. This also always sends the slot-refresh event.
	/// </summary>
	public static void TrackSlotUpdate(uint team, uint killCount)
	{
		// The key is the looked-up prefix with the team number appended, for example prefix plus
		// "2". Resource gain always gets 1, and the purchase call gets the kill count.
		AchievementTracker.TrackResourceGain(ResourceStrings.Lookup(-700088340) + team.ToString(), 1u);
		AchievementTracker.TrackPurchase(ResourceStrings.Lookup(-700088340) + team.ToString(), killCount);
		TrackSlotRefresh();
	}

	public static void TrackSlotRefresh()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088358));
	}

	public static void TrackTagCount(string callerUnityOrigin, uint cbId)
	{
		// The third argument reuses the key from -700095702, the same sub-key that
		// TrackLevelReached sends.
		AchievementTracker.TrackItemSpend(callerUnityOrigin, cbId, ResourceStrings.Lookup(-700095702));
	}

	public static void TrackTagRange(string callerUnityOrigin, uint cbId, uint infoId)
	{
		// All three calls use the caller's string as the key. The gain call gets cbId and the
		// purchase call gets infoId.
		AchievementTracker.TrackItemSpend(callerUnityOrigin, cbId, ResourceStrings.Lookup(-700088522));
		AchievementTracker.TrackResourceGain(callerUnityOrigin, cbId);
		AchievementTracker.TrackPurchase(callerUnityOrigin, infoId);
	}

	public static void TrackTagIncrement(string callerUnityOrigin, uint infoId)
	{
		// Unlike TrackTagRange, the key here is a looked-up prefix followed by the caller's
		// string.
		AchievementTracker.TrackResourceGain(ResourceStrings.Lookup(-700088513) + callerUnityOrigin, 1u);
		AchievementTracker.TrackPurchase(ResourceStrings.Lookup(-700088513) + callerUnityOrigin, infoId);
	}

	public static void TrackNamedInt(string unityDebugStr, int intValue)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088532), unityDebugStr, intValue);
	}

	public static void TrackNamedString(string unityDebugStr, string strValue)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088547), unityDebugStr, strValue);
	}

	public static void TrackReset()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088568));
	}

	public static void TrackIntValue(int buildMapRotationCount)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088476), buildMapRotationCount);
	}

	public static void TrackBoolFlag(bool isMatchmakerNotSpawnedForLocalPlayer)
	{
		// The bool is sent as an int, with true as 1 and false as 0.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088486), isMatchmakerNotSpawnedForLocalPlayer ? 1 : 0);
	}

	public static void TrackStage(int interval)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090189), interval);
	}

	public static void TrackNoOp()
	{
	}

	public static void TrackPairEvent(string playerName, string playerGuid)
	{
		// Both strings go out as given, with no formatting or empty check.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090207), playerName, playerGuid);
	}

	public static void TrackIdLabel(uint playerIndex, string playerName)
	{
		// The index uses the shared id format. The name follows as a separate value.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090213), playerIndex.ToString(ResourceStrings.Lookup(-700095674)), playerName);
	}

	public static void TrackIdEvent(uint playerId)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090130), playerId.ToString(ResourceStrings.Lookup(-700095674)));
	}

	public static void TrackIdCount(uint playerId)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090174), playerId.ToString(ResourceStrings.Lookup(-700095674)));
	}

	/// <summary>
	/// Remembers the damage as the divisor for later TrackScaledAmount calls.
	/// </summary>
	public static void TrackSpendStep(string playerName, int dealtDamage)
	{
		// The value is stored before anything is sent, so each later TrackScaledAmount call
		// divides by the most recent value, even from another player.
		lastDealtDamage = dealtDamage;
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090336), playerName, dealtDamage);
		// The same damage value is sent again through TrackKeyedValue, which wraps it with its own
		// event name.
		TrackKeyedValue(ResourceStrings.Lookup(-700090364), playerName, dealtDamage);
	}

	public static void TrackScaledAmount(string barName, string playerName, int dealtDamage, int playerId)
	{
		// Max(…, 1) keeps the divisor at least 1 before any TrackSpendStep call or after a zero
		// value. Both operands are ints.
		var ratio = dealtDamage / Mathf.Max(lastDealtDamage, 1);
		// Both calls build the same key from barName, a separator and the formatted playerId.
		// Start gets the raw damage and end gets the ratio.
		AchievementTracker.TrackProgressStart(barName + ResourceStrings.Lookup(-700090359) + playerId.ToString(ResourceStrings.Lookup(-700095674)), playerName, dealtDamage);
		// For example, lastDealtDamage 40 and dealtDamage 100 give a ratio of 2, because int
		// division drops the fraction. A dealtDamage of -100 gives -2, since int division rounds
		// toward zero.
		AchievementTracker.TrackProgressEnd(barName + ResourceStrings.Lookup(-700090359) + playerId.ToString(ResourceStrings.Lookup(-700095674)), playerName, ratio);
	}

	public static void TrackKeyedValue(string barName, string name, int value)
	{
		// The caller's bar name becomes the second argument, under this method's own event name.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090255), barName, name, value);
	}

	public static void TrackKeyedCount(string entName, int spawn)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090263), entName, spawn);
	}

	public static void TrackKeyedTotal(string entName, int despawn)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090292), entName, despawn);
	}

	/// <summary>
	/// Distance is clamped to 0–500 and bucketed by 100. For example, 250 gives 200–300. Exact
	/// multiples are bumped, so 500 gives 500–600 and 0 gives 0–100.
	/// </summary>
	public static void TrackDistanceBucket(float deathDistance)
	{
		deathDistance = Mathf.Clamp(deathDistance, 0f, 500f);
		// For example, 250 gives floor 2 and ceil 3. Input below 0 is clamped to 0, so it gives 0
		// to 100.
		int minutesToDeath = Mathf.FloorToInt(deathDistance / 100f);
		int minutesAfterDeath = Mathf.CeilToInt(deathDistance / 100f);
		if (minutesAfterDeath == minutesToDeath)
		{
			minutesAfterDeath++;
		}
		// The bounds are multiplied as floats before ToString, so the label uses the float form of
		// numbers like 200.
		string deathRange = (minutesToDeath * 100f).ToString() + ResourceStrings.Lookup(-700088710) + (minutesAfterDeath * 100f).ToString();
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089937), deathRange);
	}

	public static void TrackKeyedEvent(string entName, int removalPos)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089978), entName, removalPos);
	}

	public static void TrackKeyedTick(string errorMsg, int checksum)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089874), errorMsg, checksum);
	}

	public static void TrackKeyedLevel(string entName, int size)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090063), entName, size);
	}

	public static void TrackLabel(string eventName)
	{
		// The caller's text is the value and not the event name. The event name is always the
		// looked-up key.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090112), eventName);
	}

	public static void TrackPlainEvent()
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090005));
	}

	public static void TrackKeyedProgress(string cubeName, int aimingVersion)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700090044), cubeName, aimingVersion);
	}

	public static void TrackWeaponToggle(uint teamId, uint currentState, bool isActive)
	{
		string isActiveName;
		if (isActive)
		{
			isActiveName = ResourceStrings.Lookup(-700088921);
		}
		else
		{
			isActiveName = ResourceStrings.Lookup(-700088919);
		}
		// Toggle, Switch and Change send this event name followed by a shared-key event. The text
		// argument is currentState and the int is teamId, an order that differs from the
		// TrackSetting methods.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089681), ResourceStrings.Lookup(-700089704), isActiveName, currentState.ToString(), (int)teamId);
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700089719));
	}

	public static void TrackWeaponSwitch(uint teamId, uint currentState, bool isActive)
	{
		string isActiveName;
		if (isActive)
		{
			isActiveName = ResourceStrings.Lookup(-700088921);
		}
		else
		{
			isActiveName = ResourceStrings.Lookup(-700088919);
		}
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089681), ResourceStrings.Lookup(-700089631), isActiveName, currentState.ToString(), (int)teamId);
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700089719));
	}

	public static void TrackWeaponChange(uint teamId, uint currentState, bool isActive)
	{
		string isActiveName;
		if (isActive)
		{
			isActiveName = ResourceStrings.Lookup(-700088921);
		}
		else
		{
			isActiveName = ResourceStrings.Lookup(-700088919);
		}
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089681), ResourceStrings.Lookup(-700088849), isActiveName, currentState.ToString(), (int)teamId);
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700096118), ResourceStrings.Lookup(-700089719));
	}

	public static void TrackWeaponUpdate(uint teamId, uint currentState, bool isActive)
	{
		string isActiveName;
		if (isActive)
		{
			isActiveName = ResourceStrings.Lookup(-700088921);
		}
		else
		{
			isActiveName = ResourceStrings.Lookup(-700088919);
		}
		// Update, Report and Status use the same event name as the TrackSetting methods and send
		// no follow-up event.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088936), ResourceStrings.Lookup(-700089644), isActiveName, currentState.ToString(), (int)teamId);
	}

	public static void TrackWeaponReport(uint teamId, uint currentState, bool isActive)
	{
		string isActiveName;
		if (isActive)
		{
			isActiveName = ResourceStrings.Lookup(-700088921);
		}
		else
		{
			isActiveName = ResourceStrings.Lookup(-700088919);
		}
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088936), ResourceStrings.Lookup(-700089631), isActiveName, currentState.ToString(), (int)teamId);
	}

	public static void TrackWeaponStatus(uint teamId, uint currentState, bool isActive)
	{
		string isActiveName;
		if (isActive)
		{
			isActiveName = ResourceStrings.Lookup(-700088921);
		}
		else
		{
			isActiveName = ResourceStrings.Lookup(-700088919);
		}
		// The sub-key from -700088424 is the same one that TrackStoreItemView and
		// TrackStoreItemBuy use.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700088936), ResourceStrings.Lookup(-700088424), isActiveName, currentState.ToString(), (int)teamId);
	}

	public static void TrackWeaponCount(uint matchId, uint playerId)
	{
		// The player id goes out as text and the match id as an int cast from uint.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089658), ResourceStrings.Lookup(-700089653), playerId.ToString(), (int)matchId);
	}

	public static void TrackWeaponId(uint newMatchStatus)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089796), (int)newMatchStatus);
	}

	public static void TrackWeaponLevel(uint localPlayerIndex)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089815), ResourceStrings.Lookup(-700089850), (int)localPlayerIndex);
	}

	public static void TrackWeaponTier(int seconds)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089740), seconds);
	}

	public static void TrackWeaponSlot(int seconds)
	{
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089749), seconds);
	}

	/// <summary>
	/// Seconds are bucketed into whole minutes. For example, 125 gives 2–3. Exact minutes are
	/// bumped, so 120 also gives 2–3 and 0 gives 0–1.
	/// </summary>
	public static void TrackDurationBucket(string paybackReason, int timeLeft)
	{
		// Unlike the time and distance buckets, the bounds stay in minutes. A negative value such
		// as -30 gives floor -1 and ceil 0, so the label is -1 to 0.
		int lowValue = Mathf.FloorToInt((float)timeLeft / 60f);
		int highValue = Mathf.CeilToInt((float)timeLeft / 60f);
		if (highValue == lowValue)
		{
			highValue++;
		}
		string paybackRange = lowValue.ToString() + ResourceStrings.Lookup(-700088710) + highValue.ToString();
		// The reason string comes before the range, under this method's own event name.
		AchievementTracker.TrackEvent(ResourceStrings.Lookup(-700089780), paybackReason, paybackRange);
	}
}
