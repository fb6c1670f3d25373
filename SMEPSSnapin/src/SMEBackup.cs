/*
 * Implements a PowerShell cmdlet that backs up Exchange storage groups with snapshots, plus a
 * static helper with steps that other cmdlets can share. Every parameter property reads and writes
 * one shared SMEBackupData object, so the cmdlet holds no other copy of its input. ProcessRecord
 * must run its steps in order: connect and read the Exchange information, mark the chosen storage
 * groups in a bool array that runs parallel to exInfo.rgSG, build the SmeBackupInfo request from
 * parameters and server defaults, confirm with ShouldProcess, then pass it all to an
 * SMEAysnchInvoker. ConvertToString rebuilds an equivalent command line, which is stored in the
 * request. StopProcessing cancels through the invoker's async agent and disposes the connected
 * agent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management.Automation;
using System.Net;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using System.Threading;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;

namespace SMEPSSnapin
{
    /// <summary>
    /// The "new-backup" cmdlet: backs up the given storage groups (all of the server's when none
    /// are given) in one snapshot, optionally verifies them, applies the retention and runs the
    /// command after the backup. The work runs through SMEAysnchInvoker; ConvertToString gives the
    /// command line of the same job (used for scheduled jobs).
    /// </summary>
    [Cmdlet("new", "backup", SupportsShouldProcess = true)]
    public class SMEBackup : Cmdlet, IDisposable
    {
        /// <summary>
        /// Backing store for the parameters.
        /// </summary>
        private SMEBackupData data = new SMEBackupData();
        /// <summary>
        /// Connected agent set by SMEBackupHelper.Connect. Dispose releases it, and both
        /// GetBackupInData and the invoker read it.
        /// </summary>
        public SMEAgent m_Agent;
        public SmeExchangeInfo m_exInfo;
        /// <summary>
        /// One flag per storage group, at the same index as m_exInfo.rgSG; true means the group is
        /// backed up.
        /// </summary>
        public bool[] m_pCheck;
        /// <summary>
        /// Kept so that StopProcessing can reach the running job's async agent and cancel it; stays
        /// null until ProcessRecord starts the job.
        /// </summary>
        public SMEAysnchInvoker smeInv;
        /// <summary>
        /// Set once Dispose has run, so the agent is disposed at most once even when StopProcessing
        /// and a later Dispose both call it.
        /// </summary>
        protected bool bDisposed;

        #region Parameters

        /// <summary>
        /// ProcessRecord overwrites this with the connected agent's server name, so ConvertToString
        /// and ShouldProcess see the real host even when none was given.
        /// </summary>
        [Alias(new string[] { "svr" }), Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string Server
        {
            get { return data.Server; }
            set { data.Server = value; }
        }

        /// <summary>
        /// Storage groups (databases) to back up; none means every storage group of the server.
        /// </summary>
        [Alias(new string[] { "dbs", "StorageGroup" }), Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string[] Database
        {
            get { return data.StorageGroup; }
            set { data.StorageGroup = value; }
        }

        [Alias(new string[] { "mgmt" }), Parameter(Mandatory = false)]
        public string ManagementGroup
        {
            get { return data.ManagementGroup; }
            set { data.ManagementGroup = value; }
        }

        [Alias(new string[] { "ca" }), Parameter(Mandatory = false)]
        public SwitchParameter ClusterAware
        {
            get { return data.ClusterAware; }
            set { data.ClusterAware = value; }
        }

        /// <summary>
        /// GetBackupInData backs up the CCR secondary only when the server is CCR and this is
        /// false. ConvertToString writes it only when false.
        /// </summary>
        [Alias(new string[] { "activenode" }), Parameter(Mandatory = false)]
        public bool CCRActiveNode
        {
            get { return data.CCRActiveNode; }
            set { data.CCRActiveNode = value; }
        }

        /// <summary>
        /// Number of backups to keep; -1 (default) means not given.
        /// </summary>
        [Alias(new string[] { "rtbackups" }), Parameter(Mandatory = false)]
        public int RetainBackups
        {
            get { return data.RetainBackups; }
            set { data.RetainBackups = value; }
        }

        /// <summary>
        /// Days of backups to keep; -1 (default) means not given.
        /// </summary>
        [Alias(new string[] { "rtdays" }), Parameter(Mandatory = false)]
        public float RetainDays
        {
            get { return data.RetainDays; }
            set { data.RetainDays = value; }
        }

        [Alias(new string[] { "rtutmbackups" }), Parameter(Mandatory = false)]
        public int RetainUtmBackups
        {
            get { return data.RetainUtmBackups; }
            set { data.RetainUtmBackups = value; }
        }

        [Alias(new string[] { "rtutmdays" }), Parameter(Mandatory = false)]
        public float RetainUtmDays
        {
            get { return data.RetainUtmDays; }
            set { data.RetainUtmDays = value; }
        }

        /// <summary>
        /// Delete the transaction logs of the up-to-the-minute restore range with the backups.
        /// </summary>
        [Alias(new string[] { "noutm" }), Parameter(Mandatory = false)]
        public SwitchParameter NoUTMRestore
        {
            get { return data.NoUTMRestore; }
            set { data.NoUTMRestore = value; }
        }

        /// <summary>
        /// True (default) backs up the truncated transaction logs too; -BackupTruncatedLogs $false
        /// leaves them out.
        /// </summary>
        [Alias(new string[] { "bktrunclogs" }), Parameter(Mandatory = false)]
        public bool BackupTruncatedLogs
        {
            get { return !data.NoTruncateLogs; }
            set { data.NoTruncateLogs = !value; }
        }

        [Alias(new string[] { "ver" }), Parameter(Mandatory = false)]
        public SwitchParameter Verify
        {
            get { return data.Verify; }
            set { data.Verify = value; }
        }

        [Alias(new string[] { "VerSvr" }), Parameter(Mandatory = false)]
        public string VerificationServer
        {
            get { return data.VerificationServer; }
            set { data.VerificationServer = value; }
        }

        [Alias(new string[] { "mp" }), Parameter(Mandatory = false)]
        public SwitchParameter UseMountPoint
        {
            get { return data.UseMountPoint; }
            set { data.UseMountPoint = value; }
        }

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

        /// <summary>
        /// Generic snapshot naming: the newest backup's snapshot keeps a fixed ("recent") name.
        /// </summary>
        [Alias(new string[] { "gen" }), Parameter(Mandatory = false)]
        public SwitchParameter GenericNaming
        {
            get { return data.GenericNaming; }
            set { data.GenericNaming = value; }
        }

        [Alias(new string[] { "bktype" }), Parameter(Mandatory = false)]
        public EnumBackupType BackupType
        {
            get { return data.BackupType; }
            set { data.BackupType = value; }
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

        [Alias(new string[] { "targetsvr" }), Parameter(Mandatory = false)]
        public string BackupTargetServer
        {
            get { return data.BackupTargetServer; }
            set { data.BackupTargetServer = value; }
        }

        /// <summary>
        /// ConvertToString writes this only when it is greater than zero, so zero or negative
        /// values never appear in the command line.
        /// </summary>
        [Alias(new string[] { "actpref" }), Parameter(Mandatory = false)]
        public int ActivationPreference
        {
            get { return data.ActivationPreference; }
            set { data.ActivationPreference = value; }
        }

        /// <summary>
        /// Run the command after the backup. Without RunCommand the server's saved command is used.
        /// </summary>
        [Alias(new string[] { "cmd" }), Parameter(Mandatory = false)]
        public SwitchParameter Command
        {
            get { return data.Command; }
            set { data.Command = value; }
        }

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

        protected override void BeginProcessing()
        {
            WriteVerbose("Starting new-backup.");
        }

        protected override void ProcessRecord()
        {
            try
            {
                SmeBackupInfo bkInfo;
                string strRunCmdHost, strRunCmdPath, strRunCmdArgs;
                // Connect writes its own error record, so a failure here just ends the record
                // quietly.
                if (!SMEBackupHelper.Connect(this, Server, out m_Agent, out m_exInfo))
                {
                    return;
                }
                Server = m_Agent.m_strServer;
                List<string> lstErr;
                // Needs m_exInfo from Connect. Unknown names are collected and reported together
                // in one terminating error.
                if (!SMEBackupHelper.SelectStorageGroups(m_exInfo, Database, out m_pCheck, out lstErr))
                {
                    ThrowTerminatingError(new ErrorRecord(new Exception(string.Format(StringTable.GetString("SMEPSSNAPIN_0DOESNOTEXIST_224"), string.Join(", ", lstErr.ToArray()))),
                        SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                    return;
                }
                // GetBackupInData reads m_Agent and m_exInfo, so it must follow both steps above.
                // It writes its own error on bad input.
                if (!GetBackupInData(out bkInfo, out strRunCmdHost, out strRunCmdPath, out strRunCmdArgs))
                {
                    return;
                }
                // Placed after all validation, so -WhatIf still reports input errors. It only
                // skips the actual backup.
                if (!ShouldProcess(Server, "new-backup"))
                {
                    return;
                }
                // The invoker gets the cmdlet twice, once as the generic cmdlet and once as the
                // backup cmdlet, and is typed and loaded before StartInvoke runs the job.
                smeInv = new SMEAysnchInvoker(m_Agent);
                smeInv.cmd = this;
                smeInv.m_cmdBackup = this;
                smeInv.SetType(SMEKeyStrings.TASK_TYPE_BACKUP);
                smeInv.SetDataStructure(m_exInfo, m_pCheck, bkInfo, false, strRunCmdHost, strRunCmdPath, strRunCmdArgs);
                smeInv.LoadInvoker();
                smeInv.StartInvoke();
            }
            catch (PipelineStoppedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure becomes a terminating error that carries both the message and
                // the stack trace.
                ThrowTerminatingError(new ErrorRecord(new Exception(string.Format(StringTable.GetString("SMEPSSNAPIN_ANUNEXPECTEDER_253"), ex.Message, ex.StackTrace)),
                    SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this));
            }
        }

        /// <summary>
        /// Builds the backup request from the parameters and the server's settings, as the backup
        /// dialog does from its controls.
        /// </summary>
        public bool GetBackupInData(out SmeBackupInfo pBkInfo, out string strRunCmdHost, out string strRunCmdPath, out string strRunCmdArgs)
        {
            // The out values start as null, so every early return leaves them unset. The
            // run-command values stay null unless -Command is given.
            pBkInfo = null;
            strRunCmdHost = null;
            strRunCmdPath = null;
            strRunCmdArgs = null;

            EnumRetentionType retentType;
            // new-backup passes false, so the "All" group that verification accepts is rejected
            // here.
            if (!SMEBackupHelper.RetentionOf(ManagementGroup, false, out retentType))
            {
                WriteError(new ErrorRecord(new Exception(string.Format(StringTable.GetString("SMEPSSNAPIN_0DOESNOTEXIST_224"), ManagementGroup)),
                    SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                return false;
            }
            // Any negative value counts as "not given", so this only rejects two non-negative
            // values. For example, -RetainBackups 5 -RetainDays 3 fails, and -RetainBackups 5
            // alone passes.
            if (RetainBackups >= 0 && RetainDays >= 0)
            {
                WriteError(new ErrorRecord(new Exception("Give either RetainBackups or RetainDays, not both."), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                return false;
            }
            // Zero is refused for either form, and a count above FILER_MAX_SNAPSHOT is refused
            // because the filer cannot hold that many snapshots.
            if (RetainBackups == 0 || RetainBackups > SMEKeyStrings.FILER_MAX_SNAPSHOT || RetainDays == 0)
            {
                WriteError(new ErrorRecord(new Exception(StringTable.GetString("SMEUISNAPIN_INVALIDNUMBERO_869")), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                return false;
            }
            // The up-to-the-minute pair follows the same either-or rule as above, but zero is not
            // refused here.
            if (RetainUtmBackups >= 0 && RetainUtmDays >= 0)
            {
                WriteError(new ErrorRecord(new Exception(StringTable.GetString("SMEPSSNAPIN_UTMPLEASECHOOS_345")), SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                return false;
            }

            pBkInfo = new SmeBackupInfo();
            pBkInfo.strServer = m_exInfo.strServer;
            // Verification server fallback: the parameter first, then the agent's saved
            // verification computer, then the Exchange server itself.
            pBkInfo.strEseComputer = SMSTR.Valid(VerificationServer) ? VerificationServer :
                                     (SMSTR.Valid(m_Agent.m_VerData.m_strEseComputer) ? m_Agent.m_VerData.m_strEseComputer : m_exInfo.strServer);
            pBkInfo.strMountPointDir = SMSTR.Valid(MountPointDir) ? MountPointDir : m_Agent.m_MPData.m_strMountPointDir;
            pBkInfo.bUseDrvLetterIfAvail = !UseMountPoint;
            // An explicit Throttle of 0 or more is used as given. Otherwise, with -1, the server's
            // ESE utility throttling value applies when enabled, for example 100 when it is
            // enabled at 100, and 0 when it is disabled.
            if (Throttle >= 0)
            {
                pBkInfo.IOPause = (uint)Throttle;
            }
            else
            {
                pBkInfo.IOPause = m_Agent.m_VerData.m_bEseUtilThrottlingEnabled ? (uint)m_Agent.m_VerData.m_nEseUtilThrottling : 0u;
            }
            // Retention: a count of backups or days of backups; neither keeps every backup.
            pBkInfo.bDel = (RetainBackups > 0 || RetainDays > 0);
            // Worked cases. With -RetainBackups 5: bDel true, bDelExcess true, fKeep 5. With
            // -RetainDays 3.5: bDel true, bDelExcess false, fKeep 3.5. With neither: bDel false,
            // bDelExcess true, fKeep 8.
            pBkInfo.bDelExcess = !(RetainDays > 0);
            pBkInfo.fKeep = RetainBackups > 0 ? (float)RetainBackups : (RetainDays > 0 ? RetainDays : 8f);
            // With -RetainUtmDays 2: bNewUtm true, bUtmDays true, fUtmKeep 2. With
            // -RetainUtmBackups 4: bUtmDays false, fUtmKeep 4. With neither, bNewUtm is false and
            // fUtmKeep is 0.
            pBkInfo.bNewUtm = (RetainUtmBackups >= 0 || RetainUtmDays >= 0);
            pBkInfo.bUtmDays = RetainUtmDays >= 0;
            pBkInfo.fUtmKeep = RetainUtmDays >= 0 ? RetainUtmDays : (RetainUtmBackups >= 0 ? (float)RetainUtmBackups : 0f);
            pBkInfo.bDelLogFiles = NoUTMRestore;
            pBkInfo.bNoBackTruncateLog = !BackupTruncatedLogs;
            // One Verify switch turns on both database and log verification.
            pBkInfo.bRunEse = Verify;
            pBkInfo.bRunLogEse = Verify;
            pBkInfo.retentType = retentType;
            pBkInfo.bUpdateMirror = UpdateMirror;
            pBkInfo.bRunVerifOnDest = VerDestVolume;
            pBkInfo.bVerifyOnSrcVolWhenNoDestVol = VerOnSrcVolWhenNoDestVol;
            pBkInfo.bUseRecent = GenericNaming;
            pBkInfo.eBackupType = BackupType;
            pBkInfo.bDoCCRSecondary = m_Agent.m_Data.m_bIsCCR && !CCRActiveNode;
            pBkInfo.bActiveDBOnly = ActiveDatabaseOnly;
            pBkInfo.bPassiveDBOnly = PassiveDatabaseOnly;
            pBkInfo.nBackOnActivationPreference = ActivationPreference;
            // A null target server is stored as an empty string.
            pBkInfo.strBackupTargetServer = BackupTargetServer ?? string.Empty;
            pBkInfo.remoteRetentType = EnumRemoteRetentionType.RemoteRetentDaily;
            // The stored command line reflects the resolved Server, because ProcessRecord replaced
            // it before calling this method.
            pBkInfo.strPshellCmdlet = ConvertToString();

            if (Command)
            {
                // Fills the three out strings from the parameters or from the server's saved
                // command. Without -Command they stay null.
                SMEBackupHelper.GetRunCommand(m_Agent, CommandServer, RunCommand, CmdArguments, out strRunCmdHost, out strRunCmdPath, out strRunCmdArgs);
            }
            return true;
        }

        /// <summary>
        /// The command line of this job ("new-backup -Server ... "); only given values are written.
        /// </summary>
        public string ConvertToString()
        {
            // Each helper call appends " -Name value" only when the value is given. Switches
            // appear by name only when set, and strings are quoted as PowerShell single-quoted
            // literals.
            StringBuilder sb = new StringBuilder("new-backup");
            SMEBackupHelper.Append(sb, "Server", Server);
            SMEBackupHelper.Append(sb, "Database", Database);
            SMEBackupHelper.Append(sb, "ManagementGroup", ManagementGroup);
            SMEBackupHelper.AppendSwitch(sb, "ClusterAware", ClusterAware);
            // Only the non-default false values are written for these two bool parameters, as an
            // explicit "$false".
            if (!CCRActiveNode)
            {
                sb.Append(" -CCRActiveNode $false");
            }
            // Numbers use the invariant culture, so RetainDays 2.5 is written as "2.5" on every
            // locale, and -1 ("not given") is left out.
            if (RetainBackups >= 0)
                SMEBackupHelper.AppendNumber(sb, "RetainBackups", RetainBackups.ToString(CultureInfo.InvariantCulture));
            if (RetainDays >= 0)
                SMEBackupHelper.AppendNumber(sb, "RetainDays", RetainDays.ToString(CultureInfo.InvariantCulture));
            if (RetainUtmBackups >= 0)
                SMEBackupHelper.AppendNumber(sb, "RetainUtmBackups", RetainUtmBackups.ToString(CultureInfo.InvariantCulture));
            if (RetainUtmDays >= 0)
                SMEBackupHelper.AppendNumber(sb, "RetainUtmDays", RetainUtmDays.ToString(CultureInfo.InvariantCulture));
            SMEBackupHelper.AppendSwitch(sb, "NoUTMRestore", NoUTMRestore);
            if (!BackupTruncatedLogs)
            {
                sb.Append(" -BackupTruncatedLogs $false");
            }
            SMEBackupHelper.AppendSwitch(sb, "Verify", Verify);
            SMEBackupHelper.Append(sb, "VerificationServer", VerificationServer);
            SMEBackupHelper.AppendSwitch(sb, "UseMountPoint", UseMountPoint);
            SMEBackupHelper.Append(sb, "MountPointDir", MountPointDir);
            if (Throttle >= 0)
                SMEBackupHelper.AppendNumber(sb, "Throttle", Throttle.ToString(CultureInfo.InvariantCulture));
            SMEBackupHelper.AppendSwitch(sb, "UpdateMirror", UpdateMirror);
            SMEBackupHelper.AppendSwitch(sb, "VerDestVolume", VerDestVolume);
            SMEBackupHelper.AppendSwitch(sb, "VerOnSrcVolWhenNoDestVol", VerOnSrcVolWhenNoDestVol);
            SMEBackupHelper.AppendSwitch(sb, "GenericNaming", GenericNaming);
            // A full backup is left out of the command line, so only other backup types are
            // written.
            if (BackupType != EnumBackupType.FullBackup)
                SMEBackupHelper.Append(sb, "BackupType", BackupType.ToString());
            SMEBackupHelper.AppendSwitch(sb, "ActiveDatabaseOnly", ActiveDatabaseOnly);
            SMEBackupHelper.AppendSwitch(sb, "PassiveDatabaseOnly", PassiveDatabaseOnly);
            SMEBackupHelper.Append(sb, "BackupTargetServer", BackupTargetServer);
            if (ActivationPreference > 0)
                SMEBackupHelper.AppendNumber(sb, "ActivationPreference", ActivationPreference.ToString(CultureInfo.InvariantCulture));
            SMEBackupHelper.AppendSwitch(sb, "Command", Command);
            SMEBackupHelper.Append(sb, "CommandServer", CommandServer);
            SMEBackupHelper.Append(sb, "RunCommand", RunCommand);
            SMEBackupHelper.Append(sb, "CmdArguments", CmdArguments);
            return sb.ToString();
        }

        /// <summary>
        /// Called by PowerShell on a pipeline stop. It asks the running job to cancel, ignores any
        /// failure in doing so, and always disposes the agent afterwards.
        /// </summary>
        protected override void StopProcessing()
        {
            try
            {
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
        /// Any exception from the agent's Dispose is swallowed. bDisposed is still set in finally,
        /// so a failed dispose is not tried again.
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

    /// <summary>
    /// Steps that new-backup and verify-backup share: connecting, choosing storage groups,
    /// management groups, the command after the operation and writing command lines.
    /// </summary>
    public static class SMEBackupHelper
    {
        /// <summary>
        /// Connects an agent to the server (the local host when none is given) and reads its
        /// Exchange information. Writes the reason and returns false on failure.
        /// </summary>
        public static bool Connect(Cmdlet cmd, string strServer, out SMEAgent agent, out SmeExchangeInfo exInfo)
        {
            // exInfo starts null, so every failure path leaves it null for the caller.
            exInfo = null;
            try
            {
                // Branding errors are ignored and do not stop the connection attempt.
                SMEKeyStrings.SetBranding(false);
            }
            catch (Exception)
            {
            }
            // With no server given, the local host name is used and reported in verbose output.
            if (!SMSTR.Valid(strServer))
            {
                strServer = Dns.GetHostName();
                cmd.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_DEFAULTINGTOLO_216"), strServer));
            }
            agent = new SMEAgent(strServer);
            agent.bConActive = true;
            agent.cmd = cmd;
            cmd.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOEX_578"), strServer));
            // While connecting, the agent runs on the cmdlet's thread and writes its messages
            // straight to the cmdlet; afterwards they go through SMEMsgQueue again.
            agent.bDifThread = true;
            // One retry after a one-second pause. Both attempts run while bDifThread is true,
            // which is reset right after.
            bool bConnected = agent.ConnecttoExchangeServer(true, false, true);
            if (!bConnected)
            {
                Thread.Sleep(1000);
                bConnected = agent.ConnecttoExchangeServer(true, false, true);
            }
            agent.bDifThread = false;
            if (!bConnected)
            {
                cmd.WriteError(new ErrorRecord(new Exception(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOTH_370"), strServer)),
                    StringTable.GetString("SMEPSSNAPIN_CONNECTIONERRO_853"), ErrorCategory.ConnectionError, cmd));
                return false;
            }
            cmd.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOEX_580"), strServer));

            uint hr;
            SmeLunList lstLun = null;
            try
            {
                string strErr;
                // The HRESULT comes from one of three places: the call's return value, the
                // ErrorCode in an SmException fault, or Marshal.GetHRForException for any other
                // exception. All three feed the single check below.
                hr = agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(agent.m_strServer, out exInfo, false, out lstLun, false, out strErr);
            }
            catch (FaultException<SmException> e)
            {
                hr = (uint)e.Detail.ErrorCode;
            }
            catch (Exception e)
            {
                hr = (uint)Marshal.GetHRForException(e);
            }
            // Also fails when the call succeeds but returns no Exchange information.
            if (exInfo == null || SMEHResults.FAILED(hr))
            {
                string message = SMEErrorHandler.FormatError(hr, StringTable.GetString("SMEUISNAPIN_FAILEDTOGETEXC_399") + agent.m_strServer + ".\n");
                cmd.WriteError(new ErrorRecord(new Exception(message), SMEPSErrors.INVOKE_FAILED, ErrorCategory.ConnectionError, cmd));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the storage groups named (by name, "name\host" or a database name, any case);
        /// none named checks every storage group. Names that match nothing are returned in lstErr.
        /// </summary>
        public static bool SelectStorageGroups(SmeExchangeInfo exInfo, string[] names, out bool[] pCheck, out List<string> lstErr)
        {
            // lstErr is always created, so callers can join it without a null check.
            lstErr = new List<string>();
            pCheck = new bool[exInfo.cSG];
            if (names == null || names.Length == 0)
            {
                for (int i = 0; i < pCheck.Length; i++)
                {
                    pCheck[i] = true;
                }
                // Every group is checked, but it returns false when the server has no storage
                // groups, and lstErr stays empty in that case.
                return pCheck.Length > 0;
            }
            // Each name is compared with every group, and matching continues after the first hit,
            // so one name can check several groups.
            foreach (string name in names)
            {
                bool bFound = false;
                for (int i = 0; i < exInfo.cSG; i++)
                {
                    SmeStorageGroupInfo sg = exInfo.rgSG[i];
                    // Case-insensitive match on the group name, or on "group\host" when the group
                    // has a host. For example, "sg1\ex02" checks group SG1 on host EX02.
                    bool bMatch = string.Compare(sg.strSGName, name, true) == 0 ||
                                  (SMSTR.Valid(sg.strExchHost) && string.Compare(sg.strSGName + "\\" + sg.strExchHost, name, true) == 0);
                    if (!bMatch && sg.rgDatabase != null)
                    {
                        foreach (SmeDatabaseInfo db in sg.rgDatabase)
                        {
                            // Otherwise the name may match the display name of any database in the
                            // group, and the whole group is then checked.
                            if (db != null && string.Compare(db.strDatabaseDisplayName, name, true) == 0)
                            {
                                bMatch = true;
                                break;
                            }
                        }
                    }
                    if (bMatch)
                    {
                        pCheck[i] = true;
                        bFound = true;
                    }
                }
                // Groups already checked by other names keep their flags, so the caller gets the
                // whole unknown list in one pass.
                if (!bFound)
                {
                    lstErr.Add(name);
                }
            }
            return lstErr.Count == 0;
        }

        /// <summary>
        /// Maps a management group name (Standard, Daily, Weekly; All for verification) to its
        /// retention type. No name gives Standard.
        /// </summary>
        public static bool RetentionOf(string strGroup, bool bAllowAll, out EnumRetentionType retentType)
        {
            retentType = EnumRetentionType.RetentNormal;
            // Names are compared case-insensitively with the localized strings from StringTable.
            // Null or empty gives RetentNormal, the same as "Standard".
            if (!SMSTR.Valid(strGroup) || string.Compare(strGroup, StringTable.GetString("SMEPSSNAPIN_STANDARD_819"), true) == 0)
                return true;
            if (string.Compare(strGroup, StringTable.GetString("SMEPSSNAPIN_DAILY_820"), true) == 0)
            {
                retentType = EnumRetentionType.RetentDaily;
                return true;
            }
            if (string.Compare(strGroup, StringTable.GetString("SMEPSSNAPIN_WEEKLY_821"), true) == 0)
            {
                retentType = EnumRetentionType.RetentWeekly;
                return true;
            }
            // "All" is accepted only when the caller allows it. Otherwise it falls through to
            // false, like any unknown name.
            if (bAllowAll && string.Compare(strGroup, StringTable.GetString("SMEPSSNAPIN_ALL_1345"), true) == 0)
            {
                retentType = EnumRetentionType.RetentAll;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The command to run after the operation: the given host/path/arguments, or what is saved
        /// for the server when no path is given.
        /// </summary>
        public static void GetRunCommand(SMEAgent agent, string strCmdServer, string strCmdPath, string strCmdArgs,
            out string strRunCmdHost, out string strRunCmdPath, out string strRunCmdArgs)
        {
            // Defaults: the host is the agent's server, and null arguments become an empty string.
            strRunCmdHost = SMSTR.Valid(strCmdServer) ? strCmdServer : agent.m_strServer;
            strRunCmdPath = strCmdPath;
            strRunCmdArgs = strCmdArgs ?? string.Empty;
            // Without a path, the command saved for the server is loaded. A given CommandServer or
            // CmdArguments still overrides the saved host or arguments. Errors while loading, or a
            // saved empty path, leave the defaults above.
            if (!SMSTR.Valid(strCmdPath))
            {
                string strHost, strPath, strArgs;
                try
                {
                    if (agent.LoadRunCmdData(agent.m_strServer, out strHost, out strPath, out strArgs) && SMSTR.Valid(strPath))
                    {
                        strRunCmdHost = SMSTR.Valid(strCmdServer) ? strCmdServer : strHost;
                        strRunCmdPath = strPath;
                        strRunCmdArgs = SMSTR.Valid(strCmdArgs) ? strCmdArgs : strArgs;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public static string Quote(string value)
        {
            // Doubles every single quote inside the value. For example, a'b becomes 'a''b'. value
            // must not be null.
            return "'" + value.Replace("'", "''") + "'";
        }

        public static void Append(StringBuilder sb, string strName, string value)
        {
            // Null or empty strings are skipped, so Quote never receives null here.
            if (SMSTR.Valid(value))
            {
                sb.Append(" -").Append(strName).Append(' ').Append(Quote(value));
            }
        }

        public static void Append(StringBuilder sb, string strName, string[] values)
        {
            if (values == null || values.Length == 0)
            {
                return;
            }
            List<string> quoted = new List<string>();
            foreach (string value in values)
            {
                // Null elements become '' so that their positions in the comma-separated list are
                // kept.
                quoted.Add(Quote(value ?? string.Empty));
            }
            sb.Append(" -").Append(strName).Append(' ').Append(string.Join(",", quoted.ToArray()));
        }

        public static void AppendNumber(StringBuilder sb, string strName, string value)
        {
            // Written unquoted, so callers pass invariant-culture number text.
            sb.Append(" -").Append(strName).Append(' ').Append(value);
        }

        public static void AppendSwitch(StringBuilder sb, string strName, bool value)
        {
            // A false switch writes nothing, which matches leaving the switch off.
            if (value)
            {
                sb.Append(" -").Append(strName);
            }
        }
    }
}
