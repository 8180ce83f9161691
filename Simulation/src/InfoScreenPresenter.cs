/*
 * Presents an info dialog as a GUI screen. ShowError stores the error data and asks the screen
 * manager to show the Info screen; the manager's navigation call then opens the dialog with that
 * stored data. SetInfoDialog must supply the dialog before navigation or Hide are used.
 */
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class InfoScreenPresenter : IGuiScreen, IComponent
{
	[Inject]
	internal GuiScreenManager DialogService
	{
		private get
		{
			return this.dialogService;
		}
		set
		{
			this.dialogService = value;
		}
	}

	internal void SetInfoDialog(GenericInfoDialogue dialog)
	{
		this.infoDialog = dialog;
	}

	public ScreenResult GetNavigationConfig()
	{
		// With no stored error data, the screen reports NotShown and the dialog stays closed.
		if (this.errorData != null)
		{
			this.infoDialog.Open(this.errorData);
			return ScreenResult.OpenScreen;
		}
		return ScreenResult.NotShown;
	}

	public bool Hide()
	{
		this.infoDialog.Close();
		return true;
	}

	public bool IsActive()
	{
		return !(this.infoDialog == null) && this.infoDialog.isOpen;
	}

	public GuiScreens GetScreenType()
	{
		return GuiScreens.Info;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.NoKeyboardInputAllowed;
	}

	public bool IsBackgroundEnabled()
	{
		return true;
	}

	public bool IsModal()
	{
		return false;
	}

	public void EnableBackground(bool enable)
	{
	}

	public void ShowError(GenericErrorData errorData)
	{
		this.errorData = errorData;
		this.DialogService.SetScreenState(GuiScreens.Info, GuiInputType.Show);
	}

	private GenericInfoDialogue infoDialog;

	private GenericErrorData errorData;

	private GuiScreenManager dialogService;
}
