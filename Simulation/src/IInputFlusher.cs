/// <summary>
/// An input component with a single Flush operation.
/// </summary>
internal interface IInputFlusher : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void Flush();
}
