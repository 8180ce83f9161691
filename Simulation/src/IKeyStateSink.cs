/// <summary>
/// An input component fed a map from Unity key codes to bool states.
/// </summary>
internal interface IKeyStateSink : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void UpdateKeyStates(System.Collections.Generic.Dictionary<UnityEngine.KeyCode, bool> keyStates);
}
