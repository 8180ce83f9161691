/*
 * Serialization choice: XML is 0 and Binary is 1, by declared order.
 */
namespace Serialization
{
	public enum SerializationType
	{
		XML,
		Binary
	}
}
