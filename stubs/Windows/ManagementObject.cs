// Stand-in for System.Management.ManagementObject on a Win32_Service path: ChangeStartMode records the
// service's start mode in the stand-in's folder (see StubState).
using System.IO;
using System.Text.RegularExpressions;
using WindowsStub;

namespace System.Management
{
    public class ManagementObject : IDisposable
    {
        private readonly string serviceName;

        public ManagementObject(string path)
        {
            serviceName = Regex.Match(path, "^Win32_Service\\.Name=\"(.+)\"$").Groups[1].Value;
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName != "ChangeStartMode")
            {
                throw new NotSupportedException(methodName);
            }
            File.WriteAllText(StubState.ServiceFile(serviceName, "start-mode"), (string)args[0]);
            return 0u;
        }

        public void Dispose()
        {
        }
    }
}
