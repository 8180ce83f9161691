using System;
using Svelto.IoC;
using Mothership;

/// <summary>
/// Brings the client up to date after a level-up: the server has already unlocked the level's
/// items, so the unlocked-items data is reloaded, and a level with rewards refreshes the wallet.
/// onDone runs once the unlocked items are loaded again.
/// </summary>
internal sealed class LevelUpUnlocker
{
	[Inject]
	public IUnlockedItemsData UnlockedItemsData { private get; set; }

	[Inject]
	public IWallet Wallet { private get; set; }

	public void UnlockLevel(uint level, uint rewards, Action onDone)
	{
		if (rewards > 0)
		{
			Wallet.RefreshBalance();
		}
		UnlockedItemsData.Refresh(onDone);
	}
}
