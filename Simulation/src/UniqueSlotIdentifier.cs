/*
 * Identifies a slot by a blueprint id and an instance id, both unsigned, and compares by value.
 * ToString joins the two ids with an underscore, and the string constructor parses that form back.
 * Serialise and DeSerialise use a fixed layout of two uints for network messages.
 */
using System;

public class UniqueSlotIdentifier : IEquatable<UniqueSlotIdentifier>, UniqueSlotSerialiser
{
	public bool Equals(UniqueSlotIdentifier other)
	{
		return other != null && other.smartFoxBlueprintId == this.smartFoxBlueprintId && other.blueprintInstanceId == this.blueprintInstanceId;
	}

	public override bool Equals(object obj)
	{
		UniqueSlotIdentifier uniqueSlotIdentifier = obj as UniqueSlotIdentifier;
		return uniqueSlotIdentifier != null && this.smartFoxBlueprintId == uniqueSlotIdentifier.smartFoxBlueprintId && this.blueprintInstanceId == uniqueSlotIdentifier.blueprintInstanceId;
	}

	public override int GetHashCode()
	{
		// The hash uses only blueprintInstanceId, so equal identifiers still hash equally. Values
		// below 2147483647 map to themselves, and larger ones map to the negated excess:
		// 2147483650 hashes to -3, and 2147483647 hashes to 0.
		if (this.blueprintInstanceId >= 2147483647u)
		{
			return unchecked(-(int)(this.blueprintInstanceId - 2147483647u));
		}
		return Convert.ToInt32(this.blueprintInstanceId);
	}

	public override string ToString()
	{
		// Example: ids 12 and 345 give "12_345".
		return this.smartFoxBlueprintId + "_" + this.blueprintInstanceId;
	}

	public void Serialise(SimpleMessageWriter buffer)
	{
		// Written in the same order DeSerialise reads them, blueprint id first; both sides must
		// keep this order.
		buffer.WriteUInt(this.smartFoxBlueprintId);
		buffer.WriteUInt(this.blueprintInstanceId);
	}

	public void DeSerialise(SimpleMessageReader buffer)
	{
		this.smartFoxBlueprintId = buffer.ReadUInt();
		this.blueprintInstanceId = buffer.ReadUInt();
	}

	public UniqueSlotIdentifier()
	{
	}

	/// <summary>
	/// Copies both ids, so later changes to toCopy leave this instance unchanged.
	/// </summary>
	public UniqueSlotIdentifier(UniqueSlotIdentifier toCopy)
	{
		this.smartFoxBlueprintId = toCopy.smartFoxBlueprintId;
		this.blueprintInstanceId = toCopy.blueprintInstanceId;
	}

	public UniqueSlotIdentifier(uint smartFoxBlueprintId, uint blueprintInstanceId)
	{
		this.smartFoxBlueprintId = smartFoxBlueprintId;
		this.blueprintInstanceId = blueprintInstanceId;
	}

	public UniqueSlotIdentifier(string stringRep)
	{
		// Expects the ToString form. A string without an underscore makes array[1] throw, and a
		// non-numeric part makes uint.Parse throw.
		string[] array = stringRep.Split(new char[]
		{
			'_'
		});
		this.smartFoxBlueprintId = uint.Parse(array[0]);
		this.blueprintInstanceId = uint.Parse(array[1]);
	}

	private uint smartFoxBlueprintId;

	private uint blueprintInstanceId;
}
