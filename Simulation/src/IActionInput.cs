/// <summary>
/// Input component told when the action button is pressed.
/// </summary>
internal interface IActionInput : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void OnAction();
}
