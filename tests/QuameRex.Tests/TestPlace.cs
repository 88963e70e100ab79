using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuameRex.Tests
{
    /// <summary>
    /// Sets the process up as stubs/start.sh does: a working folder holding the ISG's config.ini, the
    /// Windows stand-in's folder with the ISG service registered, and stubs/bin on PATH with the browser stand-in. Each test
    /// class derives from it, so this is done before its tests run.
    /// </summary>
    public abstract class TestPlace
    {
        internal static readonly string Repo = FindRepo();
        internal static readonly string Work = Path.Combine(Path.GetTempPath(), "quamerex-tests-" + Guid.NewGuid().ToString("N"));
        internal static readonly string StubDir = Path.Combine(Work, "windows");
        internal static readonly string ConfigFile = Path.Combine(Work, "Evsaria/Valvira Storage Gateway/config.ini");
        internal static readonly string PlainPath = Path.Combine(Repo, "stubs/bin") + ":/usr/bin:/bin";

        static TestPlace()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            Directory.CreateDirectory(Path.GetDirectoryName(ServiceFile("status")));
            File.WriteAllText(ServiceFile("status"), "Stopped");
            File.WriteAllText(ServiceFile("start-mode"), "Manual");
            Environment.SetEnvironmentVariable("WINDOWS_STUB_DIR", StubDir);
            Environment.SetEnvironmentVariable("PATH", PlainPath);
            Environment.SetEnvironmentVariable("BROWSER", Path.Combine(Repo, "stubs/bin/browser"));
            Environment.CurrentDirectory = Work;
        }

        /// <summary>Writes config.ini with these lines, after the installer's [main].</summary>
        internal static void WriteConfig(params string[] lines)
        {
            File.WriteAllLines(ConfigFile, new[] { "[main]" }.Concat(lines));
        }

        /// <summary>A file of the ISG service in the Windows stand-in's folder: status or start-mode.</summary>
        internal static string ServiceFile(string file) =>
            Path.Combine(StubDir, "services/ValviraStorageGatewayService", file);

        internal static string ServiceState(string file) => File.ReadAllText(ServiceFile(file)).Trim();

        internal static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            for (var clock = System.Diagnostics.Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds; Thread.Sleep(100))
            {
                if (condition())
                {
                    return true;
                }
            }
            return condition();
        }

        private static string FindRepo()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "QuameRex.sln")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }
    }
}
