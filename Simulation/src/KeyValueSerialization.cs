/*
 * Serializable pair of public key and value fields of any two types.
 */
using System;

[Serializable]
public struct KeyValueSerialization<TKey, TVal>
{
	public TKey Key;

	public TVal Value;
}
