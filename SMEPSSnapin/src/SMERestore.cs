/*
 * Implements a restore-backup PowerShell cmdlet that restores a storage group's snapshot backup
 * through a server-side agent. ProcessRecord first runs ValidateInput, which connects an SMEAgent
 * to the server, builds an SMERstProvider tree of storage groups and backups, picks a backup by
 * name or by age, resolves an optional recovery point against that backup's logs, and checks the
 * databases, destination and verification options. After the user confirms, InvokeRestore checks
 * prerequisites, fills a SmeRestoreStorageGroupInfo through GetRestoreInData and
 * GetRestoreIndividualDatabase, and hands it to an asynchronous invoker. Validation leaves its
 * results in fields that the restore path later reads, so ValidateInput must run before
 * InvokeRestore. Apart from Input, the parameter properties keep their values in one
 * SMERestoreData object.
 */
namespace SMEPSSnapin
{
    using GaldaLor.SnapManager.SMEServices;
    using global::SMEPSSnapin;
    using SMEStrings;
    using SMEUICommon;
    using SMUIBaseLib;
    using System;
    using System.Collections.Generic;
    using System.Management.Automation;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// SupportsShouldProcess is what lets the ShouldProcess calls in ProcessRecord and
    /// InvokeRestore honour -WhatIf and -Confirm. Without it, PowerShell would not offer those
    /// switches for this cmdlet.
    /// </summary>
    [Cmdlet("restore", "backup", SupportsShouldProcess=true)]
    public class SMERestore : Cmdlet, IDisposable
    {
        /// <summary>
        /// Backing store for nearly all parameter properties below. Because the properties only
        /// forward to this object, any code that reads data.StorageGroup, data.Server and so on
        /// sees the bound parameter values, as well as any values the validation code writes back.
        /// </summary>
        private SMERestoreData data = new SMERestoreData();
        /// <summary>
        /// Exchange version number of the destination server. ValidateInput sets it either from
        /// ConnecttoTarget or, when the destination server is defaulted, from the source server's
        /// version. GetRestoreInData copies it into the request for the recovery storage group,
        /// alternate-location and file restore destinations.
        /// </summary>
        public uint nTarVer;
        public string[] listSelDatabases;
        public SmeDatabaseInfo[] listSelDBs;
        public SMNode nodeRoot;
        public SMNode nodeSG;
        public SMNode nodeBackup;
        public SMERstProvider m_Provider;
        public SMEAysnchInvoker smeInv;
        public uint m_nType;
        public SMEAgent m_Agent;
        public SmeExchangeInfo m_exInfo;
        public SmeLunList m_listLUN;
        public bool[] m_pCheck;
        public List<string> m_lstSelSGs = new List<string>();
        /// <summary>
        /// Recovery-point log file name and its creation time, both resolved by ValidateInput from
        /// RecoveryPointTime. GetRestoreInData passes them on only when both are non-null and a
        /// recovery point time was given.
        /// </summary>
        public string m_strRPLogFile;
        public string m_strRPLogFileCreateTime;
        /// <summary>
        /// Source/destination volume pairs parsed from VerifyOnDestVolumes when verification on
        /// mirror destination volumes is requested and mirrors exist.
        /// </summary>
        public SmeSrcDestVolumeList lstMirror = new SmeSrcDestVolumeList();
        /// <summary>
        /// Set in Dispose's finally block, so a second Dispose call (from StopProcessing, the
        /// finalizer or a caller) returns at once.
        /// </summary>
        protected bool bDisposed;
        /// <summary>
        /// Used as a set of selected database indexes: ValidateDatabases stores each matched
        /// nSelectIndex as both key and value, and GetRestoreIndividualDatabase walks the keys to
        /// pick those databases. A duplicate database name maps to the same key, so it is selected
        /// only once.
        /// </summary>
        private Dictionary<int, int> hash = new Dictionary<int, int>();
        /// <summary>
        /// Index into the backup's remote backup list that ValidateRemoteVolumesParam chose; -1
        /// means none. GetRestoreInData turns a value of 0 or more into a remote-backup restore.
        /// </summary>
        private int selectedBackup = -1;
        private string strInput = string.Empty;
        /// <summary>
        /// Four retention types, listed in the same order as the four display strings in
        /// m_lstMgmtGroups below.
        /// </summary>
        private EnumRetentionType[] m_retentionTypes = new EnumRetentionType[] { EnumRetentionType.RetentNormal, EnumRetentionType.RetentDaily, EnumRetentionType.RetentWeekly, EnumRetentionType.RetentMonthly };
        private string[] m_lstMgmtGroups = new string[] { StringTable.GetString("SMEPSSNAPIN_STANDARD_819"), StringTable.GetString("SMEPSSNAPIN_DAILY_820"), StringTable.GetString("SMEPSSNAPIN_WEEKLY_821"), StringTable.GetString("SMEPSSNAPIN_MONTHLY_822") };

        protected override void BeginProcessing()
        {
            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_STARTINGRESTOR_693"));
        }

        /// <summary>
        /// Drives the whole cmdlet run: validate, report the messages, get confirmation, then start
        /// the restore. Any exception raised inside is caught at the end and reported as a
        /// terminating error that carries the message and the stack trace.
        /// </summary>
        protected override void ProcessRecord()
        {
            try
            {
                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_PROCESSINGREST_642"));
                List<string> messages = null;
                // ValidateInput returns its log lines through messages. They are written as a
                // single object before any decision is made, so the user sees why validation
                // passed or failed.
                bool bValid = this.ValidateInput(out messages);
                base.WriteObject(messages);
                if (!bValid)
                {
                    // When validation fails, the user can still choose to continue. Declining ends
                    // the cmdlet with an invalid-input error. Accepting still goes through the
                    // ShouldProcess check before the restore starts.
                    if (!base.ShouldContinue(StringTable.GetString("SMEPSSNAPIN_PLEASECHECKTHE_867"), StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")))
                    {
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_INPUTNOTVALID_437"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, this));
                    }
                    else
                    {
                        base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_THEVALIDATIONO_910"));
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THERESTOREWILL_732"));
                        // ShouldProcess returns false under -WhatIf or when the user refuses the
                        // confirmation. The cmdlet then stops with an operation-cancelled error
                        // instead of restoring.
                        if (!base.ShouldProcess(this.Server, "restore-backup"))
                        {
                            Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615"));
                            base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"), ErrorCategory.OperationStopped, this));
                        }
                    }
                }
                else
                {
                    base.WriteObject(StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_723"), true);
                    if (!base.ShouldProcess(this.Server, "restore-backup"))
                    {
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_THECMDLETWASCA_615"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_OPERATIONCANCE_616"), ErrorCategory.OperationStopped, this));
                    }
                    else
                    {
                        base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_640"));
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_PROCEEDINGWITH_641"), true);
                    }
                }
                // Both the valid and the user-accepted invalid paths reach this point. A false
                // result from InvokeRestore, which has already written its own error text, becomes
                // a terminating error.
                if (!this.InvokeRestore())
                {
                    Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_FAILEDTOINVOKE_397"));
                    base.ThrowTerminatingError(new ErrorRecord(exception, SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this));
                }
            }
            catch (Exception ex)
            {
                Exception exception = new Exception(string.Format(StringTable.GetString("SMEPSSNAPIN_ANUNEXPECTEDER_253"), ex.Message, ex.StackTrace));
                base.ThrowTerminatingError(new ErrorRecord(exception, SMEPSErrors.INVOKE_FAILED, ErrorCategory.OpenError, this));
            }
        }

        /// <summary>
        /// Asks the agent whether there is enough free space for the restore, using the storage
        /// group info, info path, log info, logs-to-live count and point-in-time flag loaded into
        /// the provider by ValidateInput. It must not be called before m_Agent and m_Provider
        /// exist.
        /// </summary>
        public bool CheckFreeDiskSpaceForRestore()
        {
            return this.m_Agent.CheckFreeDiskSpaceForRestoreInternal(this.m_Provider.m_rgSGInfo, this.TempDirectory, this.m_Provider.m_strInfoPath, this.m_Provider.m_rgLogInfo, this.m_Provider.m_ulLogToLive, this.m_Provider.m_bPointToTime);
        }

