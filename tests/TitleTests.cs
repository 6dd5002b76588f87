/*
 * Checks the title screen and the scenes it leads to by driving a player run with text commands
 * and matching the lines it prints. Each test starts a fresh accepted run and sends command
 * batches to it. Assertions compare the ordered matches that Seen pulls out of the output, so
 * extra output lines do not break a test but a change in order does. Some tests also edit files
 * inside the run folder, such as the language CSV or the settings XML, before sending more
 * commands to the same run.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class TitleTests
    {
        /// <summary>
        /// Path of the language CSV relative to the run folder, resolved through PathOf before it
        /// is read or rewritten.
        /// </summary>
        const string Csv = "Assets/StreamingAssets/Langage_FIle.csv";

        /// <summary>
        /// Wraps the pattern in a non-capturing group so that the Multiline "^" anchors every
        /// alternative to a line start. It then joins the matched text in output order with " | ".
        /// For example, two shows that each print a StageName line give "text StageName: \"Easy\" |
        /// text StageName: \"Normal\"".
        /// </summary>
        static string Seen(string output, string pattern)
        {
            return string.Join(" | ", Regex.Matches(output, "^(?:" + pattern + ")", RegexOptions.Multiline).Cast<Match>().Select(m => m.Value));
        }

        [Fact]
        public void StageButtonsSetModeNameAndStageAndNewModeLoadsItsScene()
        {
            // Each stage round is followed by "load TitleScene" so that the next button press
            // happens on the title screen again.
            var output = new PlayerRun().Accepted().Run("button Stage_Easy", "frames 2", "show", "load TitleScene", "frames 1",
                "button Stage_Normal", "frames 2", "show", "load TitleScene", "frames 1", "button Stage_Hard", "frames 2", "show",
                "load TitleScene", "frames 1", "button NewMode", "frames 2", "show");
            Assert.Equal("scene MainScene | text StageName: \"Easy\" | text StageScore: \"0/45\" | "
                + "scene MainScene | text StageName: \"Normal\" | text StageScore: \"0/136\" | "
                + "scene MainScene | text StageName: \"Hard\" | text StageScore: \"0/360\" | scene New_Mode",
                Seen(output, @"scene \w+|text StageName: .*|text StageScore: .*"));
        }

        [Fact]
        public void TitleTextsShowTheSavedLanguageEnglishWhenNone()
        {
            var run = new PlayerRun().Accepted();
            const string texts = @"text (Stage_Easy|GazeButton)_Label: .*";
            // With no saved language, the first show is expected in English, and choosing dropdown
            // entry 1 switches the same labels to Japanese.
            var first = run.Run("show", "choose LanguageDropdown 1", "show");
            Assert.Equal("text Stage_Easy_Label: \"Easy\" | text GazeButton_Label: \"Gaze input\" | "
                + "text Stage_Easy_Label: \"かんたん\" | text GazeButton_Label: \"視線入力\"", Seen(first, texts));
            // The same run is reused, so this batch starts from the language chosen in the
            // previous batch, and SwitchLanguage flips it back to English.
            var second = run.Run("show", "button SwitchLanguage", "show");
            Assert.Contains("dropdown LanguageDropdown: 1 of", second);
            Assert.Equal("text Stage_Easy_Label: \"かんたん\" | text GazeButton_Label: \"視線入力\" | "
                + "text Stage_Easy_Label: \"Easy\" | text GazeButton_Label: \"Gaze input\"", Seen(second, texts));
            // A later batch still shows English, so the switch back has been kept.
            Assert.Contains("text Stage_Easy_Label: \"Easy\"", run.Run("show"));
        }

        [Fact]
        public void KeyedTextsFollowTheDropdownAndTheSavedLanguage()
        {
            var run = new PlayerRun().Accepted();
            const string texts = @"text (Time|Score)Label: .*";
            Assert.Equal("text TimeLabel: \"Time\" | text ScoreLabel: \"Score\" | text TimeLabel: \"時間\" | text ScoreLabel: \"スコア\"",
                Seen(run.Run("button NewMode", "frames 2", "show", "choose LanguageDropdown 1", "show"), texts));
            // Reloading MainScene and showing ModeName must keep the Japanese keyed labels and the
            // dropdown at entry 1.
            var next = run.Run("button NewMode", "frames 2", "show", "load MainScene", "frames 1", "show ModeName");
            Assert.Equal("text TimeLabel: \"時間\" | text ScoreLabel: \"スコア\"", Seen(next, texts));
            Assert.Contains("dropdown LanguageDropdown: 1 of", next);
            Assert.Contains("font=NotoSansJP SDF", next);
        }

        [Fact]
        public void EachReaderTakesOnlyItsSectionAndAnUnknownKeyKeepsItsText()
        {
            var run = new PlayerRun().Accepted();
            var lines = File.ReadAllLines(run.PathOf(Csv));
            // Splits the CSV at the line "#3DG03,,". Lines before it form the title section, and
            // that line and the ones after it form the keyed section.
            int keyed = Array.IndexOf(lines, "#3DG03,,");
            // Writes a header, then the keyed section without its "Score," row, then the title
            // section, so the two sections trade places. The encoding has no BOM, so the header
            // line starts exactly with "Key". The expected output shows that the texts are still
            // translated and that ScoreLabel, whose key is now missing, keeps "Score".
            File.WriteAllLines(run.PathOf(Csv), new[] { "Key,EN,JA" }.Concat(lines.Skip(keyed).Where(l => !l.StartsWith("Score,")))
                .Concat(lines.Skip(1).Take(keyed - 1)), new UTF8Encoding(false));
            var output = run.Run("choose LanguageDropdown 1", "show", "button NewMode", "frames 2", "show");
            Assert.Equal("text Stage_Easy_Label: \"かんたん\" | text GazeButton_Label: \"視線入力\" | false | "
                + "text TimeLabel: \"時間\" | text ScoreLabel: \"Score\" | text LanguageLabel: \"言語\" | text GazeButton_Label: \"Gaze input\"",
                Seen(output, @"text (Stage_Easy|GazeButton)_Label: .*|text (Time|Score|Language)Label: .*|false$"));
        }

        /// <summary>
        /// Produces 45 mouse positions, each followed by 35 frames, in a 9-column by 5-row grid.
        /// The column is n / 5 and the row is n % 5. For example, n = 0 gives "mouse 428 286" and n
        /// = 44 gives "mouse 847 465", using integer division.
        /// </summary>
        static string[] Sweep()
        {
            return Enumerable.Range(0, 45).SelectMany(n => new[] { "mouse " + (428 + 524 * (n / 5) / 10) + " " + (465 - 449 * (4 - n % 5) / 10), "frames 35" }).ToArray();
        }

        [Fact]
        public void ClearedStageShowsPlayTextsInTheChosenLanguageAndStopsTheCountup()
        {
            var output = new PlayerRun().Accepted().Run(new[] { "choose LanguageDropdown 1", "button Stage_Easy", "frames 1", "seconds 1", "show" }
                .Concat(Sweep()).Concat(new[] { "mouse 5 5", "seconds 8", "show", "seconds 2", "show" }).ToArray());
            // Each show in MainScene prints a "scene MainScene" line. Splitting on it gives
            // shows[1] after one second, shows[2] after the sweep plus eight seconds, and shows[3]
            // two seconds after that.
            var shows = output.Split(new[] { "\nscene MainScene\n" }, StringSplitOptions.None);
            Assert.Contains("text countup: \"1.0s\"", shows[1]);
            foreach (var text in new[] { "ModeName: \"かんたん\"", "EscapeButton_Label: \"タイトルへ\"", "ShortcutTitle: \"ショートカットキー\"",
                "ShortcutLeft: \"Esc/T: タイトルへ\n\nM: カーソル表示", "ShortcutRight: \"R: リスタート\n\nP: ポーズ", "SavedNote: \"YOUR_RECORDに保存しました\"",
                "HeatMapTitle: \"ヒートマップ\"", "GazePathTitle: \"視線の軌跡\"", "StageScore: \"45/45\"" })
                Assert.Contains("text " + text, shows[2]);
            // The countup read at clear time must show up unchanged two seconds later, both as
            // LastText and as countup, which shows the timer stopped.
            var last = Regex.Match(shows[2], "text countup: (.*)").Groups[1].Value;
            Assert.Contains("text LastText: " + last, shows[3]);
            Assert.Contains("text countup: " + last, shows[3]);
        }

        [Fact]
        public void OptionAndCreditPanelsStartHiddenAndOpenAndCloseWithTheButtonSound()
        {
            var output = new PlayerRun().Accepted().Run("show", "button Option", "show", "button OptionReturn", "show",
                "button Credit", "show", "button CreditReturn", "show");
            // The Replace removes "canvas ", "Canvas", ":" and " (order 10)" so that each matched
            // line reduces to a name with shown or hidden, or an audio entry.
            Assert.Equal("Option hidden | Credit hidden | [audio] Option Select_SE | Option shown | Credit hidden | [audio] Option Select_SE | "
                + "Option hidden | Credit hidden | [audio] Credit Select_SE | Option hidden | Credit shown | [audio] Credit Select_SE | Option hidden | Credit hidden",
                Regex.Replace(Seen(output, @"canvas (Option|Credit)Canvas .*|\[audio\] (Option|Credit)Canvas: .*"), @"canvas |Canvas( \(order 10\))?:?", ""));
        }

        [Fact]
        public void SettingsFileIsMadeWithDefaultsAndKeepsASavedValue()
        {
            var run = new PlayerRun().Accepted();
            Assert.Contains("<GazeTraceTime>3</GazeTraceTime>", File.ReadAllText(run.PathOf("YOUR_RESOURCES/Settings/GeneralSetting.xml")));
            // SettingRepository runs in this test process. The working directory is pointed at the
            // run folder for these calls and restored in finally, so later tests see the original
            // directory.
            var cwd = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = run.Folder;
                SettingRepository.Save(SettingRepository.GeneralSetting.GazeView, "true");
                run.Run("frames 1");
                Assert.Equal("true", SettingRepository.Load(SettingRepository.GeneralSetting.GazeView));
                File.Delete(run.PathOf("YOUR_RESOURCES/Settings/GeneralSetting.xml"));
                // With the file deleted, Load is expected to return the default "false" again.
                Assert.Equal("false", SettingRepository.Load(SettingRepository.GeneralSetting.GazeView));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}
