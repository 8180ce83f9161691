/*
 * Passes character input to a multicast delegate of listeners that can be added and removed while
 * input is being delivered.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class CharacterInput : InputComponentBase, IInputCharacterRelay, IInputComponent, Svelto.ES.Legacy.IComponent
{
	private Action<InputCharacterData> characterInputListeners;

	/// <summary>
	/// Synchronized locks on this instance, so concurrent add and remove calls cannot lose each
	/// other's change to the delegate.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCharacterInputListener(Action<InputCharacterData> listener)
	{
		this.characterInputListeners += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCharacterInputListener(Action<InputCharacterData> listener)
	{
		this.characterInputListeners -= listener;
	}

	public void HandleCharacterInput(InputCharacterData data)
	{
		// Does nothing when no listener is registered, since the delegate is then
		// null.
		Action<InputCharacterData> listeners = this.characterInputListeners;
		if (listeners != null)
		{
			listeners(data);
		}
	}
}
