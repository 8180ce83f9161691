using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// The values of a database object or array, looked up by key hash.
	/// </summary>
	public class HashAccessedDictionary<K, V> : Dictionary<K, V>
	{
		public HashAccessedDictionary(IDictionary<K, V> values) : base(values)
		{
		}
	}
}
