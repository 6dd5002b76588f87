// A plain stand-in for the gaze-mouse helper program that Exe_Awake starts: not the real helper,
// and no eye tracker. It prints "StartUp"; "mouse_on" (answered "0") starts reports of a simulated
// gaze point going round a circle about the centre of a 1280x720 screen, N lines a second (N is the
// first argument); "mouse_off" (answered "1") stops them; "exit" or the end of input ends it.
// A report line is MARKER@EyeToScreen@X@Y, in pixels from the top left, where MARKER is this
// program's own name (the word Exe_Awake looks for).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

static class GazeMouseHelper
{
    const double CentreX = 640, CentreY = 360, Radius = 200, SecondsPerTurn = 4;

    static readonly object Gate = new object();
    static bool reporting;

    static void Main(string[] args)
    {
        int perSecond = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        string marker = typeof(GazeMouseHelper).Assembly.GetName().Name;
        var output = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
        var clock = Stopwatch.StartNew();

        var reporter = new Thread(() =>
        {
            while (true)
            {
                Thread.Sleep(1000 / perSecond);
                lock (Gate)
                {
                    if (!reporting) continue;
                    double angle = 2 * Math.PI * clock.Elapsed.TotalSeconds / SecondsPerTurn;
                    long x = (long)Math.Round(CentreX + Radius * Math.Cos(angle));
                    long y = (long)Math.Round(CentreY + Radius * Math.Sin(angle));
                    output.WriteLine(string.Format(CultureInfo.InvariantCulture,
                        "{0}@EyeToScreen@{1}@{2}", marker, x, y));
                }
            }
        }) { IsBackground = true };

        output.WriteLine("StartUp");
        reporter.Start();

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "exit") break;
            lock (Gate)
            {
                if (line == "mouse_on") { output.WriteLine("0"); reporting = true; }
                else if (line == "mouse_off") { output.WriteLine("1"); reporting = false; }
            }
        }
    }
}
