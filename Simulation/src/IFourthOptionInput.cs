/// <summary>
/// Input component told when the fourth option button is pressed.
/// </summary>
internal interface IFourthOptionInput : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void OnFourthOption();
}
