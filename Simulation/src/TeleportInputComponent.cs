/*
 * Turns a teleport input toggle into cooldown tracking and, on release, a teleport command.
 * Pressing marks an attempt as started. Releasing ends the attempt and, if the cooldown controller
 * allows teleporting and the cursor mode value is 0, builds and runs a CreateGameObjectCommand.
 */
using Svelto.ES.Legacy;

internal sealed class TeleportInputComponent : InputComponentBase2, IInputComponent, IComponent
{
	public TeleportInputComponent(CommandFactory2 commandFactory, ICursorMode cursorMode, ITeleportCooldownController cooldownController)
	{
		this.commandFactory = commandFactory;
		this.cursorMode = cursorMode;
		this.cooldownController = cooldownController;
	}

	public void OnToggle(bool started)
	{
		if (started)
		{
			this.cooldownController.TeleportAttemptStarted();
		}
		else
		{
			this.cooldownController.TeleportAttemptEnded();
			if (this.cooldownController.TeleportIsAllowed() && (int)this.cursorMode.currentMode == 0)
			{
				CreateGameObjectCommand command = this.commandFactory.Build<CreateGameObjectCommand>();
				command.Execute();
			}
		}
	}

	private readonly CommandFactory2 commandFactory;

	private readonly ICursorMode cursorMode;

	private readonly ITeleportCooldownController cooldownController;
}
