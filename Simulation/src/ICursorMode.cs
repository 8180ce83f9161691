/*
 * Current cursor Mode, push and pop calls to change it, and an OnSwitch event.
 */
using System;

public interface ICursorMode
{
	event Action<Mode> OnSwitch;

	Mode currentMode { get; }

	void PushFreeMode();

	void PushNoKeyInputMode();

	void PopFreeMode();
}
