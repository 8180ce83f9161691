/// <summary>
/// Input component with an Activate call that takes no parameters.
/// </summary>
internal interface IInputActivatable : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void Activate();
}
