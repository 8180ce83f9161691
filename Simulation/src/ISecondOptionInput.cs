/// <summary>
/// Input component told when the second option button is pressed.
/// </summary>
internal interface ISecondOptionInput : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void OnSecondOption();
}
