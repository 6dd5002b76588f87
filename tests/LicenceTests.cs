/*
 * Checks the licence prompt. Y_Btn writes LicenceAccept.txt with OK, a Date line and a Memory
 * line, and hides the prompt for this and later runs. N_Btn writes No, quits before the title, and
 * later scene loads are refused.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class LicenceTests
    {
        [Fact]
        public void AcceptingWritesTheFileAndTheNextStartShowsNoPrompt()
        {
            var run = new PlayerRun();
            var first = run.Run("frames 2", "show", "button Stage_Easy", "button Y_Btn", "frames 2", "show");
            Assert.Contains("canvas LicenceCanvas (order 100): shown", first);
            // While the prompt is shown it covers the stage buttons, so the click is refused.
            Assert.Contains("error: Stage_Easy is covered by LicenceCanvas", first);
            var lines = File.ReadAllLines(run.PathOf("Assets/StreamingAssets/LicenceAccept.txt"));
            Assert.Equal("OK", lines[0]);
            Assert.StartsWith("Date:", lines[1]);
            Assert.Contains(lines, l => l.StartsWith("Memory:") && l.EndsWith("MB"));
            Assert.Contains("canvas LicenceCanvas (order 100): hidden", first);
            Assert.Contains("canvas LicenceCanvas (order 100): hidden", run.Run("show"));
        }

        [Fact]
        public void RefusingWritesNoAndQuits()
        {
            var run = new PlayerRun();
            var output = run.Run("button N_Btn", "show");
            Assert.Equal("No", File.ReadAllLines(run.PathOf("Assets/StreamingAssets/LicenceAccept.txt"))[0]);
            Assert.DoesNotContain("scene TitleScene", output);
            Assert.Contains("error: the licence has not been accepted", run.Run("load MainScene"));
        }
    }
}
