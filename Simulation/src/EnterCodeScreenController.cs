/*
 * Drives the redeem-code screen. It reports fixed navigation settings to the screen system, shows
 * the view and fires the registered show handlers, and on submit hands the code to the injected
 * redeem controller while a loading overlay is up. The redeem controller calls back into the
 * success or failure handler, and each handler tears the overlay down. Success also confirms on
 * the view and plays a sound on it.
 */
using System;
using Fabric;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class EnterCodeScreenController : IGuiScreen, Svelto.ES.Legacy.IComponent
{
    public EnterCodeScreen screen;
    private GameObject loadingScreen;
    private IGameObjectFactory _gameObjectFactory;
    private RedeemCodeController _redeemCodeController;
    /// <summary>
    /// Starts as a no-op delegate, so Invoke works before any handler has been added.
    /// </summary>
    private Action onShow = new Action(() => { });

    public void AddOnShow(Action handler)
    {
        this.onShow += handler;
    }

    public void RemoveOnShow(Action handler)
    {
        this.onShow -= handler;
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.EnterCodeScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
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
        return false;
    }

    public void EnableBackground(bool enable)
    {
    }

    [Inject]
    public IGameObjectFactory GameObjectFactory
    {
        private get
        {
            return this._gameObjectFactory;
        }
        set
        {
            this._gameObjectFactory = value;
        }
    }

    [Inject]
    public RedeemCodeController AccountService
    {
        private get
        {
            return this._redeemCodeController;
        }
        set
        {
            this._redeemCodeController = value;
        }
    }

    /// <summary>
    /// Showing the view and running the show handlers happen as side effects of this call, and the
    /// returned config is always the default value.
    /// </summary>
    public ScreenResult GetNavigationConfig()
    {
        this.screen.Show();
        this.onShow.Invoke();
        return default(ScreenResult);
    }

    public bool Hide()
    {
        this.screen.Hide();
        return true;
    }

    public bool IsActive()
    {
        // Returns false instead of throwing when no view has been assigned.
        if (this.screen == null)
        {
            return false;
        }
        return this.screen.IsActive();
    }

    public void SubmitCode(string code)
    {
        this.AccountService.RedeemCode(code, new Action(this.onRedeemSucceeded), new Action(this.onRedeemFailed));
        this.showLoadingScreen();
        // The UI camera's selection is cleared only when it is a text input, so the field loses
        // focus while the request is pending.
        if (UICamera.selectedObject != null)
        {
            UIInput input = UICamera.selectedObject.GetComponent<UIInput>();
            if (input != null)
            {
                input.isSelected = false;
                UICamera.selectedObject = null;
            }
        }
    }

    private void onRedeemSucceeded()
    {
        this.hideLoadingScreen();
        this.screen.Confirm();
        EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700090583), EventAction.PlaySound, null, this.screen.gameObject);
    }

    private void onRedeemFailed()
    {
        this.hideLoadingScreen();
    }

    private void showLoadingScreen()
    {
        // Builds the overlay only when none exists. Unity's overloaded null check also counts a
        // destroyed overlay as missing, so a later submit builds a fresh one.
        if (this.loadingScreen == null)
        {
            this.loadingScreen = this.GameObjectFactory.Build(ResourceStrings.Lookup(-700104509));
            this.loadingScreen.name = ResourceStrings.Lookup(-700112850);
            this.loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700104686));
            this.loadingScreen.SetActive(true);
        }
    }

    private void hideLoadingScreen()
    {
        // The implicit bool of a Unity object is false for both null and destroyed objects, so a
        // second hide does nothing.
        if (this.loadingScreen)
        {
            UnityEngine.Object.Destroy(this.loadingScreen);
        }
    }
}
