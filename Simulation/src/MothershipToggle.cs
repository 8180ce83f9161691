/// <summary>
/// Screen toggle that shows or hides the mothership props through the activator given to
/// SetMothershipActivator, which must be called before Activate or Deactivate. Activating also ends
/// garage preview mode, syncing the slot to the server first, and reports OpenScreen. Deactivating
/// always returns true.
/// </summary>
internal sealed class MothershipToggle : IScreenToggle
{
	private Mothership.MothershipPropActivator propActivator;

	private bool active;

	private GarageController mothershipState;

	public MothershipToggle()
	{
	}

	[Svelto.IoC.Inject]
	internal GarageController MothershipState
	{
		private get
		{
			return mothershipState;
		}
		set
		{
			mothershipState = value;
		}
	}

	public void SetMothershipActivator(Mothership.MothershipPropActivator activator)
	{
		propActivator = activator;
	}

	public bool IsActive()
	{
		return active;
	}

	public ScreenResult Activate()
	{
		SetMothershipActive(true);
		if (MothershipState.IsPreviewing())
		{
			MothershipState.SyncSlotToServer();
			MothershipState.SetPreviewing(false);
		}
		active = true;
		return ScreenResult.OpenScreen;
	}

	public bool Deactivate()
	{
		SetMothershipActive(false);
		active = false;
		return true;
	}

	public void SetMothershipActive(bool isActive)
	{
		if (isActive)
		{
			propActivator.ActivateMothership();
		}
		else
		{
			propActivator.DeactivateMothership();
		}
	}
}
