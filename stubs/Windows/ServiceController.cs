// Stand-in for System.ServiceProcess.ServiceController over the services registered in the stand-in's
// folder (see StubState). Like the real one, Status is read once and again on Refresh.
using System.IO;
using System.Linq;
using WindowsStub;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController
    {
        private ServiceController(string name)
        {
            ServiceName = name;
            Refresh();
        }

        public string ServiceName { get; }

        public ServiceControllerStatus Status { get; private set; }

        public static ServiceController[] GetServices()
        {
            if (!Directory.Exists(StubState.ServicesFolder))
            {
                return new ServiceController[0];
            }
            return Directory.GetDirectories(StubState.ServicesFolder)
                .Select(dir => new ServiceController(Path.GetFileName(dir)))
                .ToArray();
        }

        public void Refresh()
        {
            string text = File.ReadAllText(StubState.ServiceFile(ServiceName, "status")).Trim();
            Status = (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), text);
        }

        /// <summary>
        /// Writes Running at once, with no StartPending and no error for a service already running,
        /// unlike the real ServiceController, which throws InvalidOperationException then.
        /// </summary>
        public void Start()
        {
            File.WriteAllText(StubState.ServiceFile(ServiceName, "status"), nameof(ServiceControllerStatus.Running));
        }

        public void Stop()
        {
            File.WriteAllText(StubState.ServiceFile(ServiceName, "status"), nameof(ServiceControllerStatus.Stopped));
        }
    }
}
