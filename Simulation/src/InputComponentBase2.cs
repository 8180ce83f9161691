/// <summary>
/// Input component whose input is switched on or off by a boolean.
/// </summary>
internal interface InputComponentBase2 : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void OnToggle(bool p0);
}
