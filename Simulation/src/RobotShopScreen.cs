/*
 * Screen descriptor for the robot shop: a modal, full-screen GUI screen with no background that
 * forwards showing, hiding, background toggling and active checks to an injected presenter.
 * Showing goes through GetNavigationConfig, which fires the onShown listeners only when the
 * presenter reports that the screen opened.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class RobotShopScreen : IGuiScreen, IComponent
{
	public RobotShopScreen()
	{
		// One shared no-op delegate seeds onShown, so invoking it never hits null, because the
		// private no-op is never removed.
		if (RobotShopScreen.emptyHandler == null)
		{
			RobotShopScreen.emptyHandler = new Action(RobotShopScreen.DoNothing);
		}
		this.onShown = RobotShopScreen.emptyHandler;
	}

	/// <summary>
	/// Synchronized locks on the instance, so adds and removes from different threads do not lose
	/// each other's updates.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddOnShownListener(Action listener)
	{
		this.onShown = (Action)Delegate.Combine(this.onShown, listener);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveOnShownListener(Action listener)
	{
		this.onShown = (Action)Delegate.Remove(this.onShown, listener);
	}

	[Inject]
	internal ControllerBase Presenter
	{
		private get
		{
			return this.presenter;
		}
		set
		{
			this.presenter = value;
		}
	}

	[SpecialName]
	public GuiScreens GetScreenType()
	{
		return GuiScreens.RobotShop;
	}

	[SpecialName]
	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.FullScreenInterface;
	}

	[SpecialName]
	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyGUINoSwitching;
	}

	[SpecialName]
	public bool IsBackgroundEnabled()
	{
		return false;
	}

	[SpecialName]
	public bool IsModal()
	{
		return true;
	}

	public void EnableBackground(bool enable)
	{
		this.presenter.SetRoboshopActive(enable);
	}

	public ScreenResult GetNavigationConfig()
	{
		ScreenResult result = this.presenter.ShowScreen();
		if (result == ScreenResult.OpenScreen)
		{
			this.onShown();
		}
		return result;
	}

	public bool Hide()
	{
		return this.presenter.HideScreen();
	}

	public bool IsActive()
	{
		// Returns false before the presenter is injected, instead of throwing.
		return this.presenter != null && this.presenter.IsMainViewActive();
	}

	private static void DoNothing()
	{
	}

	private static Action emptyHandler;

	private Action onShown;

	private ControllerBase presenter;
}
