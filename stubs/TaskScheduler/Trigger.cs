// Stand-in for the Windows Task Scheduler library: the trigger classes of a task.
using System;
using System.Collections;
using System.Collections.Generic;
using TaskSchedulerInterop;

namespace TaskScheduler
{
    /// <summary>
    /// A trigger of a task. smTaskTrigger is the record the caller fills; SetTaskTrigger takes it
    /// as the trigger's settings, with the trigger type of the class.
    /// </summary>
    public abstract class Trigger
    {
        public SMTaskTrigger smTaskTrigger;
        private SMTaskTrigger m_taskTrigger;

        protected Trigger(TaskTriggerType type)
        {
            DateTime now = DateTime.Now;
            smTaskTrigger = new SMTaskTrigger();
            smTaskTrigger.Type = type;
            smTaskTrigger.BeginYear = (ushort)now.Year;
            smTaskTrigger.BeginMonth = (ushort)now.Month;
            smTaskTrigger.BeginDay = (ushort)now.Day;
            smTaskTrigger.StartHour = (ushort)now.Hour;
            smTaskTrigger.StartMinute = (ushort)now.Minute;
            m_taskTrigger = smTaskTrigger.Clone();
        }

        /// <summary>
        /// The settings the trigger runs with (those taken by the last SetTaskTrigger).
        /// </summary>
        public SMTaskTrigger TaskTrigger
        {
            get { return m_taskTrigger; }
        }

        public void SetTaskTrigger()
        {
            TaskTriggerType type = m_taskTrigger.Type;
            m_taskTrigger = smTaskTrigger.Clone();
            m_taskTrigger.Type = type;
        }
    }

    public class RunOnceTrigger : Trigger
    {
        public RunOnceTrigger() : base(TaskTriggerType.TIME_TRIGGER_ONCE) { }
    }

    public class DailyTrigger : Trigger
    {
        public DailyTrigger() : base(TaskTriggerType.TIME_TRIGGER_DAILY)
        {
            smTaskTrigger.Data.daily.DaysInterval = 1;
            SetTaskTrigger();
        }
    }

    public class WeeklyTrigger : Trigger
    {
        public WeeklyTrigger() : base(TaskTriggerType.TIME_TRIGGER_WEEKLY)
        {
            smTaskTrigger.Data.weekly.WeeksInterval = 1;
            SetTaskTrigger();
        }
    }

    public class MonthlyTrigger : Trigger
    {
        public MonthlyTrigger() : base(TaskTriggerType.TIME_TRIGGER_MONTHLYDATE) { }
    }

    public class MonthlyDOWTrigger : Trigger
    {
        public MonthlyDOWTrigger() : base(TaskTriggerType.TIME_TRIGGER_MONTHLYDOW) { }
    }

    public class OnIdleTrigger : Trigger
    {
        public OnIdleTrigger() : base(TaskTriggerType.EVENT_TRIGGER_ON_IDLE) { }
    }

    public class OnSystemStartTrigger : Trigger
    {
        public OnSystemStartTrigger() : base(TaskTriggerType.EVENT_TRIGGER_AT_SYSTEMSTART) { }
    }

    public class OnLogonTrigger : Trigger
    {
        public OnLogonTrigger() : base(TaskTriggerType.EVENT_TRIGGER_AT_LOGON) { }
    }

    /// <summary>
    /// A trigger read back from a saved task, of the type it was saved with.
    /// </summary>
    internal sealed class SavedTrigger : Trigger
    {
        internal SavedTrigger(SMTaskTrigger taskTrigger) : base(taskTrigger.Type)
        {
            smTaskTrigger = taskTrigger;
            SetTaskTrigger();
        }
    }

    /// <summary>
    /// The triggers of a task.
    /// </summary>
    public class TriggerList : IEnumerable<Trigger>
    {
        private readonly List<Trigger> m_triggers = new List<Trigger>();

        public int Add(Trigger trigger)
        {
            if (null == trigger)
            {
                throw new ArgumentNullException("trigger");
            }
            m_triggers.Add(trigger);
            return m_triggers.Count - 1;
        }

        public IEnumerator<Trigger> GetEnumerator()
        {
            return m_triggers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_triggers.GetEnumerator();
        }
    }
}
