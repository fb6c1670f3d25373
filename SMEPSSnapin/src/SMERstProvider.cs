/*
 * Loads the backup catalogue for one server from the SnapManager service and turns it into a tree
 * of root, storage-group and snapshot nodes. It also gathers the name/value details and restore
 * settings for a chosen snapshot. GetBackupDataFromServer fills m_pSnapInfo, and BuildTreeList
 * walks it to build SMNode objects. Each snapshot node carries a SnapTag whose storage-group and
 * snapshot indices point back into that same m_pSnapInfo, which GetDetails, LoadRestoreData and
 * ShowExtraDetails later read through those indices. So those calls only line up with a tree built
 * from the current catalogue. LoadRestoreData then calls GetSnapInfo and the Show methods, which
 * fill a details dictionary and set fields such as m_strInfoPath, m_strParameter and
 * m_ulLogToLive. Caught service failures become HRESULT codes reported through the cmdlet's
 * verbose, warning or object output.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;

using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using GaldaLor.SnapManager.SMEServices;
using SMUIBaseLib;
using System.ServiceModel;
using System.Linq;

using System.Security.Principal;


namespace SMEPSSnapin
{
    /// <summary>
    /// Holds the restore state for one agent and one cmdlet; nearly all fields are public and are
    /// written by the methods below, so what a field holds depends on which of those methods has
    /// run last.
    /// </summary>
    public class SMERstProvider
    {
        /// <summary>
        /// Overwritten by LoadRestoreData with the selected snapshot's bRemoteBackup flag.
        /// </summary>
        public bool bRemoteBackup;
        /// <summary>
        /// Selects the archive catalogue source in GetBackupDataFromServer and is checked before
        /// bDiffServer, so it wins when both are set; when it is set, LoadRestoreData leaves
        /// m_bPointToTime as it was.
        /// </summary>
        public bool bArchive;
        /// <summary>
        /// When set and bArchive is not, the catalogue comes from m_strArchiveServer and
        /// m_strArchiveSIF instead of m_strServer and m_strSIFDir.
        /// </summary>
        public bool bDiffServer;
        public bool bArchiveDataset;
        /// <summary>
        /// Starts true and is replaced by the selected snapshot's bSnapshotExisted flag in
        /// LoadRestoreData.
        /// </summary>
        public bool bLocalBackup = true;

        /// <summary>
        /// Backup location server from the last GetSnapInfo call, stored before GetBackupInfo runs.
        /// </summary>
        public String m_strBackupLocationSvr;

        /// <summary>
        /// Cmdlet used for every verbose, warning and object message; the two-argument constructor
        /// sets it, and every reporting method dereferences it.
        /// </summary>
        public Cmdlet cmd;
        /// <summary>
        /// Server and SnapInfo path used as the catalogue source when bArchive or bDiffServer is
        /// set.
        /// </summary>
        public String m_strArchiveServer = string.Empty;
        public String m_strArchiveSIF = string.Empty;
        public String m_strTempPath = string.Empty;
        public Boolean m_bCheckBackup;
        /// <summary>
        /// Set from the snapshot's bPITOnly flag by LoadRestoreData through EnablePointInTimeOnly;
        /// EnableUpToMinuteOnly(true) clears it.
        /// </summary>
        public Boolean m_bPointToTime;
        public Boolean m_bVSSDismountMsg;
        /// <summary>
        /// Catalogue from the last GetBackupDataFromServer call, reset to null before each fetch;
        /// the SnapTag indices made by BuildTreeList index its rgSGDir and rgSnapShot arrays.
        /// </summary>
        public SmeBackupSnapshotDirInfo m_pSnapInfo;
        /// <summary>
        /// This field and the two log fields after it hold the results of the last GetSnapInfo
        /// call; they are cleared to null before the service call, so a failed call leaves them
        /// null and the Show methods skip them.
        /// </summary>
        public SmeStorageGroupInfo m_rgSGInfo;
        public SmeBackupLogInfo m_rgLogInfo;
        public SmeTruncatedLogInfoSet m_rgTruncateLogInfo;
        /// <summary>
        /// GetSnapInfo passes this to GetBackupInfo, which is why LoadRestoreData assigns it before
        /// calling GetSnapInfo.
        /// </summary>
        public String m_strSnapShotName;
        /// <summary>
        /// Sum over all truncated-log folders of backed-up logs plus hot logs; ShowTruncateLogInfo
        /// resets and rebuilds it on every GetSnapInfo call.
        /// </summary>
        public UInt32 m_ulLogToLive;
        /// <summary>
        /// When false, BuildTreeList leaves out snapshots that exist neither locally nor remotely.
        /// </summary>
        public Boolean m_bEnableRestoreHist;
        /// <summary>
        /// SnapInfo directory given to the service for the default fetch, used when neither
        /// bArchive nor bDiffServer is set.
        /// </summary>
        public String m_strSIFDir;

        public bool m_bShow_ArcDlg;

        //restore only
        public SmeFRPLogInfo frpLogInfo;
        /// <summary>
        /// Text built by LoadRestoreData from the storage-group name and snapshot name: plain
        /// "group, snapshot" when verification succeeded, otherwise formatted through a resource
        /// string.
        /// </summary>
        public String m_strParameter;
        /// <summary>
        /// SnapInfo path of the snapshot selected in LoadRestoreData.
        /// </summary>
        public String m_strInfoPath;

        // the properties of the exchange
        public SmeExchangeInfo m_exInfo;

        // the server of the restore
        public String m_strServer;

        /// <summary>
        /// Read from the client configuration in the constructor, with true passed as the default;
        /// when false, BuildTreeList drops the storage-group filter so the whole catalogue is
        /// fetched.
        /// </summary>
        public Boolean _bEnableOnDemandExpand = true;

        /// <summary>
        /// Service connection whose ServiceProvider carries the restore and backup calls;
        /// ValidateISnapMgr is checked before those calls.
        /// </summary>
        public SMEAgent m_svrSME;
        /// <summary>
        /// Set by LoadRestoreData: for a local copy it is the negation of the tag's bIsEseFiled,
        /// for a remote-only copy it is true unless nRemoteEsefiled is 1.
        /// </summary>
        public bool m_bEsefile;

        #region Initialization

        /// <summary>
        /// Leaves cmd and m_svrSME null, so any method that reports or calls the service needs the
        /// two-argument constructor or those fields set first.
        /// </summary>
        public SMERstProvider()
        {
        }

        /// <summary>
        /// Does no work with its argument and returns true in every case.
        /// </summary>
        public bool Initialize(object objInit)
        {
            return true;
        }

        /// <summary>
        /// Binds the provider to an agent and cmdlet, copies the agent's server name into
        /// m_strServer, and reads the on-demand restore tree setting for that server.
        /// </summary>
        public SMERstProvider(SMEAgent exAgent, Cmdlet cmdlet)
        {
            cmd = cmdlet;
            m_svrSME = exAgent;
            m_strServer = exAgent.m_strServer;
            _bEnableOnDemandExpand = SMEUICommon.SMConfig.GetBoolCfgSetting(exAgent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_ONDEMAND_RESTORETREE, true);
        }

        #endregion

        #region Get the Backup from Server

        /// <summary>
        /// Get the backup data from the server. 
        /// </summary>
        /// <returns>true: Success. false: Failed.</returns>
        public bool GetBackupDataFromServer(string strSgNameFilter)
        {
            // hr stays 0 unless a catch block records a code, so a service call that returns
            // normally counts as success.
            uint hr = 0;
            // Without a usable service connection the fetch stops before m_pSnapInfo is touched,
            // so any earlier catalogue stays in place.
            if (!m_svrSME.ValidateISnapMgr())
            {
                cmd.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_44"));
                return false;
            }
            
            // do refresh now
            try
            {
                // Cleared first so a call that throws leaves null, which BuildTreeList treats as
                // failure.
                m_pSnapInfo = null;
               
                // The archive call fills m_pSnapInfo through an out parameter and ignores
                // strSgNameFilter; the other two sources pass m_pSnapInfo by ref along with the
                // filter.
                if (bArchive)
                {
                    m_svrSME.ServiceProvider.restore.GetSnapInfoPathsForRestoreFromArchive(m_strArchiveServer, m_strArchiveSIF, out m_pSnapInfo, true);
                }
                else if (bDiffServer)
                {
                    m_svrSME.ServiceProvider.restore.GetSnapInfoPathsForRestore(m_strArchiveServer, ref m_pSnapInfo, m_strArchiveSIF, false, true, strSgNameFilter);
                }
                else
                {
                    
                    // Default source: the provider's own server and m_strSIFDir.
                    string strSvrName = m_strServer;
                    
                    m_svrSME.ServiceProvider.restore.GetSnapInfoPathsForRestore(strSvrName, ref m_pSnapInfo, m_strSIFDir, false, true, strSgNameFilter);
                }
              
            }
            catch (ProtocolException pe)
            {
                // A protocol error is mapped to an HRESULT through Marshal.GetHRForException, like
                // the generic cases below.
                hr = (uint)Marshal.GetHRForException(pe);
            }
            catch (FaultException<SmException> smeException)
            {
                // The typed fault is caught ahead of the plain FaultException, which it derives
                // from, so the service's own ErrorCode is kept instead of a generic HRESULT.
                hr = (uint)smeException.Detail.ErrorCode;
            }
            catch (FaultException fe)
            {
                hr = (uint)Marshal.GetHRForException(fe);
            }
            catch (Exception ex)
            {
                // Any other exception also becomes its HRESULT, so no exception leaves this
                // method.
                hr = (uint)Marshal.GetHRForException(ex);
            }

            
            // On a failing code the resource message is followed by the description of that code
            // and written only as verbose output; the caller sees just false.
            if (SMEUICommon.SMEHResults.FAILED(hr))
            {
                string strErrorMsg = SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETSNA_385");
                strErrorMsg += SMEUICommon.SmeErrors.GetErrorDescription((int)hr);

                cmd.WriteVerbose(strErrorMsg);              
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Fetches the catalogue and builds a three-level tree: a root for m_pSnapInfo.strServer,
        /// one child per storage group, and under each group the snapshot nodes that pass the
        /// filters. Each snapshot node gets a SnapTag with its indices and a details dictionary.
        /// When bRecoveryPoint is set it also gets recovery point lists under FRP_DATA, plus
        /// FRP_BACKUP when bDetails is set. Returns false, with nodeRoot null, when the fetch fails
        /// or gives no catalogue.
        /// </summary>
        public bool BuildTreeList(string strSgNameFilter, string strBackup, bool bRecoveryPoint, bool bDetails, out SMNode nodeRoot)
        {
            nodeRoot = null;

            // Enabling filter logic in case On demand configuration entry found
            if (!_bEnableOnDemandExpand)
            {
                // With on-demand expansion disabled the storage-group filter is dropped, so every
                // group is fetched.
                strSgNameFilter = null;
            }

            if (!GetBackupDataFromServer(strSgNameFilter))
                return false;

            if (m_pSnapInfo == null)
                return false;

            // A non-empty strBackup switches to single-backup mode. Other snapshot names are
            // skipped case-insensitively, each group's scan stops at the match, and the recovery
            // window for the match always ends at the current time.
            bool bByName = false;
            if (strBackup != null && strBackup != string.Empty)
            {
                bByName = true;
            }

            // turn it into a tree 
            nodeRoot = new SMNode();

            // root
            nodeRoot.m_strNodeName = m_pSnapInfo.strServer;
            nodeRoot.m_strType = SMEUICommon.SMEKeyStrings.ROOT;

            // The root keeps the exchange info and the whole catalogue in its data, so both travel
            // with the tree; m_exInfo is stored as it is, even when null.
            nodeRoot.m_Data.Add("EX_DATA", m_exInfo);
            nodeRoot.m_Data.Add("SSINFO_DATA", m_pSnapInfo);

            nodeRoot.m_strType = "root";
            // The root has no DATA entry, so GetDetails gives it only its name row; the same holds
            // for each storage-group node below.
            nodeRoot.m_lstList = GetDetails(nodeRoot);

            // Storage Group
            for (UInt32 j = 0; j < m_pSnapInfo.cwSGs; j++)
            {
                SmeStorageGroupSnapshotDirInfo sgSnap = m_pSnapInfo.rgSGDir[j];

                SMNode sg = new SMNode();
                sg.m_strNodeName = sgSnap.strSG;
                // INDEX holds the storage group's position j as a UInt32.
                sg.m_Data.Add("SG_DATA", sgSnap);
                sg.m_Data.Add("INDEX", j);
                sg.m_strType = "storagegroup";
                sg.m_lstList = GetDetails(sg);

                // check for too many backup
                if (m_pSnapInfo.rgSGDir[j].cwSnapShots > 4194303)
                {
                    // this is bad error, more than 4M already, throw a warning
                    // and move on
                    cmd.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERDET_200"));
                    // A group above the snapshot limit is still added, with no snapshot children
                    // and only a verbose warning.
                    nodeRoot.m_lstChildren.Add(sg);
                    continue;
                }

                for (UInt32 i = 0; i < sgSnap.cwSnapShots; i++)
                {
                    // Packs both indices into one value: the snapshot index shifted left by 8 and
                    // the storage-group index ORed into the low bits. For i = 2 and j = 1 that is
                    // 512 | 1 = 513.
                    UInt32 u32SSInfo = 0;

                    // fix up the idx computation
                    u32SSInfo |= i << 8;
                    u32SSInfo |= j;

                    SmeSnapshotDirInfo ssSnap = sgSnap.rgSnapShot[i];

                    if (bByName)
                    {
                        if (strBackup.ToLower() != ssSnap.strSnapShotName.ToLower())
                        {
                            continue;
                        }
                    }

                    SMNode ss = new SMNode();
                    ss.m_strNodeName = ssSnap.strSnapShotName;
                    ss.m_Data.Add("SS_DATA", ssSnap);
                    ss.m_Data.Add("INDEX", i);
                    // The node's remote flag copies the snapshot's bRemoteBackup, and its local
                    // flag copies bSnapshotExisted.
                    ss.bRemoteBackup = ssSnap.bRemoteBackup;
                    ss.bLocalBackup = ssSnap.bSnapshotExisted;

                    string sSmeTimeStamp, sNextSmeTimeStamp;
                    // Recovery points are requested for a time window. It runs from this
                    // snapshot's timestamp to the next array entry's timestamp, or to now for the
                    // last entry or in single-backup mode.
                    if (bRecoveryPoint)
                    {
                        sSmeTimeStamp = string.Empty;

                        sNextSmeTimeStamp = string.Empty;


                        // Start of the window: the 19 characters after the last SnapInfo__ in the
                        // SnapInfo path, or empty when the path has no such marker.
                        GetSmeTimeStampFromSnapshotName(ssSnap.strSnapInfoPath, out sSmeTimeStamp);

                        if (!bByName && i + 1 < sgSnap.cwSnapShots)
                        {
                            SmeSnapshotDirInfo nextSnapSnap = sgSnap.rgSnapShot[i + 1];
                            GetSmeTimeStampFromSnapshotName(nextSnapSnap.strSnapInfoPath, out sNextSmeTimeStamp);
                        }
                        else
                        {
                            DateTime currentTime = System.DateTime.Now;

                            // Builds now as two-digit month, day and four-digit year, then an
                            // underscore and two-digit hour.minute.second, 19 characters in all
                            // like the timestamps cut from SnapInfo paths.
                            sNextSmeTimeStamp = String.Format("{0:d2}-{1:d2}-{2:d4}", currentTime.Month, currentTime.Day, currentTime.Year);
                            sNextSmeTimeStamp += "_";
                            sNextSmeTimeStamp += String.Format("{0:d2}.{1:d2}.{2:d2}", currentTime.Hour, currentTime.Minute, currentTime.Second);
                        }
                        // An empty backup server is passed to the service as null, not as an empty
                        // string.
                        String strBackupServer = null;

                        if (!string.IsNullOrEmpty(ssSnap.strBackupServer))
                        {
                            strBackupServer = ssSnap.strBackupServer;
                        }

                        // Reset for each snapshot so the previous snapshot's log list is never
                        // reused; any exception from the call is caught below and leaves
                        // frpLogInfo null, so that snapshot simply gets no recovery point data.
                        frpLogInfo = null;
                        try
                        {
                            m_svrSME.ServiceProvider.restore.GetRecoveryPointsWithServer(strBackupServer, ssSnap.strSnapInfoPath,
                                                                  sSmeTimeStamp, sNextSmeTimeStamp, out frpLogInfo);                            
                        }
                        catch (ProtocolException pe)
                        {
                            Marshal.GetHRForException(pe);
                        }
                        catch (FaultException<SmException> smeException)
                        {
                            UInt32 u32Hr = (uint)smeException.Detail.ErrorCode;

                        }
                        catch (FaultException fe)
                        {
                            Marshal.GetHRForException(fe);
                        }
                        catch (Exception ex)
                        {
                            Marshal.GetHRForException(ex);
                        }

                        // Requires at least one log, which also keeps every later use of index
                        // cLogs - 1 in range.
                        if (frpLogInfo != null && frpLogInfo.cLogs > 0)
                        {
                            cmd.WriteVerbose(ssSnap.strSnapInfoPath);

                            string logMessage = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_TOTALRECOVERYP_779"), frpLogInfo.cLogs);

                            cmd.WriteVerbose(logMessage);

                            sSmeTimeStamp = string.Empty;

                            // The strings take the form time-dash-logname. The first log's create
                            // time goes with its own name moved back one generation, each later
                            // log's create time with the previous log's name, and the last log's
                            // modified time with its own name. Three logs give up to four entries;
                            // an entry whose fields are null is left out.
                            if (!bDetails)
                            {
                                List<string> data = new List<string>();

                                if (frpLogInfo.rgLogInfo[0] != null && frpLogInfo.rgLogInfo[0].strLogFile != null && frpLogInfo.rgLogInfo[0].strCreateTime != null)
                                {
                                    // Minus 1 from log file
                                    int len = frpLogInfo.rgLogInfo[0].strLogFile.Length;
                                    // Reads the generation as hex between the first three and the
                                    // last four characters. For E0000000010.log, 15 characters, it
                                    // reads 00000010, which is 16, subtracts one to get 15,
                                    // formats eight digits as 0000000F and builds E000000000F.
                                    // Names of 12 characters or fewer get five digits, so
                                    // E0000010.log gives E000000F.
                                    sSmeTimeStamp = frpLogInfo.rgLogInfo[0].strLogFile.Substring(3, (len - 7));
                                    UInt64 logGen = Convert.ToUInt64(sSmeTimeStamp, 16);
                                    logGen--;
                                    if (len <= 12)
                                    {
                                        sSmeTimeStamp = String.Format("{0:x5}", logGen);
                                    }
                                    else
                                    {
                                        sSmeTimeStamp = String.Format("{0:x8}", logGen);
                                    }
                                    sSmeTimeStamp = sSmeTimeStamp.ToUpper();

                                    // The name keeps its first three characters and takes the
                                    // decremented generation, so the first recovery point names
                                    // the log just before the first log returned.
                                    String nameGeneration = frpLogInfo.rgLogInfo[0].strLogFile.Substring(0, 3) + sSmeTimeStamp;
                                    sSmeTimeStamp = frpLogInfo.rgLogInfo[0].strCreateTime + "-" + nameGeneration;

                                    data.Add(sSmeTimeStamp);

                                    cmd.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINT_955") + sSmeTimeStamp);
                                }

                                for (int j2 = 1; j2 < frpLogInfo.cLogs; j2++)
                                {
                                    if (frpLogInfo.rgLogInfo[j2] != null && frpLogInfo.rgLogInfo[j2].strLogFile != null && frpLogInfo.rgLogInfo[j2].strCreateTime != null &&
                                        frpLogInfo.rgLogInfo[j2 - 1] != null && frpLogInfo.rgLogInfo[j2 - 1].strLogFile != null)
                                    {
                                        // Pairs this log's create time with the previous log's
                                        // name.
                                        sSmeTimeStamp = frpLogInfo.rgLogInfo[j2].strCreateTime + "-" + frpLogInfo.rgLogInfo[j2 - 1].strLogFile;

                                        // TrimEnd with a character array removes any trailing run
                                        // of '.', 'l', 'o' and 'g' characters, which takes off the
                                        // .log extension.
                                        sSmeTimeStamp = sSmeTimeStamp.TrimEnd(".log".ToCharArray());

                                        data.Add(sSmeTimeStamp);
                                        cmd.WriteVerbose(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINT0_197"), sSmeTimeStamp));
                                    }
                                }

                                // The closing point uses the last log's modified time with that
                                // log's own name.
                                if (frpLogInfo.rgLogInfo[frpLogInfo.cLogs - 1].strModifiedTime != null)
                                {
                                    sSmeTimeStamp = frpLogInfo.rgLogInfo[frpLogInfo.cLogs - 1].strModifiedTime + "-" + frpLogInfo.rgLogInfo[frpLogInfo.cLogs - 1].strLogFile;
                                    sSmeTimeStamp = sSmeTimeStamp.TrimEnd(".log".ToCharArray());
                                    data.Add(sSmeTimeStamp);
                                }

                                // FRP_DATA holds the recovery point strings in order as a
                                // List<string>.
                                ss.m_Data.Add("FRP_DATA", data);
                            }
                            else
                            {
                                // Builds the same strings as the summary branch. It also builds
                                // FRP_BACKUP, the logs' backup times with consecutive repeats
                                // collapsed; backupTimeIndex points at the last time added.
                                List<string> data = new List<string>();
                                List<string> logGenBackupTimes = new List<string>();
                                int backupTimeIndex = -1;

                                if (frpLogInfo.rgLogInfo[0] != null && frpLogInfo.rgLogInfo[0].strLogFile != null && frpLogInfo.rgLogInfo[0].strCreateTime != null)
                                {
                                    // Minus 1 from log file
                                    int len = frpLogInfo.rgLogInfo[0].strLogFile.Length;
                                    sSmeTimeStamp = frpLogInfo.rgLogInfo[0].strLogFile.Substring(3, (len - 7));
                                    UInt64 logGen = Convert.ToUInt64(sSmeTimeStamp, 16);
                                    logGen--;
                                    if (len <= 12)
                                    {
                                        sSmeTimeStamp = String.Format("{0:x5}", logGen);
                                    }
                                    else
                                    {
                                        sSmeTimeStamp = String.Format("{0:x8}", logGen);
                                    }
                                    sSmeTimeStamp = sSmeTimeStamp.ToUpper();

                                    String nameGeneration = frpLogInfo.rgLogInfo[0].strLogFile.Substring(0, 3) + sSmeTimeStamp;
                                    sSmeTimeStamp = frpLogInfo.rgLogInfo[0].strCreateTime + "-" + nameGeneration;
                                    data.Add(sSmeTimeStamp);

                                    cmd.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINT_955") + sSmeTimeStamp);

                                    // Added only when the first log has its fields; otherwise
                                    // backupTimeIndex stays -1 and the loop below adds the first
                                    // time it meets.
                                    logGenBackupTimes.Add(frpLogInfo.rgLogInfo[0].strBackupTime);
                                    backupTimeIndex++;

                                    cmd.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINTB_956") + frpLogInfo.rgLogInfo[0].strBackupTime);
                                }
                                for (Int32 j2 = 1; j2 < frpLogInfo.cLogs; j2++)
                                {
                                    if (frpLogInfo.rgLogInfo[j2] != null && frpLogInfo.rgLogInfo[j2].strLogFile != null && frpLogInfo.rgLogInfo[j2].strCreateTime != null &&
                                        frpLogInfo.rgLogInfo[j2 - 1] != null && frpLogInfo.rgLogInfo[j2 - 1].strLogFile != null)
                                    {
                                        sSmeTimeStamp = frpLogInfo.rgLogInfo[j2].strCreateTime + "-" + frpLogInfo.rgLogInfo[j2 - 1].strLogFile;

                                        sSmeTimeStamp = sSmeTimeStamp.TrimEnd(".log".ToCharArray());

                                        data.Add(sSmeTimeStamp);
                                        cmd.WriteVerbose(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINT0_197"), sSmeTimeStamp));

                                        // Setting up the backup times
                                        // Adding them for Recovery log times
                                        // First time when index is -1 and For new backup
                                        if (backupTimeIndex == -1 || frpLogInfo.rgLogInfo[j2].strBackupTime.CompareTo(logGenBackupTimes[backupTimeIndex]) != 0)
                                        {
                                            // A time is added only when it differs from the last
                                            // one added, so backup times A, A, B, B, A give A, B,
                                            // A: consecutive runs are collapsed, but a time can
                                            // still appear twice.
                                            logGenBackupTimes.Add(frpLogInfo.rgLogInfo[j2].strBackupTime);
                                            backupTimeIndex++;

                                            cmd.WriteVerbose(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINTB_199"), frpLogInfo.rgLogInfo[j2].strBackupTime));
                                        }
                                    }
                                }
                                
                                if (frpLogInfo.rgLogInfo[frpLogInfo.cLogs - 1].strModifiedTime != null)
                                {
                                    sSmeTimeStamp = frpLogInfo.rgLogInfo[frpLogInfo.cLogs - 1].strModifiedTime + "-" + frpLogInfo.rgLogInfo[frpLogInfo.cLogs - 1].strLogFile;
                                    sSmeTimeStamp = sSmeTimeStamp.TrimEnd(".log".ToCharArray());
                                    data.Add(sSmeTimeStamp);
                                }

                                ss.m_Data.Add("FRP_DATA", data);
                                // FRP_BACKUP is a List<string> of backup times, kept beside
                                // FRP_DATA.
                                ss.m_Data.Add("FRP_BACKUP", logGenBackupTimes);
                            }

                            // Writes the last string assembled in this block, or the prefix alone
                            // when none was built.
                            cmd.WriteVerbose(SMEStrings.StringTable.GetString("SMEPSSNAPIN_RECOVERYPOINT_955") + sSmeTimeStamp);

                        }

                    }

                    // The node type depends on the verification state nEsefiled: 1 gives SS_OK, 0
                    // gives SS_NONE, 2 gives SS_FAIL, and any other value drops the snapshot from
                    // the tree. A log verification value nLogEse of 2 turns OK and NONE into their
                    // _LOG_FAIL forms.
                    if (ssSnap.bSnapshotExisted || ssSnap.bRemoteBackup)
                    {
                        if (ssSnap.nEsefiled == 1)
                        {
                            // data is verified
                            ss.m_strType = "SS_OK";
                            // The packed value keeps the (i << 8) | j layout and has extra high
                            // bits ORed in: 3221225472 for verified snapshots, 2147483648 for
                            // unverified or failed ones, and nothing for missing ones.
                            u32SSInfo = 3221225472 | (i << 8) | j;

                            if (ssSnap.nLogEse == 2)
                            {
                                ss.m_strType = "SS_OK_LOG_FAIL";
                            }
                        }
                        else if (ssSnap.nEsefiled == 0)
                        {
                            ss.m_strType = "SS_NONE";
                            u32SSInfo = 2147483648 | (i << 8) | j;

                            if (ssSnap.nLogEse == 2)
                            {
                                ss.m_strType = "SS_NONE_LOG_FAIL";
                            }
                        }
                        else
                        {
                            if (ssSnap.nEsefiled == 2)
                            {
                                u32SSInfo = 2147483648 | (i << 8) | j;
                                ss.m_strType = "SS_FAIL";
                            }
                            else
                            {
                                // A snapshot with an unknown verification value is skipped after
                                // any recovery point call above has already run for it.
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // verification not done, or snapshot does not exist               
                        if (!m_bEnableRestoreHist)
                            continue;

                        ss.m_strType = "SS_NO";
                        string sSnapShotName = ssSnap.strSnapShotName;
                        int loc = SMEUICommon.SMEKeyStrings.SIF_PREFIX_SNAPSHOT.Length;
                        int nLength = sSnapShotName.Length;

                        u32SSInfo = (i << 8) | j;

                        // The shown name replaces the first SIF_PREFIX_SNAPSHOT.Length characters
                        // with the display prefix; the SS_DATA entry keeps the original snapshot
                        // record.
                        sSnapShotName = String.Format("{0}{1}", SMEUICommon.SMEKeyStrings.DISPLAY_PREFIX_BACKLOGNAME,
                                                      sSnapShotName.Substring(loc, nLength - loc));

                        ss.m_strNodeName = sSnapShotName;
                    }

                    // The SnapTag carries the flags, both indices and the packed value;
                    // GetDetails, LoadRestoreData and ShowExtraDetails read the indices back from
                    // it.
                    SMEUICommon.SnapTag infoTag = new SMEUICommon.SnapTag
                                                      (ssSnap.bSnapshotExisted,
                                                       ssSnap.bRemoteBackup,
                                                       ssSnap.nEsefiled,
                                                       i, j, u32SSInfo);

                    ss.m_Data.Add("DATA", infoTag);
                    // Called after DATA is stored, so snapshot nodes get the full detail rows,
                    // unlike root and group nodes.
                    ss.m_lstList = GetDetails(ss);
                    
                    sg.m_lstChildren.Add(ss);

                    // In single-backup mode the match ends the scan of this group only, so other
                    // groups are still scanned and can yield a snapshot of the same name.
                    if (strBackup != null && strBackup.ToLower() == ssSnap.strSnapShotName.ToLower())
                    {
                        break;
                    }

                }
                // Each group is added even when none of its snapshots passed, so the root gets one
                // child per storage group.
                nodeRoot.m_lstChildren.Add(sg);
            }
            return true;
        }

        public void EnableUpToMinuteOnly(bool bEnable)
        {
            // Only a true argument clears m_bPointToTime; false leaves it unchanged.
            if (bEnable == true)
            {
                m_bPointToTime = false;
            }
        }

        public void EnablePointInTimeOnly(bool bEnable)
        {
            // Sets m_bPointToTime directly from the argument.
            m_bPointToTime = bEnable;
        }
        
        #region Details

        /// <summary>
        /// Get the details bases on each node
        /// </summary>
        public Dictionary<string, string> GetDetails(SMNode node)
        {
            // Keys are localized label strings; Dictionary.Add throws on a repeated key, so every
            // label added here and by the Show methods must stay distinct.
            Dictionary<string, string> lstDetails = new Dictionary<string, string>();

            string value = node.m_strNodeName;

            lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_NAME_598"), value);

            object objSSInfo;
            // Only snapshot nodes carry DATA, so root and group nodes return with just the name
            // row.
            bool bRet = node.m_Data.TryGetValue("DATA", out objSSInfo);

            if (bRet == false)
                return lstDetails;

            EnableUpToMinuteOnly(false);
 
            SMEUICommon.SnapTag infoTag = objSSInfo as SMEUICommon.SnapTag;
            if (!SMEUICommon.SnapTag.IsValid(infoTag))
                return lstDetails;

            // These indices are only meaningful against the m_pSnapInfo the tree was built from.
            UInt32 u32SSIdx = infoTag.snapIdx;
            UInt32 u32SGIdx = infoTag.sgIdx;
         
            if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot == null)
                return lstDetails;

            // add the date and time stamp from file information
            if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath != null)
            {
                if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath != string.Empty)
                {

                    // The backup time comes from the SnapInfo path: the extension is removed, the
                    // file name is taken, and the SIF_PREFIX_SNAPFILE-length prefix is cut off
                    // before the rest is localized. The server row is added only together with
                    // this time.
                    StringBuilder pTimeString = new StringBuilder(m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath);

                    SMEUICommon.SMESvrAgentBase.PathRemoveExtension(ref pTimeString);

                    StringBuilder pSifTimeString = SMEUICommon.SMESvrAgentBase.PathFindFileName(pTimeString);

                    int loc = SMEUICommon.SMEKeyStrings.SIF_PREFIX_SNAPFILE.Length;
                    int nLength = pSifTimeString.Length;

                    string sTimeStamp = pSifTimeString.ToString();

                    string sTime = sTimeStamp.Substring(loc, nLength - loc);

                    string sLocalizedTime = SMEStrings.StringTable.Localize_timestamp(sTime);

                    lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPDATEANDT_940"), sLocalizedTime);

                    if (m_strServer != null)
                    {
                        lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EXCHANGESERVER_941"), m_strServer);
                    }
                }
            }
            // The local backup row shows yes or no from bSnapshotExisted.
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_LOCALBACKUP_604"), m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].bSnapshotExisted ? SMEStrings.StringTable.GetString("SMEPSSNAPIN_YES_948") : SMEStrings.StringTable.GetString("SMEPSSNAPIN_NO_949"));

            if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].bRemoteBackup)
            {
                lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ARCHIVEDBACKUP_277"), SMEStrings.StringTable.GetString("SMEPSSNAPIN_YES_948"));

                // These are parallel arrays: the label at position i belongs to the retention
                // value at position i. The first match adds one row, and no remote retention row
                // appears when the value matches none of the five.
                string[] rgszRemoteRetentionText = { SMEStrings.StringTable.GetString("SMEPSSNAPIN_HOURLY_986"), 
                                                        SMEStrings.StringTable.GetString("SMEPSSNAPIN_DAILY_820"), 
                                                        SMEStrings.StringTable.GetString("SMEPSSNAPIN_WEEKLY_821"), 
                                                        SMEStrings.StringTable.GetString("SMEPSSNAPIN_MONTHLY_822"),
                                                        SMEStrings.StringTable.GetString("SMEPSSNAPIN_UNLIMITED_2") };
                string[] szRemoteRetention = rgszRemoteRetentionText;

                EnumRemoteRetentionType[] rgRemoteRetention = { EnumRemoteRetentionType.RemoteRetentHourly, 
                                                         EnumRemoteRetentionType.RemoteRetentDaily, 
                                                         EnumRemoteRetentionType.RemoteRetentWeekly, 
                                                         EnumRemoteRetentionType.RemoteRetentMonthly,
                                                         EnumRemoteRetentionType.RemoteRetentUnlimited}; 

                for (int i = 0; i < rgRemoteRetention.Length; i++)
                {
                    if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nRemoteRetentLevel == rgRemoteRetention[i])
                    {
                        lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_REMOTERETENTION_985"), szRemoteRetention[i]);
                        break;
                    }
                }
            }
            else
            {
                lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ARCHIVEDBACKUP_277"), SMEStrings.StringTable.GetString("SMEPSSNAPIN_NO_949"));
            }

            // Same parallel-array lookup for the four local retention values, with no row when
            // nRetentLevel matches none.
            string[] rgRetentionText = { SMEStrings.StringTable.GetString("SMEPSSNAPIN_STANDARD_819"), 
                                            SMEStrings.StringTable.GetString("SMEPSSNAPIN_DAILY_820"), 
                                            SMEStrings.StringTable.GetString("SMEPSSNAPIN_WEEKLY_821"), 
                                            SMEStrings.StringTable.GetString("SMEPSSNAPIN_MONTHLY_822") };

            string[] szRetention = rgRetentionText;

            EnumRetentionType[] rgRetention = {EnumRetentionType.RetentNormal, 
                                                 EnumRetentionType.RetentDaily, 
                                                 EnumRetentionType.RetentWeekly, 
                                                 EnumRetentionType.RetentMonthly}; 

            for (int i = 0; i < rgRetention.Length; i++)
            {
                if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nRetentLevel == rgRetention[i])
                {
                    lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPMANAGEME_284"), szRetention[i]);
                    break;
                }
            }


            // The SnapInfo path row is added only for a non-empty path.
            if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath != null)
            {
                if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath != string.Empty)
                {
                    lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPINFOPATH_942"), m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath);
                }
            }

            // Verification values map 2 to the FAILED string, 1 to SUCCEEDED and anything else to
            // UNVERIFIED; the log and remote rows below use the same mapping.
            string sVData = SMEStrings.StringTable.GetString("SMEPSSNAPIN_UNVERIFIED_920");
            switch (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nEsefiled)
            {
                case 2:
                    sVData = SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILED_157");
                    break;
                case 1:
                    sVData = SMEStrings.StringTable.GetString("SMEPSSNAPIN_SUCCEEDED_921");
                    break;
            }
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DATABASEVERIFI_943"), sVData);

            string sVLog = SMEStrings.StringTable.GetString("SMEPSSNAPIN_UNVERIFIED_920");
            switch (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nLogEse)
            {
                case 2:
                    sVLog = SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILED_157");
                    break;
                case 1:
                    sVLog = SMEStrings.StringTable.GetString("SMEPSSNAPIN_SUCCEEDED_921");
                    break;
            }
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_LOGVERIFICATIO_944"), sVLog);

            // The remote verification row appears only for snapshots with a remote backup.
            if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].bRemoteBackup)
            {
                string sRVData = SMEStrings.StringTable.GetString("SMEPSSNAPIN_UNVERIFIED_920");
                switch (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nRemoteEsefiled)
                {
                    case 2:
                        sRVData = SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILED_157");
                        break;
                    case 1:
                        sRVData = SMEStrings.StringTable.GetString("SMEPSSNAPIN_SUCCEEDED_921");
                        break;
                }
                lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ARCHIVEDBACKUP_278"), sRVData);
            }
            return lstDetails;
        }

        #endregion

        #region Various Info Show (only for QR right now)

        /// <summary>
        /// Get the snap info
        /// </summary>
        /// <param name="wszInfoPath"></param>
        /// <param name="bPIT"></param>
        public bool GetSnapInfo(string wszInfoPath, bool bPIT, String strBackupLocationSvr, SMEUICommon.SnapTag tagSnap, Dictionary<string, string> lstDetails)
        {
            // An empty path is reported as an object written to the pipeline, not as verbose text,
            // and no field changes.
            if (wszInfoPath == null || wszInfoPath == string.Empty)
            {
                cmd.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_INVALIDSNAPINF_190"));
                return false;
            }

            if (m_svrSME.ValidateISnapMgr())
            {
                string strBackupServer = null;
                string strInfoPath = wszInfoPath;
                string strLocalServer = m_svrSME.m_strServer;

                // Cleared before the call so a failed GetBackupInfo leaves them null and the Show
                // methods below add nothing for them.
                m_rgLogInfo = null;
                m_rgTruncateLogInfo = null;
                m_rgSGInfo = null;
                m_strBackupLocationSvr = strBackupLocationSvr;

                UInt32 u32Hr = 0;
                try
                {
                    // Verify backup sif access before proceeding
                    string sErrVerifyInfoPath;
                    // The service's return value is the status; exceptions are mapped to HRESULTs
                    // below, with the typed fault caught before FaultException.
                    u32Hr = m_svrSME.ServiceProvider.backup.GetBackupInfo(strInfoPath, m_strSnapShotName,
                                      out strBackupServer, out m_rgSGInfo,
                                      out m_rgLogInfo, out m_rgTruncateLogInfo, strLocalServer
                                      , strBackupLocationSvr, out sErrVerifyInfoPath);                            
                }
                catch (ProtocolException pe)
                {
                    u32Hr = (uint)Marshal.GetHRForException(pe);
                }
                catch (FaultException<SmException> smeException)
                {
                    u32Hr = (uint)smeException.Detail.ErrorCode;
                }
                catch (FaultException fe)
                {
                    u32Hr = (uint)Marshal.GetHRForException(fe);
                }
                catch (Exception ex)
                {
                    u32Hr = (uint)Marshal.GetHRForException(ex);
                }
                // The Show methods run whatever the status, and each skips its part when its input
                // is null. Their rows go into the caller's lstDetails, so their keys must not
                // repeat ones GetDetails already added.
                ShowSnapSmeSGInfo(m_rgSGInfo, strBackupServer, bPIT, lstDetails);
                ShowBackupLogInfo(m_rgLogInfo, lstDetails);
                ShowTruncateLogInfo(m_rgTruncateLogInfo, lstDetails);

                // add the tables for this object.
                ShowExtraDetails(tagSnap, lstDetails);

                // The backup server row is added only when storage-group info came back.
                if (m_rgSGInfo != null)
                {
                    lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPSERVER_945"), strBackupServer);
                }
                if (SMEUICommon.SMEHResults.FAILED(u32Hr))
                {
                    string pszError = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_FAILEDTOGETSNA_384"), SMEUICommon.SmeErrors.GetErrorDescription((int)u32Hr));

                    cmd.WriteObject(pszError);
                }
                // Returns true whenever the service connection was valid, even when GetBackupInfo
                // failed; that failure appears only as a written message.
                return true;
            }
            else
            {
                cmd.WriteObject(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SNAPMANAGERSER_44"));
                return false;
            }
        }
        

        /// <summary>
        /// Adds data set rows when strDataSet is set, with the backup ID row only when non-zero.
        /// Then it adds one name row per database, then each database's EDB path and any non-null
        /// STM, primary and secondary storage paths and secondary snapshot, and last the log path.
        /// Keys are resource strings formatted with the 1-based database number.
        /// </summary>
        public void ShowSnapSmeSGInfo(SmeStorageGroupInfo rgSGInfo, string bsServer, Boolean bPIT, Dictionary<string, string> lstDetails)
        {
            if (rgSGInfo == null)
            {
                return;
            }

            // dpm
            if (rgSGInfo.strDataSet != null)
            {
                lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DATASETNAME_946"), rgSGInfo.strDataSet);
                lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DATASETBACKUPV_947"), rgSGInfo.nBackupVersion.ToString());
                if (rgSGInfo.nBackupID != 0)
               {
                    lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DATASETREMOTEB_948"), rgSGInfo.nBackupID.ToString());
               }
            }
            
            long lIdx = 0;

            string szKey;

            for (lIdx = 0; lIdx < rgSGInfo.cDatabase; lIdx++)
            {
                szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_DATABASENAME0_212"), lIdx + 1);
                lstDetails.Add(szKey, rgSGInfo.rgDatabase[lIdx].strDatabaseDisplayName);
            }

            for (lIdx = 0; lIdx < rgSGInfo.cDatabase; lIdx++)
            {
                szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EDBPATH0_922"), lIdx + 1);
                lstDetails.Add(szKey, rgSGInfo.rgDatabase[lIdx].strEDB);
                
                if (rgSGInfo.rgDatabase[lIdx].strSTM != null)
                {
                    szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_STMPATH0_923"), lIdx + 1);
                    lstDetails.Add(szKey, rgSGInfo.rgDatabase[lIdx].strSTM);
                }
                if (rgSGInfo.rgDatabase[lIdx].strPrimaryFiler != null)
                {
                    szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EDBPRIMARYSTOR_924"), lIdx + 1);
                    lstDetails.Add(szKey, rgSGInfo.rgDatabase[lIdx].strPrimaryFiler);
                }
                if (rgSGInfo.rgDatabase[lIdx].strPrimaryLUNPath != null)
                {
                    szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EDBPRIMARYLUNP_925"), lIdx + 1);
                    lstDetails.Add(szKey, rgSGInfo.rgDatabase[lIdx].strPrimaryLUNPath);
                }
                if (rgSGInfo.rgDatabase[lIdx].strSecondaryFiler != null)
                {
                    szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EDBSEONDARYSTO_926"), lIdx + 1);
                    lstDetails.Add(szKey, rgSGInfo.rgDatabase[lIdx].strSecondaryFiler);
                }
                if (rgSGInfo.rgDatabase[lIdx].strSecondaryLUNPath != null)
                {
                    szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EDBSECONDARYQT_927"), lIdx + 1);
                    lstDetails.Add(szKey, rgSGInfo.rgDatabase[lIdx].strSecondaryLUNPath);
                }
                if (rgSGInfo.rgDatabase[lIdx].strSecondarySnapshot != null)
                {
                    szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_EDBSECONDARYSN_928"), lIdx + 1);
                    lstDetails.Add(szKey, rgSGInfo.rgDatabase[lIdx].strSecondarySnapshot);
                }
            }
            lstDetails.Add(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SGLOGPATH_949"), rgSGInfo.strLOG);
        }


        /// <summary>
        /// Adds one row per backup log, numbered from 1, whose value is strLogPath after
        /// SMESvrAgentBase.PathStripPath.
        /// </summary>
        public void ShowBackupLogInfo(SmeBackupLogInfo rgLogInfo, Dictionary<string, string> lstDetails)
        {
            if (rgLogInfo == null)
            {
                return;
            }

            long lIdx = 0;
            string szKey, szValue;
            for (lIdx = 0; lIdx < rgLogInfo.cwLogs; lIdx++)
            {
                szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_LOGNAME0_929"), lIdx + 1);
                szValue = rgLogInfo.rgLogPath[lIdx].strLogPath;
                StringBuilder builder = new StringBuilder(szValue);
                SMEUICommon.SMESvrAgentBase.PathStripPath(ref builder);
                szValue = builder.ToString();

                lstDetails.Add(szKey, szValue);
            }
        }

        /// <summary>
        /// For each truncated-log folder, adds its folder, its backed-up log count and its hot-log
        /// count, and sums both counts into m_ulLogToLive. Hot logs are lLastGen - lFirstGen + 1,
        /// or 0 when both are 0. First 100 and last 104 give 5, so a folder with 3 backed-up logs
        /// adds 8.
        /// </summary>
        public void ShowTruncateLogInfo(SmeTruncatedLogInfoSet rgTruncateLogInfo, Dictionary<string, string> lstDetails)
        {
            // this will be zero if we have nothing
            m_ulLogToLive = 0;
            // m_ulLogToLive is reset before this null check, so a missing set leaves it at 0.
            if (rgTruncateLogInfo == null)
            {
                return;
            }

            long idx = 0;
            string szKey;
            
            for (; idx < rgTruncateLogInfo.cwTruncateLogs; idx++)
            {
                szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SUBSEQUENTLOGF_699"), idx + 1);
                lstDetails.Add(szKey, rgTruncateLogInfo.rgTruncateLog[idx].strLogFolder);

                szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SUBSEQUENTNUMB_700"), idx + 1);
                lstDetails.Add(szKey, rgTruncateLogInfo.rgTruncateLog[idx].cwBackLogs.ToString());
                m_ulLogToLive += rgTruncateLogInfo.rgTruncateLog[idx].cwBackLogs;

                uint ulHotLogs = 0;
                if (rgTruncateLogInfo.rgTruncateLog[idx].lLastGen == 0 && rgTruncateLogInfo.rgTruncateLog[idx].lFirstGen == 0)
                {
                    ulHotLogs = 0;
                }
                else
                {
                    ulHotLogs = rgTruncateLogInfo.rgTruncateLog[idx].lLastGen - rgTruncateLogInfo.rgTruncateLog[idx].lFirstGen + 1;
                }
                m_ulLogToLive += ulHotLogs;

                szKey = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_SUBSEQUENTNUMB_701"), idx + 1);
                String ubstrHotLog = String.Format("{0}", ulHotLogs);
                lstDetails.Add(szKey, ubstrHotLog);
            }
        }

        public void ShowExtraDetails(SMEUICommon.SnapTag tagSnap, Dictionary<string, string> lstDetails)
        {
            // if this snapshot is not part of a recovery set, we do not do anything
            if (SMEUICommon.SnapTag.IsValid(tagSnap))
            {
                UInt32 u32SSIdx = tagSnap.snapIdx;
                UInt32 u32SGIdx = tagSnap.sgIdx;

                if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot == null)
                {
                    return;
                }

                try
                {
                    if (m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx] == null)
                    {
                        return;
                    }
                }
                catch(Exception)
                {                    
                }                
            }
        }

        #endregion

        /// <summary>
        /// Prepares restore state for the snapshot behind a tree node. It reads the SnapTag
        /// indices, sets point-in-time mode except for archive sources, then the local and remote
        /// flags, m_bEsefile, m_strInfoPath, m_strSnapShotName and m_strParameter. After that it
        /// gathers details through GetDetails and GetSnapInfo and warns on failed verification.
        /// Nodes without a valid tag return with nothing changed, and any exception is written out
        /// rather than thrown.
        /// </summary>
        public void LoadRestoreData(SMNode node)
        {
            try
            {
                SMERstProvider uiProvider = this;
                object objSSInfo = null;
                bool bRet = node.m_Data.TryGetValue("DATA", out objSSInfo);
                if (!bRet)
                    return;

                SMEUICommon.SnapTag infoTag = objSSInfo as SMEUICommon.SnapTag;
                if (!SMEUICommon.SnapTag.IsValid(infoTag))
                    return;

                UInt32 u32SSIdx = infoTag.snapIdx;
                UInt32 u32SGIdx = infoTag.sgIdx;

                Boolean bSnapshotExisted = infoTag.bDidSnapshotExist;
                Boolean bIsEseFiled = infoTag.bIsEseFiled;

                Boolean bPIT = false;

                if (!uiProvider.bArchive)
                {
                    uiProvider.EnableUpToMinuteOnly(false);
                    bPIT = uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].bPITOnly;
                    uiProvider.EnablePointInTimeOnly(bPIT);
                }
                // These two flags are set for every tagged node, including one with neither copy,
                // where neither branch below runs.
                bLocalBackup = bSnapshotExisted;
                bRemoteBackup = uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].bRemoteBackup;

                if (bSnapshotExisted)
                {
                    if (!bIsEseFiled)
                    {
                        uiProvider.m_bEsefile = true;
                    }
                    else
                    {
                        uiProvider.m_bEsefile = false;
                    }

                    uiProvider.m_strInfoPath = uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath;
                    // m_strSnapShotName must be set before GetSnapInfo, which passes it to
                    // GetBackupInfo.
                    uiProvider.m_strSnapShotName = uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapShotName;
                    // m_strParameter is plain "group, snapshot" when verification succeeded.
                    // Unverified (0) and any other state are formatted through their own resource
                    // strings with the same two values.
                    if (uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nEsefiled == 1)
                    {
                        uiProvider.m_strParameter = string.Format("{0}, {1}", uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].strSG, uiProvider.m_strSnapShotName);
                    }
                    else if (uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nEsefiled == 0)
                    {
                        uiProvider.m_strParameter = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_01RUNVERIFICAT_930"), uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].strSG,
                                                         uiProvider.m_strSnapShotName);
                    }
                    else
                    {
                        uiProvider.m_strParameter = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_01VERIFICATION_931"), uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].strSG,
                                                     uiProvider.m_strSnapShotName);
                    }

                    //
                    // for details
                    //
                    Dictionary<string, string> lstDetails = null;
                    lstDetails = uiProvider.GetDetails(node);
                    // Fills m_rgSGInfo, m_rgLogInfo, m_rgTruncateLogInfo and m_ulLogToLive and
                    // writes any failure message.
                    uiProvider.GetSnapInfo(uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath, bPIT, uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strBackupServer, infoTag, lstDetails);

                    // let us check the verification state, if it is failed, we reject this backup
                    if (uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nEsefiled == 2)
                    {
                        // A failed verification (2) only raises a warning; the restore state above
                        // has already been set.
                        cmd.WriteWarning(SMEStrings.StringTable.GetString("SMEPSSNAPIN_WARNINGTHEDATA_201"));
                    }

                    if (uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nLogEse == 2)
                    {
                        cmd.WriteWarning(SMEStrings.StringTable.GetString("SMEPSSNAPIN_WARNINGTHETRAN_202"));
                    }
                }

                // Remote-only copy: the remote verification value decides m_bEsefile and
                // m_strParameter, while the log warning still reads the local nLogEse.
                if (!bSnapshotExisted && bRemoteBackup)
                {
                    if (uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nRemoteEsefiled == 1)
                    {
                        uiProvider.m_bEsefile = false;
                    }
                    else
                    {
                        uiProvider.m_bEsefile = true;
                    }

                    uiProvider.m_strInfoPath = uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath;
                    uiProvider.m_strSnapShotName = uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapShotName;
                    if (uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nRemoteEsefiled == 1)
                    {
                        uiProvider.m_strParameter = string.Format("{0}, {1}", uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].strSG, uiProvider.m_strSnapShotName);
                    }
                    else if (uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nRemoteEsefiled == 0)
                    {
                        uiProvider.m_strParameter = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_01RUNVERIFICAT_930"), uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].strSG,
                                                         uiProvider.m_strSnapShotName);
                    }
                    else
                    {
                        uiProvider.m_strParameter = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_01VERIFICATION_931"), uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].strSG,
                                                         uiProvider.m_strSnapShotName);
                    }

                    //
                    // for details
                    //
                    Dictionary<string, string> lstDetails = null;
                    lstDetails = uiProvider.GetDetails(node);
                    uiProvider.GetSnapInfo(uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strSnapInfoPath, bPIT, uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].strBackupServer, infoTag, lstDetails);

                    // let us check the verification state, if it is failed, we reject this backup
                    if (uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nRemoteEsefiled == 2)
                    {
                        cmd.WriteWarning(SMEStrings.StringTable.GetString("SMEPSSNAPIN_WARNINGTHEDATA_201"));
                    }

                    if (uiProvider.m_pSnapInfo.rgSGDir[u32SGIdx].rgSnapShot[u32SSIdx].nLogEse == 2)
                    {
                        cmd.WriteWarning(SMEStrings.StringTable.GetString("SMEPSSNAPIN_WARNINGTHETRAN_202"));
                    }
                }

            }
            // exception catched here
            catch (Exception ex)
            {
                // Any exception from the steps above ends here as an object message that carries
                // ex.Message.
                cmd.WriteObject(string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_ANERROROCCURRE_181"), ex.Message));
            }
        }

        // this function gets the timestamp that follows the SnapInfo prefix in the file name
        public void GetSmeTimeStampFromSnapshotName(string strSnapInfoFile, out string strSmeTimeStamp)
        {
            // A null or empty path gives an empty timestamp, as does a path without the SnapInfo__
            // marker below.
            if (strSnapInfoFile == null || strSnapInfoFile == string.Empty)
            {
                strSmeTimeStamp = string.Empty;
                return;
            }

            strSmeTimeStamp = strSnapInfoFile;

            // Get the position of the last SnapInfo prefix
            int nPosition = strSmeTimeStamp.LastIndexOf("SnapInfo__");
            int nPrefixLen = "SnapInfo__".Length;

            // LastIndexOf picks the final occurrence, so a path containing the marker twice uses
            // the later one.
            if (nPosition >= 0)
            {
                // Takes exactly 19 characters, the length of the month-day-year_hour.minute.second
                // form built in BuildTreeList; Substring throws if fewer than 19 characters follow
                // the marker.
                strSmeTimeStamp = strSmeTimeStamp.Substring(nPosition + nPrefixLen, 19);
            }
            else
            {
                strSmeTimeStamp = string.Empty;
            }
        }
    }
}
