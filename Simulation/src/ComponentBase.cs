/// <summary>
/// Component told when the alignment rectifier starts and when it ends.
/// </summary>
internal interface ComponentBase : Svelto.ES.Legacy.IComponent
{
    void AlignmentRectifierStarted();

    void AlignmentRectifierEnded();
}
