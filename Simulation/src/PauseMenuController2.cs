/*
 * Runs the simulation's pause menu screen. The screen manager reads its fixed display settings,
 * then GetNavigationConfig shows the widget in test mode, fires the shown listeners and marks the
 * menu state active. Hide hides the widget and clears that state. Each button click plays a select
 * sound and then confirms, closes the menu, or tries a teleport; all three close the screen
 * through the GUI control. A widget must be set through SetMenu or SetWidget before showing or
 * hiding, because both use it without a null check.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Fabric;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;
using Svelto.Tasks;

internal sealed class PauseMenuController2 : IGuiScreen, IPauseMenuController, IComponent
{
	/// <summary>
	/// The chain starts from a shared no-op delegate, so shownCallbacks can be invoked without a
	/// null check even when no listener was added. That static delegate is created on the first
	/// construction and reused after.
	/// </summary>
	public PauseMenuController2()
	{
		if (emptyShownCallback == null)
		{
			emptyShownCallback = DoNothing;
		}
		shownCallbacks = emptyShownCallback;
	}

	/// <summary>
	/// Synchronized locks on the instance, so concurrent adds and removes do not lose each other's
	/// changes to the delegate chain.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddShownListener(Action listener)
	{
		shownCallbacks += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveShownListener(Action listener)
	{
		shownCallbacks -= listener;
	}

	[Inject]
	public MenuStateManager MenuState { private get; set; }

	[Inject]
	public CommandFactory2 CommandFactory { private get; set; }

	[Inject]
	public GuiScreenManager GuiControl { private get; set; }

	[Inject]
	public TargetViewRegistry InputContext { private get; set; }

	[Inject]
	public TargetRegistry2 ConfigValues { private get; set; }

	[Inject]
	public TargetRegistry PlayerState { private get; set; }

	[Inject]
	public ITeleportCooldownController TeleportCooldownControl { private get; set; }

	public void SetMenu(PauseMenuWidgetSimulation menu)
	{
		this.widget = menu;
	}

	public GuiScreens GetScreenType()
	{
		return GuiScreens.PauseMenu;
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

	public ScreenResult GetNavigationConfig()
	{
		this.widget.Show(PauseMenuWidgetSimulation.MenuType.TestMode);
		// Listeners fire on every show, after the widget is shown and before the pause state is
		// set.
		this.shownCallbacks();
		this.MenuState.SetActive(true);
		return ScreenResult.OpenScreen;
	}

	/// <summary>
	/// Hide reports success without checking the widget, and fires no listeners.
	/// </summary>
	public bool Hide()
	{
		this.widget.Hide();
		this.MenuState.SetActive(false);
		return true;
	}

	public bool IsActive()
	{
		// Returns false when no widget has been set, rather than throwing.
		return !(this.widget == null) && this.widget.IsActive();
	}

	public void SetWidget(IPauseMenuWidget menuWidget)
	{
		// The as cast stores null for a widget of any other type.
		this.SetMenu(menuWidget as PauseMenuWidgetSimulation);
	}

	public void Clicked(ButtonType button)
	{
		// Buttons other than confirm, cancel and teleport are ignored.
		if (button == ButtonType.Confirm)
		{
			this.OnConfirmClicked();
		}
		else if (button == ButtonType.Cancel)
		{
			this.OnCancelClicked();
		}
		else if (button == ButtonType.Teleport)
		{
			this.OnTeleportClicked();
		}
	}

	private void OnConfirmClicked()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		this.CommandFactory.Build<ConfirmCommand>().Inject(true).Execute();
		// After confirm, keyboard shortcuts stay off, including Esc.
		this.GuiControl.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
		this.GuiControl.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
	}

	private void OnCancelClicked()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		this.GuiControl.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
	}

	private void OnTeleportClicked()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		// The attempt is marked started before the check, and always ended 2.5 seconds later
		// whether or not the teleport ran.
		this.TeleportCooldownControl.TeleportAttemptStarted();
		if (this.TeleportCooldownControl.TeleportIsAllowed())
		{
			InitializeWorldCommand command = this.CommandFactory.Build<InitializeWorldCommand>();
			command.Execute();
		}
		this.GuiControl.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
		// The screen closes at once; the cooldown end is deferred through the task runner.
		TaskRunner.Instance.Run(this.WaitForTeleportEnd(), true);
	}

	private IEnumerator WaitForTeleportEnd()
	{
		yield return new WaitForSeconds(2.5f);
		this.TeleportCooldownControl.TeleportAttemptEnded();
	}

	private static void DoNothing()
	{
	}

	private PauseMenuWidgetSimulation widget;

	private Action shownCallbacks;

	private static Action emptyShownCallback;
}
