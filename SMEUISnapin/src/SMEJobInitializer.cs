/*
 * Builds the command line for a backup, or for a verify-only run, from stored wizard settings and
 * saves it as a daily Task Scheduler task that runs the job launcher. SetDataStructure and
 * SetIncludedTreeSG store the settings. GetCommandLine reads them and starts with the verb; every
 * switch it adds begins with a space. ScheduleJob asks for an account and a job name, then passes
 * GetCommandLine's output to the task. Every path reads m_Agent, and ScheduleJob also needs
 * m_Agent.m_Data to be set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;
using TaskScheduler;

namespace SMEUISnapin
{
    /// <summary>
    /// Turns the backup settings of the backup wizard or dialog into a new-backup (or
    /// verify-backup) command line and schedules it as a task that runs the job launcher
    /// (SMEJobLauncher.exe) on the server's Task Scheduler.
    /// </summary>
    public class SMEJobInitializer
    {
        /// <summary>
        /// Joined to this process's base directory to form the task's program path.
        /// </summary>
        public static string JOB_LAUNCHER = "SMEJobLauncher.exe";

        public SMEAgent m_Agent;
        private SmeExchangeInfo m_exInfo;
        /// <summary>
        /// Check flags indexed like m_exInfo.rgSG. An index past the end of the array counts as
        /// unchecked.
        /// </summary>
        private bool[] m_pCheck;
        /// <summary>
        /// Indexed like m_exInfo.rgSG. Null, or an index past the end, counts as shown.
        /// </summary>
        private bool[] m_includedTreeSG;
        private SmeBackupInfo m_bkInfo;
        private bool m_bVerifyOnly;
        private string m_strRunCmdHost;
        private string m_strRunCmdPath;
        private string m_strRunCmdArgs;
        /// <summary>
        /// Only the hour and the minute are used, for the daily trigger.
        /// </summary>
        private DateTime m_dtStart;

        public SMEJobInitializer(SMEAgent svrAgent)
        {
            m_Agent = svrAgent;
        }

        /// <summary>
        /// Arrays are kept by reference, so the caller's later changes to them show in the command
        /// line.
        /// </summary>
        public void SetDataStructure(SmeExchangeInfo exInfo, bool[] pCheck, SmeBackupInfo bkInfo, bool bVerifyOnly,
            string strRunCmdHost, string strRunCmdPath, string strRunCmdArgs, DateTime dtStart, int nReserved)
        {
            m_exInfo = exInfo;
            m_pCheck = pCheck;
            m_bkInfo = bkInfo;
            m_bVerifyOnly = bVerifyOnly;
            m_strRunCmdHost = strRunCmdHost;
            m_strRunCmdPath = strRunCmdPath;
            m_strRunCmdArgs = strRunCmdArgs;
            m_dtStart = dtStart;
        }

        /// <summary>
        /// Can be called at any time before GetCommandLine. Null lets every checked group through.
        /// </summary>
        public void SetIncludedTreeSG(bool[] includedTreeSG)
        {
            m_includedTreeSG = includedTreeSG;
        }

        /// <summary>
        /// Asks for the account and the job name, then saves the task. OK when the task was saved.
        /// </summary>
        public DialogResult ScheduleJob()
        {
            SMEScheduleDlg dlg = new SMEScheduleDlg(m_Agent);
            // A cancelled dialog returns Cancel before the scheduler is contacted.
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return DialogResult.Cancel;
            }
            // Uses the Exchange host when it is set, otherwise the agent's server.
            ScheduledTasks tasks = new ScheduledTasks(m_Agent.m_Data.strExchHost ?? m_Agent.m_strServer);
            Task task = tasks.CreateTask(dlg.textJobName.Text.Trim());
            // The path is built from this process's base directory and stored in the task as is.
            task.ApplicationName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, JOB_LAUNCHER);
            task.Parameters = GetCommandLine();
            task.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The user name is trimmed, but the password is passed exactly as typed.
            task.SetAccountInformation(dlg.txtRunAs.Text.Trim(), dlg.txtPassword.Text);
            DailyTrigger trigger = new DailyTrigger();
            // For example, a start of 14:30 gives StartHour 14 and StartMinute 30. The date and
            // the seconds are dropped.
            trigger.smTaskTrigger.StartHour = (ushort)m_dtStart.Hour;
            trigger.smTaskTrigger.StartMinute = (ushort)m_dtStart.Minute;
            trigger.SetTaskTrigger();
            task.Triggers.Add(trigger);
            tasks.SaveTask(task);
            return DialogResult.OK;
        }

        /// <summary>
        /// The cmdlet line the job launcher runs for these settings.
        /// </summary>
        public string GetCommandLine()
        {
            StringBuilder sb = new StringBuilder(m_bVerifyOnly ? "verify-backup" : "new-backup");
            // Uses the Exchange info's server when it exists, otherwise the agent's server. An
            // empty value leaves out -Server.
            Append(sb, "Server", m_exInfo != null ? m_exInfo.strServer : m_Agent.m_strServer);
            List<string> lstSGs = new List<string>();
            if (m_exInfo != null && m_exInfo.rgSG != null)
            {
                // For example, with three groups, m_pCheck {true, true, false} and
                // m_includedTreeSG {true, false}: group 0 is kept, group 1 is checked but hidden,
                // and group 2 is unchecked. Null entries in rgSG are skipped.
                for (int i = 0; i < m_exInfo.rgSG.Length; i++)
                {
                    // A chosen group is in the job when the tree shows it (m_includedTreeSG: shown, not chosen).
                    bool bSel = (m_pCheck != null && i < m_pCheck.Length && m_pCheck[i])
                        && (m_includedTreeSG == null || i >= m_includedTreeSG.Length || m_includedTreeSG[i]);
                    if (bSel && m_exInfo.rgSG[i] != null)
                    {
                        lstSGs.Add(m_exInfo.rgSG[i].strSGName);
                    }
                }
            }
            if (lstSGs.Count > 0)
            {
                // Each name is quoted on its own and the names are comma-joined, for example
                // -Database 'SG1','O''Hara'. With no groups the switch is left out.
                sb.Append(" -Database ");
                List<string> quoted = new List<string>();
                foreach (string s in lstSGs)
                {
                    quoted.Add(Quote(s));
                }
                sb.Append(string.Join(",", quoted.ToArray()));
            }
            if (m_bkInfo != null)
            {
                // Any retention type other than daily, weekly or all maps to the standard group.
                Append(sb, "ManagementGroup", GroupName(m_bkInfo.retentType));
                // Verify only: fKeep is the number of backups to verify (verify-backup's own form).
                if (m_bVerifyOnly)
                {
                    // The cast truncates, so an fKeep of 3.7 becomes 3.
                    sb.Append(" -VerifyBackups ").Append(((int)m_bkInfo.fKeep).ToString(CultureInfo.InvariantCulture));
                    Append(sb, "VerificationServer", m_bkInfo.strEseComputer);
                }
                else if (m_bkInfo.bDel && m_bkInfo.fKeep > 0)
                {
                    // A retention switch is added only when deletion is on and fKeep is positive.
                    // bDelExcess chooses a count of backups, otherwise days.
                    sb.Append(m_bkInfo.bDelExcess ? " -RetainBackups " : " -RetainDays ")
                      .Append(((int)m_bkInfo.fKeep).ToString(CultureInfo.InvariantCulture));
                }
                if (!m_bVerifyOnly && m_bkInfo.bNoBackTruncateLog)
                {
                    sb.Append(" -BackupTruncatedLogs $false");
                }
                if (!m_bVerifyOnly && m_bkInfo.bRunEse)
                {
                    sb.Append(" -Verify");
                    // The verify-only branch above is the only other place that adds
                    // VerificationServer, and that branch excludes this one, so the switch never
                    // appears twice.
                    Append(sb, "VerificationServer", m_bkInfo.strEseComputer);
                }
                if (m_bkInfo.bUpdateMirror)
                {
                    sb.Append(" -UpdateMirror");
                }
                // Verification on the mirror's destination: a verify-only line's, or a backup's with -Verify.
                if (m_bkInfo.bRunVerifOnDest && (m_bVerifyOnly || m_bkInfo.bRunEse))
                {
                    sb.Append(" -VerDestVolume");
                }
                if (!m_bVerifyOnly && m_bkInfo.bUseRecent)
                {
                    sb.Append(" -GenericNaming");
                }
                // The DAG database filter of the wizard or the Backup view (both flags set: none).
                if (m_bkInfo.bActiveDBOnly != m_bkInfo.bPassiveDBOnly)
                {
                    // Only one flag set adds a switch. Neither flag, or both, adds nothing.
                    sb.Append(m_bkInfo.bActiveDBOnly ? " -ActiveDatabaseOnly" : " -PassiveDatabaseOnly");
                }
                // The backup's own choices, which verify-backup has no parameter for.
                if (!m_bVerifyOnly)
                {
                    if (m_bkInfo.eBackupType != EnumBackupType.FullBackup)
                    {
                        // FullBackup is left out. Any other type is written by its enum name.
                        Append(sb, "BackupType", m_bkInfo.eBackupType.ToString());
                    }
                    if (m_bkInfo.bNewUtm)
                    {
                        // Days keep fUtmKeep's own value, while backups are truncated to int. For
                        // example, 2.5 gives "-RetainUtmDays 2.5" or "-RetainUtmBackups 2".
                        sb.Append(m_bkInfo.bUtmDays ? " -RetainUtmDays " : " -RetainUtmBackups ")
                          .Append((m_bkInfo.bUtmDays ? m_bkInfo.fUtmKeep : (int)m_bkInfo.fUtmKeep).ToString(CultureInfo.InvariantCulture));
                    }
                    // A value of zero or below leaves the switch out.
                    if (m_bkInfo.nBackOnActivationPreference > 0)
                    {
                        sb.Append(" -ActivationPreference ").Append(m_bkInfo.nBackOnActivationPreference.ToString(CultureInfo.InvariantCulture));
                    }
                    Append(sb, "BackupTargetServer", m_bkInfo.strBackupTargetServer);
                    if (m_Agent.m_Data.m_bIsCCR)
                    {
                        // The value is inverted: bDoCCRSecondary true gives -CCRActiveNode $false.
                        sb.Append(" -CCRActiveNode ").Append(m_bkInfo.bDoCCRSecondary ? "$false" : "$true");
                    }
                }
            }
            // The command block is added only when a program path is given. An empty host or empty
            // arguments are each left out.
            if (SMSTR.Valid(m_strRunCmdPath))
            {
                sb.Append(" -Command");
                Append(sb, "CommandServer", m_strRunCmdHost);
                Append(sb, "RunCommand", m_strRunCmdPath);
                Append(sb, "CmdArguments", m_strRunCmdArgs);
            }
            return sb.ToString();
        }

        private static string GroupName(EnumRetentionType retentType)
        {
            switch (retentType)
            {
                case EnumRetentionType.RetentDaily:
                    return StringTable.GetString("SMEPSSNAPIN_DAILY_820");
                case EnumRetentionType.RetentWeekly:
                    return StringTable.GetString("SMEPSSNAPIN_WEEKLY_821");
                case EnumRetentionType.RetentAll:
                    return StringTable.GetString("SMEPSSNAPIN_ALL_1345");
                default:
                    return StringTable.GetString("SMEPSSNAPIN_STANDARD_819");
            }
        }

        private static string Quote(string value)
        {
            // Doubles every single quote, so O'Hara becomes 'O''Hara'.
            return "'" + value.Replace("'", "''") + "'";
        }

        private static void Append(StringBuilder sb, string strName, string value)
        {
            if (SMSTR.Valid(value))
            {
                // Adds " -Name 'value'". An empty value adds nothing.
                sb.Append(" -").Append(strName).Append(' ').Append(Quote(value));
            }
        }
    }
}
