/*
 * Gathers editing-mode input on each Execute into one InputEditingData and broadcasts it to every
 * registered BaseCubeComponent. Execute resets the data and reads fixed buttons through
 * ReadEditingButtons. It then checks each name in axisButtons and, on a press this frame, stores
 * the sign of that name's axis under the mapped EditingInputAxis. Because the axis loop runs
 * second, it overwrites anything ReadEditingButtons wrote for the same axis.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.ES.Legacy;

class EditingInputPlugin : IInputPlugin, IComponent
{
	InputEditingData editingData = new InputEditingData();
	/// <summary>
	/// Starting with an empty handler lets Execute invoke without a null check, even when nothing
	/// is registered.
	/// </summary>
	event Action<InputEditingData> onEditingInput = delegate(InputEditingData data)
	{
	};
	Dictionary<string, int> axisButtons;
	public EditingInputPlugin()
	{
		this.RegisterAxisButtons();
	}
	public void RegisterComponent(IInputComponent inputComponent)
	{
		// Components that are not BaseCubeComponent are ignored and never subscribed.
		BaseCubeComponent cubeComponent = inputComponent as BaseCubeComponent;
		if (cubeComponent != null)
		{
			this.onEditingInput += cubeComponent.HandleEditingInput;
		}
	}
	public void UnregisterComponent(IInputComponent inputComponent)
	{
		BaseCubeComponent cubeComponent = inputComponent as BaseCubeComponent;
		if (cubeComponent != null)
		{
			this.onEditingInput -= cubeComponent.HandleEditingInput;
		}
	}
	private void RegisterAxisButtons()
	{
		// Each value is cast to EditingInputAxis in Execute. Add throws if two lookups return the
		// same name.
		axisButtons = new Dictionary<string, int>();
		this.axisButtons.Add(ResourceStrings.Lookup(-700111107), 1);
		this.axisButtons.Add(ResourceStrings.Lookup(-700111136), 2);
		this.axisButtons.Add(ResourceStrings.Lookup(-700111144), 8);
		this.axisButtons.Add(ResourceStrings.Lookup(-700111309), 9);
		this.axisButtons.Add(ResourceStrings.Lookup(-700111318), 10);
	}
	public void Execute()
	{
		editingData.Reset();
		this.ReadEditingButtons();
		IEnumerator<KeyValuePair<string, int>> enumerator = axisButtons.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<string, int> current = enumerator.Current;
			bool pressed = PlayerInput.GetInstance().GetButtonDown(current.Key);
			if (pressed)
			{
				float axis = PlayerInput.GetInstance().GetAxis(current.Key);
				// Mathf.Sign returns 1 for 0, so a press whose axis reads zero is stored as
				// positive.
				editingData.Set((EditingInputAxis)current.Value, Mathf.Sign(axis));
			}
		}
		// Every handler receives the same instance, which the next Execute resets and reuses.
		onEditingInput.Invoke(editingData);
	}
	private void ReadEditingButtons()
	{
		// Rotation sets 1 on release and passes the raw axis while the button is not held. While
		// the button is held, the reset value is left in place.
		if (PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700111335)))
		{
			this.editingData.Set(EditingInputAxis.ROTATE_CUBE, 1f);
		}
		else if (!PlayerInput.GetInstance().GetButton(ResourceStrings.Lookup(-700111335)))
		{
			float axis = PlayerInput.GetInstance().GetAxis(ResourceStrings.Lookup(-700111335));
			this.editingData.Set(EditingInputAxis.ROTATE_CUBE, axis);
		}
		if (PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700111241)))
		{
			// In each pair, only the first release counts when both are released in the same
			// frame.
			this.editingData.Set(EditingInputAxis.MOVE_MIRROR_LINE, -1f);
		}
		else if (PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700111253)))
		{
			this.editingData.Set(EditingInputAxis.MOVE_MIRROR_LINE, 1f);
		}
		if (PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700111284)))
		{
			this.editingData.Set(EditingInputAxis.NUDGE_ROBOT_X, 1f);
		}
		else if (PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700110937)))
		{
			this.editingData.Set(EditingInputAxis.NUDGE_ROBOT_X, -1f);
		}
		if (PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700110959)))
		{
			this.editingData.Set(EditingInputAxis.NUDGE_ROBOT_Y, 1f);
		}
		else if (PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700110963)))
		{
			this.editingData.Set(EditingInputAxis.NUDGE_ROBOT_Y, -1f);
		}
		if (PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700110873)))
		{
			this.editingData.Set(EditingInputAxis.NUDGE_ROBOT_Z, 1f);
		}
		else if (PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700110884)))
		{
			this.editingData.Set(EditingInputAxis.NUDGE_ROBOT_Z, -1f);
		}
		if (PlayerInput.GetInstance().GetButton(ResourceStrings.Lookup(-700111050)))
		{
			// Unlike the others, this is a held state and is set on every frame the button is
			// down.
			this.editingData.Set(EditingInputAxis.MULTIPLIER_AND_TOGGLE_CURSOR, 1f);
		}
	}
}
