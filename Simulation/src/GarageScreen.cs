/*
 * Exposes the garage as a modal, full-screen GUI screen whose showing, hiding and activity check
 * are all delegated to an injected GarageController. A show or hide request goes to the controller
 * first, and only when the controller reports success does the screen raise its shown or hidden
 * callbacks. Other code subscribes to those callbacks through the synchronized add and remove
 * methods. The controller must be injected before any show, hide or background call, since only
 * IsActive checks it for null.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.ES.Legacy;

internal sealed class GarageScreen : IGuiScreen, IComponent
{
	public GarageScreen()
	{
		// Both callbacks start with an empty handler, so they can be invoked without a null check
		// even when nobody has subscribed.
		_onShow = (Action)(() =>
		{
		});
		// The no-op hide handler is created once and shared by every instance through the static
		// field.
		if (_cachedHideHandler == null)
		{
			_cachedHideHandler = (Action)(NoOp);
		}
		_onHide = (Action)(_cachedHideHandler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddOnShown(Action a)
	{
		_onShow += a;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveOnShown(Action a)
	{
		_onShow -= a;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddOnHidden(Action a)
	{
		_onHide += a;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveOnHidden(Action a)
	{
		_onHide -= a;
	}

	[global::Svelto.IoC.Inject]
	internal GarageController ScreenController
	{
		private get
		{
			return _screenController;
		}
		set
		{
			_screenController = value;
		}
	}

	public GuiScreens GetScreenType()
	{
		return (GuiScreens)(GuiScreens.Garage);
	}

	public TopBarStyle GetTopBarStyle()
	{
		return (TopBarStyle)(TopBarStyle.FullScreenInterface);
	}

	public ShortCutMode GetShortCutMode()
	{
		return (ShortCutMode)(ShortCutMode.OnlyGUINoSwitching);
	}

	public bool IsBackgroundEnabled()
	{
		return (bool)(false);
	}

	public bool IsModal()
	{
		return (bool)(true);
	}

	public void EnableBackground(bool value)
	{
		ScreenController.SetGarageActive((bool)(value));
	}

	public ScreenResult GetNavigationConfig()
	{
		ScreenResult result = (ScreenResult)(ScreenController.TryShowGarage());
		// A result of zero counts as shown and fires the shown callbacks; any other result is
		// returned to the caller without firing them.
		if ((int)result == 0)
			_onShow();
		return (ScreenResult)(result);
	}

	public bool Hide()
	{
		bool flag = (bool)(ScreenController.TryHideGarage());
		// Hidden callbacks fire only when the controller reports that the garage was actually
		// hidden.
		if (flag)
			_onHide();
		return (bool)(flag);
	}

	public bool IsActive()
	{
		if (ScreenController == null)
			return (bool)(false);
		return (bool)(ScreenController.IsGarageActive());
	}

	private static void NoOp()
	{
	}

	private Action _onShow;

	private Action _onHide;

	private GarageController _screenController;

	private static Action _cachedHideHandler;
}
