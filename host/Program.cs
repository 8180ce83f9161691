// The program's start: does the engine's part. Loads a scene (the log-in scene by default) through
// the engine stand-in and runs its frames.
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
