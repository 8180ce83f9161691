/*
 * Polls a Rewired controller of one type for the first input to bind during remapping.
 * PollControllerForAssignment dispatches on the type given to the constructor and stores the
 * polling result. It returns whether the poll succeeded, and GetAssignmentInfo then hands that
 * result out. Controller types other than keyboard, joystick and mouse always return false.
 */
using Rewired;
using UnityEngine;

public partial class InputRemapPollerRewired
{
	/// <summary>
	/// This id and _controllerId start at 0 and are passed straight to Rewired.
	/// </summary>
	private int _playerId;

	private int _controllerId;

	private ControllerType _controllerType;

	private ControllerPollingInfo _pollingInfo = default(ControllerPollingInfo);

	public InputRemapPollerRewired(ControllerType controllerType)
	{
		_controllerType = controllerType;
	}

	/// <summary>
	/// None and Escape count as keys that can't be bound.
	/// </summary>
	private static bool IsAssignableKey(KeyCode keyCode)
	{
		return keyCode != KeyCode.None && keyCode != KeyCode.Escape;
	}

	public ModifierKeyFlags GetModifierKeyFlags()
	{
		return ModifierKeyFlags.None;
	}

	public ControllerPollingInfo GetAssignmentInfo()
	{
		return _pollingInfo;
	}

	public bool PollControllerForAssignment()
	{
		bool result = false;
		switch (_controllerType)
		{
		case ControllerType.Keyboard:
			result = PollKeyboardForAssignment();
			break;
		case ControllerType.Joystick:
			result = PollJoystickForAssignment();
			break;
		case ControllerType.Mouse:
			result = PollMouseForAssignment();
			break;
		}
		return result;
	}

	private bool PollJoystickForAssignment()
	{
		Player player = ReInput.players.GetPlayer(_playerId);
		if (player == null)
		{
			return false;
		}
		// Success is false when no button is down, so a caller repeats the poll until it returns
		// true.
		_pollingInfo = player.controllers.polling.PollControllerForFirstButton(_controllerType, _controllerId);
		return _pollingInfo.success;
	}

	private bool PollMouseForAssignment()
	{
		Player player = ReInput.players.GetPlayer(_playerId);
		if (player == null)
		{
			return false;
		}
		_pollingInfo = player.controllers.polling.PollControllerForFirstButton(_controllerType, _controllerId);
		return _pollingInfo.success;
	}
}
