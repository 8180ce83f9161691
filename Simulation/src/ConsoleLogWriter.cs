/*
 * Redirects standard console output into a rotating set of numbered log files. Initialize first
 * reads an optional path prefix from the command line, then swaps Console.Out for a new file
 * writer. Close flushes and closes that writer and restores the earlier output, so it relies on
 * Initialize having run.
 */
using System.IO;

internal static class ConsoleLogWriter
{

    static System.IO.StreamWriter logWriter;

    static System.IO.TextWriter originalOut;

    static string logPathPrefix = ResourceStrings.Lookup(-700110099);

    internal static void Initialize()
    {
        ReadLogPathArgument(ref logPathPrefix);
        RedirectConsole();
    }

    internal static void Close()
    {
        logWriter.Flush();
        logWriter.Close();
        System.Console.SetOut(originalOut);
    }

    internal static void Flush()
    {
        logWriter.Flush();
    }

    static void RedirectConsole()
    {
        originalOut = System.Console.Out;
        logWriter = System.IO.File.CreateText(GetNextLogFile());
        System.Console.SetOut(logWriter);
    }

    /// <summary>
    /// The path is the argument right after the matching flag. If the flag is absent or is the last
    /// argument, path keeps its default.
    /// </summary>
    static void ReadLogPathArgument(ref string path)
    {
        bool found = false;
        string[] args = System.Environment.GetCommandLineArgs();
        for (int i = 0; i < args.Length; i++)
        {
            if (found)
            {
                path = args[i];
                return;
            }

            if (args[i].CompareTo(ResourceStrings.Lookup(-700110115)) == 0)
            {
                found = true;
            }
        }
    }

    /// <summary>
    /// Picks the first free index from 0 to 10 and deletes the file at (index + 1) % 11. For
    /// example, with files 0 to 3 present it returns file 4 and deletes 5. If all eleven exist,
    /// index ends at 11, file 1 is deleted and the name for 11 is returned.
    /// </summary>
    static string GetNextLogFile()
    {
        int index = 0;
        for(;index < 11; index++)
        {
            if(!System.IO.File.Exists(GetLogFileName(index)))
            {
                break;
            }
        }

        int nextIndex = (index + 1) % 11;

        string nextFile = GetLogFileName(nextIndex);
        if(System.IO.File.Exists(nextFile))
        {
            System.IO.File.Delete(nextFile);
        }

        return GetLogFileName(index);
    }

    static string GetLogFileName(int index)
    {
        return logPathPrefix + index + ResourceStrings.Lookup(-700110282);
    }

}
