/*
 * Exception for anti-cheat validation. Its message is prefixed with CODE_ERROR, a red rich-text
 * tag, followed by an unhandled-exception or validation-failed label.
 */
using System;

public class ValidateEACException : Exception
{
	public ValidateEACException() : base(ValidateEACException.CODE_ERROR + "Validation EAC unhandled exception!")
	{
	}

	public ValidateEACException(string message) : base(ValidateEACException.CODE_ERROR + "Validation EAC failed --- " + message)
	{
	}

	public ValidateEACException(string message, Exception inner) : base(ValidateEACException.CODE_ERROR + "Validation EAC failed --- " + message, inner)
	{
	}

	/// <summary>
	/// A mutable static, so changing it alters the prefix of every exception created afterwards.
	/// </summary>
	public static string CODE_ERROR = "<color=red>";
}
