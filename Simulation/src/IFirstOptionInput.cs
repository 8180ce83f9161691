/// <summary>
/// Input component told when the first option button is pressed.
/// </summary>
internal interface IFirstOptionInput : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void OnFirstOption();
}
