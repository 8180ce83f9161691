/*
 * Logging hook whose calls are omitted unless the DEBUG symbol is defined.
 */
using System.Diagnostics;

sealed class DebugLog
{
    [Conditional("DEBUG")]
    public static void LogDebug(string message)
    {
    }
}
