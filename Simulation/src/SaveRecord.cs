/*
 * Holds a name and a timestamp as plain public fields.
 */
using System;

internal sealed class SaveRecord
{
	public String Name;
	public DateTime Timestamp;
}
