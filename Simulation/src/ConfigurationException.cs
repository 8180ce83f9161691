/*
 * A sealed exception that carries only the message given to its constructor.
 */
using System;

sealed class ConfigurationException : Exception
{
	public ConfigurationException(string message) : base(message)
	{
	}
}
