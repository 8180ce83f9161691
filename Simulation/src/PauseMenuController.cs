/*
 * Controls the in-battle pause menu through its widget. GetNavigationConfig decides whether the
 * screen opens, and Clicked routes each button to its handler. Every handler plays the select
 * sound, and all except quit then close the screens through the screen manager. The widget must be
 * attached before the screen is opened, hidden or asked to quit, because those calls use it
 * without a null check.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Fabric;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;
using Svelto.Tasks;

internal sealed class PauseMenuController: IGuiScreen, IPauseMenuController, IComponent
{
	public PauseMenuController(StatusObservable battleRoyaleContext)
	{
		_battleRoyaleContext = battleRoyaleContext;
		// Starts with an empty method, so the callback chain is non-empty from the outset.
		_logoutCallback = DefaultLogoutCallback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddClosedCallback(System.Action callback)
	{
		_logoutCallback += callback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveClosedCallback(System.Action callback)
	{
		_logoutCallback -= callback;
	}

	[Inject]
	public CommandFactory2 CommandBuilder { private get; set; }

	[Inject]
	public ITeleportCooldownController TeleportCooldown { private get; set; }

	[Inject]
	public GuiScreenManager ScreenController { private get; set; }

	[Inject]
	public TargetRegistry PlayerProvider { private get; set; }

	[Inject]
	public TargetRegistry2 TargetValidator { private get; set; }

	[Inject]
	public LobbyStartCountdown BattleModeChecker { private get; set; }

	[Inject]
	public GameplayEventListener SurrenderState { private get; set; }

	public void SetMenuWidget(PauseMenuWidgetSimulation widget)
	{
		_pauseMenu = widget;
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

	public bool IsBackgroundEnabled ()
	{
		return true;
	}

	public bool IsModal()
	{
		return false;
	}

	public void EnableBackground(bool show)
	{
	}

	public ScreenResult GetNavigationConfig()
	{
		// Opens only while the countdown is stopped and the local player's ID is registered as a
		// Player target. Otherwise nothing is shown.
		if (BattleModeChecker.IsStopped() && TargetValidator.ContainsTarget(TargetType.Player, PlayerProvider.GetPlayerId()))
		{
			_pauseMenu.Show(PauseMenuWidgetSimulation.MenuType.BattleMode);

			// The registered callbacks run each time the menu opens.
			if (_logoutCallback != null)
			{
				_logoutCallback();
			}

			return ScreenResult.OpenScreen;
		}
		else
		{
			return ScreenResult.NotShown;
		}
	}

	public bool Hide()
	{
		_pauseMenu.Hide();
		return true;
	}

	public bool IsActive()
	{
		if (_pauseMenu == null)
		{
			return false;
		}
		else
		{
			return _pauseMenu.IsActive();
		}
	}

	public void SetWidget(IPauseMenuWidget widget)
	{
		// A widget of another type becomes null here, so IsActive then reports false.
		SetMenuWidget(widget as PauseMenuWidgetSimulation);
	}

	/// <summary>
	/// Button types not listed here are ignored.
	/// </summary>
	public void Clicked(ButtonType id)
	{
		if (id == ButtonType.QuitGame)
		{
			RequestQuit();
		}
		else if (id == ButtonType.Confirm)
		{
			Button2Pressed();
		}
		else if (id == ButtonType.Cancel)
		{
			Button3Pressed();
		}
		else if (id == ButtonType.Teleport)
		{
			Button4Pressed();
		}
		else if (id == ButtonType.Surrender)
		{
			Button5Pressed();
		}
	}

	private static void DefaultLogoutCallback()
	{
	}

	public void RequestQuit()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		_pauseMenu.ShowConfirmQuitDialog(true);
	}

	private void Button3Pressed()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		ScreenController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
	}

	private void Button2Pressed()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		// Steps run in this order: mark ready, run the confirm command with true, notify the
		// status observable, then close the screens.
		SurrenderState.MarkReady();
		CommandBuilder.Build<ConfirmCommand>().Inject(true).Execute();
		_battleRoyaleContext.Dispatch();
		ScreenController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
	}

	private void Button4Pressed()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		// The attempt is marked as started before the permission check, and the world command runs
		// only if teleporting is allowed.
		TeleportCooldown.TeleportAttemptStarted();
		if (TeleportCooldown.TeleportIsAllowed())
		{
			var node = CommandBuilder.Build<InitializeWorldCommand>();
			node.Execute();
		}
		ScreenController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);

		// The cooldown ends the attempt 2.5 seconds later, whether or not the teleport ran.
		TaskRunner.Instance.Run(TeleportAttemptCoolDown(), true);
	}

	private IEnumerator TeleportAttemptCoolDown()
	{
		yield return new WaitForSeconds(2.5f);
		TeleportCooldown.TeleportAttemptEnded();
	}

	private void Button5Pressed()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));

		(CommandBuilder.Build<SurrenderCommand>()).Inject(PlayerProvider.GetPlayerId()).Execute();
		ScreenController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
	}

	private readonly StatusObservable _battleRoyaleContext;
	private PauseMenuWidgetSimulation _pauseMenu;
	private System.Action _logoutCallback;
}
