using QuameRex.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace QuameRex.Tests
{
    /// <summary>
    /// Runs the valvira server stand-in as stubs/start.sh does, points config.ini's valvira-url at it
    /// and keeps the requests it prints.
    /// </summary>
    sealed class ValviraServerProcess : IDisposable
    {
        private readonly Process process;
        private readonly List<string> lines = new List<string>();

        public ValviraServerProcess(params string[] users)
        {
            string exe = Path.Combine(TestPlace.Repo, "stubs/ValviraServer/bin/Debug/net48/ValviraServer.exe");
            process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" 0 {string.Join(" ", users)}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            process.OutputDataReceived += (s, e) => { lock (lines) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            Served("Listening on ");
            lock (lines) Url = lines[0].Replace("Listening on ", "");

            TestPlace.WriteConfig("app-id =", "storage-id =", $"valvira-url = {Url}", "auth-token =");
            // Config keeps the first valvira-url it reads for the whole process.
            typeof(Config).GetField("valvira_url", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public string Url { get; }

        /// <summary>Waits for a printed line that starts with this and returns it, or null.</summary>
        public string Served(string request)
        {
            string line = null;
            TestPlace.WaitFor(() => { lock (lines) return (line = lines.FirstOrDefault(l => l != null && l.StartsWith(request))) != null; });
            return line;
        }

        public int Count(string request)
        {
            lock (lines) return lines.Count(l => l != null && l.StartsWith(request));
        }

        public void Dispose()
        {
            process.Kill();
        }
    }
}
