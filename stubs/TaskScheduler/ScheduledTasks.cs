// Stand-in for the Windows Task Scheduler library: the scheduled tasks of a host and one task. Each host's
// tasks are files <name>.job (XML) in the folder <root>/<host>; the root is the TASKSCHEDULER_ROOT
// environment variable, else "TaskScheduler" in the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TaskScheduler
{
    /// <summary>
    /// One scheduled task: the program it runs, with which arguments, as which account, and when.
    /// </summary>
    public class Task
    {
        private readonly string m_name;
        private readonly TriggerList m_triggers = new TriggerList();

        internal Task(string name)
        {
            m_name = name;
            ApplicationName = string.Empty;
            Parameters = string.Empty;
            WorkingDirectory = string.Empty;
            AccountName = string.Empty;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string ApplicationName { get; set; }

        public string Parameters { get; set; }

        public string WorkingDirectory { get; set; }

        public string AccountName { get; private set; }

        public TriggerList Triggers
        {
            get { return m_triggers; }
        }

        /// <summary>
        /// Sets the account the task runs as. The stand-in keeps the account name only, never the
        /// password.
        /// </summary>
        public void SetAccountInformation(string accountName, string password)
        {
            AccountName = (null == accountName) ? string.Empty : accountName;
        }
    }

    /// <summary>
    /// What is written to a task's file.
    /// </summary>
    [XmlRoot("TASK")]
    public class TaskFile
    {
        public string Name;
        public string ApplicationName;
        public string Parameters;
        public string WorkingDirectory;
        public string AccountName;
        public List<SMTaskTrigger> Triggers = new List<SMTaskTrigger>();
    }

    /// <summary>
    /// The scheduled tasks of one computer ("\\host"; empty or null is this computer).
    /// </summary>
    public class ScheduledTasks
    {
        public const string RootVariable = "TASKSCHEDULER_ROOT";
        private const string TaskFileExtension = ".job";

        private readonly string m_folder;

        public ScheduledTasks(string computer)
        {
            string host = (null == computer) ? string.Empty : computer.TrimStart('\\', '/').Trim();
            if (host.Length == 0)
            {
                host = Environment.MachineName;
            }
            m_folder = Path.Combine(RootFolder, host.ToUpperInvariant());
        }

        public static string RootFolder
        {
            get
            {
                string root = Environment.GetEnvironmentVariable(RootVariable);
                if (string.IsNullOrEmpty(root))
                {
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler");
                }
                return root;
            }
        }

        private string TaskPath(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException(string.Format("The task name \"{0}\" is not valid.", name));
            }
            return Path.Combine(m_folder, name + TaskFileExtension);
        }

        /// <summary>
        /// A new task of that name, saved by SaveTask. Throws when the host already has a task of
        /// that name.
        /// </summary>
        public Task CreateTask(string name)
        {
            if (File.Exists(TaskPath(name)))
            {
                throw new ArgumentException(string.Format("The task \"{0}\" already exists.", name));
            }
            return new Task(name);
        }

        public void SaveTask(Task task)
        {
            if (null == task)
            {
                throw new ArgumentNullException("task");
            }
            TaskFile taskFile = new TaskFile();
            taskFile.Name = task.Name;
            taskFile.ApplicationName = task.ApplicationName;
            taskFile.Parameters = task.Parameters;
            taskFile.WorkingDirectory = task.WorkingDirectory;
            taskFile.AccountName = task.AccountName;
            foreach (Trigger trigger in task.Triggers)
            {
                taskFile.Triggers.Add(trigger.TaskTrigger);
            }
            Directory.CreateDirectory(m_folder);
            using (StreamWriter writer = new StreamWriter(TaskPath(task.Name)))
            {
                new XmlSerializer(typeof(TaskFile)).Serialize(writer, taskFile);
            }
        }
    }
}
