/*
 * Keeps track of the current editing tool, switches it from editing input while the component is
 * active, and notifies tool-change listeners on each switch. Whether it is active follows the
 * cursor mode. Injection subscribes to cursor-mode switches and selects the cube manipulator
 * without notifying anyone, since SetCurrentTool bypasses the event.
 */
using System;
using Svelto.ES.Legacy;
using Svelto.IoC;

class EditingToolState : BaseCubeComponent, IDependencyAware, IInputComponent, IComponent
{
	public enum EditingTool
	{
		CubeManipulator,
		PaintApplicator
	}

	public void AddToolChangedListener(Action<EditingTool> listener)
	{
		OnToolChanged += listener;
	}

	public void RemoveToolChangedListener(Action<EditingTool> listener)
	{
		OnToolChanged -= listener;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		SetCurrentTool(EditingTool.CubeManipulator);
		CursorMode.OnSwitch += OnCursorModeSwitched;
	}

	void BaseCubeComponent.HandleEditingInput(InputEditingData input)
	{
		if (this.active == false) return;

		// Both axes use a 0.5 threshold, and the cube manipulator is checked first, so it wins
		// when both are pressed. A switch is requested only when the asked-for tool differs from
		// the current one, so with two tools the toggle in SwitchTool lands on it.
		if (input[EditingInputAxis.CUBE_MANIPULATOR] > 0.5f && GetCurrentTool() != EditingTool.CubeManipulator)
		{
			SwitchTool(EditingTool.CubeManipulator);
		}
		else if (input[EditingInputAxis.PAINT_APPLICATOR] > 0.5f && GetCurrentTool() != EditingTool.PaintApplicator)
		{
			SwitchTool(EditingTool.PaintApplicator);
		}
	}

	[Inject]
	internal ICursorMode CursorMode { private get; set; }

	public EditingTool GetCurrentTool()
	{
		return currentTool;
	}

	private void SetCurrentTool(EditingTool tool)
	{
		currentTool = tool;
	}

	public void SwitchTool(EditingTool tool)
	{
		if (this.active == false) return;

		if(GetCurrentTool() != EditingTool.CubeManipulator)
		{
			SetCurrentTool(EditingTool.CubeManipulator);
			OnToolChanged (GetCurrentTool ());
		}
		else if(GetCurrentTool() != EditingTool.PaintApplicator)
		{
			SetCurrentTool(EditingTool.PaintApplicator);
			OnToolChanged (GetCurrentTool ());
		}
	}

	internal void SetCursorLocked(bool isLocked)
	{
		this.active = !isLocked;
	}

	private void OnCursorModeSwitched(Mode mode)
	{
		// Input is accepted only while the cursor is in Lock mode.
		this.active = mode == Mode.Lock;
	}

	private bool active;
	private EditingTool currentTool;
	private Action<EditingTool> OnToolChanged = (tool) => { };
}
