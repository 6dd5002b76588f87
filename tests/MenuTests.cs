/*
 * Checks keyboard and menu controls on a Player whose licence is accepted: stage keys, reload,
 * title, cursor, quit, mute, pause and screenshot. Seen keeps only output lines that start with a
 * match of the pattern and joins them with " | ". Each test can then compare the order of scenes,
 * scores, sounds and canvases as one string.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        static string Seen(string output, string pattern)
        {
            // Multiline lets ^ match at each line start, so a match in mid-line is skipped.
            return string.Join(" | ", Regex.Matches(output, "^(?:" + pattern + ")", RegexOptions.Multiline).Cast<Match>().Select(m => m.Value));
        }

        const string Scenes = @"scene \w+|text StageScore: .*";

        [Fact]
        public void KeysLoadStagesReloadGoToTitleAndToggleTheCursor()
        {
            var output = new PlayerRun().Accepted().Run("key Alpha2", "frames 1", "show", "key Alpha3", "frames 1", "show",
                "key Alpha1", "frames 1", "mouse 428 465", "frames 35", "show", "mouse 5 5", "key R", "frames 1", "key M", "show",
                "key M", "show", "key T", "frames 1", "show");
            // Six shows: Alpha2 and Alpha3 give 0/136 and 0/360, and 35 frames on cell 0 of the
            // easy stage score 1/45. R reloads to 0/45 and M hides the cursor, a second M brings
            // it back, and T returns to the title.
            Assert.Equal("scene MainScene | text StageScore: \"0/136\" | scene MainScene | text StageScore: \"0/360\" | "
                + "scene MainScene | text StageScore: \"1/45\" | scene MainScene | text StageScore: \"0/45\" | cursor hidden | "
                + "scene MainScene | text StageScore: \"0/45\" | scene TitleScene", Seen(output, Scenes + "|cursor hidden"));
        }

        [Fact]
        public void EscGoesFromStageToTitleWithoutQuittingThenQuitsAndEQuits()
        {
            var run = new PlayerRun().Accepted();
            // The third show prints no scene, since Escape on the title quits the Player.
            Assert.Equal("scene MainScene | scene TitleScene", Seen(run.Run("key Alpha1", "frames 1", "show", "hold Escape", "frames 3", "release Escape", "show", "key Escape", "show"), @"scene \w+"));
            // E quits at once, so the show prints nothing.
            Assert.Equal("", Seen(run.Run("key E", "show"), @"scene \w+"));
        }

        [Fact]
        public void MenuButtonsRestartGoToTitleAndQuit()
        {
            var output = new PlayerRun().Accepted().Run("key Alpha1", "frames 1", "mouse 428 465", "frames 35", "mouse 5 5", "show",
                "button RestartButton", "frames 1", "show", "button EscapeButton", "show", "key Alpha1", "frames 1", "button QuitButton", "show");
            Assert.Equal("scene MainScene | text StageScore: \"1/45\" | scene MainScene | text StageScore: \"0/45\" | scene TitleScene",
                Seen(output, Scenes));
        }

        [Fact]
        public void MuteButtonAndBFlipTheSoundAndItsIcon()
        {
            var output = new PlayerRun().Accepted().Run("frames 10", "show", "button MuteButton", "frames 3", "show", "button Option",
                "key B", "frames 3", "show", "button OptionReturn");
            // While muted, the Option sound is still logged with (muted); B then unmutes, and the
            // return plays normally.
            Assert.Equal("image MuteButton: sprite Sound_On | image MuteButton: sprite Sound_Off | [audio] OptionCanvas: Select_SE (muted) | "
                + "image MuteButton: sprite Sound_On | [audio] OptionCanvas: Select_SE", Seen(output, @"image MuteButton: sprite \w+|\[audio\] OptionCanvas: .*"));
        }

        [Fact]
        public void PStopsGameTimeAndShowsThePauseCanvasAndCloseResumes()
        {
            var output = new PlayerRun().Accepted().Run("key Alpha1", "seconds 1", "key P", "show", "seconds 2", "show", "key P",
                "seconds 1", "show", "key P", "button PauseClose", "seconds 1", "key P", "show", "seconds 1", "show", "key P", "seconds 1", "show");
            const string Shown = "canvas PauseCanvas (order 50): shown | ", Hidden = "canvas PauseCanvas (order 50): hidden";
            Assert.Equal(Shown + Shown + Hidden + " | [audio] PauseClose: Decision_SE | " + Shown + Shown + Hidden,
                Seen(output, @"canvas PauseCanvas.*|\[audio\] PauseClose: .*"));
            // Six countup readings: each pair taken 2 s apart while paused is equal, and the time
            // moves between the others, giving four distinct values.
            var counts = Regex.Matches(output, "text countup: .*").Cast<Match>().Select(m => m.Value).ToArray();
            Assert.Equal(counts[0], counts[1]);
            Assert.Equal(counts[3], counts[4]);
            Assert.Equal(4, counts.Distinct().Count());
        }

        [Fact]
        public void CSavesAScreenshotWithSoundAndFlashAndOneCaptureSurvivesSceneLoads()
        {
            var run = new PlayerRun().Accepted();
            var output = run.Run("key C", "frames 1", "show", "seconds 1", "show", "key Alpha1", "frames 1", "key C", "frames 1",
                "key T", "frames 2", "key C", "seconds 1", "show");
            // The first show has the shutter image and the one a second later does not. The final
            // show lists a single CaptureCanvas after captures on the title, the stage and the
            // title again.
            Assert.Equal("[audio] CaptureCanvas: Camera_SE | canvas CaptureCanvas | image Shutter | canvas CaptureCanvas | "
                + "[audio] CaptureCanvas: Camera_SE | [audio] CaptureCanvas: Camera_SE | canvas CaptureCanvas",
                Seen(output, @"\[audio\] CaptureCanvas: .*|canvas CaptureCanvas|image Shutter"));
            Assert.NotEmpty(run.Files("YOUR_RECORD/ScreenShot"));
            Assert.All(run.Files("YOUR_RECORD/ScreenShot"), f => Assert.Matches(@"^\d{14}\.png$", f));
        }
    }
}
