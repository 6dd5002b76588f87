/*
 * Checks that knocking a block in the easy stage sends a "9" to a vibration device. A bash script
 * stands in for the device, and a preloaded library points the player at the script's port. A
 * second test runs with no device: the port is expected to fail to open exactly once, while the
 * block still falls and the score still counts.
 */
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    public class VibrationTests
    {
        [Fact]
        public async Task AKnockedBlockReachesTheDeviceAsNine()
        {
            var library = Path.Combine(PlayerRun.Root, "stubs/VibrationDevice/libptymodem.so");
            var run = new PlayerRun().Accepted();
            var device = Process.Start(new ProcessStartInfo("bash", "\"" + PlayerRun.Root + "/stubs/VibrationDevice/device.sh\" \"" + run.Folder + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // Reads stderr in the background so that only stdout is read below, where the first
            // line must be the ready message before the player opens the port.
            device.BeginErrorReadLine();
            try
            {
                Assert.StartsWith("vibration device: ready on", device.StandardOutput.ReadLine());
                using (var p = run.Open("LD_PRELOAD=" + library, "VIBRATION_PORT=" + run.PathOf("vibration_port")))
                {
                    var output = p.Say("button Stage_Easy", "frames 2", StageTests.Mouse(10.7, 1.4), "frames 2");
                    Assert.DoesNotContain("cannot open", output);
                    var received = device.StandardOutput.ReadLineAsync();
                    // Races the next device line against a 10-second delay. Assert.Same fails if
                    // the delay wins.
                    Assert.Same(received, await Task.WhenAny(received, Task.Delay(10000)));
                    Assert.Equal("vibration device: received \"9\": vibrates", await received);
                }
            }
            finally
            {
                // The script process is stopped with an external kill, even if an assertion above
                // threw.
                Process.Start("kill", device.Id.ToString()).WaitForExit();
            }
        }

        [Fact]
        public void WithNoDeviceThePortFailsOnceAndTheStagePlaysOn()
        {
            using (var p = new PlayerRun().Open())
            {
                p.Say("button Y_Btn", "button Stage_Easy", "frames 2", "key Alpha1", "frames 2");
                var block = "show " + StageTests.Bottom(p);
                var before = p.Say(block);
                var after = p.Say(StageTests.MouseOn(before), "frames 2", "mouse 5 5", "seconds 1", block, "show StageScore");
                // Searches everything the run has printed, not just the last reply, so a repeated
                // "cannot open COM3" would fail the Single check.
                Assert.Single(Regex.Matches(p.All.ToString(), "VibemanState: cannot open COM3"));
                Assert.Contains("text=\"1/45\"", after);
                // Y must drop by more than 1 between the two shows of the bottom block.
                Assert.True(StageTests.Y(after) < StageTests.Y(before) - 1, "the block fell");
            }
        }
    }
}
