/*
 * Implements a PowerShell cmdlet that queues verification of backups already on a SnapManager
 * server. ProcessRecord connects through SMEBackupHelper, which fills m_Agent and m_exInfo. It
 * then turns the requested storage groups into the m_pCheck selection, builds the request in
 * GetVerifyInData and hands all three to an SMEAysnchInvoker that runs the job. Every parameter
 * property reads and writes the one SMEBackupData instance, so ConvertToString, called from
 * GetVerifyInData, sees Server after ProcessRecord has replaced it with the connected name.
 * StopProcessing asks the running job to cancel and then releases the agent through Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management.Automation;
using System.Text;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;

namespace SMEPSSnapin
{
    /// <summary>
    /// The "verify-backup" cmdlet: verifies the newest VerifyBackups backups of the given storage
    /// groups (all of the server's when none are given) in the given management group, through the
    /// server's verification job queue when job management is on. ConvertToString gives the
    /// command line of the same job (used for scheduled jobs).
    /// </summary>
    [Cmdlet("verify", "backup", SupportsShouldProcess = true)]
    public class SMEVerify : Cmdlet, IDisposable
    {
        /// <summary>
        /// Backing store for the parameters.
        /// </summary>
        private SMEBackupData data = new SMEBackupData();
        /// <summary>
        /// Set by SMEBackupHelper.Connect in ProcessRecord. It supplies the saved verification,
        /// mount point and command settings, and Dispose releases it.
        /// </summary>
        public SMEAgent m_Agent;
        /// <summary>
        /// The server's Exchange layout returned by Connect; SelectStorageGroups and the request
        /// both read from it.
        /// </summary>
        public SmeExchangeInfo m_exInfo;
        /// <summary>
        /// Selection filled by SelectStorageGroups from Database and passed unchanged to the
        /// invoker.
        /// </summary>
        public bool[] m_pCheck;
        /// <summary>
        /// Created in ProcessRecord and null until then. StopProcessing reads it to reach the
        /// running job.
        /// </summary>
        public SMEAysnchInvoker smeInv;
        /// <summary>
        /// Set once Dispose has run, so a second call does not dispose m_Agent again.
        /// </summary>
        protected bool bDisposed;

        #region Parameters

        /// <summary>
        /// ProcessRecord overwrites this with the agent's server name after connecting, so later
        /// reads, including the job command line, use that name.
        /// </summary>
        [Alias(new string[] { "svr" }), Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string Server
        {
            get { return data.Server; }
            set { data.Server = value; }
        }

        /// <summary>
        /// Storage groups (databases) to verify; none (null) means every storage group of the server.
        /// </summary>
        [Alias(new string[] { "dbs", "StorageGroup" }), Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string[] Database
        {
            get { return data.StorageGroup; }
            set { data.StorageGroup = value; }
        }

        /// <summary>
        /// Standard, Daily, Weekly or All (backups of every management group).
        /// </summary>
        [Alias(new string[] { "mgmt" }), Parameter(Mandatory = false)]
        public string ManagementGroup
        {
            get { return data.ManagementGroup; }
            set { data.ManagementGroup = value; }
        }

        /// <summary>
        /// How many of the newest backups to verify (default 1).
        /// </summary>
        [Alias(new string[] { "verbackups" }), Parameter(Mandatory = false)]
        public int VerifyBackups
        {
            get { return data.VerifyBackups; }
            set { data.VerifyBackups = value; }
        }

        [Alias(new string[] { "ca" }), Parameter(Mandatory = false)]
        public SwitchParameter ClusterAware
        {
            get { return data.ClusterAware; }
            set { data.ClusterAware = value; }
        }

        /// <summary>
        /// When empty, the job uses the agent's saved verification computer, and failing that the
        /// Exchange server itself.
        /// </summary>
        [Alias(new string[] { "VerSvr" }), Parameter(Mandatory = false)]
        public string VerificationServer
        {
            get { return data.VerificationServer; }
            set { data.VerificationServer = value; }
        }

        /// <summary>
        /// Inverted into bUseDrvLetterIfAvail: when unset, the job may use a drive letter if one is
        /// free.
        /// </summary>
        [Alias(new string[] { "mp" }), Parameter(Mandatory = false)]
        public SwitchParameter UseMountPoint
        {
            get { return data.UseMountPoint; }
            set { data.UseMountPoint = value; }
        }

        /// <summary>
        /// When empty, the agent's saved mount point directory is used.
        /// </summary>
        [Alias(new string[] { "mpdir" }), Parameter(Mandatory = false)]
        public string MountPointDir
        {
            get { return data.MountPointDir; }
            set { data.MountPointDir = value; }
        }

        /// <summary>
        /// Pause in milliseconds between verification I/Os; -1 (default) uses the server setting.
        /// </summary>
        [Alias(new string[] { "throt" }), Parameter(Mandatory = false)]
        public int Throttle
        {
            get { return data.Throttle; }
            set { data.Throttle = value; }
        }

        [Alias(new string[] { "updmir" }), Parameter(Mandatory = false)]
        public SwitchParameter UpdateMirror
        {
            get { return data.UpdateMirror; }
            set { data.UpdateMirror = value; }
        }

        [Alias(new string[] { "verdest" }), Parameter(Mandatory = false)]
        public SwitchParameter VerDestVolume
        {
            get { return data.VerDestVolume; }
            set { data.VerDestVolume = value; }
        }

        [Alias(new string[] { "versrc" }), Parameter(Mandatory = false)]
        public SwitchParameter VerOnSrcVolWhenNoDestVol
        {
            get { return data.VerOnSrcVolWhenNoDestVol; }
            set { data.VerOnSrcVolWhenNoDestVol = value; }
        }

        [Alias(new string[] { "activedbonly" }), Parameter(Mandatory = false)]
        public SwitchParameter ActiveDatabaseOnly
        {
            get { return data.ActiveDatabaseOnly; }
            set { data.ActiveDatabaseOnly = value; }
        }

        [Alias(new string[] { "passivedbonly" }), Parameter(Mandatory = false)]
        public SwitchParameter PassiveDatabaseOnly
        {
            get { return data.PassiveDatabaseOnly; }
            set { data.PassiveDatabaseOnly = value; }
        }

        /// <summary>
        /// Run the command after the verification. Without RunCommand the server's saved command is
        /// used.
        /// </summary>
        [Alias(new string[] { "cmd" }), Parameter(Mandatory = false)]
        public SwitchParameter Command
        {
            get { return data.Command; }
            set { data.Command = value; }
        }

        /// <summary>
        /// CommandServer, RunCommand and CmdArguments reach GetRunCommand only when Command is set;
        /// otherwise the job gets null command strings.
        /// </summary>
        [Alias(new string[] { "cmdsvr" }), Parameter(Mandatory = false)]
        public string CommandServer
        {
            get { return data.CommandServer; }
            set { data.CommandServer = value; }
        }

        [Alias(new string[] { "cmdpath" }), Parameter(Mandatory = false)]
        public string RunCommand
        {
            get { return data.RunCommand; }
            set { data.RunCommand = value; }
        }

        [Alias(new string[] { "cmdargs" }), Parameter(Mandatory = false)]
        public string CmdArguments
        {
            get { return data.CmdArguments; }
            set { data.CmdArguments = value; }
        }

        #endregion

        /// <summary>
        /// Runs once before any input record and only writes a verbose message.
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("Starting verify-backup.");
        }

        protected override void ProcessRecord()
        {
            try
            {
                // A false result ends this record here and nothing is verified.
                if (!SMEBackupHelper.Connect(this, Server, out m_Agent, out m_exInfo))
                {
                    return;
                }
                // Replacing Server here means the command line built later names the server
                // actually connected to, not the name typed.
                Server = m_Agent.m_strServer;
                List<string> lstErr;
                // lstErr holds the requested names that were not found. They are joined with
                // commas into one terminating error, which stops the whole pipeline, not just this
                // record.
                if (!SMEBackupHelper.SelectStorageGroups(m_exInfo, Database, out m_pCheck, out lstErr))
                {
                    ThrowTerminatingError(new ErrorRecord(new Exception(string.Format(StringTable.GetString("SMEPSSNAPIN_0DOESNOTEXIST_224"), string.Join(", ", lstErr.ToArray()))),
                        SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                    return;
                }
                SmeBackupInfo bkInfo;
                string strRunCmdHost, strRunCmdPath, strRunCmdArgs;
                // GetVerifyInData has already written invalid input as a non-terminating error, so
                // later records still run.
                if (!GetVerifyInData(out bkInfo, out strRunCmdHost, out strRunCmdPath, out strRunCmdArgs))
                {
                    return;
                }
                // ShouldProcess comes after validation, so -WhatIf and -Confirm are offered only
                // for a request that can run.
                if (!ShouldProcess(Server, "verify-backup"))
                {
                    return;
                }
                smeInv = new SMEAysnchInvoker(m_Agent);
                smeInv.cmd = this;
                // The verification is queued as a backup-type task. The calls go in this order:
                // task type, request data, load, then start.
                smeInv.SetType(SMEKeyStrings.TASK_TYPE_BACKUP);
                // bEseOnly: verify existing backups, no new backup.
                smeInv.SetDataStructure(m_exInfo, m_pCheck, bkInfo, true, strRunCmdHost, strRunCmdPath, strRunCmdArgs);
                smeInv.LoadInvoker();
                smeInv.StartInvoke();
            }
            catch (PipelineStoppedException)
            {
                // A stopped pipeline is rethrown as is, so the handler below does not report it as
                // an unexpected error.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure becomes a terminating error that carries the exception's
                // message and stack trace.
                ThrowTerminatingError(new ErrorRecord(new Exception(string.Format(StringTable.GetString("SMEPSSNAPIN_ANUNEXPECTEDER_253"), ex.Message, ex.StackTrace)),
                    SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this));
            }
        }

        /// <summary>
        /// Builds the verification request (an SmeBackupInfo read as deferred-verification input:
        /// fKeep is the number of backups to verify).
        /// </summary>
        public bool GetVerifyInData(out SmeBackupInfo pBkInfo, out string strRunCmdHost, out string strRunCmdPath, out string strRunCmdArgs)
        {
            // All outputs are set first, so a false return leaves them null.
            pBkInfo = null;
            strRunCmdHost = null;
            strRunCmdPath = null;
            strRunCmdArgs = null;
            EnumRetentionType retentType;
            // An unknown management group name is written as a non-terminating error and ends the
            // request here.
            if (!SMEBackupHelper.RetentionOf(ManagementGroup, true, out retentType))
            {
                WriteError(new ErrorRecord(new Exception(string.Format(StringTable.GetString("SMEPSSNAPIN_0DOESNOTEXIST_224"), ManagementGroup)),
                    SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                return false;
            }
            // Valid counts run from 1 to FILER_MAX_SNAPSHOT inclusive, so 0 or a negative value
            // fails here.
            if (VerifyBackups < 1 || VerifyBackups > SMEKeyStrings.FILER_MAX_SNAPSHOT)
            {
                WriteError(new ErrorRecord(new Exception(StringTable.GetString("SMEUISNAPIN_INVALIDNUMBERO_799")), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                return false;
            }
            pBkInfo = new SmeBackupInfo();
            pBkInfo.strServer = m_exInfo.strServer;
            // Precedence is the VerificationServer parameter, then the agent's saved verification
            // computer, then the Exchange server.
            pBkInfo.strEseComputer = SMSTR.Valid(VerificationServer) ? VerificationServer :
                                     (SMSTR.Valid(m_Agent.m_VerData.m_strEseComputer) ? m_Agent.m_VerData.m_strEseComputer : m_exInfo.strServer);
            pBkInfo.strMountPointDir = SMSTR.Valid(MountPointDir) ? MountPointDir : m_Agent.m_MPData.m_strMountPointDir;
            pBkInfo.bUseDrvLetterIfAvail = !UseMountPoint;
            // A Throttle of 0 or more is used as the pause itself. The default -1 takes the
            // agent's throttling value when throttling is enabled and 0 otherwise. For example, -1
            // with throttling enabled at 200 gives an IOPause of 200, and -1 with throttling
            // disabled gives 0.
            if (Throttle >= 0)
            {
                pBkInfo.IOPause = (uint)Throttle;
            }
            else
            {
                pBkInfo.IOPause = m_Agent.m_VerData.m_bEseUtilThrottlingEnabled ? (uint)m_Agent.m_VerData.m_nEseUtilThrottling : 0u;
            }
            pBkInfo.fKeep = VerifyBackups;
            // Database verification and log verification are both always requested.
            pBkInfo.bRunEse = true;
            pBkInfo.bRunLogEse = true;
            pBkInfo.retentType = retentType;
            pBkInfo.bUpdateMirror = UpdateMirror;
            pBkInfo.bRunVerifOnDest = VerDestVolume;
            pBkInfo.bVerifyOnSrcVolWhenNoDestVol = VerOnSrcVolWhenNoDestVol;
            pBkInfo.bActiveDBOnly = ActiveDatabaseOnly;
            pBkInfo.bPassiveDBOnly = PassiveDatabaseOnly;
            pBkInfo.strBackupTargetServer = string.Empty;
            pBkInfo.remoteRetentType = EnumRemoteRetentionType.RemoteRetentDaily;
            // The request carries its own command line, built now that Server holds the connected
            // name.
            pBkInfo.strPshellCmdlet = ConvertToString();
            if (Command)
            {
                // This is the only place the three command outputs are filled.
                SMEBackupHelper.GetRunCommand(m_Agent, CommandServer, RunCommand, CmdArguments, out strRunCmdHost, out strRunCmdPath, out strRunCmdArgs);
            }
            return true;
        }

        /// <summary>
        /// The command line of this job ("verify-backup -Server ... "); only given values are written.
        /// </summary>
        public string ConvertToString()
        {
            // Numbers are formatted with the invariant culture, so the command line reads the same
            // under every locale.
            StringBuilder sb = new StringBuilder("verify-backup");
            SMEBackupHelper.Append(sb, "Server", Server);
            SMEBackupHelper.Append(sb, "Database", Database);
            SMEBackupHelper.Append(sb, "ManagementGroup", ManagementGroup);
            SMEBackupHelper.AppendNumber(sb, "VerifyBackups", VerifyBackups.ToString(CultureInfo.InvariantCulture));
            SMEBackupHelper.AppendSwitch(sb, "ClusterAware", ClusterAware);
            SMEBackupHelper.Append(sb, "VerificationServer", VerificationServer);
            SMEBackupHelper.AppendSwitch(sb, "UseMountPoint", UseMountPoint);
            SMEBackupHelper.Append(sb, "MountPointDir", MountPointDir);
            // Throttle is left out at its default of -1, so rerunning the line again uses the
            // server's throttling setting.
            if (Throttle >= 0)
                SMEBackupHelper.AppendNumber(sb, "Throttle", Throttle.ToString(CultureInfo.InvariantCulture));
            SMEBackupHelper.AppendSwitch(sb, "UpdateMirror", UpdateMirror);
            SMEBackupHelper.AppendSwitch(sb, "VerDestVolume", VerDestVolume);
            SMEBackupHelper.AppendSwitch(sb, "VerOnSrcVolWhenNoDestVol", VerOnSrcVolWhenNoDestVol);
            SMEBackupHelper.AppendSwitch(sb, "ActiveDatabaseOnly", ActiveDatabaseOnly);
            SMEBackupHelper.AppendSwitch(sb, "PassiveDatabaseOnly", PassiveDatabaseOnly);
            SMEBackupHelper.AppendSwitch(sb, "Command", Command);
            SMEBackupHelper.Append(sb, "CommandServer", CommandServer);
            SMEBackupHelper.Append(sb, "RunCommand", RunCommand);
            SMEBackupHelper.Append(sb, "CmdArguments", CmdArguments);
            return sb.ToString();
        }

        /// <summary>
        /// Runs on another thread when the user stops the pipeline. It asks the server-side job to
        /// cancel, ignores any failure in doing so, and always disposes the agent.
        /// </summary>
        protected override void StopProcessing()
        {
            try
            {
                // Either object is still null if the stop comes before the job started; nothing is
                // cancelled then.
                if (smeInv != null && smeInv.m_svrAsyncAgent != null)
                {
                    smeInv.m_svrAsyncAgent.SetUserCancel();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Dispose();
            }
        }

        /// <summary>
        /// Releases m_Agent at most once. Errors from its Dispose are swallowed, and bDisposed is
        /// set in finally, so a failed dispose is not tried again.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!bDisposed && m_Agent != null)
                {
                    m_Agent.Dispose();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                bDisposed = true;
            }
        }
    }
}
