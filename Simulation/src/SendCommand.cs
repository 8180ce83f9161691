/*
 * Reports a setting-switch event to the analytics tracker, combining the current machine order
 * with a value read from the injected BonusModifierService.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class SendCommand : ICommand
{
	[global::Svelto.IoC.Inject]
	public BonusModifierService Services
	{
		private get
		{
			return _services;
		}
		set
		{
			_services = value;
		}
	}

	public void Execute()
	{
		AnalyticsTracker.TrackSettingSwitch(0u, MachineRegistry.GetCurrentOrder(), Services.DidPurchaseFinish());
	}

	private BonusModifierService _services;
}
