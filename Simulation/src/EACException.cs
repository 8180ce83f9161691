/*
 * Prefixes the given message with two strings looked up by number.
 */
using System;

public class EACException : Exception
{
	public static string CODE_ERROR = ResourceStrings.Lookup(-700111482);

	public EACException(string message) : base(CODE_ERROR + ResourceStrings.Lookup(-700111471) + message)
	{
	}
}
