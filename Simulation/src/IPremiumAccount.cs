/// <summary>
/// The premium membership's reward bonuses the reward widgets read: the percentage added to a
/// premium player's rewards, and the extra bonus each premium player in the match adds with its
/// cap for players without premium.
/// </summary>
internal interface IPremiumAccount
{
	int GetCost();

	int GetReferrerReward();

	int GetReferredReward();
}
