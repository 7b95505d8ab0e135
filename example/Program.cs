// The start: does the engine's part (boot scene, scenes, frames at 30 per second; see Scenes.cs) and reads the
// host's input from standard input, one command a line:
//   click <button>   press <input> / release <input>   move <object> <x> <y>   wait <seconds>   look   quit
// With input from a file or pipe, commands run in order and frames run during `wait` (echoed as "> command");
// at a terminal the frames run on while you type.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        Scenes.Start(Path.Combine(AppContext.BaseDirectory, "Resources"), args.Length > 0 ? args[0] : "save");

        bool piped = Console.IsInputRedirected;
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string l; (l = Console.ReadLine()) != null;) lines.Add(l);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        long frames = 0;
        int waitFrames = 0;
        while (!Host.QuitRequested)
        {
            if (waitFrames == 0)
            {
                string line = null;
                if (piped ? !lines.TryTake(out line, Timeout.Infinite) : !lines.TryTake(out line) && lines.IsCompleted) break;
                if (line != null)
                {
                    if (piped && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
                    if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), ref waitFrames)) break;
                    continue;
                }
            }
            Host.Step(FrameTime);
            if (waitFrames > 0) waitFrames--;
            var ahead = TimeSpan.FromSeconds(++frames * FrameTime) - clock.Elapsed;
            if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
        }
        return 0;
    }

    // One command; false to stop.
    static bool Run(string[] w, ref int waitFrames)
    {
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        string arg = w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : null;
        bool ok = true;
        switch (w[0])
        {
            case "quit": return false;
            case "look": Console.Write(Scenes.Look()); break;
            case "click": ok = arg != null && Scenes.Click(arg); break;
            case "press": ok = arg != null && Scenes.Press(arg); break;
            case "release": ok = arg != null && Scenes.Release(arg); break;
            case "wait":
                ok = w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s) && s > 0;
                if (ok) waitFrames = Math.Max(1, (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / FrameTime));
                break;
            case "move":
                ok = w.Length == 4 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                     && float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var y) && Scenes.Move(w[1], x, y);
                break;
            default: ok = false; break;
        }
        if (!ok) Console.Error.WriteLine("? " + string.Join(" ", w));
        return true;
    }
}
