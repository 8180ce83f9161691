/*
 * The button of a controls-screen row that starts rebinding one action on one kind of device; a
 * click reports the row's group, entry and device to the screen's handler.
 */
using System;
using UnityEngine;

public class InputAssignmentButton : MonoBehaviour
{
	public enum InputType
	{
		Keyboard,
		Mouse,
		Joypad
	}

	public UILabel label;

	private int _groupId;
	private int _elementIdentifier;
	private InputType _inputType;
	private Action<int, int, InputType> _onPressed;

	public void Init(int groupId, int elementIdentifier, InputType inputType, Action<int, int, InputType> onPressed)
	{
		_groupId = groupId;
		_elementIdentifier = elementIdentifier;
		_inputType = inputType;
		_onPressed = onPressed;
	}

	private void OnClick()
	{
		if (_onPressed != null)
		{
			_onPressed(_groupId, _elementIdentifier, _inputType);
		}
	}
}
