using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// Runs the Player as a user does, in a fresh working folder of its own (the data files and the
    /// gaze-helper stand-in copied from the Player's run folder), with typed commands on its input.
    /// </summary>
    public class PlayerRun
    {
        public readonly string Folder;
        // The Player's run folder, as its build prepares it: player/bin/<configuration>/net48.
        static readonly string RunFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "../../../../player/bin", new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name, "net48"));

        public PlayerRun()
        {
            Folder = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(RunFolder, "Assets"), Path.Combine(Folder, "Assets"));
            Copy(Path.Combine(RunFolder, "EyeMoTMouse"), Path.Combine(Folder, "EyeMoTMouse"));
            Directory.CreateDirectory(Path.Combine(Folder, "YOUR_RESOURCES/BGM"));
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(to, f.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(f, target, true);
            }
        }

        /// <summary>Accepts the licence the way a user does, so later runs start past the prompt.</summary>
        public PlayerRun Accepted()
        {
            Run("button Y_Btn");
            return this;
        }

        /// <summary>Types the commands, then ends the input; returns what the Player printed.</summary>
        public string Run(params string[] commands)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(RunFolder, "Player.exe") + "\"")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(info))
            {
                var output = p.StandardOutput.ReadToEndAsync();
                var errors = p.StandardError.ReadToEndAsync();
                p.StandardInput.Write(string.Join("\n", commands) + "\n");
                p.StandardInput.Close();
                if (!p.WaitForExit(120000)) p.Kill();
                return output.Result + errors.Result;
            }
        }

        public string PathOf(string relative) { return Path.Combine(Folder, relative); }

        public string[] Files(string relative, string pattern = "*")
        {
            var dir = PathOf(relative);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
        }
    }
}
