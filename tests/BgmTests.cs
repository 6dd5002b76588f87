/*
 * Exercises the Player's BGM options end to end. Silent WAV files put into YOUR_RESOURCES/BGM
 * become dropdown options. Each choice is saved across runs and used by its stage, and an MP3
 * stops the option loading. Every Run call is a fresh Player process in the same folder, so a
 * later call sees an earlier choice only through what the Player saved.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class BgmTests
    {
        static void Wav(PlayerRun run, string name)
        {
            using (var w = new BinaryWriter(File.Create(run.PathOf("YOUR_RESOURCES/BGM/" + name + ".wav"))))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts everything after this field: 4 bytes of WAVE, 24 of fmt
                // chunk, 8 of data header, then the 8820 data bytes.
                w.Write(36 + 8820);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // Each packed int writes two little-endian 16-bit fields, so 1 | 1 << 16 and 2 |
                // 16 << 16 each give a pair; at 88200 bytes a second, the 8820 silent bytes last
                // 0.1 s.
                foreach (var v in new[] { 16, 1 | 1 << 16, 44100, 88200, 2 | 16 << 16 }) w.Write(v);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(8820);
                w.Write(new byte[8820]);
            }
        }

        [Fact]
        public void WavFilesBecomeOptionsAndEachStagePlaysItsChoice()
        {
            var run = new PlayerRun();
            Wav(run, "b_song");
            Wav(run, "a,song");
            var chosen = run.Run("button Y_Btn", "frames 10", "button Option", "choose BGMDropdown:1 2", "frames 2", "choose BGMDropdown:1 2", "frames 2",
                "choose BGMDropdown:2 1", "frames 2", "show");
            Assert.Contains("dropdown BGMDropdown: 2 of [Defalt_BGM, asong, b_song]", chosen);
            // Choosing the same index on the same dropdown twice must report the new default only
            // once.
            Assert.Single(Regex.Matches(chosen, @"\[audio\] DefaultBGM: b_song"));
            Assert.Contains("[audio] DefaultBGM: a,song", chosen);
            var stages = run.Run("frames 10", "button Option", "show", "button OptionReturn", "button Stage_Easy", "key Alpha2", "key Alpha3", "frames 1");
            Assert.Contains("dropdown BGMDropdown: 1 of [Defalt_BGM, asong, b_song]", stages);
            Assert.Contains("dropdown BGMDropdown: 2 of [Defalt_BGM, asong, b_song]", stages);
            Assert.Contains("[audio] BGM: b_song\n", stages);
            Assert.Contains("[audio] BGM: a,song\n", stages);
            Assert.Contains("[audio] BGM: Hard_BGM\n", stages);

            // Choices are kept by file name. Once a,song is removed, b_song moves from index 2 to
            // 1 and stays chosen, the dropdown that held a,song falls back to 0, and Stage_Normal
            // plays Normal_BGM.
            File.Delete(run.PathOf("YOUR_RESOURCES/BGM/a,song.wav"));
            var gone = run.Run("frames 10", "button Option", "show", "button OptionReturn", "button Stage_Normal", "frames 1");
            Assert.Contains("dropdown BGMDropdown: 1 of [Defalt_BGM, b_song]", gone);
            Assert.Contains("dropdown BGMDropdown: 0 of [Defalt_BGM, b_song]", gone);
            Assert.Contains("[audio] BGM: Normal_BGM\n", gone);
        }

        [Fact]
        public void AnMp3FailsAtTheWindowsCodecAndEndsTheLoadingLeavingTheFiles()
        {
            var run = new PlayerRun();
            Wav(run, "b_song");
            File.WriteAllBytes(run.PathOf("YOUR_RESOURCES/BGM/c.mp3"), Enumerable.Range(0, 4170)
                .Select(i => (byte)new[] { 0xFF, 0xFB, 0x90, 0 }[System.Math.Min(i % 417, 3)]).ToArray());
            var output = run.Run("button Y_Btn", "frames 10", "button Option", "show");
            // Under Mono the codec library cannot be loaded, so loading ends before any dropdown
            // is built, and both files stay in the folder.
            Assert.Contains("System.DllNotFoundException: Msacm32.dll", output);
            Assert.DoesNotContain("dropdown BGMDropdown", output);
            Assert.Equal(new[] { "b_song.wav", "c.mp3" }, run.Files("YOUR_RESOURCES/BGM"));
        }
    }
}
