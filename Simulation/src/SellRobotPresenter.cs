/*
 * Drives the sale of the robot in the current garage slot. A listener view opens the sell dialog,
 * the dialog's confirmation sends a sell request, and either outcome closes the dialog and reloads
 * garage data. It also toggles the sell button when the garage loads or is shown again, and hides
 * the dialog when the garage is hidden. SellRobotCommand is a separate injected command that
 * passes a clock-cycle award payload to the ability service.
 */
using System;
using Mothership;
using Svelto.Command;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

class SellRobotPresenter : IDependencyAware, IWaitForFrameworkDestruction
{
	void IDependencyAware.OnDependenciesInjected()
	{
		Flow.AddLoadedListener(OnSellRobotLoadBegin);
		EventBus.AddOnHidden(OnLaunchingGame);
		EventBus.AddOnShown(OnEndingGame);
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

	[Inject]
	internal IWallet Wallet { private get; set; }

	[Inject]
	internal IWorldGrid GarageSlots { private get; set; }

	[Inject]
	internal ICubeWorldInteractions SellAnalytics { private get; set; }

	[Inject]
	internal CubeInventory Profile { private get; set; }

	[Inject]
	internal GarageScreen EventBus { private get; set; }

	[Inject]
	internal GuiScreenManager Shortcuts { private get; set; }

	[Inject]
	internal IGameObjectFactory ObjectFactory { private get; set; }

	[Inject]
	internal CubeCartInventory Catalog { private get; set; }

	[Inject]
	internal GarageController Flow { private get; set; }

	[Inject]
	internal RobotValidationController Telemetry { private get; set; }

	public void SubscribeSold(Action<uint> listener)
	{
		onRobotSold += listener;
	}

	public void UnsubscribeSold(Action<uint> listener)
	{
		onRobotSold -= listener;
	}

	public void OnFrameworkDestroyed()
	{
		Flow.RemoveLoadedListener(OnSellRobotLoadBegin);
		EventBus.RemoveOnHidden(OnLaunchingGame);
		EventBus.RemoveOnShown(OnEndingGame);
	}

	/// <summary>
	/// Unhooks the previous listener before hooking the new one, so a replaced view stops opening
	/// the dialog and the handler is never attached twice.
	/// </summary>
	public void SetRobotListener(SellRobotListener settingsListener)
	{
		if (this.sellRobotListener != null)
		{
			sellRobotListener.startSellRobot -= OnStartSellRobot;
		}
		sellRobotListener = settingsListener;
		this.sellRobotListener.startSellRobot += OnStartSellRobot;
	}

	/// <summary>
	/// Clears only when the given listener is the current one, so a stale view cannot detach a
	/// newer one.
	/// </summary>
	public void ClearRobotListener(SellRobotListener settingsListener)
	{
		if (this.sellRobotListener == settingsListener)
		{
			sellRobotListener.startSellRobot -= OnStartSellRobot;
			sellRobotListener = null;
		}
	}

	public void SetSellDialog(SellRobotDialog dialog)
	{
		if (this.sellRobotDialog != null)
		{
			sellRobotDialog.sellSelectedGarageSlotRobot -= OnSellGarageSlotRobot;
		}
		sellRobotDialog = dialog;
		this.sellRobotDialog.sellSelectedGarageSlotRobot += OnSellGarageSlotRobot;
	}

	public void ClearSellDialog(SellRobotDialog dialog)
	{
		if (this.sellRobotDialog == dialog)
		{
			sellRobotDialog.sellSelectedGarageSlotRobot -= OnSellGarageSlotRobot;
			sellRobotDialog = null;
		}
	}

	private void OnEndingGame()
	{
		CheckMaxRobotLevel();
	}

	private void OnLaunchingGame()
	{
		sellRobotDialog.gameObject.SetActive(false);
	}

	private void OnSellRobotLoadBegin()
	{
		CheckMaxRobotLevel();
	}

	private void GarageSlotRobotSoldSuccessHandler(uint reward)
	{
		HideLoadingBox();
		sellRobotDialog.gameObject.SetActive(false);
		Utility.Console.Log("REQUEST SUCCESS - Sold Robot ");
		// Listeners are told the reward before the wallet and inventory refreshes are requested.
		onRobotSold(reward);
		Wallet.RefreshBalance();
		Profile.Refresh(null);

		// PopOpenRequest runs only after the garage data reloads, closing the PushOpenRequest made
		// when the sale started.
		Flow.LoadGarageDataThen(() =>
		{
			// reload garage data
			Flow.RefreshSlotsView();
			Flow.SyncSlotToServer();
			Flow.PopOpenRequest();
		});
	}

	private void OnStartSellRobot()
	{
		sellRobotDialog.gameObject.SetActive(true);
	}

	private void OnSellGarageSlotRobot()
	{
		// The open request pushed here is popped on both outcomes: in the success handler, and in
		// RefreshGarageSlots after the reload on failure.
		Flow.PushOpenRequest();
		Flow.ResetCrfId();
		SellAnalytics.Rebuild();

		// The sale targets whichever slot is current when the dialog confirms.
		var request = ServiceRequestFactory.Create<SellRobotRequest, uint>(Flow.GetCurrentSlot());
		request.SetAnswer(new ServiceAnswer<uint>(GarageSlotRobotSoldSuccessHandler, (error) =>
		{
			HideLoadingBox();
			sellRobotDialog.gameObject.SetActive(false);
			ErrorWindow.ShowStandardErrorWindow(error);
			Utility.Console.Log("REQUEST FAILED - Sell Robot ");

			Flow.LoadGarageDataThen(RefreshGarageSlots);
		}));
		request.Execute();
	}

	private void CheckMaxRobotLevel()
	{
		if (GarageSlots.GetDirtyEntities().Count >= 0)
		{
			sellRobotListener.EnableSellRobotButton();
		}
		else
		{
			sellRobotListener.DisableSellRobotButton();
		}
	}

	private void ShowLoadingBox()
	{
		Shortcuts.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
		if (loadingBox == null)
		{
			loadingBox = ObjectFactory.Build("GenericLoadingScreen");
			loadingBox.name = "Generic Loading Screen";
			loadingBox.SetActive(true);
			loadingBox.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString("IDS_PLEASE_WAIT");
		}
	}

	private void HideLoadingBox()
	{
		Shortcuts.SetShortCutMode(ShortCutMode.AllShortCuts);
		if (loadingBox != null)
		{
			GameObject.Destroy(loadingBox);
		}
	}

	private void RefreshGarageSlots()
	{
		Flow.RefreshSlotsView();
		Flow.SyncSlotToServer();
		Flow.PopOpenRequest();
	}

	#region Private Variables
	private SellRobotListener sellRobotListener;
	private SellRobotDialog sellRobotDialog;
	private GameObject loadingBox;
	private Action<uint> onRobotSold = (reward) => { };
	#endregion
}

/// <summary>
/// Command that sets a slot value from a payload's level and clock cycles. Inject must receive a
/// ClockCyclesAwardPayload before Execute runs, since any other argument type leaves m_payload
/// null.
/// </summary>
class SellRobotCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	public SellRobotCommand()
	{
	}

	[Inject]
	public AbilityService GarageService { private get; set; }

	public ICommand Inject(object args) 
	{ 
		m_payload = args as ClockCyclesAwardPayload; return this; 
	}

	public void Execute()
	{
		GarageService.SetSlotValue(m_payload.GetLevel(), m_payload.GetClockCycles(), false);
	}

	private ClockCyclesAwardPayload m_payload;
}