        /// <summary>
        /// Releases the agent connection and flushes the service factory's provider cache. Any
        /// exception is swallowed and the object is marked disposed either way. The early return
        /// keeps repeated calls from StopProcessing and the finalizer harmless.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this.bDisposed)
                {
                    return;
                }
                if (this.m_Agent != null)
                {
                    this.m_Agent.Dispose();
                    this.m_Agent = null;
                }
                SMEServiceFactory.FlushProviderCache();
            }
            catch (Exception)
            {
            }
            finally
            {
                this.bDisposed = true;
            }
        }

        /// <summary>
        /// The finalizer runs the same Dispose logic, so an agent left open when the cmdlet object
        /// is collected is still released.
        /// </summary>
        ~SMERestore()
        {
            this.Dispose();
        }

        /// <summary>
        /// Builds the restore request from the provider's loaded backup, the agent's server data
        /// and the cmdlet parameters. The boolean arguments come from InvokeRestore, while other
        /// options are read straight from properties. It always returns true, so InvokeRestore's
        /// failure branch for this call is not reached by anything in this method itself.
        /// </summary>
        public bool GetRestoreInData(out SmeRestoreStorageGroupInfo pRestoreIn, bool bVerify, bool bCheckCurrLog, bool bRunEse, bool bKeepLog, bool bMount, bool bArcMode, bool bSingleMailboxMode, bool bUpdateHeader)
        {
            pRestoreIn = new SmeRestoreStorageGroupInfo();
            string strInfoFile = this.m_Provider.m_strInfoPath;
            // The request normally targets the connected server. In a DAG setup with a recorded
            // backup location server, that server is used instead, and the connected name is
            // passed as strDAG.
            string strServer = this.m_Agent.m_strServer;
            if ((this.m_Agent.m_Data.m_bDAG && (this.m_Agent.m_Data != null)) && (this.m_Provider.m_strBackupLocationSvr != null))
            {
                strServer = this.m_Provider.m_strBackupLocationSvr;
            }
            if ((this.m_Agent.m_Data != null) && this.m_Agent.m_Data.m_bDAG)
            {
                pRestoreIn.strDAG = this.m_Agent.m_strServer;
            }
            string strTempDir = this.TempDirectory;
            string strVerifyExch = string.Empty;
            // An empty VerificationServer falls back to the agent's configured verification
            // computer, the same default that ValidateInput writes into VerificationServer when
            // Verify is set.
            if (!SMSTR.Valid(this.VerificationServer))
            {
                strVerifyExch = this.m_Agent.m_VerData.m_strEseComputer;
            }
            else
            {
                strVerifyExch = this.VerificationServer;
            }
            pRestoreIn.strBackupLocationSvr = this.m_Provider.m_strBackupLocationSvr;
            pRestoreIn.bDAGInternalCall = false;
            pRestoreIn.bstrServer = strServer;
            pRestoreIn.bstrInfoFilePath = strInfoFile;
            pRestoreIn.bstrTempPath = strTempDir;
            pRestoreIn.bstrEsePC = strVerifyExch;
            // The default target version is the source server's; the branches below replace it
            // with nTarVer for other destinations. nTarVer is set by ConnecttoTarget in
            // ValidateInput, or to the source version when the destination server was defaulted.
            pRestoreIn.TargetExchangeVersionNum = (uint) this.m_Agent.m_Data.lSpecVersion;
            pRestoreIn.bPointToTime = this.PointInTime;
            pRestoreIn.bVerify = bVerify;
            pRestoreIn.bCheckCurrLog = bCheckCurrLog;
            pRestoreIn.bRunEse = bRunEse;
            pRestoreIn.bOverrideEse = this.OverrideVer;
            pRestoreIn.bCheckBackup = this.VerifyMetadata;
            // The request holds the inverse of the switch: a fast check is used unless
            // ExhaustiveVerification was given.
            pRestoreIn.bFastCheck = !this.ExhaustiveVerification;
            pRestoreIn.bKeepLog = bKeepLog;
            pRestoreIn.bMount = bMount;
            pRestoreIn.bUpdateHeader = bUpdateHeader;
            pRestoreIn.bSingleMailbox = bSingleMailboxMode;
            pRestoreIn.bArcMode = bArcMode;
            // Rehoming mailboxes is requested only for archive or different-server restores, and
            // only when the database is also mounted after the restore and RehomeMailBox is set.
            if (this.m_Provider.bArchive || this.m_Provider.bDiffServer)
            {
                if (pRestoreIn.bMount && this.RehomeMailBox)
                {
                    pRestoreIn.bReHomeMailBox = this.RehomeMailBox;
                    if (this.RehomeMailBox)
                    {
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_USERACCOUNTSAS_766"));
                    }
                }
            }
            string strSSName = this.m_Provider.m_strSnapShotName;
            pRestoreIn.strRstrSnapshotName = strSSName;
            // Destination strings are compared case-insensitively. Recovery storage group and
            // alternate-location restores also carry the target storage group name. A file restore
            // only names the destination server. Any other destination keeps the default restore
            // type and the source version set above.
            if (this.Destination.ToLower() == SMERestoreData.torsg.ToLower())
            {
                pRestoreIn.eRestoreType = EnumSMERestoreType.SME_RESTORE_TYPE_RSG;
                pRestoreIn.strTargetSGName = this.TargetDatabase;
                pRestoreIn.strTargetExchangeName = this.DestinationServer;
                pRestoreIn.TargetExchangeVersionNum = this.nTarVer;
            }
            else if (this.Destination.ToLower() == SMERestoreData.todiffsg.ToLower())
            {
                pRestoreIn.eRestoreType = EnumSMERestoreType.SME_RESTORE_TYPE_ALTERNATE_LOCATION;
                pRestoreIn.strTargetSGName = this.TargetDatabase;
                pRestoreIn.strTargetExchangeName = this.DestinationServer;
                pRestoreIn.TargetExchangeVersionNum = this.nTarVer;
            }
            else if (this.Destination.ToLower() == SMERestoreData.filerestore.ToLower())
            {
                pRestoreIn.eRestoreType = EnumSMERestoreType.SME_RESTORE_TYPE_NON_EXCHANGE_LOCATION;
                pRestoreIn.strTargetExchangeName = this.DestinationServer;
                pRestoreIn.TargetExchangeVersionNum = this.nTarVer;
            }
            // A recovery point overrides PointInTime and forces a point-in-time restore to the
            // specific log and creation time that ValidateInput resolved. If the log lookup failed
            // and either field is null, the flag set earlier stays in effect.
            if ((this.RecoveryPointTime != string.Empty) && (this.m_strRPLogFile != null) && (this.m_strRPLogFileCreateTime != null))
            {
                pRestoreIn.bPointToTime = true;
                pRestoreIn.strRPLogName = this.m_strRPLogFile;
                pRestoreIn.strRPLogCreateTime = this.m_strRPLogFileCreateTime;
            }
            pRestoreIn.bCancelBackup = this.CancelBackup;
            pRestoreIn.bWaitForBackup = this.WaitForBackupComplete;
            // Cancelling a running backup and waiting for it are mutually exclusive; cancel wins
            // and the wait flag is cleared.
            if (pRestoreIn.bCancelBackup)
            {
                pRestoreIn.bWaitForBackup = false;
            }
            pRestoreIn.bUseRemoteBackup = this.RestoreArchivedBackup;
            pRestoreIn.bNoLocalAccessToRemoteBackup = this.NoAccessToRemoteBackup;
            // A remote backup chosen by ValidateRemoteVolumesParam forces a remote-backup restore,
            // whatever RestoreArchivedBackup says. The remote backup list and its count come from
            // the selected backup node's snapshot data, and a count above zero marks the restore
            // as a native SnapVault restore.
            if (this.selectedBackup >= 0)
            {
                pRestoreIn.bUseRemoteBackup = true;
                pRestoreIn.nSelRemoteBackup = this.selectedBackup;
                SmeSnapshotDirInfo info = (SmeSnapshotDirInfo) this.nodeBackup.m_Data["SS_DATA"];
                pRestoreIn.nRemoteBackup = info.nRemoteBackup;
                if (pRestoreIn.nRemoteBackup > 0)
                {
                    pRestoreIn.bNativeSnapVaultRestore = true;
                }
                pRestoreIn.pRemoteBackups = info.pRemoteBackups;
            }
            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_GETRESTOREDSUCCESS_1336"));
            return true;
        }

        /// <summary>
        /// Fills the request's database count and name list and adjusts the point-in-time flags.
        /// With no Database parameter every database in the storage group is restored; otherwise
        /// only those whose select index ValidateDatabases put in hash. For example, a storage
        /// group with three databases of which two are selected gives cDBs = 2. Under VSS it also
        /// sets m_bVSSDismountMsg, and with no recovery point time it turns point-in-time on.
        /// </summary>
        public bool GetRestoreIndividualDatabase(SmeRestoreStorageGroupInfo pRestoreIn)
        {
            SmeDatabaseInfo[] rgDatabases = null;
            string[] rgNames = null;
            // With no database names given, the whole storage group is restored, so under VSS
            // there is no partial-dismount warning to show.
            if ((this.Database == null) || (this.Database.Length == 0))
            {
                rgDatabases = new SmeDatabaseInfo[this.m_Provider.m_rgSGInfo.rgDatabase.Length];
                rgNames = new string[this.m_Provider.m_rgSGInfo.rgDatabase.Length];
                for (int i = 0; i < this.m_Provider.m_rgSGInfo.rgDatabase.Length; i++)
                {
                    rgDatabases[i] = this.m_Provider.m_rgSGInfo.rgDatabase[i];
                    rgNames[i] = this.m_Provider.m_rgSGInfo.rgDatabase[i].strDatabaseDisplayName;
                }
                if (this.m_Agent.m_Data.m_bVSS)
                {
                    this.m_Provider.m_bVSSDismountMsg = false;
                }
            }
            else
            {
                List<SmeDatabaseInfo> lstDatabases = new List<SmeDatabaseInfo>();
                List<string> lstNames = new List<string>();
                // Databases are collected in the order hash enumerates its keys. For each key
                // every database with a matching nSelectIndex is added, so names and infos stay
                // index-aligned.
                foreach (int nIndex in this.hash.Keys)
                {
                    for (int j = 0; j < this.m_Provider.m_rgSGInfo.rgDatabase.Length; j++)
                    {
                        if (this.m_Provider.m_rgSGInfo.rgDatabase[j].nSelectIndex == nIndex)
                        {
                            lstDatabases.Add(this.m_Provider.m_rgSGInfo.rgDatabase[j]);
                            lstNames.Add(this.m_Provider.m_rgSGInfo.rgDatabase[j].strDatabaseDisplayName);
                        }
                    }
                }
                // Under VSS, selecting fewer databases than the storage group holds sets
                // m_bVSSDismountMsg. InvokeRestore then asks for confirmation before going on.
                if (this.m_Agent.m_Data.m_bVSS)
                {
                    if (this.m_Provider.m_rgSGInfo.rgDatabase.Length > lstDatabases.Count)
                    {
                        this.m_Provider.m_bVSSDismountMsg = true;
                    }
                    else
                    {
                        this.m_Provider.m_bVSSDismountMsg = false;
                    }
                }
                rgDatabases = lstDatabases.ToArray();
                rgNames = lstNames.ToArray();
            }
            pRestoreIn.cDBs = (uint) rgDatabases.Length;
            pRestoreIn.strDatabaseNameList = rgNames;
            // A recovery point time always means point-in-time. Otherwise, when the selected count
            // differs from the group's database count (a partial restore), both the request and
            // the PointInTime switch are turned off. A full selection leaves them as they were.
            if (this.RecoveryPointTime != string.Empty)
            {
                pRestoreIn.bPointToTime = this.PointInTime = true;
                return true;
            }
            if (this.m_Provider.m_rgSGInfo.cDatabase != pRestoreIn.cDBs)
            {
                pRestoreIn.bPointToTime = this.PointInTime = false;
            }
            return true;
        }

        /// <summary>
        /// Reads the backup time from the end of a backup node name. A trailing "__Daily" or
        /// "__Weekly" is removed first, then the last 19 characters are parsed by
        /// ConvertStringDateTime in the MM-dd-yyyy_HH.mm.ss layout.
        /// </summary>
        private DateTime GetBackupNameTime(string strBackUp)
        {
            if (strBackUp.IndexOf("__Daily") != -1)
            {
                // TrimEnd takes a set of characters, not a suffix, so it strips trailing
                // characters of the suffix and stops at the first character outside the set, which
                // for a name ending in the timestamp's final digit is that digit.
                strBackUp = strBackUp.TrimEnd("__Daily".ToCharArray());
            }
            else if (strBackUp.IndexOf("__Weekly") != -1)
            {
                strBackUp = strBackUp.TrimEnd("__Weekly".ToCharArray());
            }
            // 0x13 is 19, the length of the MM-dd-yyyy_HH.mm.ss timestamp. A shorter name makes
            // Substring throw, and ValidateInput reports that as invalid input.
            string strDateTime = strBackUp.Substring(strBackUp.Length - 0x13);
            return this.ConvertStringDateTime(strDateTime);
        }

        /// <summary>
        /// Picks the backup that is nOld steps back from the newest (0 means the newest) among the
        /// storage group node's children, prints the numbered list, and returns its name. It
        /// returns an empty string and adds log lines when there are not enough backups. Backups
        /// are sorted by time in a SortedDictionary, whose Add throws on two backups with the same
        /// time.
        /// </summary>
        public string GetLatestBackup(SMNode nodeSG, int nOld, ref List<string> strLog)
        {
            SortedDictionary<DateTime, string> backups = new SortedDictionary<DateTime, string>();
            foreach (SMNode node in nodeSG.m_lstChildren)
            {
                // A "__recent" backup is returned at once when the newest backup is wanted.
                // Otherwise it is placed by the time stored in its properties, since its name
                // carries no timestamp.
                if (node.m_strNodeName.IndexOf("__recent") != -1)
                {
                    if (nOld == 0)
                    {
                        return node.m_strNodeName;
                    }
                    backups.Add(this.GetNodeBackupTime(node), node.m_strNodeName);
                }
                else
                {
                    // Other backups count only when they match the requested source: with
                    // RestoreArchivedBackup only remote backups are considered, otherwise only
                    // local ones.
                    if (this.RestoreArchivedBackup)
                    {
                        if (!node.bRemoteBackup)
                        {
                            continue;
                        }
                    }
                    else if (!node.bLocalBackup)
                    {
                        continue;
                    }
                    backups.Add(this.GetBackupNameTime(node.m_strNodeName), node.m_strNodeName);
                }
            }
            // There must be more than nOld backups. For example, with three backups nOld may be 0,
            // 1 or 2, and nOld = 3 fails here.
            if (backups.Count <= nOld)
            {
                base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_ERRORTHEREAREO_288"), backups.Count.ToString()), true);
                strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_ERRORTHEREAREO_288"), backups.Count.ToString()));
                strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_RESTORELASTBAC_871"), this.RestoreLastBackup.ToString()));
                return string.Empty;
            }
            // The list is printed oldest first but numbered downward, so the newest backup is
            // number 1, matching RestoreLastBackup + 1 in the message ValidateInput prints.
            base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_NUMBEROFSNAP_982"), backups.Count.ToString()), true);
            int nNumber = backups.Count;
            foreach (KeyValuePair<DateTime, string> entry in backups)
            {
                if (entry.Value != null)
                {
                    base.WriteObject(nNumber + ". " + entry.Value, true);
                }
                nNumber--;
            }
            // Entries run oldest to newest, so position p is count − p steps back from the newest.
            // With 5 backups, nOld = 0 picks position 5 and nOld = 2 picks position 3.
            int nPosition = 1;
            foreach (KeyValuePair<DateTime, string> entry in backups)
            {
                if ((backups.Count - nPosition) == nOld)
                {
                    return entry.Value;
                }
                nPosition++;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets a backup's time from its property list, parsed by ConvertStringDateTime. If the
        /// property is missing or cannot be parsed, the fallback time is returned instead of an
        /// error.
        /// </summary>
        private DateTime GetNodeBackupTime(SMNode nodeBackup)
        {
            Random random = new Random();
            // The fallback is the current time plus a random number of seconds up to
            // Int32.MaxValue, which puts such a backup after every dated one in the sort and makes
            // a key clash between two undated backups unlikely.
            DateTime now = DateTime.Now + TimeSpan.FromSeconds((double) random.Next());
            try
            {
                string strValue = string.Empty;
                string key = StringTable.GetString("SMEUISNAPIN_BACKUPDATEANDT_1122");
                if (nodeBackup.m_lstList.TryGetValue(key, out strValue))
                {
                    now = this.ConvertStringDateTime(strValue);
                }
                return now;
            }
            catch
            {
                return now;
            }
        }

        /// <summary>
        /// Called by PowerShell when the pipeline is stopped, for example by Ctrl+C. A started
        /// restore is asked to cancel through its async agent, any failure doing so is ignored, and
        /// the cmdlet is disposed in every case.
        /// </summary>
        protected override void StopProcessing()
        {
            try
            {
                if (this.smeInv != null)
                {
                    this.smeInv.m_svrAsyncAgent.SetUserCancel();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// Maps each Database name to a database of the loaded storage group by case-insensitive
        /// display name and records its select index in hash. The first unknown name adds two error
        /// lines and returns false. If the storage group has no database list, nothing is checked
        /// and true is returned.
        /// </summary>
        public bool ValidateDatabases(List<string> strLog)
        {
            if ((this.Database != null) && (this.Database.Length > 0))
            {
                if (this.m_Provider.m_rgSGInfo.rgDatabase == null)
                {
                    return true;
                }
                for (int i = 0; i < this.Database.Length; i++)
                {
                    bool bFound = false;
                    foreach (SmeDatabaseInfo info in this.m_Provider.m_rgSGInfo.rgDatabase)
                    {
                        // Comparison lowercases both names, so "DB1" and "db1" match. Only the
                        // first matching database is used, because of the break.
                        if (info.strDatabaseDisplayName.ToLower() == this.Database[i].ToLower())
                        {
                            bFound = true;
                            int nSelectIndex = info.nSelectIndex;
                            // A name given twice, or two names that map to the same index, leaves
                            // a single key, so the database is restored once.
                            if (this.hash.ContainsKey(nSelectIndex))
                            {
                                break;
                            }
                            this.hash[nSelectIndex] = nSelectIndex;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_ERRORTHEDATABA_351"), this.Database[i]));
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_PLEASESPECIFYA_624"));
                        return false;
                    }
                }
            }
            else
            {
                strLog.Add(StringTable.GetString("SMEPSSNAPIN_ALLTHEDATABASE_262"));
            }
            return true;
        }

        /// <summary>
        /// Checks that validation loaded what the restore needs, builds the request, confirms
        /// special cases with the user and starts the asynchronous restore. It returns false after
        /// writing an error line, and terminating errors raised inside are caught at the end and
        /// turned into a false return with the exception text.
        /// </summary>
        private bool InvokeRestore()
        {
            try
            {
                base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_INVOKINGRESTOR_455"));
                // Without VSS the provider must have loaded log info; in every case it needs
                // storage group info and a non-empty info path. These come from LoadRestoreData in
                // ValidateInput.
                if (!this.m_Agent.m_Data.m_bVSS && (this.m_Provider.m_rgLogInfo == null))
                {
                    base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_THEINITIALIZAT_353"));
                    base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERRORTHEINITIA_352"));
                    return false;
                }
                if (((this.m_Provider.m_rgSGInfo == null) || (this.m_Provider.m_strInfoPath == null)) || (this.m_Provider.m_strInfoPath == string.Empty))
                {
                    base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_THEINITIALIZAT_353"));
                    base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERRORTHEINITIA_352"));
                    return false;
                }
                // The temporary directory is only checked when one was given; an empty value skips
                // the agent's path check.
                if (SMSTR.Valid(this.TempDirectory) && !this.m_Agent.CheckTempPath(this.m_Provider.m_rgSGInfo, this.TempDirectory))
                {
                    base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERRORTHETEMPOR_357"));
                    return false;
                }
                // The non-VSS path needs a share for the drive of the temporary directory on the
                // server; the drive number is derived from that path.
                if (!this.m_Agent.m_Data.m_bVSS)
                {
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VSSBASED_1334"));
                    int driveNumber = SMESvrAgentBase.PathGetDriveNumber(new StringBuilder(this.TempDirectory));
                    if (!SMHelper.SMHelper.CreateShareforRestore(driveNumber, this.m_Agent.m_strServer))
                    {
                        base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_ERRORCREATESHA_333"));
                        return false;
                    }
                }
                SmeRestoreStorageGroupInfo info = null;
                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_GETRESTOREDDATA_1335"));
                // The last argument always asks for the header to be updated. Verify, check-log,
                // keep-temporary, mount, archive and single-mailbox settings come from the
                // matching switches, and the run flag comes from the provider.
                if (!this.GetRestoreInData(out info, this.TestRestore, this.CheckLog, this.m_Provider.m_bEsefile, this.KeepTemporary, this.AutoMount, this.RestoreFromArchive, this.SMBR, true))
                {
                    base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_THEINITIALIZAT_919"));
                    base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERRORTHEINITIA_352"));
                    return false;
                }
                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_CHECKFREE_1"));
                // The free disk space check runs for every restore type except a restore to a
                // recovery storage group.
                if (info.eRestoreType != EnumSMERestoreType.SME_RESTORE_TYPE_RSG)
                {
                    bool freeDiskSpaceForRestore = this.CheckFreeDiskSpaceForRestore();
                    if (!freeDiskSpaceForRestore)
                    {
                        base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_ERRORCHECKFREE_332"));
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERRORCHECKFREE_1333"));
                        return false;
                    }
                }
                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_POPULATINGTHED_629"));
                if (!this.GetRestoreIndividualDatabase(info))
                {
                    base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_GETRESTOREINDI_419"));
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_GETRESTOREINDI_419"));
                    return false;
                }
                // Partial VSS restores, flagged by GetRestoreIndividualDatabase, need explicit
                // confirmation; refusing or -WhatIf ends the restore here.
                if (this.m_Provider.m_bVSSDismountMsg && !base.ShouldProcess(StringTable.GetString("SMEPSSNAPIN_YOUHAVESELECTE_917"), StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")))
                {
                    base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_RETURNINGFROMI_918"));
                    return false;
                }
                try
                {
                    // When the run flag is set without the override, a verification computer name
                    // is required; without one the cmdlet stops with an invalid-input error rather
                    // than starting the restore.
                    if ((!info.bOverrideEse && info.bRunEse) && !SMSTR.Valid(info.bstrEsePC))
                    {
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_743"));
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_ERRORTHEVERIFI_358"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, StringTable.GetString("SMEPSSNAPIN_RESTOREBACKUP_902")));
                        return false;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                info.bPassiveDatabaseCopy = false;
                uint exchangeInfo;
                SmeLunList lstLun = null;
                // The wait cursor only matters when a Windows Forms message loop is present. Every
                // failure of GetExchangeInfo is turned into an HRESULT: service faults use their
                // error code, and other exceptions go through Marshal.GetHRForException. The check
                // below can then treat all failures the same way.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    string strErr;
                    exchangeInfo = this.m_Agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(this.m_Agent.m_strServer, out this.m_exInfo, false, out lstLun, false, out strErr);
                }
                catch (ProtocolException exception)
                {
                    exchangeInfo = (uint) Marshal.GetHRForException(exception);
                }
                catch (FaultException<SmException> exception)
                {
                    exchangeInfo = (uint) exception.Detail.ErrorCode;
                }
                catch (FaultException exception)
                {
                    exchangeInfo = (uint) Marshal.GetHRForException(exception);
                }
                catch (Exception exception)
                {
                    exchangeInfo = (uint) Marshal.GetHRForException(exception);
                }
                Cursor.Current = Cursors.Default;
                // A null server info or a failed HRESULT stops the cmdlet with a connection error
                // that includes the formatted error code and the server name.
                if ((this.m_exInfo == null) || SMEHResults.FAILED(exchangeInfo))
                {
                    string message = SMEErrorHandler.FormatError(exchangeInfo, StringTable.GetString("SMEUISNAPIN_FAILEDTOGETEXC_399") + this.m_Agent.m_strServer + ".\n");
                    base.WriteVerbose(message);
                    base.WriteDebug(message);
                    Exception exception = new Exception(message);
                    base.ThrowTerminatingError(new ErrorRecord(exception, SMEPSErrors.INVOKE_FAILED, ErrorCategory.ConnectionError, StringTable.GetString("SMEPSSNAPIN_RESTOREBACKUP_902")));
                    return false;
                }
                ulong index = 0L;
                bool bConfirmed = false;
                // Looks for the storage group named by Database[0] (case-insensitive) and, within
                // it, the host matching the request's server. An inactive host marks the copy as
                // passive. With AutoMount, a passive copy also needs confirmation, after which the
                // search stops.
                for (index = 0L; index < this.m_exInfo.cSG; index++)
                {
                    if (string.Compare(this.m_exInfo.rgSG[index].strSGName, this.Database[0], true) == 0)
                    {
                        foreach (SmeExchHost host in this.m_exInfo.rgSG[index].rgHost)
                        {
                            if (string.Compare(host.wszServer, info.bstrServer, true) == 0)
                            {
                                if (!host.bActive)
                                {
                                    info.bPassiveDatabaseCopy = true;
                                }
                                if (!host.bActive && this.AutoMount.ToBool())
                                {
                                    if (!base.ShouldProcess(StringTable.GetString("SMEUISNAPIN_CONFIRMPASSIVEDBAUTOMOUNT_4142"), StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")))
                                    {
                                        base.ThrowTerminatingError(new ErrorRecord(new Exception(StringTable.GetString("SMEUISNAPIN_CONFIRMPASSIVEDBAUTOMOUNT_4142")), SMEPSErrors.USER_CANCELLED, ErrorCategory.NotSpecified, StringTable.GetString("SMEPSSNAPIN_RESTOREBACKUP_902")));
                                        return false;
                                    }
                                    bConfirmed = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (bConfirmed)
                    {
                        break;
                    }
                }
                // The invoker is kept in smeInv so StopProcessing can cancel it. It is given the
                // task type, the request with the snapshot name and the provider's storage group,
                // log and truncate-log info before it is loaded and started; the call returns once
                // the invoke has been started.
                info.bRunVerifOnDest = (bool) this.VerDestVolume;
                this.smeInv = new SMEAysnchInvoker(this.m_Agent);
                this.smeInv.cmd = this;
                this.smeInv.SetType(SMEKeyStrings.TASK_TYPE_RESTORE);
                this.smeInv.SetRestoreInData(info, this.m_Provider.m_strSnapShotName);
                this.smeInv.SetRestoreStructure(this.m_Provider.m_rgSGInfo, this.m_Provider.m_rgLogInfo, this.m_Provider.m_rgTruncateLogInfo);
                this.smeInv.LoadInvoker();
                this.smeInv.StartInvoke();
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions with an empty message report the first inner exception that has one.
                // If none has a message, the error line ends with an empty message.
                string message = ex.Message;
                if (string.IsNullOrEmpty(message))
                {
                    Exception innerException = ex.InnerException;
                    while ((innerException != null) && string.IsNullOrEmpty(innerException.Message))
                    {
                        innerException = innerException.InnerException;
                    }
                    if (innerException != null)
                    {
                        message = innerException.Message;
                    }
                }
                base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERRORANEXCEPTI_331") + message);
                return false;
            }
        }

        /// <summary>
        /// Returns true when the decimal text of nRet contains only digits or '.', so any
        /// non-negative value passes and a negative one fails on its '-' sign. For example, 42
        /// gives true and -1 gives false.
        /// </summary>
        public bool IsValid(int nRet)
        {
            try
            {
                string strAllowed = "0123456789.";
                string str = nRet.ToString();
                if (!SMSTR.Valid(str))
                {
                    return false;
                }
                foreach (char ch in str)
                {
                    if (strAllowed.IndexOf(ch) == -1)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// bVerMirr becomes true whenever the loaded storage group reports any destination-volume
        /// status other than off, meaning verification can run on mirror destination volumes.
        /// </summary>
        public void InitializeSnapMirrorCtrls(ref bool bVerMirr)
        {
            if (this.m_Provider.m_rgSGInfo.eVerifDestStatus != EnumFlexCloneDestVolumeStatus.FLEXCLONE_DEST_VOL_OFF)
            {
                bVerMirr = true;
            }
            else
            {
                bVerMirr = false;
            }
        }

        /// <summary>
        /// Parses the final 19 characters of the text as MM-dd-yyyy_HH.mm.ss by fixed offsets from
        /// the end: seconds at −2, minutes at −5, hours at −8, a four-digit year at −13, day at −16
        /// and month at −19. Separators are not checked. Non-numeric fields or an impossible date
        /// throw.
        /// </summary>
        private DateTime ConvertStringDateTime(string strDateTime)
        {
            string strSec = strDateTime.Substring(strDateTime.Length - 2);
            string strMin = strDateTime.Substring(strDateTime.Length - 5, 2);
            string strHr = strDateTime.Substring(strDateTime.Length - 8, 2);
            string strYear = strDateTime.Substring(strDateTime.Length - 13, 4);
            string strDay = strDateTime.Substring(strDateTime.Length - 0x10, 2);
            string strMonth = strDateTime.Substring(strDateTime.Length - 0x13, 2);
            int second = Convert.ToInt32(strSec);
            int minute = Convert.ToInt32(strMin);
            int hour = Convert.ToInt32(strHr);
            int year = Convert.ToInt32(strYear);
            int day = Convert.ToInt32(strDay);
            int month = Convert.ToInt32(strMonth);
            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// Checks and completes every parameter and loads the chosen backup. On the way it connects
        /// the agent, creates the provider, sets nodeSG and nodeBackup, fills hash, selectedBackup,
        /// nTarVer and the recovery-point fields, and may rewrite parameters such as Server,
        /// Backup, Verify and DestinationServer. Messages for the user are collected in strLog.
        /// Hard failures end the cmdlet with a terminating error, and softer ones return false.
        /// </summary>
        public bool ValidateInput(out List<string> strLog)
        {
            strLog = new List<string>();
            try
            {
                // A failure to get the branding line is ignored, so it never blocks validation.
                string strBranding = SMEKeyStrings.SetBranding(false);
                strLog.Add(strBranding);
            }
            catch (Exception)
            {
            }
            try
            {
                base.WriteObject(StringTable.GetString("SMEPSSNAPIN_THEINPUTPARAME_521"), true);
                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATINGTHEI_522"));
                // An empty Server defaults to the local host name, and the substitution is logged.
                if (!SMSTR.Valid(this.Server))
                {
                    this.Server = Dns.GetHostName();
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_DEFAULTINGTOLO_216"), this.Server));
                }
                // The storage group defaults to the first Database entry. Database[0] is also used
                // below as the storage group name for the tree lookup, so at least one Database
                // value is required.
                if (!SMSTR.Valid(this.data.StorageGroup))
                {
                    if (((this.Database == null) || (this.Database.Length == 0)) || (this.Database.Length == 0))
                    {
                        base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_NOSTORAGEGROUP_150"), this.Server), true);
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_NOSTORAGEGROUP_150"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_NOSTORAGEGROUP_150"), ErrorCategory.InvalidArgument, this));
                    }
                    else
                    {
                        this.data.StorageGroup = this.Database[0];
                    }
                }
                if (this.TestRestore == true)
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISISATESTRES_757"));
                    if (this.CheckLog == true)
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_CHECKLOGOPTION_315"));
                    }
                    else
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_CHECKLOGOPTION_313"));
                    }
                }
                else
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISISANOTTEST_754"));
                    if (this.CheckLog == true)
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_CHECKLOGOPTION_314"));
                    }
                }
                this.m_Agent = new SMEAgent(this.Server);
                this.m_Agent.bConActive = true;
                base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTINGTOEX_577"), this.Server));
                // The connection is tried a second time after a one-second pause (0x3e8 ms) before
                // the cmdlet stops with a connection error.
                bool bResult = this.m_Agent.ConnecttoExchangeServer(true, false, true);
                if (!bResult)
                {
                    Thread.Sleep(0x3e8);
                    bResult = this.m_Agent.ConnecttoExchangeServer(true, false, true);
                    if (!bResult)
                    {
                        base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOTH_370"), this.Server), true);
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOTH_338"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_CONNECTIONERRO_853"), ErrorCategory.ReadError, this));
                        return false;
                    }
                }
                base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_CONNECTIONTOEX_580"), this.Server));
                // Only one source mode is applied, in this order: RestoreArchivedBackup, then
                // RestoreFromArchive, then RestorefromServer. The last two require
                // SnapInfoDirectory.
                if (this.RestoreArchivedBackup == true)
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISISARESTORE_996"));
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_BACKUPSERVER0_872"), this.BkUpServer));
                }
                else if (this.RestoreFromArchive == true)
                {
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_RESTOREFROMUNM_670"));
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISISARESTORE_756"));
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_BACKUPSERVER0_872"), this.BkUpServer));
                    if (!SMSTR.Valid(this.SnapInfoDirectory))
                    {
                        base.WriteObject(strLog);
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERRORSNAPINFOD_348"));
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_THESNAPINFODIR_733"), true);
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_PLEASESPECIFYT_628"), true);
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_SNAPINFODIRECT_911"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_MISSINGINPUTPA_594"), ErrorCategory.ReadError, this));
                        return false;
                    }
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_SNAPINFODIRECT_873"), this.SnapInfoDirectory));
                    // When restoring from unmanaged media, Backup and RestoreLastBackup are
                    // cleared. Backup selection below then falls into the RestoreLastBackup branch
                    // with 0, which picks the newest backup.
                    if (SMSTR.Valid(this.Backup))
                    {
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_BACKUPPARAMETE_285"));
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_BACKUPWILLBESE_297"));
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_BACKUPPARAMETE_286"));
                        this.Backup = string.Empty;
                    }
                    if (this.RestoreLastBackup > 0)
                    {
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_RESTORELASTBAC_848"));
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_RESTORELASTBAC_672"));
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_RESTORELASTBAC_671"));
                        this.RestoreLastBackup = 0;
                    }
                }
                else if (this.RestorefromServer == true)
                {
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_RESTOREFROMDIF_669"));
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISISARESTORE_755"));
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_BACKUPSERVER0_872"), this.BkUpServer));
                    if (!SMSTR.Valid(this.SnapInfoDirectory))
                    {
                        base.WriteObject(strLog);
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERRORSNAPINFOD_348"));
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_THESNAPINFODIR_734"), true);
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_PLEASESPECIFYT_627"), true);
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_SNAPINFODIRECT_911"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_MISSINGINPUTPA_594"), ErrorCategory.ReadError, this));
                        return false;
                    }
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_SNAPINFODIRECT_873"), this.SnapInfoDirectory));
                }
                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_CHECKINGFORCLU_308"));
                // In cluster-aware mode on a cluster, the cmdlet must run on the node named by the
                // agent data (compared case-insensitively with the local host name). Any other
                // node ends with an invalid-operation error.
                if (this.ClusterAware == true)
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_CHECKINGFORCLU_309"));
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_CLUSTERAWAREIN_318"));
                    if (this.m_Agent.m_Data.bMSCS)
                    {
                        base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_THISISACLUSTER_775"), this.m_Agent.m_Data.strMSCSNode));
                        base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_THISISACLUSTER_775"), this.m_Agent.m_Data.strMSCSNode), true);
                        if (Dns.GetHostName().ToLower() != this.m_Agent.m_Data.strMSCSNode.ToLower())
                        {
                            base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_CMDLETWILLEXIT_539"), this.m_Agent.m_Data.strMSCSNode));
                            strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_CMDLETWILLEXIT_539"), this.m_Agent.m_Data.strMSCSNode));
                            Exception exception = new Exception(string.Format(StringTable.GetString("SMEPSSNAPIN_RESTOREBACKUPC_666"), this.m_Agent.m_Data.strMSCSNode));
                            base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_CLUSTERAWARENO_319"), ErrorCategory.InvalidOperation, this));
                            return false;
                        }
                        base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_THECMDLETISRUN_541"), this.m_Agent.m_Data.strMSCSNode));
                        strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_THECMDLETISRUN_541"), this.m_Agent.m_Data.strMSCSNode));
                    }
                }
                else
                {
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_NOTCHECKINGFOR_548"));
                }
                base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_800"), this.Server, this.m_Agent.m_Data.strExchHost));
                // The provider receives the source mode and, for all three modes, the backup
                // server and SnapInfo directory. This must happen before BuildTreeList so the tree
                // is built from the right source.
                this.m_Provider = new SMERstProvider(this.m_Agent, this);
                if (this.RestoreFromArchive == true)
                {
                    this.m_Provider.bArchive = true;
                    this.m_Provider.m_strArchiveServer = this.BkUpServer;
                    this.m_Provider.m_strArchiveSIF = this.SnapInfoDirectory;
                }
                else if (this.RestorefromServer == true)
                {
                    this.m_Provider.bDiffServer = true;
                    this.m_Provider.m_strArchiveServer = this.BkUpServer;
                    this.m_Provider.m_strArchiveSIF = this.SnapInfoDirectory;
                }
                else if (this.RestoreArchivedBackup == true)
                {
                    this.m_Provider.bArchiveDataset = true;
                    this.m_Provider.m_strArchiveServer = this.BkUpServer;
                    this.m_Provider.m_strArchiveSIF = this.SnapInfoDirectory;
                }
                // Builds the tree of storage groups and their backups, rooted at nodeRoot, for
                // Database[0] and the Backup filter. The children of nodeRoot are searched for the
                // storage group, and its children for the backup.
                bResult = this.m_Provider.BuildTreeList(this.Database[0], this.Backup, false, false, out this.nodeRoot);
                if (!bResult)
                {
                    base.WriteDebug(string.Format(StringTable.GetString("SMEPSSNAPIN_QUERYOFRESTORE_369"), this.Server));
                    base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_174"), this.Server, this.m_Agent.m_Data.strExchHost));
                    base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_ERRORQUERYOFRE_327"), this.Server), true);
                    Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_639"));
                    base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_READERROR_550"), ErrorCategory.ReadError, this));
                    return false;
                }
                base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_QUERYINGINFORM_178"), this.Server, this.m_Agent.m_Data.strExchHost));
                bool bFoundSG = false;
                bool bFoundBackup = false;
                // Storage group names match case-insensitively. If several children match, the
                // last one is kept in nodeSG.
                foreach (SMNode nodeChild in this.nodeRoot.m_lstChildren)
                {
                    if (nodeChild.m_strNodeName.ToLower() == this.Database[0].ToLower())
                    {
                        bFoundSG = true;
                        this.nodeSG = nodeChild;
                    }
                }
                if (!bFoundSG)
                {
                    base.WriteDebug(string.Format(StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDSG_912"), this.Database[0]));
                    base.WriteDebug(string.Format(StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDSG_912"), this.Database[0]));
                    string strError = string.Format(StringTable.GetString("SMEPSSNAPIN_ERRORTHESPECIF_226"), this.Database[0], this.Server);
                    base.WriteObject(strError, true);
                    // With InquireParameterValidation, an unknown storage group or backup only
                    // returns false. Without it, the cmdlet stops with an error.
                    if (this.InquireParameterValidation)
                    {
                        return false;
                    }
                    Exception exception = new Exception(strError);
                    base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_INVALIDBACKUPS_28"), ErrorCategory.InvalidArgument, this));
                }
                // A named backup must match a child of the storage group case-insensitively.
                // Otherwise bFoundBackup stays false and the check below reports it.
                if (SMSTR.Valid(this.Backup))
                {
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATINGTHEB_767"));
                    foreach (SMNode nodeChild in this.nodeSG.m_lstChildren)
                    {
                        if (nodeChild.m_strNodeName.ToLower() == this.Backup.ToLower())
                        {
                            bFoundBackup = true;
                            this.nodeBackup = nodeChild;
                            base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_0ISAVALIDBACKU_456"), this.Backup));
                        }
                    }
                }
                else
                {
                    // Without a backup name, RestoreLastBackup picks one by age. A negative value
                    // is rejected, and 0 means the newest backup. The chosen name replaces Backup,
                    // and its node becomes nodeBackup.
                    if (this.RestoreLastBackup < 0)
                    {
                        base.WriteObject(strLog);
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_PLEASESPECIFYA_623"), true);
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_RESTORELASTBAC_913"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_INVALIDINPUT_33"), ErrorCategory.InvalidArgument, this));
                        return false;
                    }
                    base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_THE0MOSTOLDBAC_704"), this.RestoreLastBackup + 1), true);
                    string strLatest = this.GetLatestBackup(this.nodeSG, this.RestoreLastBackup, ref strLog);
                    if (!SMSTR.Valid(strLatest))
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_THERESTORELAST_731"));
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_INVALIDINPUTFO_445"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_INVALIDARGUMEN_26"), ErrorCategory.InvalidArgument, this));
                        return false;
                    }
                    base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_RESTORINGFROMSNAP_983"), strLatest), true);
                    this.Backup = strLatest;
                    bFoundBackup = true;
                    foreach (SMNode nodeChild in this.nodeSG.m_lstChildren)
                    {
                        if (nodeChild.m_strNodeName.ToLower() == this.Backup.ToLower())
                        {
                            this.nodeBackup = nodeChild;
                            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_INITIALIZINGBA_432"));
                        }
                    }
                }
                if (!bFoundBackup)
                {
                    base.WriteDebug(string.Format(StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDBA_914"), this.Backup));
                    base.WriteDebug(string.Format(StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDBA_914"), this.Backup));
                    string strError = string.Format(StringTable.GetString("SMEPSSNAPIN_ERRORTHESPECIF_225"), this.Backup);
                    base.WriteObject(strError, true);
                    if (this.InquireParameterValidation)
                    {
                        return false;
                    }
                    Exception exception = new Exception(strError);
                    base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_INVALIDBACKUPS_28"), ErrorCategory.InvalidArgument, this));
                }
                base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_LOADINGSNAPSHO_591"), this.Backup));
                base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_QUERYINGSNAPSH_656"), this.Backup), true);
                // Loads the selected backup's restore data into the provider: info path, storage
                // group and log info, flags and so on. InvokeRestore and GetRestoreInData depend
                // on these.
                this.m_Provider.LoadRestoreData(this.nodeBackup);
                base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_LOADINGSNAPSHO_592"), this.Backup));
                // RestoreArchivedBackup needs the loaded backup to have a remote copy; otherwise
                // the cmdlet stops.
                if (this.RestoreArchivedBackup == true)
                {
                    base.WriteObject(StringTable.GetString("SMEPSSNAPIN_RESTOREREMOTEB_915"), true);
                    if (!this.m_Provider.bRemoteBackup)
                    {
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_THEREISNOARCHI_560"), true);
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_PLEASESPECIFYA_622"), true);
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_NOARCHIVEDBACK_32"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_INVALIDINPUT_33"), ErrorCategory.InvalidOperation, this));
                        return false;
                    }
                }
                if (this.NoAccessToRemoteBackup)
                {
                    base.WriteObject(StringTable.GetString("SMEPSSNAPIN_NOLOCALACCESST_612"), true);
                }
                // When the provider's flag is set for this backup and OverrideVer is not given,
                // the user must confirm a restore without Verify. Declining stops the cmdlet. With
                // Verify given the backup will be verified. OverrideVer only adds warnings to the
                // log.
                if (this.m_Provider.m_bEsefile)
                {
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEBACKUPSETIS_706"));
                    if (!this.OverrideVer)
                    {
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEOVERRIDEVER_730"));
                        string message = StringTable.GetString("SMEPSSNAPIN_THISBACKUPHASN_776");
                        if (this.Verify == false)
                        {
                            message = message + StringTable.GetString("SMEPSSNAPIN_SNAPSHOTVERIFI_683");
                            if (!base.ShouldContinue(message, StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")))
                            {
                                strLog.Add(StringTable.GetString("SMEPSSNAPIN_SPECIFYOVERRID_688"));
                                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_SPECIFYOVERRID_688"));
                                Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_YOUCANNOTRESTO_794"));
                                base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_UNVERIFIEDBACK_781"), ErrorCategory.InvalidData, this));
                                return false;
                            }
                        }
                        else
                        {
                            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEBACKUPSETWI_707"));
                            this.Verify = true;
                            strLog.Add(StringTable.GetString("SMEPSSNAPIN_THEBACKUPWILLB_709"));
                        }
                    }
                    else
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISBACKUPHASN_753"));
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_WARNINGANUNVER_758"));
                    }
                }
                // The backup allows an up-to-the-minute restore, but neither PointInTime nor a
                // recovery point time was asked for, so the user must confirm before it is used.
                if (this.m_Provider.m_bPointToTime && (this.PointInTime == false) && (this.RecoveryPointTime == string.Empty))
                {
                    if (!base.ShouldContinue(StringTable.GetString("SMEPSSNAPIN_UPTOTHEMINUTER_868"), StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")))
                    {
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_UPTOTHEMINUTER_782"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_INVALIDOPERATI_449"), ErrorCategory.InvalidOperation, this));
                        return false;
                    }
                    base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_THEVALIDATIONO_916"));
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THERESTOREWILL_732"));
                }
                if (this.RecoveryPointTime != string.Empty)
                {
                    // RecoveryPointTime must start with a 19-character MM-dd-yyyy_HH.mm.ss
                    // timestamp. A shorter value ends the cmdlet. Only the first 19 characters are
                    // used as the time.
                    if (this.RecoveryPointTime.Length < 0x13)
                    {
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_THERECOVERYPOI_558"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_INVALIDOPERATI_449"), ErrorCategory.InvalidOperation, this));
                    }
                    string strRecoveryTime = this.RecoveryPointTime.Substring(0, 0x13);
                    base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_SPECIFIEDRECOV_685"), strRecoveryTime), true);
                    try
                    {
                        // Splitting on '_', '-' and '.' gives month, day and year, then hour,
                        // minute and second. A missing part or a non-numeric field throws into the
                        // catch below, which ends the cmdlet.
                        string[] rgParts = strRecoveryTime.Split(new char[] { '_' });
                        string[] rgDate = rgParts[0].Split(new char[] { '-' });
                        string[] rgTime = rgParts[1].Split(new char[] { '.' });
                        int nMonth = Convert.ToInt32(rgDate[0]);
                        int nDay = Convert.ToInt32(rgDate[1]);
                        // The year is converted only so that a non-numeric year throws; its value
                        // is not range-checked.
                        Convert.ToInt32(rgDate[2]);
                        int nHour = Convert.ToInt32(rgTime[0]);
                        int nMinute = Convert.ToInt32(rgTime[1]);
                        int nSecond = Convert.ToInt32(rgTime[2]);
                        // Out-of-range fields return false with a verbose message rather than a
                        // terminating error. The upper limits are month 12, day 31 (0x1f), hour 23
                        // (0x17), and minute and second 59 (0x3b).
                        if ((nMonth < 0) || (nMonth > 12))
                        {
                            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THETIMESPECIFI_740"));
                            return false;
                        }
                        if ((nDay < 0) || (nDay > 0x1f))
                        {
                            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THETIMESPECIFI_740"));
                            return false;
                        }
                        if ((nHour < 0) || (nHour > 0x17))
                        {
                            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THETIMESPECIFI_740"));
                            return false;
                        }
                        if ((nMinute < 0) || (nMinute > 0x3b))
                        {
                            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THETIMESPECIFI_740"));
                            return false;
                        }
                        if ((nSecond < 0) || (nSecond > 0x3b))
                        {
                            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THETIMESPECIFI_740"));
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_THERECOVERYPOI_558"));
                        base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_INVALIDOPERATI_449"), ErrorCategory.InvalidOperation, this));
                        return false;
                    }
                    int length = this.RecoveryPointTime.Length;
                    // Text starting at an 'E' (or, failing that, an 'e') found beyond position 19
                    // is taken as a log file name after the timestamp and stored in upper case.
                    // Without one, m_strRPLogFile stays null and the point is chosen by time
                    // alone.
                    int index = this.RecoveryPointTime.IndexOf('E');
                    if (index > 0x13)
                    {
                        this.m_strRPLogFile = this.RecoveryPointTime.Substring(index, length - index);
                    }
                    else if ((index = this.RecoveryPointTime.IndexOf('e')) > 0x13)
                    {
                        this.m_strRPLogFile = this.RecoveryPointTime.Substring(index, length - index);
                    }
                    if (this.m_strRPLogFile != null)
                    {
                        this.m_strRPLogFile = this.m_strRPLogFile.ToUpper();
                        base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_SPECIFIEDLOGFI_684"), this.m_strRPLogFile), true);
                    }
                    string strBackup = this.m_Provider.m_strInfoPath;
                    // The backup's own timestamp is the 19 characters following "SnapInfo__" in
                    // the info path. If that marker is missing, the whole path is passed to the
                    // agent's comparison helper.
                    int startIndex = strBackup.LastIndexOf("SnapInfo__");
                    length = "SnapInfo__".Length;
                    if (startIndex >= 0)
                    {
                        strBackup = strBackup.Substring(startIndex + length, 0x13);
                    }
                    string strRecoveryCompare = strRecoveryTime;
                    string src = this.m_Agent.GetTimeStampForCompare(strBackup);
                    string dest = this.m_Agent.GetTimeStampForCompare(strRecoveryCompare);
                    if ((src == null) || (dest == null))
                    {
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_THETIMESTAMPIS_741"), true);
                        return false;
                    }
                    // Both timestamps are normalized by the agent. A recovery point earlier than
                    // the backup returns false, and a null normalization result returns false too.
                    if (src.CompareTo(dest) > 0)
                    {
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_THERECOVERYPOI_557"), true);
                        return false;
                    }
                    string strLogPath = null;
                    if (!string.IsNullOrEmpty(this.m_Provider.m_strBackupLocationSvr))
                    {
                        strLogPath = this.m_Provider.m_strBackupLocationSvr;
                    }
                    SmeFRPLogInfo recoveryPointInfo = null;
                    try
                    {
                        // Fetches the recovery points between the requested time and itself from
                        // the backup location server, if one is known. Every failure is swallowed,
                        // leaving recoveryPointInfo null, which is reported below as no recovery
                        // point.
                        this.m_Agent.ServiceProvider.restore.GetRecoveryPointsWithServer(strLogPath, this.m_Provider.m_strInfoPath, strRecoveryCompare, strRecoveryCompare, out recoveryPointInfo);
                    }
                    catch (ProtocolException exception)
                    {
                        Marshal.GetHRForException(exception);
                    }
                    catch (FaultException<SmException>)
                    {
                    }
                    catch (FaultException exception)
                    {
                        Marshal.GetHRForException(exception);
                    }
                    catch (Exception exception)
                    {
                        Marshal.GetHRForException(exception);
                    }
                    if (recoveryPointInfo != null)
                    {
                        string timeStampForCompare;
                        string strPoint;
                        src = "0";
                        int nSelectedLog = -1;
                        bool bLogMatched = false;
                        string strFirstLog = string.Empty;
                        // The first recovery point is the start of the first log, labelled with
                        // the log numbered one lower than the first log file. An exact name match
                        // against m_strRPLogFile is checked first; otherwise its timestamp becomes
                        // the starting candidate.
                        if (((recoveryPointInfo.rgLogInfo[0] != null) && (recoveryPointInfo.rgLogInfo[0].strLogFile != null)) && (recoveryPointInfo.rgLogInfo[0].strCreateTime != null))
                        {
                            length = recoveryPointInfo.rgLogInfo[0].strLogFile.Length;
                            // The log number is the name without its 3-character prefix and the
                            // 4-character ".log", read as hex and decremented. A 12-character name
                            // keeps 5 hex digits, a longer one 8. For example, digits "00010" (16)
                            // become 15, written "0000F".
                            string strLogNumber = recoveryPointInfo.rgLogInfo[0].strLogFile.Substring(3, length - 7);
                            ulong ulLogNumber = Convert.ToUInt64(strLogNumber, 0x10);
                            ulLogNumber--;
                            if (length <= 12)
                            {
                                strLogNumber = string.Format("{0:x5}", ulLogNumber);
                            }
                            else
                            {
                                strLogNumber = string.Format("{0:x8}", ulLogNumber);
                            }
                            strLogNumber = strLogNumber.ToUpper();
                            strFirstLog = recoveryPointInfo.rgLogInfo[0].strLogFile.Substring(0, 3) + strLogNumber;
                            strPoint = recoveryPointInfo.rgLogInfo[0].strCreateTime + "-" + strFirstLog;
                            strPoint = strPoint.TrimEnd(".log".ToCharArray());
                            base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINTS_657"), strPoint), true);
                            if (((this.m_strRPLogFile != null) && (this.m_strRPLogFile != string.Empty)) && (this.m_strRPLogFile == strFirstLog.ToUpper()))
                            {
                                bLogMatched = true;
                            }
                            else
                            {
                                timeStampForCompare = recoveryPointInfo.rgLogInfo[0].strCreateTime;
                                string[] rgStampParts = timeStampForCompare.Split(new char[] { '_' });
                                string[] rgStampDate = rgStampParts[0].Split(new char[] { '-' });
                                string[] rgStampTime = rgStampParts[1].Split(new char[] { '.' });
                                // MM-dd-yyyy_HH.mm.ss is rearranged into yyyyMMddHHmmss. Ordinal
                                // comparison of these 14-digit strings then follows time order,
                                // and they are compared with dest and src.
                                timeStampForCompare = rgStampDate[2] + rgStampDate[0] + rgStampDate[1];
                                timeStampForCompare = timeStampForCompare + rgStampTime[0] + rgStampTime[1] + rgStampTime[2];
                                src = timeStampForCompare;
                            }
                            nSelectedLog = 0;
                        }
                        // Each later log i gives a point made of its creation time and the
                        // previous log's name, which is the point where log i−1 ends. An exact log
                        // name match wins. Otherwise the latest point not after dest is kept in
                        // src and nSelectedLog.
                        for (int i = 1; i < recoveryPointInfo.cLogs; i++)
                        {
                            if ((((recoveryPointInfo.rgLogInfo[i] != null) && (recoveryPointInfo.rgLogInfo[i].strLogFile != null)) && ((recoveryPointInfo.rgLogInfo[i].strCreateTime != null) && (recoveryPointInfo.rgLogInfo[i - 1] != null))) && (recoveryPointInfo.rgLogInfo[i - 1].strLogFile != null))
                            {
                                strPoint = recoveryPointInfo.rgLogInfo[i].strCreateTime + "-" + recoveryPointInfo.rgLogInfo[i - 1].strLogFile;
                                strPoint = strPoint.TrimEnd(".log".ToCharArray());
                                base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINTS_657"), strPoint), true);
                                if (!bLogMatched)
                                {
                                    if (((this.m_strRPLogFile != null) && (this.m_strRPLogFile != string.Empty)) && (this.m_strRPLogFile == recoveryPointInfo.rgLogInfo[i - 1].strLogFile.TrimEnd(".log".ToCharArray()).ToUpper()))
                                    {
                                        nSelectedLog = i;
                                        bLogMatched = true;
                                    }
                                    else
                                    {
                                        timeStampForCompare = recoveryPointInfo.rgLogInfo[i].strCreateTime;
                                        string[] rgStampParts = timeStampForCompare.Split(new char[] { '_' });
                                        string[] rgStampDate = rgStampParts[0].Split(new char[] { '-' });
                                        string[] rgStampTime = rgStampParts[1].Split(new char[] { '.' });
                                        timeStampForCompare = rgStampDate[2] + rgStampDate[0] + rgStampDate[1];
                                        timeStampForCompare = timeStampForCompare + rgStampTime[0] + rgStampTime[1] + rgStampTime[2];
                                        if (timeStampForCompare.CompareTo(dest) <= 0)
                                        {
                                            if (src.CompareTo(timeStampForCompare) <= 0)
                                            {
                                                src = timeStampForCompare;
                                                nSelectedLog = i;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The last point is the end of the final log, stamped with its modified
                        // time. Choosing it by time sets nSelectedLog to cLogs, one past the last
                        // index, which the branch below reads as "end of the last log".
                        if (recoveryPointInfo.rgLogInfo[recoveryPointInfo.cLogs - 1].strModifiedTime != null)
                        {
                            strPoint = recoveryPointInfo.rgLogInfo[recoveryPointInfo.cLogs - 1].strModifiedTime + "-" + recoveryPointInfo.rgLogInfo[recoveryPointInfo.cLogs - 1].strLogFile;
                            strPoint = strPoint.TrimEnd(".log".ToCharArray());
                            base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINTS_657"), strPoint), true);
                            if (!bLogMatched)
                            {
                                if (((this.m_strRPLogFile != null) && (this.m_strRPLogFile != string.Empty)) && (this.m_strRPLogFile == recoveryPointInfo.rgLogInfo[recoveryPointInfo.cLogs - 1].strLogFile.TrimEnd(".log".ToCharArray()).ToUpper()))
                                {
                                    nSelectedLog = recoveryPointInfo.cLogs - 1;
                                    bLogMatched = true;
                                }
                                else
                                {
                                    timeStampForCompare = recoveryPointInfo.rgLogInfo[recoveryPointInfo.cLogs - 1].strModifiedTime;
                                    string[] rgStampParts = timeStampForCompare.Split(new char[] { '_' });
                                    string[] rgStampDate = rgStampParts[0].Split(new char[] { '-' });
                                    string[] rgStampTime = rgStampParts[1].Split(new char[] { '.' });
                                    timeStampForCompare = rgStampDate[2] + rgStampDate[0] + rgStampDate[1];
                                    timeStampForCompare = timeStampForCompare + rgStampTime[0] + rgStampTime[1] + rgStampTime[2];
                                    if (timeStampForCompare.CompareTo(dest) <= 0)
                                    {
                                        if (src.CompareTo(timeStampForCompare) <= 0)
                                        {
                                            src = timeStampForCompare;
                                            nSelectedLog = recoveryPointInfo.cLogs;
                                        }
                                    }
                                }
                            }
                        }
                        // After matching, the chosen log name and time are set. A name match whose
                        // time differs from the requested time is cancelled with a warning, while
                        // the log fields are still filled from the chosen index. Index 0 uses the
                        // computed first-log name, and index i > 0 uses log i−1's name with the
                        // creation time of log i.
                        if (nSelectedLog == recoveryPointInfo.cLogs)
                        {
                            if (bLogMatched && (strRecoveryTime != recoveryPointInfo.rgLogInfo[recoveryPointInfo.cLogs - 1].strModifiedTime))
                            {
                                bLogMatched = false;
                                base.WriteObject(StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDRE_738"), true);
                            }
                            else
                            {
                                this.m_strRPLogFile = recoveryPointInfo.rgLogInfo[recoveryPointInfo.cLogs - 1].strLogFile.TrimEnd(".log".ToCharArray());
                            }
                            this.m_strRPLogFileCreateTime = recoveryPointInfo.rgLogInfo[recoveryPointInfo.cLogs - 1].strModifiedTime;
                        }
                        else
                        {
                            if (bLogMatched && ((strRecoveryTime != recoveryPointInfo.rgLogInfo[nSelectedLog].strCreateTime) && (strRecoveryTime != recoveryPointInfo.rgLogInfo[nSelectedLog].strModifiedTime)))
                            {
                                bLogMatched = false;
                                base.WriteObject(StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDRE_738"), true);
                            }
                            else if (nSelectedLog > 0)
                            {
                                this.m_strRPLogFile = recoveryPointInfo.rgLogInfo[nSelectedLog - 1].strLogFile.TrimEnd(".log".ToCharArray());
                            }
                            else if (nSelectedLog == 0)
                            {
                                this.m_strRPLogFile = strFirstLog;
                            }
                            this.m_strRPLogFileCreateTime = recoveryPointInfo.rgLogInfo[nSelectedLog].strCreateTime;
                        }
                        // When no log name matched and the chosen point's time is not exactly the
                        // requested one, the nearest earlier point is offered. Refusing stops the
                        // cmdlet.
                        if (!bLogMatched && (src.CompareTo(dest) != 0))
                        {
                            base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDRE_238"), this.RecoveryPointTime), true);
                            if (!base.ShouldContinue(string.Format(StringTable.GetString("SMEPSSNAPIN_DOYOUWANTTORES_869"), this.m_strRPLogFileCreateTime, this.m_strRPLogFile), StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERFOR_827")))
                            {
                                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_SPECIFYAAVAILA_687"));
                                Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_THESPECIFIEDRE_739"));
                                base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_UNAVAILABLEREC_780"), ErrorCategory.InvalidData, this));
                                return false;
                            }
                            base.WriteVerbose(string.Format(StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINTT_658"), this.m_strRPLogFileCreateTime, this.m_strRPLogFile));
                        }
                        // A resolved recovery point always forces point-in-time mode, whatever
                        // PointInTime was set to.
                        this.PointInTime = true;
                    }
                    else
                    {
                        base.WriteObject(string.Format(StringTable.GetString("SMEPSSNAPIN_THEREISNORECOV_268"), strBackup, strRecoveryCompare), true);
                        return false;
                    }
                }
                // SnapVaultSecondary volumes must all be found in one remote backup of the
                // selected backup. If not, the cmdlet stops with an invalid-data error.
                if ((this.SnapVaultSecondary != null) && !this.ValidateRemoteVolumesParam(this.nodeBackup))
                {
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_4158"));
                    base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_4158"), true);
                    Exception exception = new Exception(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_4158"));
                    base.ThrowTerminatingError(new ErrorRecord(exception, StringTable.GetString("SMEPSSNAPIN_INVALIDINPUT_33"), ErrorCategory.InvalidData, this));
                    return false;
                }
                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATINGTHEI_768"));
                // Database names are validated only after the backup is loaded, because they are
                // matched against the loaded storage group's database list.
                if (!this.ValidateDatabases(strLog))
                {
                    base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEDATABASESSP_713"));
                    return false;
                }
                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_THEVALIDATIONO_742"));
                bool bVerMirr = false;
                // Verification on destination volumes is turned off with a log line when no mirror
                // exists. With mirrors, VerifyOnDestVolumes entries are parsed into lstMirror.
                this.InitializeSnapMirrorCtrls(ref bVerMirr);
                if ((this.Verify && this.VerDestVolume) && !bVerMirr)
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THEREARENOSNAP_552"));
                    this.VerDestVolume = false;
                }
                else if ((this.Verify && this.VerDestVolume) && bVerMirr)
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_746"));
                    if (this.VerOnSrcVolWhenNoDestVol == true)
                    {
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VERONSRCVOLWHE_765"));
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_747"));
                    }
                    else
                    {
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VERONSRCVOLWHE_764"));
                    }
                    if (this.VerifyOnDestVolumes != null)
                    {
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VERIFYONDESTVO_762"));
                        this.lstMirror.cCount = this.VerifyOnDestVolumes.Length;
                        this.lstMirror.pListSrcDestVolumes = new SmeSrcDestVolume[this.VerifyOnDestVolumes.Length];
                        for (int j = 0; j < this.VerifyOnDestVolumes.Length; j++)
                        {
                            string strVolumePair = this.VerifyOnDestVolumes[j];
                            // Each entry must have exactly four colon-separated parts: source
                            // filer, source volume, destination filer, destination volume. One bad
                            // entry makes validation return false.
                            string[] rgVolume = strVolumePair.Split(new char[] { ':' });
                            if ((rgVolume == null) || (rgVolume.Length != 4))
                            {
                                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VERIFYONDESTVO_761"));
                                strLog.Add(StringTable.GetString("SMEPSSNAPIN_THEVERIFYONDES_750"));
                                strLog.Add(StringTable.GetString("SMEPSSNAPIN_VALIDEXPRESSIO_752"));
                                return false;
                            }
                            this.lstMirror.pListSrcDestVolumes[j] = new SmeSrcDestVolume();
                            this.lstMirror.pListSrcDestVolumes[j].strSrcFiler = rgVolume[0];
                            this.lstMirror.pListSrcDestVolumes[j].strSrcVolume = rgVolume[1];
                            this.lstMirror.pListSrcDestVolumes[j].strDestFiler = rgVolume[2];
                            this.lstMirror.pListSrcDestVolumes[j].strDestVolume = rgVolume[3];
                        }
                    }
                    else
                    {
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VERIFYONDESTVO_763"));
                    }
                }
                else if (this.Verify && !this.VerDestVolume)
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_748"));
                }
                // With Verify and no verification server, the agent's configured verification
                // computer is written back into VerificationServer and logged.
                if ((this.Verify && !SMSTR.Valid(this.VerificationServer)) && this.Verify)
                {
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_THEVERIFICATIO_53"), this.m_Agent.m_VerData.m_strEseComputer));
                    this.VerificationServer = this.m_Agent.m_VerData.m_strEseComputer;
                }
                if (this.Verify == true)
                {
                    if (this.ExhaustiveVerification == true)
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_EXHAUSTIVEVERI_364"));
                    }
                    else
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_EXHAUSTIVEVERI_365"));
                    }
                }
                else if (this.ExhaustiveVerification == true)
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_IGNORINGEXHAUS_427"));
                }
                if (this.m_Agent.m_MPData.m_bUseMP)
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_MOUNTPOINTSWIL_597"));
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_MOUNTPOINTDIRE_595"), this.m_Agent.m_MPData.m_strMountPointDir));
                }
                else
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_ANAVAILABLEDRI_267"));
                }
                // A given Destination must be one of the four known restore kinds, or validation
                // returns false. With no Destination, a normal restore to Database[0] is logged,
                // and a DestinationServer is logged as ignored.
                if (SMSTR.Valid(this.Destination))
                {
                    if ((this.Destination.ToLower() != SMERestoreData.tosamesg) && (this.Destination.ToLower() != SMERestoreData.torsg) && (this.Destination.ToLower() != SMERestoreData.todiffsg.ToLower()) && (this.Destination.ToLower() != SMERestoreData.filerestore.ToLower()))
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_ERRORTHEDESTIN_350"));
                        return false;
                    }
                    // For same-storage-group and recovery storage group restores, the backup's
                    // recorded server, when present, replaces DestinationServer.
                    if (((this.Destination.ToLower() == SMERestoreData.tosamesg) || (this.Destination.ToLower() == SMERestoreData.torsg)) && ((this.nodeBackup != null) && (this.nodeBackup.m_Data != null)))
                    {
                        SmeSnapshotDirInfo info = (SmeSnapshotDirInfo) this.nodeBackup.m_Data["SS_DATA"];
                        if ((info != null) && (info.strBackupServer != null))
                        {
                            this.DestinationServer = info.strBackupServer;
                        }
                    }
                    if (SMSTR.Valid(this.DestinationServer))
                    {
                        strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_TARGETDESTINAT_703"), this.DestinationServer));
                    }
                }
                else
                {
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_THEBACKUPWILLB_708"), this.Database[0]));
                    if (SMSTR.Valid(this.DestinationServer))
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_IGNORINGDESTIN_426"));
                    }
                }
                if (SMSTR.Valid(this.TempDirectory))
                {
                    strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_LOCATIONFORTEM_593"), this.TempDirectory));
                }
                // Recovery storage group and different-storage-group restores require
                // TargetDatabase, which GetRestoreInData sends as the target storage group name.
                if (this.Destination.ToLower() == SMERestoreData.torsg.ToLower())
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISISARESTORE_470"));
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_IFARECOVERYSTO_428"));
                    if (!SMSTR.Valid(this.TargetDatabase))
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_PLEASESPECIFYT_626"));
                        return false;
                    }
                }
                else if (this.Destination.ToLower() == SMERestoreData.todiffsg.ToLower())
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISISARESTORE_221"));
                    if (!SMSTR.Valid(this.TargetDatabase))
                    {
                        strLog.Add(StringTable.GetString("SMEPSSNAPIN_PLEASESPECIFYT_625"));
                        return false;
                    }
                }
                else if (this.Destination.ToLower() == SMERestoreData.filerestore.ToLower())
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISISARESTORE_472"));
                }
                else
                {
                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THISISANORMALR_473"));
                }
                // For the three non-default destinations, an empty DestinationServer becomes the
                // source server with its version. Otherwise the agent connects to the target to
                // read its version, and any exception there is ignored.
                if (((this.Destination.ToLower() == SMERestoreData.torsg.ToLower()) || (this.Destination.ToLower() == SMERestoreData.todiffsg.ToLower())) || (this.Destination.ToLower() == SMERestoreData.filerestore.ToLower()))
                {
                    if (!SMSTR.Valid(this.DestinationServer))
                    {
                        strLog.Add(string.Format(StringTable.GetString("SMEPSSNAPIN_THEDESTINATION_722"), this.Server));
                        this.DestinationServer = this.Server;
                        this.nTarVer = (uint) this.m_Agent.m_Data.lSpecVersion;
                    }
                    else
                    {
                        try
                        {
                            bResult = this.m_Agent.ConnecttoTarget(true, true, this.DestinationServer, out this.nTarVer);
                            // A source version from 2003 SP1 to SP4 needs a target at least 2003
                            // SP1. A source of 2007 or later needs a target at least 2007. A lower
                            // target returns false with a log line.
                            if (this.m_Agent.m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2003_SP1 && this.m_Agent.m_Data.lSpecVersion <= SMEKeyStrings.EXCHANGE_VERSION_2003_SP4)
                            {
                                if (this.nTarVer < SMEKeyStrings.EXCHANGE_VERSION_2003_SP1)
                                {
                                    strLog.Add(StringTable.GetString("SMEPSSNAPIN_THEDESTINATION_717"));
                                    return false;
                                }
                            }
                            else if (this.m_Agent.m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2007 && this.nTarVer < SMEKeyStrings.EXCHANGE_VERSION_2007)
                            {
                                strLog.Add(StringTable.GetString("SMEPSSNAPIN_THEDESTINATION_718"));
                                return false;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ALLTHEINPUTPAR_263"));
                return true;
            }
            catch (Exception ex)
            {
                base.WriteDebug(StringTable.GetString("SMEPSSNAPIN_ANEXCEPTIONOCC_276") + ex.Message);
                base.ThrowTerminatingError(new ErrorRecord(ex, SMEPSErrors.INPUT_INVALID, ErrorCategory.InvalidArgument, StringTable.GetString("SMEPSSNAPIN_RESTOREBACKUP_902")));
                return false;
            }
        }

        /// <summary>
        /// Finds the remote backup of node whose volumes include every SnapVaultSecondary entry
        /// and stores its index in selectedBackup, which GetRestoreInData reads. Returns false when
        /// none matches or any check fails; the checks throw into the local catch.
        /// </summary>
        public bool ValidateRemoteVolumesParam(SMNode node)
        {
            base.WriteObject(StringTable.GetString("SMEPSSNAPIN_VALIDATING_SNAPVAULT_4157"), true);
            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_VALIDATING_SNAPVAULT_4157"));

            try
            {
                this.selectedBackup = -1;
                // With no SnapVaultSecondary entries, selectedBackup stays -1 and the method
                // reports no matching backup.
                if ((this.SnapVaultSecondary != null) && (this.SnapVaultSecondary.Length > 0))
                {
                    for (int i = 0; i < this.SnapVaultSecondary.Length; i++)
                    {
                        string strVolume = this.SnapVaultSecondary[i];
                        char[] separator = new char[] { ':' };
                        // Each entry must be a storage system and volume name separated by exactly
                        // one colon, for example "sys1:vol1".
                        if (strVolume.Split(separator).Length != 2)
                        {
                            base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4153"), true);
                            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4153"));
                            throw new Exception(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4153"));
                        }
                    }
                    SmeSnapshotDirInfo info = (SmeSnapshotDirInfo) node.m_Data["SS_DATA"];
                    // The selected backup must have at least one remote backup; none is treated as
                    // an error.
                    if (info.nRemoteBackup <= 0)
                    {
                        base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4154"), true);
                        base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4154"));
                        throw new Exception(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4154"));
                    }
                    for (int j = 0; j < info.nRemoteBackup; j++)
                    {
                        // Every remote backup is checked in order. One whose volume count differs
                        // from the number of requested entries throws and ends the search, even if
                        // a later remote backup would match.
                        if (info.pRemoteBackups[j].nVolumes != this.SnapVaultSecondary.Length)
                        {
                            base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4155"), true);
                            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4155"));
                            throw new Exception(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4155"));
                        }
                        List<string> lstRemoteVolumes = new List<string>();
                        for (int k = 0; k < info.pRemoteBackups[j].pRemoteVolList.Length; k++)
                        {
                            // Available volumes are written as "system:volume", the same form as
                            // the requested entries, and compared with case-sensitive Equals.
                            lstRemoteVolumes.Add(info.pRemoteBackups[j].pRemoteVolList[k].wszStorageSystemName + ":" + info.pRemoteBackups[j].pRemoteVolList[k].wszStorageVolumeName);
                        }
                        string[] rgRemoteVolumes = lstRemoteVolumes.ToArray();
                        bool bAllFound = true;
                        // Every requested volume must appear among this remote backup's volumes.
                        // The first remote backup that passes becomes selectedBackup.
                        foreach (string strRequested in this.SnapVaultSecondary)
                        {
                            bool bFound = false;
                            foreach (string strAvailable in rgRemoteVolumes)
                            {
                                if (strRequested.Equals(strAvailable))
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                            if (!bFound)
                            {
                                bAllFound = false;
                                break;
                            }
                        }
                        if (bAllFound)
                        {
                            this.selectedBackup = j;
                            break;
                        }
                    }

                }
                if (this.selectedBackup > -1)
                {
                    return true;
                }
            }
            catch (Exception exception)
            {
                base.WriteDebug(exception.Message);
                return false;
            }
            base.WriteObject(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4156"), true);
            base.WriteVerbose(StringTable.GetString("SMEPSSNAPIN_ERROR_SNAPVAULT_RESTORE_4156"));
            return false;

        }

        /// <summary>
        /// Defaults to the local host name in ValidateInput when empty. It can also bind from a
        /// pipeline object's Server property.
        /// </summary>
        [Alias(new string[] { "svr" }), Parameter(Mandatory=false, ValueFromPipelineByPropertyName=true)]
        public string Server
        {
            get
            {
                return this.data.Server;
            }
            set
            {
                this.data.Server = value;
            }
        }

        /// <summary>
        /// Number of backups back from the newest to restore when Backup is not given: 0 is the
        /// newest, and a negative value is rejected.
        /// </summary>
        [Parameter(Mandatory=false), Alias(new string[] { "rstlast" })]
        public int RestoreLastBackup
        {
            get
            {
                return this.data.RestoreLastBackup;
            }
            set
            {
                this.data.RestoreLastBackup = value;
            }
        }

        [Alias(new string[] { "bkup" }), Parameter(ValueFromPipelineByPropertyName=true)]
        public string Backup
        {
            get
            {
                return this.data.Backup;
            }
            set
            {
                this.data.Backup = value;
            }
        }

        [Alias(new string[] { "cl" }), Parameter(Mandatory=false)]
        public SwitchParameter ClusterAware
        {
            get
            {
                return this.data.ClusterAware;
            }
            set
            {
                this.data.ClusterAware = (bool) value;
            }
        }

        [Alias(new string[] { "versrc" }), Parameter(Mandatory=false)]
        public SwitchParameter VerOnSrcVolWhenNoDestVol
        {
            get
            {
                return (SwitchParameter) this.data.VerOnSrcVolWhenNoDestVol;
            }
            set
            {
                this.data.VerOnSrcVolWhenNoDestVol = (bool) value;
            }
        }

        [Alias(new string[] { "vermirror" }), Parameter(Mandatory=false)]
        public string[] VerifyOnDestVolumes
        {
            get
            {
                return this.data.VerifyOnDestVolumes;
            }
            set
            {
                this.data.VerifyOnDestVolumes = value;
            }
        }

        /// <summary>
        /// Has no Parameter attribute, so PowerShell does not bind it from the command line; its
        /// value is whatever the data object holds or code sets.
        /// </summary>
        public SwitchParameter KeepTemporary
        {
            get
            {
                return (SwitchParameter) this.data.KeepTemporary;
            }
            set
            {
                this.data.KeepTemporary = (bool) value;
            }
        }

        [Alias(new string[] { "ovr" }), Parameter(Mandatory=false)]
        public SwitchParameter OverrideVer
        {
            get
            {
                return (SwitchParameter) this.data.OverrideVer;
            }
            set
            {
                this.data.OverrideVer = (bool) value;
            }
        }

        [Alias(new string[] { "dest" }), Parameter(Mandatory=false)]
        public string Destination
        {
            get
            {
                return this.data.Destination;
            }
            set
            {
                this.data.Destination = value;
            }
        }

        [Parameter(Mandatory=false), Alias(new string[] { "dstsvr" })]
        public string DestinationServer
        {
            get
            {
                return this.data.DestinationServer;
            }
            set
            {
                this.data.DestinationServer = value;
            }
        }

        /// <summary>
        /// Stored as the target storage group in the data object. Recovery storage group and
        /// different-storage-group restores require it.
        /// </summary>
        [Alias(new string[] { "tardb" }), Parameter(Mandatory=false)]
        public string TargetDatabase
        {
            get
            {
                return this.data.TargetStorageGroup;
            }
            set
            {
                this.data.TargetStorageGroup = value;
            }
        }

        /// <summary>
        /// The first entry names the storage group. All entries are matched as database display
        /// names by ValidateDatabases.
        /// </summary>
        [Alias(new string[] { "dbs" }), Parameter(Mandatory=false, ValueFromPipelineByPropertyName=true)]
        public string[] Database
        {
            get
            {
                return this.data.Database;
            }
            set
            {
                this.data.Database = value;
            }
        }

        [Alias(new string[] { "rstarc" }), Parameter(Mandatory=false)]
        public SwitchParameter RestoreFromArchive
        {
            get
            {
                return (SwitchParameter) this.data.RestoreFromArchive;
            }
            set
            {
                this.data.RestoreFromArchive = (bool) value;
            }
        }

        /// <summary>
        /// Reads and writes the same RestoreFromArchive flag as the property above, so either
        /// switch selects the same restore mode.
        /// </summary>
        [Parameter(Mandatory=false), Alias(new string[] { "rstumm" })]
        public SwitchParameter RestoreFromUnmanagedMedia
        {
            get
            {
                return (SwitchParameter) this.data.RestoreFromArchive;
            }
            set
            {
                this.data.RestoreFromArchive = (bool) value;
            }
        }

        [Alias(new string[] { "bksvr" }), Parameter(Mandatory=false)]
        public string BkUpServer
        {
            get
            {
                return this.data.BkUpServer;
            }
            set
            {
                this.data.BkUpServer = value;
            }
        }

        [Parameter(Mandatory=false), Alias(new string[] { "sifdir" })]
        public string SnapInfoDirectory
        {
            get
            {
                return this.data.SnapInfoDirectory;
            }
            set
            {
                this.data.SnapInfoDirectory = value;
            }
        }

        [Parameter(Mandatory=false), Alias(new string[] { "rstserver" })]
        public SwitchParameter RestorefromServer
        {
            get
            {
                return (SwitchParameter) this.data.RestorefromServer;
            }
            set
            {
                this.data.RestorefromServer = (bool) value;
            }
        }

        public SwitchParameter SMBR
        {
            get
            {
                return (SwitchParameter) this.data.SMBR;
            }
            set
            {
                this.data.SMBR = (bool) value;
            }
        }

        /// <summary>
        /// Expected to begin with MM-dd-yyyy_HH.mm.ss, optionally followed by a log file name
        /// beginning with 'E' or 'e'. ValidateInput parses and resolves it.
        /// </summary>
        [Alias(new string[] { "rpt" }), Parameter(Mandatory=false, ValueFromPipelineByPropertyName=true)]
        public string RecoveryPointTime
        {
            get
            {
                return this.data.RecoveryPointTime;
            }
            set
            {
                this.data.RecoveryPointTime = value;
            }
        }

        /// <summary>
        /// ValidateInput and GetRestoreIndividualDatabase can overwrite this switch: a recovery
        /// point forces it on, and a partial database selection without one turns it off.
        /// </summary>
        [Parameter(Mandatory=false), Alias(new string[] { "PIT" })]
        public SwitchParameter PointInTime
        {
            get
            {
                return (SwitchParameter) this.data.PointInTime;
            }
            set
            {
                this.data.PointInTime = (bool) value;
            }
        }

        [Alias(new string[] { "ver" }), Parameter(Mandatory=false)]
        public SwitchParameter Verify
        {
            get
            {
                return (SwitchParameter) this.data.Verify;
            }
            set
            {
                this.data.Verify = (bool) value;
            }
        }

        [Parameter(Mandatory=false), Alias(new string[] { "vermetadata" })]
        public SwitchParameter VerifyMetadata
        {
            get
            {
                return (SwitchParameter) this.data.VerifyMetadata;
            }
            set
            {
                this.data.VerifyMetadata = (bool) value;
            }
        }

        [Alias(new string[] { "exhver" }), Parameter(Mandatory=false)]
        public SwitchParameter ExhaustiveVerification
        {
            get
            {
                return (SwitchParameter) this.data.ExhaustiveVerification;
            }
            set
            {
                this.data.ExhaustiveVerification = (bool) value;
            }
        }

        [Alias(new string[] { "cancelbkup" }), Parameter(Mandatory=false)]
        public SwitchParameter CancelBackup
        {
            get
            {
                return (SwitchParameter) this.data.CancelBackup;
            }
            set
            {
                this.data.CancelBackup = (bool) value;
            }
        }

        [Alias(new string[] { "waitbkup" }), Parameter(Mandatory=false)]
        public SwitchParameter WaitForBackupComplete
        {
            get
            {
                return (SwitchParameter) this.data.WaitForBackupComplete;
            }
            set
            {
                this.data.WaitForBackupComplete = (bool) value;
            }
        }

        /// <summary>
        /// Not a bound parameter, because there is no Parameter attribute. When set, it is logged,
        /// checked by the agent and used for the share and free-space checks.
        /// </summary>
        public string TempDirectory
        {
            get
            {
                return this.data.TempDirectory;
            }
            set
            {
                this.data.TempDirectory = value;
            }
        }

        [Alias(new string[] { "mt" }), Parameter(Mandatory=false)]
        public SwitchParameter AutoMount
        {
            get
            {
                return (SwitchParameter) this.data.AutoMount;
            }
            set
            {
                this.data.AutoMount = (bool) value;
            }
        }

        [Alias(new string[] { "test" }), Parameter(Mandatory=false)]
        public SwitchParameter TestRestore
        {
            get
            {
                return (SwitchParameter) this.data.TestRestore;
            }
            set
            {
                this.data.TestRestore = (bool) value;
            }
        }

        [Alias(new string[] { "chklog" }), Parameter(Mandatory=false)]
        public SwitchParameter CheckLog
        {
            get
            {
                return (SwitchParameter) this.data.CheckLog;
            }
            set
            {
                this.data.CheckLog = (bool) value;
            }
        }

        [Alias(new string[] { "verdest" }), Parameter(Mandatory=false)]
        public SwitchParameter VerDestVolume
        {
            get
            {
                return (SwitchParameter) this.data.VerDestVolume;
            }
            set
            {
                this.data.VerDestVolume = (bool) value;
            }
        }

        /// <summary>
        /// Not a bound parameter; none of the code above reads it.
        /// </summary>
        public int Throttle
        {
            get
            {
                return this.data.Throttle;
            }
            set
            {
                this.data.Throttle = value;
            }
        }

        [Alias(new string[] {"VerSvr"}), Parameter(Mandatory=false)]
        public string VerificationServer
        {
            get
            {
                return this.data.VerificationServer;
            }
            set
            {
                this.data.VerificationServer = value;
            }
        }

        public SwitchParameter UseMountPoint
        {
            get
            {
                return (SwitchParameter) this.data.UseMountPoint;
            }
            set
            {
                this.data.UseMountPoint = (bool) value;
            }
        }

        [Parameter(Mandatory=false), Alias(new string[] { "rehome" })]
        public SwitchParameter RehomeMailBox
        {
            get
            {
                return (SwitchParameter) this.data.RehomeMailBox;
            }
            set
            {
                this.data.RehomeMailBox = (bool) value;
            }
        }

        public string MountPointDir
        {
            get
            {
                return this.data.MountPointDir;
            }
            set
            {
                this.data.MountPointDir = value;
            }
        }

        /// <summary>
        /// The only property backed by its own field instead of the data object. It belongs to the
        /// "inputxml" parameter set.
        /// </summary>
        [Parameter(Mandatory=false, ParameterSetName="inputxml")]
        public string Input
        {
            get
            {
                return this.strInput;
            }
            set
            {
                this.strInput = value;
            }
        }

        /// <summary>
        /// Stored as the data object's remote-backup flag. It restricts GetLatestBackup to remote
        /// backups and requires the loaded backup to have a remote copy.
        /// </summary>
        [Alias(new string[] { "rstarchbkup" }), Parameter(Mandatory=false)]
        public SwitchParameter RestoreArchivedBackup
        {
            get
            {
                return (SwitchParameter) this.data.bRestoreRemoteBackup;
            }
            set
            {
                this.data.bRestoreRemoteBackup = (bool) value;
            }
        }

        [Alias(new string[] { "noaccessarchivebkup" }), Parameter(Mandatory=false)]
        public SwitchParameter NoAccessToRemoteBackup
        {
            get
            {
                return (SwitchParameter) this.data.bNoAccessToRemoteBackup;
            }
            set
            {
                this.data.bNoAccessToRemoteBackup = (bool) value;
            }
        }

        /// <summary>
        /// When set, an unknown storage group or backup makes ValidateInput return false instead of
        /// ending with a terminating error.
        /// </summary>
        [Parameter(Mandatory=false)]
        public SwitchParameter InquireParameterValidation
        {
            get
            {
                return (SwitchParameter) this.data.bInquireParameterValidation;
            }
            set
            {
                this.data.bInquireParameterValidation = (bool) value;
            }
        }

        /// <summary>
        /// Storage-system:volume pairs that ValidateRemoteVolumesParam matches against the selected
        /// backup's remote copies. It can also bind from a pipeline property.
        /// </summary>
        [Alias(new string[] { "vaultsec" }), Parameter(Mandatory=false, ValueFromPipelineByPropertyName=true)]
        public string[] SnapVaultSecondary
        {
            get
            {
                return this.data.m_strRemoteVolumes;
            }
            set
            {
                this.data.m_strRemoteVolumes = value;
            }
        }
    }
}
