/*
 * Shows or hides a first-victory bonus view in response to events from a tutorial session, a
 * reward handler, the screen manager and a ticker. It subscribes its handlers after injection and
 * removes the same ones on framework destruction. Events that end a reward chance hide the view at
 * once. Events that may open one go through RefreshVisibility, which waits on the garage
 * controller before checking. SetView must be called before any of these events fire, since the
 * handlers use the view without a null check.
 */
using System;

internal sealed class FirstVictoryBonusPresenter : IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction
{
	[Svelto.IoC.Inject]
	internal TutorialScreenPresenter GameSession
	{
		private get
		{
			return this.gameSession;
		}

		set
		{
			this.gameSession = value;
		}
	}

	[Svelto.IoC.Inject]
	internal GuiScreenManager ScreenManager
	{
		private get
		{
			return this.screenManager;
		}

		set
		{
			this.screenManager = value;
		}
	}

	[Svelto.IoC.Inject]
	internal GarageController BuildModeService
	{
		private get
		{
			return this.buildModeService;
		}

		set
		{
			this.buildModeService = value;
		}
	}

	[Svelto.IoC.Inject]
	internal GarageSlotRewardHandler ResourceEvents
	{
		private get
		{
			return this.resourceEvents;
		}

		set
		{
			this.resourceEvents = value;
		}
	}

	[Svelto.IoC.Inject]
	internal FrameTicker PlayerEvents
	{
		private get
		{
			return this.playerEvents;
		}

		set
		{
			this.playerEvents = value;
		}
	}

	public FirstVictoryBonusPresenter()
	{
	}

	/// <summary>
	/// Each subscription here is paired with a removal in OnFrameworkDestroyed. Method-group
	/// delegates on the same instance compare equal, so the removals match.
	/// </summary>
	void IDependencyAware.OnDependenciesInjected()
	{
		this.GameSession.AddShowListener(this.HideView);
		this.GameSession.AddHideListener(this.RefreshVisibility);
		this.ResourceEvents.AddOnConfirm(this.HideView);
		this.ResourceEvents.AddOnNotRewardable(this.HideView);
		this.ResourceEvents.AddOnRewardable(this.RefreshVisibility);
		this.ScreenManager.AddCloseListener(this.RefreshVisibility);
		this.PlayerEvents.AddRobotSelectedListener(this.OnPaletteChanged);
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.GameSession.RemoveShowListener(this.HideView);
		this.GameSession.RemoveHideListener(this.RefreshVisibility);
		this.ResourceEvents.RemoveOnConfirm(this.HideView);
		this.ResourceEvents.RemoveOnNotRewardable(this.HideView);
		this.ResourceEvents.RemoveOnRewardable(this.RefreshVisibility);
		this.ScreenManager.RemoveCloseListener(this.RefreshVisibility);
		this.PlayerEvents.RemoveRobotSelectedListener(this.OnPaletteChanged);
	}

	public void SetView(FirstVictoryBonusView view)
	{
		this.view = view;
	}

	private void HideView()
	{
		this.view.Hide();
	}

	/// <summary>
	/// Defers the check until the garage controller runs the action, so the reward state is read
	/// only when it is ready.
	/// </summary>
	private void RefreshVisibility()
	{
		this.BuildModeService.RunWhenReady(new Action(this.UpdateVisibility));
	}

	/// <summary>
	/// Shows the view only when all three hold: the build-mode screen is current, the tutorial
	/// session is inactive and the garage can be rewarded. Any other combination hides it.
	/// </summary>
	private void UpdateVisibility()
	{
		if (this.ScreenManager.GetCurrentScreen() == GuiScreens.BuildMode && !this.GameSession.IsActive() && this.BuildModeService.GetCanBeRewarded())
		{
			this.view.Show();
		}
		else
		{
			this.view.Hide();
		}
	}

	/// <summary>
	/// The palette argument is ignored, so any robot selection hides the view.
	/// </summary>
	private void OnPaletteChanged(ColorPaletteBundle palette)
	{
		this.HideView();
	}

	private FirstVictoryBonusView view;

	private TutorialScreenPresenter gameSession;

	private GuiScreenManager screenManager;

	private GarageController buildModeService;

	private GarageSlotRewardHandler resourceEvents;

	private FrameTicker playerEvents;
}
