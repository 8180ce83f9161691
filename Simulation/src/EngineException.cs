/*
 * Exception whose message is a looked-up resource string with the given message appended.
 */
using System;

internal sealed class EngineException : Exception
{
	public EngineException(string message)
		: base(string.Concat(ResourceStrings.Lookup(-700119324), message))
	{
	}
}
