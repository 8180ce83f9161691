using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Fans character input out to the registered handlers.
/// </summary>
internal sealed class CharacterInputHandler : InputComponentBase, IInputListener, IInputComponent, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// The empty delegate means HandleCharacterInput needs no null check.
	/// </summary>
	Action<InputCharacterData> _onCharacterInput = delegate { };

	/// <summary>
	/// Synchronized locks the instance so concurrent subscribe calls don't lose a handler.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCharacterListener(Action<InputCharacterData> handler)
	{
		_onCharacterInput += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCharacterListener(Action<InputCharacterData> handler)
	{
		_onCharacterInput -= handler;
	}

	public void HandleCharacterInput(InputCharacterData data)
	{
		// Invoked outside the lock; handlers run on the caller's thread.
		_onCharacterInput(data);
	}
}
