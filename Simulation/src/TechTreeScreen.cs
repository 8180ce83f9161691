/*
 * Screen descriptor for the tech tree: a non-modal, full-screen GUI screen with background that
 * shows, hides, refreshes and checks the public techTree field directly. Opening always shows the
 * tree, invokes the onShown listeners and reports OpenScreen.
 */
using System;
using System.Runtime.CompilerServices;
using Mothership;
using Svelto.ES.Legacy;

internal sealed class TechTreeScreen : IGuiScreen, IComponent
{
	/// <summary>
	/// Must be assigned before the screen is shown, hidden or refreshed; only IsActive tolerates it
	/// being unset.
	/// </summary>
	public TechTree techTree;

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddOnShown(Action listener)
	{
		this.onShown += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveOnShown(Action listener)
	{
		this.onShown -= listener;
	}

	[SpecialName]
	public GuiScreens GetScreenType()
	{
		return GuiScreens.TechTree;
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

	public void EnableBackground(bool enable)
	{
	}

	public ScreenResult GetNavigationConfig()
	{
		this.techTree.Show();
		this.onShown();
		return ScreenResult.OpenScreen;
	}

	public bool Hide()
	{
		this.techTree.Hide();
		return true;
	}

	public bool IsActive()
	{
		return !(this.techTree == null) && this.techTree.IsActive();
	}

	internal void RefreshScreen()
	{
		this.techTree.Refresh();
	}

	/// <summary>
	/// Starts as a no-op delegate so that GetNavigationConfig can invoke it when no listener has
	/// been added.
	/// </summary>
	private Action onShown = new Action(delegate()
	{
	});
}
