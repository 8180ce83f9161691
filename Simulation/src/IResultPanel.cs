/// <summary>
/// A match result panel filled in one SetValues call with score, combat, XP, party, premium, map
/// and mode data, shown and hidden with animations, the hide taking a completion callback.
/// </summary>
internal interface IResultPanel
{
	void SetValues(ResultType resultType, uint score, uint kills, uint assists, uint damageDealt, uint damageReceived, uint healing, uint captures, uint baseXp, uint bonusXp, uint partyXp, uint premiumXp, float xpMultiplier, bool isPremium, bool isInParty, System.Collections.Generic.List<string> playerNames, string mapName, uint matchDuration, GameModeType gameMode);
	bool IsActive();
	void PlayShowAnimations();
	void PlayHideAimations(System.Action onComplete);
	void Hide();
}
