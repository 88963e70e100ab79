using Microsoft.Win32.TaskScheduler;
using System.Security.Principal;
using System.Windows.Forms;

namespace QuameRex.Utilities
{
    class TaskHelper
    {
        private static string TaskNamePrefix = @"valvira\ISGAppStartTask_";

        private static string GetTaskName()
        {
            // Query Windows OS for the currently logged in user            
            string wi = WindowsIdentity.GetCurrent().Name;

            // Some scheduled task characters have special meaning, so they must be replaced
            wi = wi.Replace(@"\", "_");

            // Compose the task name with the prefix and the user ID appended
            return TaskNamePrefix + wi;
        }

        /// <summary>
        /// An existing task is returned unchanged, so its action keeps whatever executable path it
        /// was registered with.
        /// </summary>
        public static Task GetOrCreateTask()
        {
            // Query Windows OS for the currently logged in user
            string wi = WindowsIdentity.GetCurrent().Name;

            // Get expected task name based on username of user
            string taskName = GetTaskName();

            // Get instance of scheduler task with provided task name
            Task t = TaskService.Instance.GetTask(taskName);

            // Check if we found a task
            if (t != null)
            {
                // There is one, return it
                return t;
            }
            else
            {
                // If no existing task is found, create and start a new one

                // Create a new task for our user
                TaskDefinition td = TaskService.Instance.NewTask();
                td.RegistrationInfo.Description = "Start the QuameRex when user " + wi + " logs in";
                // InteractiveToken runs the task only in the user's logged-on session, without a
                // stored password.
                td.Principal.LogonType = TaskLogonType.InteractiveToken;

                LogonTrigger lt = new LogonTrigger();
                // The trigger fires only on this user's logon, matching the per-user task name.
                lt.UserId = wi;
                td.Triggers.Add(lt);

                // Get the path to this executable and open it at start on boot
                td.Actions.Add(new ExecAction(Application.ExecutablePath, null, null));

                // Must be ran as administrator
                td.Principal.RunLevel = TaskRunLevel.Highest;

                // The task will appear under "\valvira" directory in Windows Scheduler
                return TaskService.Instance.RootFolder.RegisterTaskDefinition(taskName, td);
            }
        }

        public static void Enable()
        {
            GetOrCreateTask();
        }

        public static void Disable()
        {
            // DeleteTask is called with exception-on-missing set to true, so this existence check
            // keeps Disable from throwing when the task was never created.
            if (TaskService.Instance.GetTask(GetTaskName()) != null)
            {
                TaskService.Instance.RootFolder.DeleteTask(GetTaskName(), true);
            }
        }
    }
}
