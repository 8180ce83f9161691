using Mothership;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The galaxy cash screen: showing it opens the payment window, hiding it destroys the window,
/// which refreshes the balance as it closes.
/// </summary>
internal sealed class CreditsScreen : IGuiScreen, IComponent
{
    [Inject]
    internal IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.GalaxyCash;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsBackgroundEnabled()
    {
        return true;
    }

    public bool IsModal()
    {
        return true;
    }

    public ScreenResult GetNavigationConfig()
    {
        GameObject window = new GameObject(typeof(XsollaUWekKitGUI).Name);
        _paymentWindow = MonoBehaviourFactory.Build(() => window.AddComponent<XsollaUWekKitGUI>());
        return ScreenResult.OpenScreen;
    }

    public bool Hide()
    {
        if (_paymentWindow != null)
            Object.Destroy(_paymentWindow.gameObject);
        _paymentWindow = null;
        return true;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsActive()
    {
        return _paymentWindow != null;
    }

    XsollaUWekKitGUI _paymentWindow;
}
