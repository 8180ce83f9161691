/*
 * Holds a public map from resource name to raw bytes.
 */
using System.Collections.Generic;

class ResourceDictionaryHolder
{
	public IDictionary<string, byte[]> ResourcesByName;
}
