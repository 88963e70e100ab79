/*
 * Controls the Windows service named ValviraStorageGatewayService. GetService finds it among all
 * installed services and keeps the controller in a static field for later calls; while it is not
 * found, each call searches again and logs an error. Start and Stop poll the status until it
 * changes or give up after 60 checks, Enable and Disable switch the start mode through WMI, and
 * every public method returns quietly when the service is absent.
 */
using System;
using System.Management;
using System.ServiceProcess;
using System.Threading;

namespace QuameRex.Utilities
{
    class ISGServiceHelper
    {
        /// <summary>
        /// The controller caches Status and only updates it on Refresh, which is why the methods
        /// below refresh before reading it.
        /// </summary>
        private static ServiceController _isgServiceController;

        private static Logger logger = new Logger();

        private static ServiceController GetService()
        {
            if (_isgServiceController != null)
            {
                return _isgServiceController;
            }

            logger.info("Looking for ISG service");
            foreach (ServiceController service in ServiceController.GetServices())
            {
                // Matches the service key name, not the display name, with a case-sensitive
                // comparison.
                if (service.ServiceName == "ValviraStorageGatewayService")
                {
                    _isgServiceController = service;
                    logger.info("Successfully found ISG service");
                    break;
                }
            }

            if (_isgServiceController == null)
            {
                logger.error($"FATAL ERROR: ISG service not found.");
            }

            return _isgServiceController;
        }

        public static void Stop()
        {
            logger.info("Stopping the ISG service");
            ServiceController controller = GetService();
            if (controller == null)
            {
                return;
            }
            // Stop throws InvalidOperationException when the service cannot be stopped, for
            // example when it is already stopped; Restart only calls Stop when the service is
            // Running.
            controller.Stop();

            int loopCount = 0;
            // Checks every 500 ms; after 60 checks, about 30 seconds, it logs an error and returns
            // without throwing, so callers cannot tell a timeout from success.
            while (controller.Status != ServiceControllerStatus.Stopped)
            {
                Thread.Sleep(500);
                logger.info($"Stop has been called but ISG service has not yet been stopped. Checking again in 500 ms. Current status is: {controller.Status}");
                controller.Refresh();
                loopCount += 1;
                if (loopCount == 60)
                {
                    logger.error($"FATAL ERROR: Was not able to stop the ISG. Current status is: {controller.Status}");
                    return;
                }
            }
        }

        public static void Start()
        {
            logger.info("Starting the ISG service");
            ServiceController controller = GetService();
            if (controller == null)
            {
                return;
            }
            // Start on an already running service throws InvalidOperationException, which is not
            // caught here.
            controller.Start();

            int loopCount = 0;
            while (controller.Status != ServiceControllerStatus.Running)
            {
                Thread.Sleep(500);
                logger.info($"Start has been called but ISG service has not yet been started. Checking again in 500 ms. Current status is: {controller.Status}");
                controller.Refresh();
                loopCount += 1;
                if (loopCount == 60)
                {
                    logger.error($"FATAL ERROR: Was not able to start the ISG. Current status is: {controller.Status}");
                    return;
                }
            }
        }

        public static void Restart()
        {
            logger.info("Restarting the ISG service");
            ServiceController controller = GetService();
            if (controller == null)
            {
                return;
            }

            // First, stop. Then, start. Refresh, since the cached status may be out of date.
            controller.Refresh();
            // A service in StartPending or StopPending skips Stop and goes straight to Start.
            if (controller.Status == ServiceControllerStatus.Running)
            {
                Stop();
            }
            Start();
        }

        public static void Enable()
        {
            logger.info("Enabling the ISG service");
            ServiceController controller = GetService();
            if (controller == null)
            {
                return;
            }

            // WMI path to the Win32_Service instance with this service name; ChangeStartMode takes
            // the mode name as its single argument.
            using (ManagementObject obj = new ManagementObject($"Win32_Service.Name=\"{controller.ServiceName}\""))
            {
                object result = obj.InvokeMethod("ChangeStartMode", new object[] { "Automatic" });
                // A nonzero return code from WMI means the start mode was not changed.
                if (Convert.ToUInt32(result) != 0)
                {
                    logger.error($"FATAL ERROR: Was not able to change the ISG start mode to Automatic. Return code: {result}");
                }
            }
        }

        public static void Disable()
        {
            logger.info("Disable the ISG service");
            ServiceController controller = GetService();
            if (controller == null)
            {
                return;
            }

            using (ManagementObject obj = new ManagementObject($"Win32_Service.Name=\"{controller.ServiceName}\""))
            {
                object result = obj.InvokeMethod("ChangeStartMode", new object[] { "Manual" });
                // Same return-code check as in Enable, for the Manual mode.
                if (Convert.ToUInt32(result) != 0)
                {
                    logger.error($"FATAL ERROR: Was not able to change the ISG start mode to Manual. Return code: {result}");
                }
            }
        }

        public static bool IsRunning()
        {
            // Refresh and recheck current status
            ServiceController serviceController = GetService();
            if (serviceController == null)
            {
                return false;
            }
            serviceController.Refresh();

            if (serviceController.Status == ServiceControllerStatus.Running)
            {
                return true;
            }
            return false;
        }

        public static string GetStatus()
        {
            // Refresh and recheck current status
            ServiceController serviceController = GetService();
            if (serviceController == null)
            {
                // Otherwise the enum name is returned, such as Running, Stopped or StartPending,
                // so callers comparing strings must also allow for "Not found".
                return "Not found";
            }
            serviceController.Refresh();

            return serviceController.Status.ToString();
        }
    }
}
