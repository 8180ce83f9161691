// The program's start: does the engine's part. Loads a scene (the log-in scene by default) through
// the engine stand-in and runs its frames, one per deltaTime of real time, until Application.Quit or
// the frame count of the setting HOST_FRAMES; the player's lines on the standard input (PlayerConsole) act on it.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        GameScenes.Hold();
        PlayerConsole.Start();
        int frames;
        if (!int.TryParse(Environment.GetEnvironmentVariable("HOST_FRAMES"), out frames)) frames = int.MaxValue;
        EngineHost.LoadScene(args.Length > 0 ? args[0] : "Login");
        Stopwatch clock = Stopwatch.StartNew();
        for (int frame = 1; frame <= frames && !EngineHost.HasQuit; frame++)
        {
            PlayerConsole.Apply();
            EngineHost.RunFrames(1);
            int ahead = (int)(frame * Time.deltaTime * 1000f - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        EngineHost.Shutdown();
        Console.WriteLine("{0} frames, {1} log lines, scene {2}", Time.frameCount, EngineHost.Log.Count, EngineHost.CurrentScene);
    }
}
