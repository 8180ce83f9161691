/// <summary>
/// Input component that receives InputEditingData through HandleEditingInput.
/// </summary>
internal interface BaseCubeComponent : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void HandleEditingInput(InputEditingData p0);
}
