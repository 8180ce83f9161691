/*
 * Teleport cooldown gate whose attempt start and end calls pair with matching events.
 */
using System;

public interface ITeleportCooldownController
{
	event Action OnCooldownRestart;

	event Action OnTeleportAttemptStart;

	event Action OnTeleportAttemptEnd;

	event Action OnCooldownDeactivated;

	float GetCooldownTime();

	bool TeleportIsAllowed();

	void TeleportAttemptStarted();

	void TeleportAttemptEnded();
}
