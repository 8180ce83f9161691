/// <summary>
/// Input component told when the third option button is pressed.
/// </summary>
internal interface IThirdOptionInput : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void OnThirdOption();
}
