/// <summary>
/// Cursor modes: locked, free, locked with no key input, or undefined.
/// </summary>
public enum Mode
{
	Lock,
	Free,
	LockNoKeyInput,
	undefined
}
