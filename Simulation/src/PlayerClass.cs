/// <summary>
/// The battle root registers one per battle as a legacy component (MainSimulation); no engine accepts it and no code reads a member of it.
/// </summary>
internal sealed class PlayerClass : Svelto.ES.Legacy.IComponent
{
}
