/// <summary>
/// Input component with an Acknowledge call that takes no parameters.
/// </summary>
internal interface IInputAcknowledger : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void Acknowledge();
}
