/*
 * Drives the game through PlayerRun with command strings and checks its printed output with
 * regular expressions. Start opens the new mode and runs two frames, Sweep moves the pointer
 * beside a ball over many frames, and Seconds pulls timings from the text. One test plays five
 * stages to the fanfare, one checks time-outs and the result buttons, one checks push direction
 * and effects, and one checks the scale and power buttons.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class BallGameTests
    {
        static readonly string[] Start = { "button Y_Btn", "button NewMode", "frames 2" };

        // The pointer runs up and down beside a ball (x: Red 667, Blue 440, Green 840) for 33 frames, pushing it towards a Needle wall.
        static IEnumerable<string> Sweep(int x)
        {
            // Each of the 33 steps moves the pointer to height 120 + (i % 11) * 20 and then runs
            // one frame, so the pointer covers 120 to 320 three times. At i = 12 the height is
            // 140.
            return Enumerable.Range(0, 33).SelectMany(i => new[] { "mouse " + x + " " + (120 + i % 11 * 20), "frames 1" });
        }

        static float[] Seconds(string output, string text)
        {
            // Captures the one-decimal seconds after the label, so "ClearTime: 12.3s" gives 12.3.
            // The invariant culture keeps the dot parsing on any locale.
            return Regex.Matches(output, text + @": (\d+\.\d)s").Cast<Match>().Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void FiveStagesOfBurstingBallsEndInTheFanfare()
        {
            var t = new PlayerRun().Open();
            // t is declared outside the using so that its output can still be read after it is
            // disposed.
            using (t)
            {
                t.Say(Start.Concat(new[] { "show" }).ToArray());
                for (int stage = 1; stage <= 5; stage++)
                {
                    // Sweeps the red ball, parks the pointer in the corner and waits two seconds,
                    // then sweeps blue and green.
                    t.Say(Sweep(667).Concat(new[] { "mouse 1 1", "seconds 2" }).Concat(Sweep(440)).Concat(Sweep(840)).Concat(new[] { "mouse 1 1" }).ToArray());
                    // Waits in 3-frame steps, at most 100 times, until Clear_SE and Fanfare
                    // together have sounded at least as many times as the stage number, so stage n
                    // waits for its own clear.
                    for (int i = 0; i < 100 && Regex.Matches(t.All.ToString(), "Clear_SE|Fanfare").Count < stage; i++) t.Say("frames 3");
                    t.Say("frames 10", "show", "show SmallBall(Clone):149", "show SmallBall(Clone):150", "button Next", "frames 1", "show Blue");
                }
            }
            var output = t.All.ToString();
            Assert.Contains("text TimeText: \"Time: 59.9s\"", output);
            Assert.Contains("[audio] GameManager: Float_SE", output);
            Assert.Equal(15, Regex.Matches(output, @"\[audio\] GameManager: Burst_SE").Count);
            Assert.Equal(5, Regex.Matches(output, "SmallBall\\(Clone\\) \\(tag").Count);
            Assert.Equal(5, Regex.Matches(output, "no active object named SmallBall").Count);
            Assert.Single(Regex.Matches(output, "Score: 0\""));
            Assert.Equal(5, Regex.Matches(output, "text ClearText: \"Clear!!\"").Count);
            Assert.Equal(5, Regex.Matches(output, @"canvas HeatMapCanvas \(order 20\): shown").Count);
            Assert.Equal(4, Regex.Matches(output, @"\[audio\] GameManager: Clear_SE").Count);
            Assert.Single(Regex.Matches(output, @"\[audio\] GameManager: Fanfare"));
            foreach (var n in new[] { "2/5\"", "3/5\"", "4/5\"", "5/5\"" }) Assert.Contains("text StageText: \"Stage: " + n, output);
            foreach (var s in new[] { "4.00", "3.50", "3.00", "2.50" }) Assert.Contains("scale (" + s + ", " + s, output);
            Assert.Contains("error: no active object named Next", output);
            var clear = Seconds(output, "ClearTime");
            var total = Seconds(output, "TotalTime");
            // Each stage's clear time should equal the rise in the total since the previous stage.
            // The 0.11 tolerance covers both values being rounded to a tenth.
            for (int i = 0; i < 5; i++) Assert.Equal(clear[i], total[i] - (i == 0 ? 0 : total[i - 1]), 0.11);
        }

        [Fact]
        public void TimeOutIsGameOverAndTheResultButtonsRestartGoBackAndEnd()
        {
            var run = new PlayerRun();
            // Three time-outs: the first ends with Restart, the second with Back, and the third,
            // after NewMode, with End.
            var over = run.Run(Start.Concat(new[] { "seconds 61", "show", "button Restart", "frames 1", "show", "seconds 61", "button Back", "frames 1", "show", "button NewMode", "seconds 61", "button End", "show" }).ToArray());
            Assert.Contains("text TimeText: \"Time: 0.0s\"", over);
            Assert.Single(Regex.Matches(over, "text ClearText: \"GameOver\""));
            Assert.DoesNotContain("image Next", over);
            Assert.Contains("text TimeText: \"Time: 60.0s\"", over);
            Assert.Equal(3, Regex.Matches(over, @"\[audio\] NewModeUI: Click_SE").Count);
            Assert.Single(Regex.Matches(over, "scene TitleScene"));
        }

        [Fact]
        public void PointingPushesByWhereItPointsAndShowsTheBallsEffect()
        {
            var output = new PlayerRun().Run(Start.Concat(new[] { "mouse 670 206", "frames 1", "show Red", "show Flame", "mouse 610 290", "frames 1", "show Red", "mouse 640 270", "frames 1", "show Red", "mouse 1 1", "frames 1", "show Flame" }).ToArray());
            var ways = Regex.Matches(output, "direction_LR=\"(.*)\", direction_UD=\"(.*)\",").Cast<Match>().Select(m => m.Groups[1] + " " + m.Groups[2]);
            Assert.Equal(new[] { "Left Up", "Right Down", "Null Null" }, ways);
            // vx takes the x velocity from each "show Red", in order.
            var vx = Regex.Matches(output, @"velocity=\(([-\d.]+),").Cast<Match>().Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
            Assert.True(vx[0] == 0 && vx[1] < 0 && vx[2] > 0, "pushed left, then right");
            Assert.Contains("Flame (tag", output);
            Assert.Contains("error: no active object named Flame", output);
        }

        [Fact]
        public void ScaleButtonsSizeTheNextBallsAndPowerButtonsChangeThePush()
        {
            var run = new PlayerRun();
            // For each power button, ten presses, then the pointer at 640, 215 for four frames.
            // The first vertical velocity shown is kept.
            var vy = new[] { "UpPower", "DownPower" }.Select(b => Regex.Match(run.Run(Start.Concat(Enumerable.Repeat("button " + b, 10)).Concat(new[] { "mouse 640 215", "frames 4", "show Red" }).ToArray()),
                @"velocity=\([-\d.]+, ([-\d.]+)").Groups[1].Value).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            Assert.True(vy[0] - vy[1] > 0.1, "more power, more lift");
            var sized = run.Run(Start.Concat(new[] { "button UpScale", "button UpScale", "button DownScale", "show Green", "seconds 61", "button Restart", "frames 1", "show Green" }).ToArray());
            Assert.Contains("scale (4.50, 4.50, 4.50)", sized);
            Assert.Contains("scale (4.60, 4.60, 4.60)", sized);
        }
    }
}
