/*
 * Defines data contracts for verification destinations, scheduled jobs with their triggers, and
 * monitoring options. Each type is marked for binary, WCF data-contract and XmlSerializer
 * serialization. The XmlElement and XmlArray names fix the XML shape, so they must stay exactly as
 * written for existing documents to load. Scheduled jobs nest as a job list, then a job, then a
 * trigger list, then one wrapper per trigger kind, then a list of SMTrigger. SMTrigger converts in
 * both directions between its serializable SMTaskTrigger and a task scheduler Trigger by copying
 * field by field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using SmCommonData;
using TaskScheduler;

namespace GaldaLor.SnapManager.SMEServices {
	/// <summary>
	/// Both lists are untyped ArrayLists, so the element type is declared twice. KnownType lets the
	/// data-contract serializer accept SmwSrcDestVolume items, and XmlArrayItem tells XmlSerializer
	/// what type to read and write.
	/// </summary>
	[Serializable]
	[DataContract]
	[KnownType(typeof (SmwSrcDestVolume))]
	public class SmwVerificationOnDestination {
		[XmlArray("SELECTED_DESTINATIONS")]
		[XmlArrayItem(Type = typeof (SmwSrcDestVolume), ElementName = "SELECTED_DESTINATION")]
		[DataMember]
		public ArrayList pSelectedSrcDestVols;

		/// <summary>
		/// Element names are matched exactly, so AVAILBALE_DESTINATION must stay as written for the
		/// XML to round-trip.
		/// </summary>
		[XmlArrayItem(Type = typeof (SmwSrcDestVolume), ElementName = "AVAILBALE_DESTINATION")]
		[DataMember]
		[XmlArray("OTHER_AVAILABLE_DESTINATIONS")]
		public ArrayList pAvailSrcDestVols;
	}

	/// <summary>
	/// Pairs one source filer and volume with one destination filer and volume, all held as plain
	/// strings.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SmwSrcDestVolume {
		[DataMember]
		[XmlElement(ElementName = "SOURCE_FILER")]
		public string strSrcFiler;

		[XmlElement(ElementName = "SOURCE_VOLUME")]
		[DataMember]
		public string strSrcVolume;

		[XmlElement(ElementName = "DESTINATION_FILER")]
		[DataMember]
		public string strDestFiler;

		[DataMember]
		[XmlElement(ElementName = "DESTINATION_VOLUME")]
		public string strDestVolume;
	}

	[Serializable]
	[DataContract]
	public class SmwScheduledJobList {
		/// <summary>
		/// XmlElement on a list writes each job as a repeated JOB element with no wrapping element.
		/// Every trigger list below uses the same pattern.
		/// </summary>
		[XmlElement(ElementName = "JOB")]
		[DataMember]
		public List<SmwScheduledJob> scheduledJobList;
	}

	[Serializable]
	[DataContract]
	public class SmwScheduledJob {
		[DataMember]
		[XmlElement(ElementName = "SCHEDULER")]
		public string scheduler;

		[DataMember]
		[XmlElement(ElementName = "JOB_NAME")]
		public string jobName;

		[XmlElement(ElementName = "HOST_NAME")]
		[DataMember]
		public string hostName;

		[XmlElement(ElementName = "START_DIR")]
		[DataMember]
		public string startDir;

		[XmlElement(ElementName = "APPLICATION_NAME")]
		[DataMember]
		public string applicationName;

		/// <summary>
		/// The field named parameters is stored under the COMMAND element.
		/// </summary>
		[DataMember]
		[XmlElement(ElementName = "COMMAND")]
		public string parameters;

		/// <summary>
		/// The start time is kept as a string, and nothing here parses or checks its format.
		/// </summary>
		[DataMember]
		[XmlElement(ElementName = "START_TIME")]
		public string startTime;

		[DataMember]
		[XmlElement(ElementName = "SCHEDULES")]
		public SmwTriggerList smTriggerList;
	}

	/// <summary>
	/// Each trigger kind has its own wrapper class and element. A kind with no triggers can be left
	/// null, and XmlSerializer then omits its element.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SmwTriggerList {
		[XmlElement(ElementName = "RUN_ONCE_TRIGGERS")]
		[DataMember]
		public SmwRunOnceTriggers runOnceTriggers;

		[DataMember]
		[XmlElement(ElementName = "DAILY_TRIGGERS")]
		public SmwDailyTriggers dailyTriggers;

		[XmlElement(ElementName = "WEEKLY_TRIGGERS")]
		[DataMember]
		public SmwWeeklyTriggers weeklyTriggers;

		[DataMember]
		[XmlElement(ElementName = "MONTHLY_DOW_TRIGGERS")]
		public SmwMonthlyDOWTriggers monthlyDOWTriggers;

		[DataMember]
		[XmlElement(ElementName = "MONTHLY_TRIGGERS")]
		public SmwMonthlyTriggers monthlyTriggers;

		[XmlElement(ElementName = "ONIDLE_TRIGGERS")]
		[DataMember]
		public SmwOnIdleTriggers onIdleTriggers;

		[XmlElement(ElementName = "ON_SYSTEM_START_TRIGGERS")]
		[DataMember]
		public SmwOnSystemStartTriggers onSysStartTriggers;

		[XmlElement(ElementName = "ON_LOGON_TRIGGERS")]
		[DataMember]
		public SmwOnLogonTriggers onLogonTriggers;
	}

	[Serializable]
	[DataContract]
	public class SmwRunOnceTriggers {
		[XmlElement(ElementName = "RUN_ONCE_TRIGGER")]
		[DataMember]
		public List<SMTrigger> runOnceList;
	}

	[Serializable]
	[DataContract]
	public class SmwDailyTriggers {
		[DataMember]
		[XmlElement(ElementName = "DAILY_TRIGGER")]
		public List<SMTrigger> dailyList;
	}

	[Serializable]
	[DataContract]
	public class SmwWeeklyTriggers {
		[XmlElement(ElementName = "WEEKLY_TRIGGER")]
		[DataMember]
		public List<SMTrigger> weeklyList;
	}

	[Serializable]
	[DataContract]
	public class SmwMonthlyDOWTriggers {
		[XmlElement(ElementName = "MONTHLY_DOW_TRIGGER")]
		[DataMember]
		public List<SMTrigger> monthlyDOWList;
	}

	[Serializable]
	[DataContract]
	public class SmwMonthlyTriggers {
		[DataMember]
		[XmlElement(ElementName = "MONTHLY_TRIGGER")]
		public List<SMTrigger> monthlyList;
	}

	[Serializable]
	[DataContract]
	public class SmwOnIdleTriggers {
		[DataMember]
		[XmlElement(ElementName = "ONIDLE_TRIGGER")]
		public List<SMTrigger> onIdleList;
	}

	[Serializable]
	[DataContract]
	public class SmwOnSystemStartTriggers {
		[DataMember]
		[XmlElement(ElementName = "ON_SYSTEM_START_TRIGGER")]
		public List<SMTrigger> onSystemStartList;
	}

	[Serializable]
	[DataContract]
	public class SmwOnLogonTriggers {
		[DataMember]
		[XmlElement(ElementName = "ON_LOGON_TRIGGER")]
		public List<SMTrigger> onLogonList;
	}

	[Serializable]
	[DataContract]
	public class SMTrigger {
		[XmlElement(ElementName = "TASK_TRIGGER")]
		[DataMember]
		public SMTaskTrigger smTaskTrigger;

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor. It leaves smTaskTrigger null,
		/// so SetSmTrigger does nothing until the field is filled.
		/// </summary>
		public SMTrigger() {
		}

		/// <summary>
		/// Builds a new SMTaskTrigger from trigger.smTaskTrigger. Both trigger and its
		/// smTaskTrigger must be non-null, because they are dereferenced without checks.
		/// </summary>
		public SMTrigger(Trigger trigger) {
			if (smTaskTrigger == null) {
				smTaskTrigger = new SMTaskTrigger();
			}
			smTaskTrigger.BeginDay = trigger.smTaskTrigger.BeginDay;
			smTaskTrigger.BeginMonth = trigger.smTaskTrigger.BeginMonth;
			smTaskTrigger.BeginYear = trigger.smTaskTrigger.BeginYear;
			// Data gets a fresh TriggerTypeData instead of taking the source's Data object. Its
			// daily, monthlyDate, monthlyDOW and weekly parts are then copied one member at a
			// time.
			smTaskTrigger.Data = new TaskSchedulerInterop.TriggerTypeData();
			smTaskTrigger.Data.daily.DaysInterval = trigger.smTaskTrigger.Data.daily.DaysInterval;
			smTaskTrigger.Data.monthlyDate.Days = trigger.smTaskTrigger.Data.monthlyDate.Days;
			smTaskTrigger.Data.monthlyDate.Months = trigger.smTaskTrigger.Data.monthlyDate.Months;
			smTaskTrigger.Data.monthlyDOW.DaysOfTheWeek = trigger.smTaskTrigger.Data.monthlyDOW.DaysOfTheWeek;
			smTaskTrigger.Data.monthlyDOW.Months = trigger.smTaskTrigger.Data.monthlyDOW.Months;
			smTaskTrigger.Data.monthlyDOW.WhichWeek = trigger.smTaskTrigger.Data.monthlyDOW.WhichWeek;
			smTaskTrigger.Data.weekly.DaysOfTheWeek = trigger.smTaskTrigger.Data.weekly.DaysOfTheWeek;
			smTaskTrigger.Data.weekly.WeeksInterval = trigger.smTaskTrigger.Data.weekly.WeeksInterval;
			smTaskTrigger.EndDay = trigger.smTaskTrigger.EndDay;
			smTaskTrigger.EndMonth = trigger.smTaskTrigger.EndMonth;
			smTaskTrigger.EndYear = trigger.smTaskTrigger.EndYear;
			smTaskTrigger.Flags = trigger.smTaskTrigger.Flags;
			smTaskTrigger.MinutesDuration = trigger.smTaskTrigger.MinutesDuration;
			smTaskTrigger.MinutesInterval = trigger.smTaskTrigger.MinutesInterval;
			smTaskTrigger.RandomMinutesInterval = trigger.smTaskTrigger.RandomMinutesInterval;
			smTaskTrigger.Reserved1 = trigger.smTaskTrigger.Reserved1;
			smTaskTrigger.Reserved2 = trigger.smTaskTrigger.Reserved2;
			smTaskTrigger.StartHour = trigger.smTaskTrigger.StartHour;
			smTaskTrigger.StartMinute = trigger.smTaskTrigger.StartMinute;
			smTaskTrigger.TriggerSize = trigger.smTaskTrigger.TriggerSize;
			smTaskTrigger.Type = trigger.smTaskTrigger.Type;
		}

		/// <summary>
		/// Does the reverse of the constructor: it writes this object's values into an existing
		/// trigger's smTaskTrigger. It returns without change when either side is null. Any field
		/// added to SMTaskTrigger must be copied here and in the constructor, or it is lost on the
		/// round trip.
		/// </summary>
		public void SetSmTrigger(Trigger trigger) {
			if (trigger == null || smTaskTrigger == null) {
				return;
			}
			trigger.smTaskTrigger.BeginDay = smTaskTrigger.BeginDay;
			trigger.smTaskTrigger.BeginMonth = smTaskTrigger.BeginMonth;
			trigger.smTaskTrigger.BeginYear = smTaskTrigger.BeginYear;
			// Unlike the constructor, this method creates no new Data; the members are written
			// into the Data the target already holds.
			trigger.smTaskTrigger.Data.daily.DaysInterval = smTaskTrigger.Data.daily.DaysInterval;
			trigger.smTaskTrigger.Data.monthlyDate.Days = smTaskTrigger.Data.monthlyDate.Days;
			trigger.smTaskTrigger.Data.monthlyDate.Months = smTaskTrigger.Data.monthlyDate.Months;
			trigger.smTaskTrigger.Data.monthlyDOW.DaysOfTheWeek = smTaskTrigger.Data.monthlyDOW.DaysOfTheWeek;
			trigger.smTaskTrigger.Data.monthlyDOW.Months = smTaskTrigger.Data.monthlyDOW.Months;
			trigger.smTaskTrigger.Data.monthlyDOW.WhichWeek = smTaskTrigger.Data.monthlyDOW.WhichWeek;
			trigger.smTaskTrigger.Data.weekly.DaysOfTheWeek = smTaskTrigger.Data.weekly.DaysOfTheWeek;
			trigger.smTaskTrigger.Data.weekly.WeeksInterval = smTaskTrigger.Data.weekly.WeeksInterval;
			trigger.smTaskTrigger.EndDay = smTaskTrigger.EndDay;
			trigger.smTaskTrigger.EndMonth = smTaskTrigger.EndMonth;
			trigger.smTaskTrigger.EndYear = smTaskTrigger.EndYear;
			trigger.smTaskTrigger.Flags = smTaskTrigger.Flags;
			trigger.smTaskTrigger.MinutesDuration = smTaskTrigger.MinutesDuration;
			trigger.smTaskTrigger.MinutesInterval = smTaskTrigger.MinutesInterval;
			trigger.smTaskTrigger.RandomMinutesInterval = smTaskTrigger.RandomMinutesInterval;
			trigger.smTaskTrigger.Reserved1 = smTaskTrigger.Reserved1;
			trigger.smTaskTrigger.Reserved2 = smTaskTrigger.Reserved2;
			trigger.smTaskTrigger.StartHour = smTaskTrigger.StartHour;
			trigger.smTaskTrigger.StartMinute = smTaskTrigger.StartMinute;
			trigger.smTaskTrigger.TriggerSize = smTaskTrigger.TriggerSize;
			trigger.smTaskTrigger.Type = smTaskTrigger.Type;
		}
	}

	/// <summary>
	/// Holds settings for periodic reporting: flags for whether to report backups and
	/// verifications, the interval in hours as an int, and the report time as an unparsed string.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SmwMonitorOption {
		[DataMember]
		[XmlElement(ElementName = "REPORT_BACKUP")]
		public bool bRptBackup;

		[DataMember]
		[XmlElement(ElementName = "REPORT_VERIFICATION")]
		public bool bRptVerify;

		[DataMember]
		[XmlElement(ElementName = "INTERVAL_HOURS")]
		public int nIntervalHours;

		[DataMember]
		[XmlElement(ElementName = "REPORT_CLOCK")]
		public string strRptOClock;
	}
}
