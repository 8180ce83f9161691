/// <summary>
/// Static in-memory log that keeps only the newest 20 messages. Print appends and trims, and
/// GetData gives callers a read-only view of the list, which EdsConsoleRender draws.
/// </summary>
public static class EdsConsole
{
    private static System.Collections.Generic.List<string> _messages;

    public static System.Collections.ObjectModel.ReadOnlyCollection<string> GetData()
    {
        return EdsConsole._messages.AsReadOnly();
    }

    public static void Print(string message)
    {

        EdsConsole._messages.Add(message);

        if (EdsConsole._messages.Count <= 20)
        {
            return;
        }

        // Drops the oldest entries first: with 23 messages, the first 3 are removed.
        EdsConsole._messages.RemoveRange(0, EdsConsole._messages.Count - 20);
        return;
    }

    static EdsConsole()
    {
        EdsConsole._messages = new System.Collections.Generic.List<string>();
        return;
    }
}
