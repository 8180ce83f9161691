/*
 * Waits for an expected free-cash amount to appear in the wallet. SetPendingAmount records the
 * amount and snapshots the balance, RegisterCallbacks starts polling unless the balance has
 * already moved, and Tick refreshes the wallet every 10 seconds for up to 360 tries. A wallet
 * change that raises free cash above the snapshot reports the pending amount; running out of tries
 * reports failure.
 */
using System;
using Mothership;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;

internal sealed class BalanceRefreshTicker : IDependencyAware, ITickable
{
	public BalanceRefreshTicker()
	{
	}
	
	void IDependencyAware.OnDependenciesInjected()
	{
		Wallet.AddWalletChangedListener(OnWalletChanged);
	}

	[Inject]
	public IWallet Wallet { private get; set; }
	
	[Inject]
	public IServiceRequestFactory ServiceRequestFactory { private get; set; }

	public void SetPendingAmount(uint freeCash)
	{
		prevFreeCash = curFreeCash;
		_balanceFreeCash = freeCash;
	}
	
	public void RegisterCallbacks(Action<uint> callback, Action onFailure)
	{
		if(prevFreeCash == curFreeCash)
		{
			// At 10-second spacing, 360 tries poll for about an hour. If the balance moved since
			// the snapshot, no polling starts, and a still-pending amount is reported as a failure
			// on the next Tick.
			waitPeriod = 360;
		}
		
		newFreeCashCB = callback;
		onFailureCB = onFailure;
	}
	
	public void UnregisterCallbacks()
	{
		newFreeCashCB = null;
		onFailureCB = null;
	}
	
	void OnWalletChanged(uint currency, uint newFreeCash)
	{
		curFreeCash = newFreeCash;
		CheckForFreeCashPopUp ();
	}
	
	void CheckForFreeCashPopUp()
	{
		if (prevFreeCash < curFreeCash && _balanceFreeCash > 0)
		{
			if(newFreeCashCB != null)
			{
				newFreeCashCB(_balanceFreeCash);
			}
			
			// Clearing both stops the polling and keeps Tick from reporting a failure.
			_balanceFreeCash =0;
			waitPeriod = 0;
		}
	}
	
	public void RefreshBalance(Action balanceRefreshedCB)
	{
		Wallet.RefreshBalance(balanceRefreshedCB);
	}

	public void Tick(float deltaTime)
	{
		if (waitPeriod > 0)
		{
			// timer starts at 0, so the first refresh happens on the first Tick.
			if(timer <= 0)
			{
				timer = 10;
				Wallet.RefreshBalance();
				waitPeriod--;
			}
			else
			{
				timer -= deltaTime;
			}
		}
		else if (_balanceFreeCash > 0)
		{
			_balanceFreeCash = 0;
			if(onFailureCB != null)
			{
				onFailureCB();
			}
		}
	}

	uint prevFreeCash;
	uint curFreeCash;
	uint _balanceFreeCash;
	
	uint waitPeriod = 0;
	float timer = 0;

	Action<uint> newFreeCashCB;
	Action onFailureCB;
}
