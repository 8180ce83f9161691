/// <summary>
/// An input component through which callers add and remove InputCharacterData listeners.
/// </summary>
internal interface IInputCharacterSource : InputComponentBase, IInputComponent, Svelto.ES.Legacy.IComponent
{
	void AddCharacterInputListener(System.Action<InputCharacterData> listener);
	void RemoveCharacterInputListener(System.Action<InputCharacterData> listener);
}
