/*
 * Checks gaze input from the helper process the Player starts. The helper's replies move the
 * on-screen marker, X and GazeButton toggle gaze, and the marker switch and icon persist between
 * runs. Tests that need the helper's replies keep one Player open as a Session and poll with Wait,
 * since those replies arrive on their own. The dwell test checks that pointed-at buttons act only
 * after a rest.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class GazeTests
    {
        /// <summary>
        /// Prefixes of the colour text printed for GazeButton: White while gaze is on, Grey while
        /// it is off, as the toggles below show.
        /// </summary>
        const string White = "color=RGBA(1.000, 1.000, 1.000", Grey = "color=RGBA(0.300, 0.300, 0.300";

        [Fact]
        public void HelperStartsOnceTogglesGazeAndItsPointsMoveTheMarker()
        {
            var t = new PlayerRun().Open();
            using (t)
            {
                // Runs frames until the helper's reply 1 has been printed twice, before any input
                // is typed.
                t.Wait("args.Data: 1\n", 2);
                t.Say("button Y_Btn", "key X");
                t.Wait("@EyeToScreen@");
                var on = t.Say("frames 1", "show GazeMarkerIcon");
                var m = Regex.Match(on, @"GazeMarkerIcon \(.*\n  position \((\d+)\.00, (\d+)\.00");
                // The marker's x is the sent x, and its y is flipped on the 720-pixel height, so a
                // sent y of 500 places it at 220.
                Assert.Contains("@EyeToScreen@" + m.Groups[1] + "@" + (720 - int.Parse(m.Groups[2].Value)) + "\n", t.All.ToString());
                Assert.Contains(White, t.Say("show GazeButton"));
                Assert.Contains(White, t.Say("button Stage_Easy", "frames 2", "show GazeButton"));
                Assert.Contains(Grey, t.Say("key X", "show GazeButton"));
                // Gaze is turned on, then T and NewMode load the ball game; the state must carry
                // into it without an Exe_Awake exception.
                var ballGame = t.Say("key X", "key T", "frames 2", "button NewMode", "frames 3", "show GazeButton");
                ballGame = ballGame.Substring(ballGame.IndexOf("Scenes: Replaced, New_Mode"));
                Assert.Contains(White, ballGame);
                Assert.DoesNotContain("at Exe_Awake", ballGame);
                Assert.Contains(Grey, t.Say("button GazeButton", "show GazeButton"));
                Assert.Contains(White, t.Say("button GazeButton", "show GazeButton"));
                Assert.Contains(Grey, t.Say("key Return", "frames 1", "key Return", "frames 1", "key X", "show GazeButton"));
                Assert.Contains(White, t.Say("key X", "show GazeButton"));
            }
            Assert.DoesNotContain("at Exe_Awake", t.All.ToString());
            // StartUp printed once means the helper was started only once across all the scene
            // changes.
            Assert.Single(Regex.Matches(t.All.ToString(), "args.Data: StartUp"));
        }

        [Fact]
        public void HelperRecordsAreSplitTruncatedAndFlippedAndQuitSendsExit()
        {
            var run = new PlayerRun();
            var helper = run.PathOf("EyeMoTMouse/EyeMoTMouse.exe");
            // Written here, then copied by another process: a file this process has held open for
            // writing may still be open in a Player started meanwhile, and could not be run.
            File.WriteAllText(helper + ".sh", "#!/bin/sh\necho StartUp\nwhile read l; do echo $l >> said.txt; case $l in mouse_off) echo 1;; mouse_on) " +
                "echo 'EyeMoTMouse@EyeToScreen@100.9@200.5#EyeMoTMouse@HeadPos@1#EyeMoTMouse@EyeToScreen@300.7@500.2';; exit) exit;; esac; done\n");
            // install copies the script with mode 755, so the helper path can be executed.
            Process.Start("install", "-m 755 \"" + helper + ".sh\" \"" + helper + "\"").WaitForExit();
            using (var t = run.Open())
            {
                t.Wait("args.Data: 1\n", 2);
                t.Say("button Y_Btn", "key X");
                t.Wait("@EyeToScreen@");
                Assert.Contains("position (300.00, 220.00, 0.00)", t.Say("frames 1", "show GazeMarkerIcon"));
            }
            // The two start-up mouse_off lines, the mouse_on sent when X turned gaze on, then exit
            // once disposing closed the Player's input.
            Assert.Equal(new[] { "mouse_off", "mouse_off", "mouse_on", "exit" }, File.ReadAllLines(run.PathOf("said.txt")));
        }

        [Fact]
        public void MarkerSwitchAndIconAreSavedAndRestored()
        {
            var run = new PlayerRun();
            Assert.Contains("canvas GazeMarkerCanvas (order 200): hidden", run.Run("button Y_Btn", "show"));
            var on = run.Run("key Z", "button Option", "button Icon1", "show");
            Assert.Contains("canvas GazeMarkerCanvas (order 200): shown", on);
            Assert.Contains("image GazeMarkerIcon: sprite Ring", on);
            Assert.Contains("image Icon0: no sprite, colour RGBA(0.300", on);
            // A new run restores the switch as 1 and the chosen Icon1, white at 130 size. Setting
            // the switch to 0 shows OFF, and the next run starts hidden.
            var again = run.Run("button Option", "show", "show GazeMarkerIcon", "choose GazeViewSwitch 0", "show");
            Assert.Contains("slider GazeViewSwitch: 1", again);
            Assert.Contains("text GazeViewState: \"ON\"", again);
            Assert.Contains("image Icon1: no sprite, colour RGBA(1.000", again);
            Assert.Contains("size (130.00, 130.00)", again);
            Assert.Contains("text GazeViewState: \"OFF\"", again);
            Assert.Contains("canvas GazeMarkerCanvas (order 200): hidden", run.Run("show"));
            run.Run("button Stage_Easy", "key Z");
            Assert.Contains("canvas GazeMarkerCanvas (order 200): shown", run.Run("show"));
        }

        [Fact]
        public void DwellAndEyeButtonsActAfterTheirRest()
        {
            var run = new PlayerRun().Accepted();
            // Leaving resets the rest: after 1 s, a leave, then 1.4 s, the canvas is still hidden;
            // 0.2 s more opens OptionCanvas, which then covers Stage_Easy.
            var dwell = run.Run("enter Option", "seconds 1", "exit Option", "frames 1", "enter Option", "seconds 1.4", "show", "seconds 0.2", "show", "button Stage_Easy");
            Assert.Contains("canvas OptionCanvas (order 10): hidden", dwell);
            Assert.Contains("canvas OptionCanvas (order 10): shown", dwell);
            Assert.Contains("error: Stage_Easy is covered by OptionCanvas", dwell);
            var exit = run.Run("enter EyeExit", "seconds 0.9", "show", "seconds 0.2", "show");
            Assert.Contains("[audio] EyeExit: Exit_SE", exit);
            Assert.Single(Regex.Matches(exit, "scene TitleScene"));
            // Each entry names the button that leaves the title, the eye button that leads back,
            // and the scene that must appear in between.
            foreach (var way in new[] { "Stage_Easy EyeTitle MainScene", "NewMode TitleClick New_Mode" })
            {
                var words = way.Split(' ');
                var back = run.Run("button " + words[0], "frames 1", "enter " + words[1], "seconds 0.9", "show", "seconds 0.2", "show");
                Assert.Contains("[audio] " + words[1] + ": Title_SE", back);
                Assert.Contains("scene " + words[2], back);
                Assert.Contains("scene TitleScene", back);
            }
        }

    }
}
