// Stand-in state of Windows' services and scheduled tasks: files under the folder WINDOWS_STUB_DIR
// names (a temporary folder when unset), so separate runs and a person can see it.
//   services/<name>/status      Running, Stopped, ...
//   services/<name>/start-mode  Automatic, Manual, ...
//   tasks/<folder>/<name>       one registered task, one "Key=value" a line
using System;
using System.IO;

namespace WindowsStub
{
    internal static class StubState
    {
        internal static string Root =>
            Environment.GetEnvironmentVariable("WINDOWS_STUB_DIR") ?? Path.Combine(Path.GetTempPath(), "windows-stub");

        internal static string ServicesFolder => Path.Combine(Root, "services");

        internal static string ServiceFile(string serviceName, string file) =>
            Path.Combine(ServicesFolder, serviceName, file);

        internal static string TaskFile(string taskPath) =>
            Path.Combine(Root, "tasks", taskPath.TrimStart('\\').Replace('\\', '/'));
    }
}
