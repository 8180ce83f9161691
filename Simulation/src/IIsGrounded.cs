/// <summary>
/// Read-write flag for whether the object is on the ground.
/// </summary>
public interface IIsGrounded
{
	bool isGrounded { get; set; }
}
