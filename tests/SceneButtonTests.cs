/*
 * Checks the end-of-stage buttons, the Sandbox start inputs, the debug rig and the title set-up.
 * Complete clears stage 0 inside an open Session. It points at each of the 45 cells for a frame,
 * then asks for each hinged clone in turn and holds the pointer on it until show finds no more.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class SceneButtonTests
    {
        // Stage 0: every block pointed at for a frame, bottom row first, then each hinged one that `show` finds held for 31 frames (50+ steps).
        static void Complete(PlayerRun.Session t)
        {
            // Pixels per world unit: half the 720 height over distance 24.74 times tan 30°, about
            // 25.2. Cell 0 lands at mouse 425 284, the point used for the reset below.
            double k = 360 / 24.74 / Math.Tan(Math.PI / 6);
            t.Say(Enumerable.Range(0, 45).SelectMany(n => new[] { "mouse " + (int)(640 + (n % 9 * 2.1 - 8.5) * k) + " " + (int)(360 + (4.2 - 1.8 * (4 - n / 9)) * k), "frames 1" }).ToArray());
            for (int i = 0; ; i++)
            {
                var m = Regex.Match(t.Say("show Cube_cylin_easy(Clone):" + i), @"on screen \(([-\d.]+), ([-\d.]+)\)");
                if (!m.Success) return;
                t.Say("mouse " + m.Groups[1] + " " + m.Groups[2], "frames 31");
            }
        }

        [Fact]
        public void StartClearResetAndExitButtonsGoWhereTheySayWithTheirSounds()
        {
            var run = new PlayerRun().Accepted();
            // Click, Space and JoystickButton0 each start MainScene, while with no input Sandbox
            // stays.
            var start = run.Run("load Sandbox", "click", "frames 1", "show", "load Sandbox", "key Space", "frames 1", "show", "load Sandbox", "key JoystickButton0", "frames 1", "show", "load Sandbox", "frames 2", "show");
            Assert.Equal(3, Regex.Matches(start, "scene MainScene").Count);
            Assert.Contains("scene Sandbox", start);
            using (var t = run.Open())
            {
                t.Say("button Stage_Easy");
                Complete(t);
                var restart = t.Say("mouse 5 5", "button Btn_Restart", "frames 1", "show");
                Assert.Contains("[audio] Btn_Restart: Select_SE", restart);
                Assert.Contains("text StageScore: \"0/45\"", restart);
                Complete(t);
                var title = t.Say("button Btn_Title", "frames 1", "show");
                Assert.Contains("[audio] Btn_Title: Select_SE", title);
                Assert.Contains("scene TitleScene", title);
                // Pointing at cell 0 for 1.2 s scores 1/45, and JoystickButton1 resets it to 0/45.
                var reset = t.Say("button Stage_Easy", "mouse 425 284", "seconds 1.2", "mouse 5 5", "show StageScore", "key JoystickButton1", "frames 1", "show StageScore");
                Assert.Contains("text=\"1/45\"", reset);
                Assert.Contains("text=\"0/45\"", reset);
                var exit = t.Say("key T", "frames 1", "button Exit", "show");
                Assert.Contains("[audio] Exit: Select_SE", exit);
                Assert.DoesNotContain("scene TitleScene", exit);
            }
        }

        [Fact]
        public void DebugRigMovesAndTurnsTheProfilerLogsAndSampleFollowsThePointer()
        {
            var output = new PlayerRun().Accepted().Run("load Sandbox", "hold W", "seconds 1", "release W", "hold A", "seconds 0.5", "release A", "show Rig",
                "mouse 10 0", "frames 1", "mouse 10 10", "frames 1", "show Rig", "show Main Camera", "show Sample");
            // Holding W for 1 s moves the rig 10 forward and A for 0.5 s moves it 5 left; the two
            // pointer moves turn it about y, then x.
            Assert.Contains("position (-5.00, 0.00, 10.00) rotation (0.00, 0.00, 0.00)", output);
            Assert.Contains("rotation (0.00, 8.33, 0.00)", output);
            Assert.Contains("rotation (5.00, 8.33, 0.00)", output);
            Assert.Contains("position (10.00, 10.00, 0.00)", output);
            // The profiler logs a pair each frame: 1.5 s of holds at 30 fps give 45, plus the two
            // single frames.
            Assert.True(Regex.Matches(output, @"CPU:\d+\nfps:30\n").Count >= 47);
        }

        [Fact]
        public void TitleSetUpMakesOneEventSystemSetsTheCursorAndTurnsTheOrnamentsAt30Fps()
        {
            var output = new PlayerRun().Run("button Y_Btn", "frames 30", "show", "show EventSystem", "show Clouds", "show Target", "show TargetDown", "show Rotor1", "show Rotor2",
                "show FontText3D", "show Ball1", "show Ball2", "load MainScene", "show EventSystem:1");
            Assert.Contains("StandaloneInputModule: enabled=True, forceModuleActive=True", output);
            // The error shows that no second EventSystem exists after MainScene loads.
            Assert.Contains("error: no active object named EventSystem", output);
            Assert.Contains("cursor visible, image CursorImage", output);
            // After 30 frames at 30 fps the ornaments have turned for one second, negative angles
            // showing as 360 minus their size, such as 349.5.
            foreach (var turned in new[] { "(0.00, 3.15, 0.00)", "(0.00, 10.50, 0.00)", "(0.00, 349.50, 0.00)", "(0.00, 0.00, 21.00)", "(0.00, 339.00, 0.00)", "(343.30, 180.00, 0.00)" })
                Assert.Contains("rotation " + turned, output);
            Assert.Contains("velocity=(-20.00, 0.00, 0.00)", output);
            Assert.Contains("velocity=(4.00, 0.00, 0.00)", output);
        }
    }
}
