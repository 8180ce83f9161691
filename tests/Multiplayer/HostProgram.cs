using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.Multiplayer
{
    // A program of its own (the host's build, run as `dotnet Host.dll`) on the test's stand-in servers, with its own
    // data folder: the player's lines go to its standard input, and what it prints is kept.
    sealed class HostProgram : IDisposable
    {
        readonly Process process;
        // the program's folder: its data folder, and the files the game's storage names beside it
        readonly string folder = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
        readonly List<string> output = new List<string>();
        // the first kept line that Printed and Output look at
        int from;

        public HostProgram()
        {
            Directory.CreateDirectory(folder);
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(typeof(GameScenes).Assembly.Location);
            start.Environment["GAME_DATA_DIR"] = Path.Combine(folder, "data");
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            process.ErrorDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public void Dispose()
        {
            try { process.Kill(true); } catch (InvalidOperationException) { }
            process.WaitForExit(10000);
            process.Dispose();
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        // the player's line
        public void Say(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        // whether the program printed a line with the text, within the time
        public bool Printed(string text, float seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            do
            {
                lock (output) if (output.FindIndex(from, l => l.Contains(text)) >= 0) return true;
                Thread.Sleep(100);
            } while (clock.Elapsed.TotalSeconds < seconds && !process.HasExited);
            lock (output) return output.FindIndex(from, l => l.Contains(text)) >= 0;
        }

        // what the program printed so far is left out of Printed and Output from now on
        public void Mark()
        {
            lock (output) from = output.Count;
        }

        // the player's lines, said again every so many seconds until the program prints the text
        public void Until(string lines, string text, float seconds, float every = 1)
        {
            Stopwatch clock = Stopwatch.StartNew();
            do Say(lines);
            while (!Printed(text, every) && clock.Elapsed.TotalSeconds < seconds);
            Assert.True(Printed(text, 0), "no \"" + text + "\" after \"" + lines + "\":\n" + Output());
        }

        public string Output()
        {
            lock (output) return string.Join("\n", output.GetRange(from, output.Count - from));
        }
    }
}
