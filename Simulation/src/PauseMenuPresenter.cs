/*
 * Presents the pause menu to the GUI screen manager and turns its button clicks into game
 * commands. The manager asks GetNavigationConfig whether to open the screen, and the widget handed
 * in through SetWidget is shown, hidden and queried for activity. Clicked routes Confirm to
 * Restart, Cancel to Cancel and Teleport to Teleport; each plays the select sound and then closes
 * the menu by switching the screen state to none. Teleport brackets its cooldown check with an
 * attempt that a background routine ends after a fixed delay, so the cooldown controller sees the
 * start and then the end.
 */
using System;
using System.Collections;
using UnityEngine;
using Svelto.Tasks;

/// <summary>
/// Pause menu screen: restart, close, or teleport with a cooldown.
/// </summary>
internal sealed class PauseMenuPresenter : IGuiScreen, IPauseMenuController, Svelto.ES.Legacy.IComponent
{
    private readonly StatusObservable restartObservable;

    private PauseMenuWidgetSimulation widget;
    /// <summary>
    /// Starts with an empty delegate that callers cannot remove, so invoking it in pit mode never
    /// hits null even when no listener was ever added.
    /// </summary>
    private System.Action closeListeners = delegate { };

    public PauseMenuPresenter(StatusObservable a)
    {
        restartObservable = a;
    }

    public void AddCloseListener(System.Action a)
    {
        closeListeners += a;
    }

    public void RemoveCloseListener(System.Action a)
    {
        closeListeners -= a;
    }

    /// <summary>
    /// The IoC container sets these injected members after construction; the navigation check and
    /// every click path read them, so they must be filled before the screen is used.
    /// </summary>
    [Svelto.IoC.Inject]
    public CommandFactory2 Container { private get; set; }

    [Svelto.IoC.Inject]
    public ITeleportCooldownController TeleportCooldown { private get; set; }

    [Svelto.IoC.Inject]
    public GuiScreenManager GuiScreens { private get; set; }

    [Svelto.IoC.Inject]
    public TargetRegistry Player { private get; set; }

    [Svelto.IoC.Inject]
    public TargetRegistry2 Targets { private get; set; }

    [Svelto.IoC.Inject]
    public LobbyStartCountdown Rules { private get; set; }

    [Svelto.IoC.Inject]
    public GameplayEventListener Session { private get; set; }

    public void SetWidget2(PauseMenuWidgetSimulation a)
    {
        widget = a;
    }

    public global::GuiScreens GetScreenType()
    {
        return global::GuiScreens.PauseMenu;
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

    public void EnableBackground(bool a)
    {
    }

    /// <summary>
    /// While the lobby countdown is stopped and the local player is a target, this shows pit mode,
    /// notifies close listeners and denies navigation.
    /// </summary>
    public ScreenResult GetNavigationConfig()
    {
        if (Rules.IsStopped() && Targets.ContainsTarget(TargetType.Player, Player.GetPlayerId()))
        {
            widget.Show(PauseMenuWidgetSimulation.MenuType.PitMode);
            closeListeners();
            return ScreenResult.OpenScreen;
        }
        return ScreenResult.NotShown;
    }

    public bool Hide()
    {
        widget.Hide();
        return true;
    }

    public bool IsActive()
    {
        // Reports inactive until a widget has been set, rather than calling into a null field.
        if (widget == null)
        {
            return false;
        }
        return widget.IsActive();
    }

    public void SetWidget(IPauseMenuWidget a)
    {
        // The interface widget is cast with as, so a widget of any other type leaves the field
        // null.
        SetWidget2(a as PauseMenuWidgetSimulation);
    }

    /// <summary>
    /// Button types other than these three are ignored.
    /// </summary>
    public void Clicked(ButtonType a)
    {
        if (a == ButtonType.Confirm)
        {
            Restart();
        }
        else if (a == ButtonType.Cancel)
        {
            Cancel();
        }
        else if (a == ButtonType.Teleport)
        {
            Teleport();
        }
    }

    private void Cancel()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // Switching to no screen closes the menu; Restart and Teleport end with this same call.
        GuiScreens.SetScreenState(global::GuiScreens.None, GuiInputType.Toggle);
    }

    /// <summary>
    /// The session call and confirm command run before the screen closes, and observers of the
    /// restart are notified last.
    /// </summary>
    private void Restart()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        Session.MarkReady();
        Container.Build<ConfirmCommand>().Inject(true).Execute();
        GuiScreens.SetScreenState(global::GuiScreens.None, GuiInputType.Toggle);
        restartObservable.Dispatch();
    }

    private void Teleport()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // The attempt is opened before the check and always closed by the routine 2.5 seconds
        // later, even when the teleport was refused.
        TeleportCooldown.TeleportAttemptStarted();
        if (TeleportCooldown.TeleportIsAllowed())
        {
            // A new world command is built from the container for each allowed teleport.
            InitializeWorldCommand a = Container.Build<InitializeWorldCommand>();
            a.Execute();
        }
        GuiScreens.SetScreenState(global::GuiScreens.None, GuiInputType.Toggle);
        TaskRunner.Instance.Run(TeleportCooldownRoutine(), true);
    }

    private IEnumerator TeleportCooldownRoutine()
    {
        yield return new WaitForSeconds(2.5f);
        TeleportCooldown.TeleportAttemptEnded();
    }
}
