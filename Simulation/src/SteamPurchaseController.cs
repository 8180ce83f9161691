/*
 * Runs a Steam web purchase: it shows a loading screen, asks the payment service for a purchase
 * URL, opens that URL in the Steam overlay and, when the overlay closes, refreshes the balance and
 * returns to the garage. If the fetch fails, it shows a localized error dialogue instead.
 * StartPurchase must run before CancelPurchase, which stops the token fetch and hides the loading
 * screen that StartPurchase built.
 */
using System;
using Svelto.Context;
using UnityEngine;
using Svelto.Tasks;
using Assets.Scripts.Services.Payments;
using Svelto.ServiceLayer;
using Authentication;
using Mothership;
using Svelto.Factories;
using Svelto.IoC;

internal sealed class SteamPurchaseController
{
	[Inject]
	public BalanceRefreshTicker PurchaseFlow
	{
		private get
		{
			return this.purchaseFlow;
		}
		set
		{
			this.purchaseFlow = value;
		}
	}

	[Inject]
	public IWallet Wallet
	{
		private get
		{
			return this.wallet;
		}
		set
		{
			this.wallet = value;
		}
	}

	[Inject]
	public GuiScreenManager Navigator
	{
		private get
		{
			return this.navigator;
		}
		set
		{
			this.navigator = value;
		}
	}

	[Inject]
	public IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	public void StartPurchase()
	{
		// A new loading screen is built on every call, and the field keeps only the latest one.
		this.loadingScreen = this.GameObjectFactory.Build("LoadingScreen");
		this.loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString("menu_purchase_screen_generating_link");
		this.loadingScreen.gameObject.SetActive(true);
		// When Steam is not ready, the Steam id sent is 0.
		bool isSteamReady = SteamManager.GetInstance().IsSteamReady();
		this.fetchTokenTask = new PaymentService().FetchToken(User.Instance().Username, isSteamReady, isSteamReady ? Steamworks.SteamUser.GetSteamID().m_SteamID : 0UL, GA.SettingsGA.Build, delegate(string error, string url)
		{
			// The hard-currency balance is captured before the overlay opens, so CheckBalance can
			// tell whether the purchase added any.
			this.balanceBeforePurchase = this.Wallet.GetCurrentBalance().hardCurrency;
			this.overlayCallback = Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Create(delegate(Steamworks.GameOverlayActivated_t arg)
			{
				// m_bActive is 0 when the overlay closes; the callback then unregisters itself, so
				// it handles only this purchase.
				if (arg.m_bActive == 0)
				{
					this.PurchaseFlow.RefreshBalance(new Action(this.CheckBalance));
					this.Navigator.SetScreenState(GuiScreens.Garage, GuiInputType.Show);
					this.overlayCallback.Unregister();
				}
			});
			this.loadingScreen.gameObject.SetActive(false);
			Steamworks.SteamFriends.ActivateGameOverlayToWebPage(url);
			this.PurchaseFlow.RegisterCallbacks(null, null);
		}, delegate(Exception error)
		{
			this.loadingScreen.gameObject.SetActive(false);
			// The error dialogue is built once and reused on later failures.
			if (this.errorDialogue == null)
			{
				this.errorDialogue = this.GameObjectFactory.Build("GenericErrorDialogue").GetComponent<GenericErrorDialogue>();
			}
			this.errorDialogue.Open(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString("popup_errormessage_title"), StringTableBase<StringTable>.Instance.GetString("popup_purchase_description"), StringTableBase<StringTable>.Instance.GetString("button_okay"), new Action(this.errorDialogue.Close)));
		});
	}

	public void CancelPurchase()
	{
		this.fetchTokenTask.Stop();
		this.loadingScreen.gameObject.SetActive(false);
	}

	private void CheckBalance()
	{
		// If the balance did not rise after the overlay closed, the callbacks are registered again
		// with null arguments.
		if (this.Wallet.GetCurrentBalance().hardCurrency <= this.balanceBeforePurchase)
		{
			this.PurchaseFlow.RegisterCallbacks(null, null);
		}
	}

	private uint balanceBeforePurchase;

	private Steamworks.Callback<Steamworks.GameOverlayActivated_t> overlayCallback;

	private GameObject loadingScreen;

	private GenericErrorDialogue errorDialogue;

	private ITaskRoutine fetchTokenTask;

	private BalanceRefreshTicker purchaseFlow;

	private IWallet wallet;

	private GuiScreenManager navigator;

	private IGameObjectFactory gameObjectFactory;
}
