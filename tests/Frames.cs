using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

// Runs the engine's frames at the pace of real time, as the host does, so that the game's own time-outs
// measure what the stand-in servers really take.
static class Frames
{
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int frame = 1; frame * Time.deltaTime <= seconds; frame++)
        {
            if (condition()) return true;
            EngineHost.RunFrames(1);
            int ahead = (int)(frame * Time.deltaTime * 1000f - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        return condition();
    }
}
