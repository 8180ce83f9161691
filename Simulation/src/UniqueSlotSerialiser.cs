/// <summary>
/// Serialises through SimpleMessageWriter and reads back through SimpleMessageReader in the same
/// order.
/// </summary>
public interface UniqueSlotSerialiser
{
	void Serialise(SimpleMessageWriter p0);

	void DeSerialise(SimpleMessageReader p0);
}
