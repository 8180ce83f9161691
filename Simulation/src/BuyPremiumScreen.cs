using System;
using System.Runtime.CompilerServices;

using Fabric;

using Svelto.ES;

internal sealed class BuyPremiumScreen : IGuiScreen, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// The static no-op start means onShown is never null when it is invoked. A Remove that strips
	/// every callback, including the no-op, would break that.
	/// </summary>
	public BuyPremiumScreen()
	{
		if (BuyPremiumScreen.emptyHandler == null)
		{
			BuyPremiumScreen.emptyHandler = new Action(BuyPremiumScreen._onShow);
		}
		this.onShown = BuyPremiumScreen.emptyHandler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddShowCallback(Action action)
	{
		this.onShown = (Action)Delegate.Combine(this.onShown, action);
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveShowCallback(Action action)
	{
		this.onShown = (Action)Delegate.Remove(this.onShown, action);
	}
	[SpecialName]
	public GuiScreens GetScreenType()
	{
		return GuiScreens.BuyPremium;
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
		return true;
	}
	[SpecialName]
	public bool IsModal()
	{
		return false;
	}
	public void EnableBackground(bool bgEnabled)
	{
	}
	/// <summary>
	/// Each time the screen shows, it also invokes every registered show callback.
	/// </summary>
	public ScreenResult GetNavigationConfig()
	{
		this.View.Show();
		this.onShown();
		return default(ScreenResult);
	}
	public bool Hide()
	{
		this.View.Hide();
		return true;
	}
	public bool IsActive()
	{
		return !(this.View == null) && this.View.IsActive();
	}
	private static void _onShow()
	{
	}

	public BuyPremiumView View;

	private Action onShown;

	private static Action emptyHandler;
}
