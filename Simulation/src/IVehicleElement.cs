/// <summary>
/// Marks a cube that moves its vehicle along the ground or through the air.
/// </summary>
public interface IVehicleElement
{
}
