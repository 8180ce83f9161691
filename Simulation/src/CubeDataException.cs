using System;

/// <summary>
/// Thrown when the cube data the server sent is inconsistent.
/// </summary>
internal sealed class CubeDataException : Exception
{
    public CubeDataException(string message) : base(message)
    {
    }
}
