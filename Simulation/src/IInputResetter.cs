/// <summary>
/// An input component that can reset its input.
/// </summary>
internal interface IInputResetter : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void ResetInput();
}
