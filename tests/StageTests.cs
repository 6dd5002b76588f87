/*
 * Checks stage play: grid sizes, scoring as blocks are knocked, the clear with its timer, music,
 * buttons, fireworks and heat map, hinged blocks, title bricks and fallen blocks. Mouse maps a
 * block's front-face point to pointer pixels, and ClearEasy builds the commands that knock every
 * easy block. The Session tests read positions with Y before pointing.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class StageTests
    {
        // MainScene's camera at (19.2, -2.8, -25), fov 60, 1280x720: the pointer over a block's front face.
        internal static string Mouse(double x, double y)
        {
            // At about 25.2 pixels a unit, Mouse(10.7, -5.8) gives 640 - 8.5k and 360 - 3k, which
            // truncate to mouse 425 284.
            double k = 360 / 24.7 / Math.Tan(Math.PI / 6);
            return "mouse " + (int)(640 + (x - 19.2) * k) + " " + (int)(360 + (y + 2.8) * k);
        }

        internal static string MouseOn(string show)
        {
            var m = Regex.Match(show, @"on screen \(([-\d.]+), ([-\d.]+)\)");
            return "mouse " + m.Groups[1] + " " + m.Groups[2];
        }

        internal static string Bottom(PlayerRun.Session p)
        {
            // Asks for clone 0, 1, 2 and on until one stands below y -5, on the bottom row.
            for (int k = 0; ; k++) if (Y(p.Say("show Cube_easy(Clone):" + k)) < -5) return "Cube_easy(Clone):" + k;
        }

        /// <summary>
        /// Reads the second number of the first position, with the invariant culture so a dot is
        /// always the decimal mark.
        /// </summary>
        internal static float Y(string show) { return float.Parse(Regex.Match(show, @"position \([-\d.]+, ([-\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture); }

        // Stage 0, bottom row first so no knocked block lands on a standing one; 1.2 s a cell outlasts a hinge's 50 steps.
        internal static string[] ClearEasy(params string[] after)
        {
            return new[] { "button Y_Btn", "button Stage_Easy", "frames 2", "show" }
                .Concat(Enumerable.Range(0, 45).SelectMany(n => new[] { Mouse(n % 9 * 2.1 + 10.7, 1.4 - 1.8 * (4 - n / 9)), "seconds 1.2" }))
                .Concat(after).ToArray();
        }

        [Fact]
        public void StagesBuildTheirGridsAndTheTimeStopsWhenEveryBlockIsDown()
        {
            var run = new PlayerRun();
            var sizes = run.Run("button Y_Btn", "button Stage_Normal", "frames 2", "show", "key Alpha3", "frames 2", "show");
            Assert.Contains("text StageScore: \"0/136\"", sizes);
            Assert.Contains("text StageScore: \"0/360\"", sizes);
            // The licence was accepted by the run above, so ClearEasy's first command is dropped.
            var output = run.Run(ClearEasy("show", "seconds 1", "show", "show Wall1").Skip(1).ToArray());
            Assert.Contains("text StageScore: \"0/45\"", output);
            Assert.Contains("text StageScore: \"45/45\"", output);
            Assert.Equal(45, Regex.Matches(output, @"\[audio\] MouseHit: Hit_SE").Count);
            var times = Regex.Matches(output, "text TimeText: \"(.*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            // 45 cells at 1.2 s take 54 s, so the clock must pass 45, and the reading a second
            // later must be unchanged.
            Assert.True(float.Parse(times[1].TrimEnd('s')) > 45, "the time ran while blocks stood");
            Assert.Equal(times[1], times[2]);
            Assert.Contains("text LastTime: \"\"", output);
            Assert.Contains("text LastTime: \"" + times[2] + "\"", output);
            Assert.True(Y(output.Substring(output.IndexOf("Wall1 ("))) < 0, "the top wall fell");
        }

        [Fact]
        public void AClearedStagePlaysItsMusicShowsButtonsAndFireworksTiltsTheWallAndMakesOneHeatMap()
        {
            var output = new PlayerRun().Run(ClearEasy(new[] { "seconds 3", "show", "show Wall", "show Firework1" }
                .Concat(Enumerable.Range(2, 5).Select(i => "show Firework" + i)).ToArray()));
            // The split gives one piece per show: shows[1] is before any hit, and the last is
            // after the clear.
            var shows = output.Split(new[] { "scene MainScene" }, StringSplitOptions.None);
            Assert.DoesNotContain("Btn_Title", shows[1]);
            foreach (var button in new[] { "Title", "Restart", "Exit" }) Assert.Contains("image Btn_" + button, shows.Last());
            Assert.Single(Regex.Matches(output, @"\[audio\] BGM: Clear_BGM"));
            Assert.Equal(6, Regex.Matches(output, "ParticleSystem: .*isPlaying=True").Count);
            Assert.True(Y(output.Substring(output.IndexOf("Firework1 ("))) > -8, "the fireworks rise");
            var tilt = float.Parse(Regex.Match(output, @"Wall \(.*\n.*rotation \(([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(tilt, 325, 330);
            // One bmp1:: line means the clear made its heat map once.
            Assert.Single(Regex.Matches(output, "bmp1::"));
        }

        [Fact]
        public void StandAloneStagesCountTheirBlocks()
        {
            var output = new PlayerRun().Run("button Y_Btn", "load EasyStage", "frames 2", "show", Mouse(10.7, 1.4), "seconds 1.2", "show",
                "mouse 5 5", "load HardStage", "frames 2", "show", Mouse(10, 1.4), "seconds 1.2", "show");
            foreach (var count in new[] { "0/45", "1/45", "0/360", "1/360" }) Assert.Contains("text ClearNum: \"" + count + "\"", output);
            Assert.Equal(2, Regex.Matches(output, "Hit_SE").Count);
        }

        [Fact]
        public void HingedBlocksScoreOnceAtTheirStepAndKnockedBlocksNeverScoreAgain()
        {
            using (var p = new PlayerRun().Open())
            {
                p.Say("button Y_Btn", "button Stage_Normal", "frames 2");
                Hinged(p, "Cube_cylin(Clone)", 50);
                p.Say("key Alpha3", "frames 2");
                Hinged(p, "Cube_cylin_hard(Clone)", 30);
                // One hinged block has already scored, so knocking Cube_hard(Clone):3 brings the
                // score to 2/360 with one hit sound.
                var knocked = p.Say(MouseOn(p.Say("show Cube_hard(Clone):3")), "seconds 1", "show StageScore");
                Assert.Contains("text=\"2/360\"", knocked);
                Assert.Single(Regex.Matches(knocked, "Hit_SE"));
            }
        }

        static void Hinged(PlayerRun.Session p, string block, int steps)
        {
            var before = p.Say("show " + block);
            var log = new StringBuilder(p.Say(MouseOn(before)));
            int count = 0;
            // Runs single frames until break_count passes steps by 10, at most 60; the score must
            // read 0 below steps and 1 from then on.
            for (int f = 0; f < 60 && count < steps + 10; f++)
            {
                var o = p.Say("frames 1", "show " + block, "show StageScore");
                log.Append(o);
                count = int.Parse(Regex.Match(o, @"break_count=(\d+)").Groups[1].Value);
                Assert.Contains("text=\"" + (count < steps ? 0 : 1) + "/", o);
            }
            Assert.True(count > steps, block + " was pointed at " + count + " steps");
            Assert.Single(Regex.Matches(log.ToString(), "Hit_SE"));
            var after = p.Say("mouse 5 5", "seconds 1", "show " + block);
            Assert.Contains("broken=True", after);
            Assert.True(Y(after) < Y(before), block + " fell");
        }

        [Fact]
        public void PointedTitleBricksAnimateAndAPointedFallenBlockIsLifted()
        {
            using (var p = new PlayerRun().Open())
            {
                // Only the pointed brick gets the BrickAnimation trigger, while Brick4 has none.
                var bricks = p.Say("button Y_Btn", MouseOn(p.Say("show Brick0")), "frames 1", "show Brick0", "show Brick4");
                Assert.Contains("triggers=[\"BrickAnimation\"", bricks);
                Assert.Contains("triggers=[]", bricks);
                p.Say("button Stage_Easy", "frames 2");
                var block = Bottom(p);
                p.Say(MouseOn(p.Say("show " + block)), "seconds 1");
                // A fallen bottom block rises above -7 while pointed at and drops below -10 within
                // 2 s of being left.
                Assert.True(Y(p.Say("show " + block)) > -7, "lifted while pointed at");
                Assert.True(Y(p.Say("mouse 5 5", "seconds 2", "show " + block)) < -10, "fell once left");
            }
        }
    }
}
