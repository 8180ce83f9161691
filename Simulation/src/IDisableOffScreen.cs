/// <summary>
/// Marks a behaviour that may be switched off while its machine is not visible.
/// </summary>
public interface IDisableOffScreen
{
}
