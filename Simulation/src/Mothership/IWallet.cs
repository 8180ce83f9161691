/*
 * Wallet Balance that can be added to, set whole or per currency, or refreshed.
 */
using System;

namespace Mothership
{
	public interface IWallet
	{
		/// <summary>
		/// Listeners receive two uint values on each change.
		/// </summary>
		void AddWalletChangedListener(Action<uint, uint> p0);

		void RemoveWalletChangedListener(Action<uint, uint> p0);

		void AddBalance(Balance p0);

		void SetBalance(Balance p0);

		void SetRPBalance(uint p0);

		void SetGCBalance(uint p0);

		void RefreshBalance(Action p0);

		void RefreshBalance();

		Balance GetCurrentBalance();
	}
}
