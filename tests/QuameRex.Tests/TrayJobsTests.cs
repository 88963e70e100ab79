/*
 * Checks the tray side of the app against files and service state that the tests set up: detecting
 * an unconfigured install, the setup wizard's transcoder error, switching start-on-boot, reading
 * service status with and without the service present, resolving the log file path from
 * config.ini, and logging service steps. Each test inherits TestPlace to write config.ini and to
 * read the service's state files.
 */
using QuameRex.Models;
using QuameRex.Utilities;
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace QuameRex.Tests
{
    public class TrayJobsTests : TestPlace
    {
        [Fact]
        public void WizardOpensWhenNotConfiguredAndNamesMissingTranscoders()
        {
            // Every credential is empty and valvira-url points at port 1 on the loopback address,
            // which the assertion after it expects to count as not configured.
            WriteConfig("app-id =", "storage-id =", "valvira-url = http://127.0.0.1:1/", "auth-token =");
            Assert.False(Helpers.IsISGConfigred());

            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.Shows("initialPageErrorText"));
                // The test expects the first page to name both transcoders, which relies on
                // neither FFMPEG nor ImageMagick being loadable where the tests run.
                Assert.StartsWith("Could not load FFMPEG and ImageMagick", wizard.Text("initialPageErrorText"));
            }
        }

        [Fact]
        public void StartOnBootSetsStartModeAndLogonTask()
        {
            // The logon task file is named per user, so the path ends with the current
            // Environment.UserName.
            string task = Path.Combine(StubDir, "tasks/valvira/ISGAppStartTask_" + Environment.UserName);

            Helpers.UpdateStartOnBootConfig(true);
            Assert.Equal("Automatic", ServiceState("start-mode"));
            Assert.Contains("RunLevel=Highest", File.ReadAllText(task));

            Helpers.UpdateStartOnBootConfig(false);
            // The second false call runs after the task file has already been removed and must not
            // throw.
            Helpers.UpdateStartOnBootConfig(false);
            Assert.Equal("Manual", ServiceState("start-mode"));
            Assert.False(File.Exists(task));
        }

        [Fact]
        public void StatusFollowsTheService()
        {
            ISGServiceHelper.Restart();
            Assert.Equal("Running", ISGServiceHelper.GetStatus());

            // Without the service installed nothing throws, and it is not running.
            string service = Path.GetDirectoryName(ServiceFile("status"));
            // The private static controller field is cleared so that the helper's calls meet the
            // moved directory rather than a value kept from before the move.
            FieldInfo found = typeof(ISGServiceHelper).GetField("_isgServiceController", BindingFlags.NonPublic | BindingFlags.Static);
            // Moving the directory that holds the status file makes the service look uninstalled.
            Directory.Move(service, service + ".removed");
            found.SetValue(null, null);
            try
            {
                ISGServiceHelper.Restart();
                Assert.False(ISGServiceHelper.IsRunning());
                Assert.Equal("Not found", ISGServiceHelper.GetStatus());
            }
            finally
            {
                Directory.Move(service + ".removed", service);
                // Clearing the field again keeps later tests from seeing a controller obtained
                // while the directory was gone.
                found.SetValue(null, null);
            }
        }

        [Fact]
        public void IsgLogPath()
        {
            string data = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            WriteConfig("storage-id = abc", "log-filename = /var/log/isg.log");
            Assert.Equal("/var/log/isg.log", new Config().GetIsgLogFilePath());

            WriteConfig("storage-id = abc", "log-filename =");
            // An empty log-filename with storage-id abc gives a per-storage folder, here
            // ".../ValviraStorageGateway/abc/valvira_storage_gateway.log" under
            // CommonApplicationData.
            Assert.Equal(Path.Combine(data, "Evsaria/ValviraStorageGateway/abc/valvira_storage_gateway.log"), new Config().GetIsgLogFilePath());

            // With no storage id, the service log sits directly under ValviraStorageGateway.
            WriteConfig("storage-id =");
            Assert.Equal(Path.Combine(data, "Evsaria/ValviraStorageGateway/valvira_storage_gateway_service.log"), new Config().GetIsgLogFilePath());
        }

        [Fact]
        public void StepsAreLogged()
        {
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Evsaria/ValviraStorageGateway/logs_tray_app.log");
            // GetStatus is called before the length is measured, so any lines it writes fall
            // before the offset and only Enable's output is checked.
            ISGServiceHelper.GetStatus();
            // A log that does not exist yet counts as length 0, so the whole file is read
            // afterwards.
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;

            ISGServiceHelper.Enable();

            string added = File.ReadAllText(log).Substring((int)before);
            Assert.Contains("Enabling the ISG service", added);
        }
    }
}
