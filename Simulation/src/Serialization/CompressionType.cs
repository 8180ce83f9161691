/*
 * Compression choice. None is 2, not 0, so default(CompressionType) is BZip.
 */
namespace Serialization
{
	public enum CompressionType
	{
		BZip,
		GZip,
		None
	}
}
