// Stand-in for the TaskScheduler package (Microsoft.Win32.TaskScheduler), which drives Windows' Task
// Scheduler service: a registered task is a file in the stand-in's folder (see StubState).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WindowsStub;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskLogonType
    {
        Password = 1,
        InteractiveToken = 3
    }

    public enum TaskRunLevel
    {
        LUA,
        Highest
    }

    public abstract class Trigger
    {
    }

    public class LogonTrigger : Trigger
    {
        public string UserId { get; set; }
    }

    public abstract class Action
    {
    }

    public class ExecAction : Action
    {
        /// <summary>
        /// The workingDirectory argument is dropped and never written to the task file, unlike the
        /// library's ExecAction, which keeps it as WorkingDirectory.
        /// </summary>
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            Path = path;
            Arguments = arguments;
        }

        public string Path { get; }
        public string Arguments { get; }
    }

    public class RegistrationInfo
    {
        public string Description { get; set; }
    }

    public class TaskPrincipal
    {
        public TaskLogonType LogonType { get; set; }
        public TaskRunLevel RunLevel { get; set; }
    }

    public class TaskDefinition
    {
        public RegistrationInfo RegistrationInfo { get; } = new RegistrationInfo();
        public TaskPrincipal Principal { get; } = new TaskPrincipal();
        public List<Trigger> Triggers { get; } = new List<Trigger>();
        public List<Action> Actions { get; } = new List<Action>();
    }

    public class Task
    {
        /// <summary>
        /// Carries nothing about the registered task, unlike the library's Task, which exposes its
        /// name, definition and state.
        /// </summary>
        internal Task()
        {
        }
    }

    public class TaskFolder
    {
        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            var lines = new List<string>
            {
                $"Description={definition.RegistrationInfo.Description}",
                $"LogonType={definition.Principal.LogonType}",
                $"RunLevel={definition.Principal.RunLevel}"
            };
            lines.AddRange(definition.Triggers.OfType<LogonTrigger>().Select(t => $"LogonTrigger={t.UserId}"));
            lines.AddRange(definition.Actions.OfType<ExecAction>().Select(a => $"Exec={a.Path} {a.Arguments}".TrimEnd()));
            string file = StubState.TaskFile(path);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllLines(file, lines);
            return new Task();
        }

        public void DeleteTask(string name, bool exceptionOnNotExists)
        {
            string file = StubState.TaskFile(name);
            if (!File.Exists(file))
            {
                if (exceptionOnNotExists)
                {
                    throw new FileNotFoundException("No such task", name);
                }
                return;
            }
            File.Delete(file);
        }
    }

    public class TaskService
    {
        public static TaskService Instance { get; } = new TaskService();

        public TaskFolder RootFolder { get; } = new TaskFolder();

        public Task GetTask(string taskPath)
        {
            return File.Exists(StubState.TaskFile(taskPath)) ? new Task() : null;
        }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }
    }
}
