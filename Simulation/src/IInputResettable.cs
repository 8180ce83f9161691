/// <summary>
/// Input component with a ResetInput call that takes no parameters.
/// </summary>
internal interface IInputResettable : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void ResetInput();
}
