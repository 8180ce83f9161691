/*
 * Turns the centre-robot editing input into a build command, but only while the build-mode screen
 * is active.
 */
using Svelto.IoC;

internal sealed class EditingInputHandler : BaseCubeComponent, IInputComponent, Svelto.ES.Legacy.IComponent
{
	CommandFactory2 _commandFactory;

	GuiScreenManager _screenStates;

	[Inject]
	internal CommandFactory2 CommandFactory
	{
		private get
		{
			return _commandFactory;
		}
		set
		{
			_commandFactory = value;
		}
	}

	[Inject]
	internal GuiScreenManager ScreenStates
	{
		private get
		{
			return _screenStates;
		}
		set
		{
			_screenStates = value;
		}
	}

	public void HandleEditingInput(InputEditingData data)
	{
		// Any nonzero CENTRE_ROBOT axis value triggers it, not just positive values.
		if (ScreenStates.GetActiveScreen() == GuiScreens.BuildMode && data[EditingInputAxis.CENTRE_ROBOT] != 0f) {
			CommandFactory.Build<BuildCommand>().Execute();
		}
	}
}
