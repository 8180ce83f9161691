/// <summary>
/// Input component whose ProcessInput call takes no data and returns nothing.
/// </summary>
internal interface IInputListener2 : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void ProcessInput();
}
