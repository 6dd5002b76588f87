using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Runs the Player as a user does, in a fresh working folder of its own (the data files and the
    /// gaze-helper stand-in copied from the Player's run folder), with typed commands on its input.
    /// </summary>
    public class PlayerRun
    {
        public readonly string Folder;
        internal static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        // The Player's run folder, as its build prepares it: player/bin/<configuration>/net48.
        static readonly string RunFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "../../../../player/bin", new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name, "net48"));

        public PlayerRun()
        {
            Folder = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
            // The data files as the repository holds them, not as a user's run of the Player left them.
            Copy(Path.Combine(Root, "Assets"), Path.Combine(Folder, "Assets"));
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


        /// <summary>Starts the Player in this folder, with the given NAME=value environment settings.</summary>
        Process Start(params string[] env)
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
            foreach (var e in env) info.EnvironmentVariables[e.Split('=')[0]] = e.Substring(e.IndexOf('=') + 1);
            return Process.Start(info);
        }

        /// <summary>Types the commands, then ends the input; returns what the Player printed.</summary>
        public string Run(params string[] commands)
        {
            using (var p = Start())
            {
                var output = p.StandardOutput.ReadToEndAsync();
                var errors = p.StandardError.ReadToEndAsync();
                p.StandardInput.Write(string.Join("\n", commands) + "\n");
                p.StandardInput.Close();
                if (!p.WaitForExit(120000)) p.Kill();
                return output.Result + errors.Result;
            }
        }

        /// <summary>A Player kept open, so that a test can read its answer before typing more.</summary>
        public Session Open(params string[] env) { return new Session(Start(env)); }

        public sealed class Session : IDisposable
        {
            readonly Process p;
            public readonly StringBuilder All = new StringBuilder();

            internal Session(Process p)
            {
                this.p = p;
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
            }

            /// <summary>Types the commands and returns what they printed (up to a marker command's error line).</summary>
            public string Say(params string[] commands)
            {
                p.StandardInput.Write(string.Join("\n", commands) + "\nshow ~\n");
                p.StandardInput.Flush();
                var said = new StringBuilder();
                for (var line = p.StandardOutput.ReadLine(); line != null && line != "error: no active object named ~"; line = p.StandardOutput.ReadLine())
                    said.Append(line + "\n");
                All.Append(said);
                return said.ToString();
            }

            /// <summary>Runs frames until the output holds the text so many times (what another process sends).</summary>
            public void Wait(string text, int times = 1)
            {
                for (int i = 0; i < 400 && Regex.Matches(All.ToString(), Regex.Escape(text)).Count < times; i++)
                {
                    Thread.Sleep(25);
                    Say("frames 1");
                }
            }

            public void Dispose()
            {
                p.StandardInput.Close();
                if (!p.WaitForExit(60000)) p.Kill();
                All.Append(p.StandardOutput.ReadToEnd());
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
