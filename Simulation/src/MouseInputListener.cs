/// <summary>
/// Input component that receives InputMouseData through HandleMouseInput.
/// </summary>
internal interface MouseInputListener : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void HandleMouseInput(InputMouseData p0);
}
