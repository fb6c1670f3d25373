// Stand-in for the Windows Task Scheduler library: the trigger record (the TASK_TRIGGER structure) and its
// type-specific parts.
using System;

namespace TaskSchedulerInterop
{
    /// <summary>
    /// Kind of trigger; the values of the Task Scheduler's TASK_TRIGGER_TYPE.
    /// </summary>
    public enum TaskTriggerType
    {
        TIME_TRIGGER_ONCE = 0,
        TIME_TRIGGER_DAILY = 1,
        TIME_TRIGGER_WEEKLY = 2,
        TIME_TRIGGER_MONTHLYDATE = 3,
        TIME_TRIGGER_MONTHLYDOW = 4,
        EVENT_TRIGGER_ON_IDLE = 5,
        EVENT_TRIGGER_AT_SYSTEMSTART = 6,
        EVENT_TRIGGER_AT_LOGON = 7
    }

    [Serializable]
    public struct Daily
    {
        public ushort DaysInterval;
    }

    [Serializable]
    public struct Weekly
    {
        public ushort WeeksInterval;
        public ushort DaysOfTheWeek;
    }

    [Serializable]
    public struct MonthlyDate
    {
        public uint Days;
        public ushort Months;
    }

    [Serializable]
    public struct MonthlyDOW
    {
        public ushort WhichWeek;
        public ushort DaysOfTheWeek;
        public ushort Months;
    }

    /// <summary>
    /// The type-specific part of a trigger. The native structure is a union; here each part has
    /// its own field so that all of them survive serialization.
    /// </summary>
    [Serializable]
    public struct TriggerTypeData
    {
        public Daily daily;
        public Weekly weekly;
        public MonthlyDate monthlyDate;
        public MonthlyDOW monthlyDOW;
    }
}

namespace TaskScheduler
{
    using TaskSchedulerInterop;

    /// <summary>
    /// All fields of one trigger, as the Task Scheduler keeps them.
    /// </summary>
    [Serializable]
    public class SMTaskTrigger
    {
        public ushort TriggerSize;
        public ushort Reserved1;
        public ushort BeginYear;
        public ushort BeginMonth;
        public ushort BeginDay;
        public ushort EndYear;
        public ushort EndMonth;
        public ushort EndDay;
        public ushort StartHour;
        public ushort StartMinute;
        public uint MinutesDuration;
        public uint MinutesInterval;
        public uint Flags;
        public TaskTriggerType Type;
        public TriggerTypeData Data;
        public ushort Reserved2;
        public ushort RandomMinutesInterval;

        public SMTaskTrigger Clone()
        {
            return (SMTaskTrigger)MemberwiseClone();
        }
    }
}
