/// <summary>
/// Marks a component that takes part of the player's input.
/// </summary>
public interface IInputComponent
{
}
