/*
 * Each tick opens the pause menu through the screen manager when a looked-up input button goes
 * down, unless the current shortcut mode forbids keyboard input.
 */
using Mothership;
using Svelto.Ticker;

internal sealed class PauseMenuTrigger : ITickable, ITickableBase
{
	public PauseMenuTrigger(GuiScreenManager guiFlowManager)
	{
		this._guiFlowManager = guiFlowManager;
	}

	public void Tick(float deltaSec)
	{
		if (this._guiFlowManager.GetShortCutMode() != ShortCutMode.NoKeyboardInputAllowed && PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700111107)))
		{
			this._guiFlowManager.HandleShortCut(GuiScreens.PauseMenu);
		}
	}

	private GuiScreenManager _guiFlowManager;
}
