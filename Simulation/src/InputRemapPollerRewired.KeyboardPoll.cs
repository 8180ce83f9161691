using Rewired;

public partial class InputRemapPollerRewired
{
	/// <summary>
	/// Polls the keyboard for the first key pressed; a key that can't be bound doesn't count.
	/// </summary>
	private bool PollKeyboardForAssignment()
	{
		Player player = ReInput.players.GetPlayer(_playerId);
		if (player == null)
		{
			return false;
		}
		_pollingInfo = player.controllers.polling.PollControllerForFirstButton(_controllerType, _controllerId);
		return _pollingInfo.success && IsAssignableKey(_pollingInfo.keyboardKey);
	}
}
