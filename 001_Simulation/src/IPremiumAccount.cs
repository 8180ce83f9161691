/// <summary>
/// The premium membership's reward bonuses the reward widgets read: the percentage added to a
/// premium player's rewards, and the extra bonus per premium player in a bonus match with its cap.
/// </summary>
internal interface IPremiumAccount
{
	int GetMultiplier();

	int GetExtraBonusValuePerPlayer();

	int GetMaxBonusForExtraBonusMatch();
}
