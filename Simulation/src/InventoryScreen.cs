using System;
using Svelto.ES.Legacy;

/// <summary>
/// The cube depot screen: show and hide go to the depot panel, which hands itself over at its
/// start; listeners hear each time the depot opens.
/// </summary>
internal sealed class InventoryScreen : IGuiScreen, IComponent
{
    public CubeDepot cubeDepot;

    public void OnOpenedDepot(Action listener)
    {
        _onOpened += listener;
    }

    public void RemoveOnOpenedDepot(Action listener)
    {
        _onOpened -= listener;
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.CubeDepot;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyGUINoSwitching;
    }

    public bool IsBackgroundEnabled()
    {
        return true;
    }

    public bool IsModal()
    {
        return false;
    }

    public ScreenResult GetNavigationConfig()
    {
        if (cubeDepot == null)
            return ScreenResult.NotShown;

        cubeDepot.Show();
        _onOpened();
        return ScreenResult.OpenScreen;
    }

    public bool Hide()
    {
        cubeDepot.Hide();
        return true;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsActive()
    {
        return !(cubeDepot == null) && cubeDepot.IsActive();
    }

    Action _onOpened = delegate { };
}
