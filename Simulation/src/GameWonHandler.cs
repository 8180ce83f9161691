/*
 * Handles a won game by recording the result, blocking input, resuming the injected aim reporter
 * and running a send command, in that order. It then builds a victory object and plays a sound,
 * and a task polls that object's animation. When the animation stops, the battle statistics screen
 * is shown.
 */
using Fabric;
using Simulation;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;
using Svelto.Tasks;

internal sealed class GameWonHandler : ICommand
{
	private CommandFactory2 container;

	private IGameObjectFactory gameObjectFactory;

	private GameEndState gameStateService;

	private GuiScreenManager screenService;

	private BoolEventSource inputBlocker;

	private WeaponAimReporter battleEndService;

	[Inject]
	public CommandFactory2 Container
	{
		private get
		{
			return container;
		}
		set
		{
			container = value;
		}
	}

	[Inject]
	public IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return gameObjectFactory;
		}
		set
		{
			gameObjectFactory = value;
		}
	}

	[Inject]
	public GameEndState GameStateService
	{
		private get
		{
			return gameStateService;
		}
		set
		{
			gameStateService = value;
		}
	}

	[Inject]
	public GuiScreenManager ScreenService
	{
		private get
		{
			return screenService;
		}
		set
		{
			screenService = value;
		}
	}

	[Inject]
	public BoolEventSource InputBlocker
	{
		private get
		{
			return inputBlocker;
		}
		set
		{
			inputBlocker = value;
		}
	}

	[Inject]
	internal WeaponAimReporter BattleEndService
	{
		private get
		{
			return battleEndService;
		}
		set
		{
			battleEndService = value;
		}
	}

	public void Execute()
	{
		GameStateService.SetResult(GameStateResult.Won);
		// Input is blocked here and is not unblocked anywhere in this command.
		InputBlocker.Notify(true);
		BattleEndService.Resume();
		SendCommand sendCommand = Container.Build<SendCommand>();
		sendCommand.Execute();
		PlayVictoryAnimation();
	}

	private void PlayVictoryAnimation()
	{
		GameObject vehicle = GameObjectFactory.Build(ResourceStrings.Lookup(-700161083));
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700115921), EventAction.PlaySound);
		// The second argument to Run is passed as true. WaitForAnimation needs the built object to
		// carry an Animation component.
		TaskRunner.Instance.Run(WaitForAnimation(vehicle.GetComponent<Animation>()), true);
	}

	private System.Collections.IEnumerator WaitForAnimation(Animation animation)
	{
		// Checks once per frame. If the animation is not playing at the first check, the stats
		// screen opens immediately.
		while (animation.isPlaying)
		{
			yield return null;
		}
		ScreenService.SetScreenState(GuiScreens.BattleStatsScreen, GuiInputType.Show);
	}
}
