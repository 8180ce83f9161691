/// <summary>
/// Input component with an OnInputFinished callback that takes no data.
/// </summary>
internal interface IInputFinishHandler : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void OnInputFinished();
}
