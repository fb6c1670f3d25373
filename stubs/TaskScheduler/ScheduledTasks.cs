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

        /// <summary>
        /// The names of the host's tasks, as the library gives them ("name.job").
        /// </summary>
        public string[] GetTaskNames()
        {
            if (!Directory.Exists(m_folder))
            {
                return new string[0];
            }
            return Array.ConvertAll(Directory.GetFiles(m_folder, "*" + TaskFileExtension), Path.GetFileName);
        }

        /// <summary>
        /// The saved task of that name (the ".job" extension is optional), or null when there is none.
        /// </summary>
        public Task OpenTask(string name)
        {
            if (null != name && name.EndsWith(TaskFileExtension, StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - TaskFileExtension.Length);
            }
            if (!File.Exists(TaskPath(name)))
            {
                return null;
            }
            TaskFile taskFile;
            using (StreamReader reader = new StreamReader(TaskPath(name)))
            {
                taskFile = (TaskFile)new XmlSerializer(typeof(TaskFile)).Deserialize(reader);
            }
            Task task = new Task(name);
            task.ApplicationName = taskFile.ApplicationName;
            task.Parameters = taskFile.Parameters;
            task.WorkingDirectory = taskFile.WorkingDirectory;
            task.SetAccountInformation(taskFile.AccountName, null);
            foreach (SMTaskTrigger taskTrigger in taskFile.Triggers)
            {
                task.Triggers.Add(new SavedTrigger(taskTrigger));
            }
            return task;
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
