/*
 * Exception type constructed from a Unity WWW instance.
 */
using System;
using UnityEngine;

class WwwLoadException : Exception
{
	public WwwLoadException(WWW www)
	{
	}
}
