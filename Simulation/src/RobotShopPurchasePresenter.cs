/*
 * Runs a robot-shop purchase from balance check to server request. BindTransactionView must be
 * called first, because StartTransaction and every handler after it use the bound view.
 * StartTransaction stores the transaction and waits for a fresh wallet balance. OnWalletChanged
 * then picks a price by transaction type and shows either a shortfall or a confirmation dialog.
 * Confirming sends the purchase request, whose answer goes to OnTransactionSucceeded or
 * OnTransactionFailed.
 */
using System;
using Mothership;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class RobotShopPurchasePresenter
{
	[Inject]
	internal IWallet Wallet { private get; set; }

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal GuiScreenManager BusyIndicator { private get; set; }

	[Inject]
	internal IGameObjectFactory GameObjectFactory { private get; set; }

	[Inject]
	internal RobotShopLoadingPresenter LoadingPresenter { private get; set; }

	[Inject]
	internal GarageController Inventory { get; set; }

	/// <summary>
	/// Listeners added here are called with the purchased item and the server response, and only
	/// after a successful purchase.
	/// </summary>
	private event Action<ItemRecord2, PurchaseResponse> _onPurchaseCompleted;

	internal void AddPurchaseListener(Action<ItemRecord2, PurchaseResponse> listener)
	{
		_onPurchaseCompleted += listener;
	}

	internal void RemovePurchaseListener(Action<ItemRecord2, PurchaseResponse> listener)
	{
		_onPurchaseCompleted -= listener;
	}

	private RobotShopTransaction _currentTransaction;
	private RobotShopTransactionView _transactionView;
	public void BindTransactionView(RobotShopTransactionView view)
	{
		_transactionView = view;
		view.OnConfirmEvent += OnConfirmClicked;
		view.OnCancelEvent += OnCancelClicked;
		view.OnCloseEvent += OnCloseClicked;
		view.OnPurchaseEvent += OnPurchaseClicked;
	}

	public void StartTransaction(RobotShopTransaction req)
	{
		// When the slot count already meets the server limit, the transaction is not stored and no
		// balance refresh is requested.
		var maxSlots = Inventory.GetServerSlotLimit();

		//Check max slots
		if (Inventory.GetSlotCount() >= maxSlots)
		{
			_transactionView.ShowTooManySlotsDialog(maxSlots);
			return;
		}

		_currentTransaction = req;
		// Subscribing before RefreshBalance means the handler also sees a change that the refresh
		// reports synchronously.
		Wallet.AddWalletChangedListener(OnWalletChanged);
		Wallet.RefreshBalance();
	}

	private void OnWalletChanged(uint currentRP, uint currentGC)
	{
		// Removing itself makes the handler fire once per StartTransaction, so later balance
		// changes do not reopen dialogs.
		Wallet.RemoveWalletChangedListener(OnWalletChanged);

		var transactionData = _currentTransaction.GetItem();
		// Transaction types other than these two fall through without showing any dialog.
		switch (_currentTransaction.GetTransactionType())
		{
			case RobotShopTransactionType.RPPurchase:
				var rpPrice = transactionData.GetGroup().ComputeRangeDamage(transactionData.GetSlot(), transactionData.GetDiscount());
				// An exactly equal balance is enough: a price of 100 with 100 RP shows the
				// confirmation dialog.
				var hasMoreOrSameRP = rpPrice <= currentRP;
				if (!hasMoreOrSameRP)
					_transactionView.ShowNotEnoughRPDialog(rpPrice);
				else
					_transactionView.ShowBuyRPConfirmationDialog(rpPrice);
				break;

			case RobotShopTransactionType.GCPurchase:
				var gcPrice = transactionData.GetGroup().ComputeScaledValue(transactionData.GetTier(), transactionData.GetScore(),
						transactionData.GetDiscount());
				var hasMoreOrSameGC = gcPrice <= currentGC;
				if (!hasMoreOrSameGC)
					_transactionView.ShowNotEnoughMoneyDialog(gcPrice);
				else
					_transactionView.ShowBuyGCConfirmationDialog(gcPrice);
				break;
		}
	}

	private void OnConfirmClicked()
	{
		_transactionView.CloseAllDialogs();
		SendTransaction();
	}

	private void SendTransaction()
	{
		var filter = new RobotShopTransaction2();
		filter.SetTransactionType(_currentTransaction.GetTransactionType());
		filter.SetTransactionId(_currentTransaction.GetItem().GetId());
		var request = RequestFactory.Create<IPurchaseRequest, RobotShopTransaction2>(filter);
		request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<PurchaseResponse>(OnTransactionSucceeded, OnTransactionFailed));
		request.Execute();
		LoadingPresenter.NotifyLoading();
	}

	private void OnCancelClicked()
	{
		_transactionView.CloseAllDialogs();
	}

	private void OnCloseClicked()
	{
		_transactionView.CloseAllDialogs();
	}

	private void OnPurchaseClicked()
	{
		_transactionView.CloseAllDialogs();
		// The same item is restarted as a GC purchase with a default DateTime, so it goes through
		// the slot and balance checks again.
		var transactionData = new RobotShopTransaction(RobotShopTransactionType.GCPurchase, _currentTransaction.GetItem(), new DateTime());
		StartTransaction(transactionData);
	}

	private void OnTransactionFailed(ServiceBehaviour response)
	{
		Inventory.PopOpenRequest();

		ErrorWindow.ShowStandardErrorWindow(response);

		LoadingPresenter.NotifyLoadingDone();
	}

	private void OnTransactionSucceeded(PurchaseResponse response)
	{
		BusyIndicator.SetInputLocked(false);

		// The null check avoids invoking an event with no subscribers, which would throw.
		if (_onPurchaseCompleted != null)
			_onPurchaseCompleted(_currentTransaction.GetItem(), response);
	}
}
