// The console host: runs the frames at real-time pace and executes the commands read from standard input.
using System.Collections.Concurrent;
using System.Diagnostics;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        var queue = new ConcurrentQueue<string>();
        bool eof = false;
        // Standard input is read on a background thread, so the frame loop keeps running while no
        // input arrives; eof is set once input ends.
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) queue.Enqueue(line);
            eof = true;
        }) { IsBackground = true };
        reader.Start();

        Host.Start();
        var clock = Stopwatch.StartNew();
        double frameTime = 0, waitUntil = 0;
        while (true)
        {
            // Commands run only after frame time has reached the last wait. A "wait s" here only
            // moves waitUntil forward. For example, at frameTime 2.0, "wait 0.5" holds back the
            // later commands until 2.5.
            while (frameTime >= waitUntil && queue.TryDequeue(out string line))
            {
                string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                if (w[0] == "quit") return 0;
                if (w[0] == "wait" && w.Length > 1 && double.TryParse(w[1], System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out double s))
                    waitUntil = frameTime + s;
                else
                {
                    Console.Out.Write(Host.Execute(line));
                    Console.Out.Flush();
                }
            }
            // The program ends once input is closed, every command has run and the last wait has
            // passed.
            if (eof && queue.IsEmpty && frameTime >= waitUntil) return 0;
            Engine.Step();
            frameTime += Engine.FrameStep;
            // The loop sleeps by however far frame time is ahead of the wall clock, which paces
            // frames at real time. When behind, frames run back to back without sleeping.
            double ahead = frameTime - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }
}
