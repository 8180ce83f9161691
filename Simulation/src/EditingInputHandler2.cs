/*
 * Moves the current selection of cubes one step per nudge input, but only while the cursor mode
 * last reported is Lock. The cursor mode's switch event keeps a flag up to date. Each input call
 * reads the three nudge axes, asks the node controller whether the dirty cubes can shift that way,
 * and then either moves them with one sound or plays a different sound when the move is blocked.
 */
using System.Collections.Generic;
using Fabric;
using Svelto.IoC;

internal sealed class EditingInputHandler2 : BaseCubeComponent, IDependencyAware, IInputComponent, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Set by OnModeChange: true exactly when the mode last switched to is Lock, and only then does
	/// HandleEditingInput move anything.
	/// </summary>
	private bool disallowMovement;

	[Inject]
	public NodeShiftController EditingService
	{
		private get; set;
	}

	[Inject]
	public IWorldGrid SelectionService
	{
		private get; set;
	}

	[Inject]
	public ICursorMode CursorMode
	{
		private get; set;
	}

	public EditingInputHandler2()
	{ }

	void IDependencyAware.OnDependenciesInjected()
	{
		CursorMode.OnSwitch += OnModeChange;
	}

	public void UnsubscribeFromModeSwitch()
	{
		if (CursorMode != null) CursorMode.OnSwitch -= OnModeChange;
	}

	public void HandleEditingInput(InputEditingData newInputData)
	{
		if (disallowMovement == true)
		{
			// The int casts truncate toward zero, so an axis value of 0.9 or -0.9 counts as no
			// movement on that axis.
			Int3 moveDir = new Int3((int)newInputData[EditingInputAxis.NUDGE_ROBOT_X], (int)newInputData[EditingInputAxis.NUDGE_ROBOT_Y], (int)newInputData[EditingInputAxis.NUDGE_ROBOT_Z]);

			if (moveDir != Int3.zero)
			{
				HashSet<Cube> cubes = SelectionService.GetDirtyEntities();
				if (EditingService.CanMoveNodes(cubes, moveDir) == true)
				{
					EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.SubMenuSwap));
					EditingService.ReplaceNodes(cubes, moveDir);
				}
				else
				{
					EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.CubeRotate));
				}
			}

		}
	}

	void OnModeChange(Mode mode)
	{
		disallowMovement = mode == Mode.Lock;
	}
}
