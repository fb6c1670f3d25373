/*
 * Provides shared pieces for PowerShell cmdlets that back up Exchange storage groups: a holder for
 * backup options, a notification handler that forwards service messages into a static queue, and
 * helpers that check user-supplied storage group names against the groups the server reports.
 * Notification text is pushed into SMEMsgQueue and then signalled through evtSync, so a thread
 * waiting on that event can drain every pending line at once with Pop. Name checks split input
 * such as "SG1\HOST" at the first backslash, match the left part case-insensitively against
 * exInfo.rgSG, and then check the host part against the DAG host or the server name, with an
 * exception for LCR replica names. The last class registers the cmdlets as a PowerShell snap-in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms; 
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.ServiceModel;
using GaldaLor.SnapManager.SMEServices;
using SMEUICommon;
using SMEStrings;
using SMHelper;
using SmCommonData;

// PS Snapin
namespace SMEPSSnapin
{
    /// <summary>
    /// Option bag filled by the cmdlets; throttle, retention and copy-retention fields start at -1,
    /// strings start empty, and Server takes the local host name when the object is created.
    /// </summary>
    public class SMEBackupData
    {
        public string Server = System.Net.Dns.GetHostName();
        /// <summary>
        /// Default comes from the localized string table, so its text depends on the loaded
        /// resources.
        /// </summary>
        public string ManagementGroup = StringTable.GetString("SMEPSSNAPIN_STANDARD_819");
        public bool CCRActiveNode = true; 
        public int Throttle = -1;
        public string VerificationServer = String.Empty;
        public String MountPointDir = String.Empty;
        public int RetainBackups = -1;
        public float RetainDays = -1;
        public int RetainUtmBackups = -1;
        public float RetainUtmDays = -1;
        public String RunCommand = String.Empty;
        public String CommandServer = String.Empty;
        public String CmdArguments = String.Empty;
        public int VerifyBackups = 1;


        public bool GenericNaming;
        public bool VerOnSrcVolWhenNoDestVol;
        public String[] VerifyOnDestVolumes;
        public String[] StorageGroup;
        public bool lcr;
        public bool Verify;
        public bool UpdateMirror;
        public bool VerDestVolume;
        public bool NoUTMRestore;
        public bool NoTruncateLogs;
        public bool UseMountPoint;
        public bool Command;
        public SwitchParameter ClusterAware = false;
        public bool RecoveryPoint;
        public bool bArchiveBackup;
        public bool bArchiveBackupCopyRemoteCCRNode;
        public EnumRemoteRetentionType remoteRetention = EnumRemoteRetentionType.RemoteRetentDaily;
        public String strRemoteRetention = StringTable.GetString("SMEPSSNAPIN_DAILY_820");
        public bool bArchiveVerify;

        public int ActivationPreference;
        public String[] strDAGNodes;
        public EnumBackupType BackupType;
        public SwitchParameter ActiveDatabaseOnly = false;
        public SwitchParameter PassiveDatabaseOnly = false;

        public string BackupTargetServer = String.Empty;

        /// <summary>
        /// Nullable so that leaving the choice unset (null) can be told apart from an explicit
        /// false.
        /// </summary>
        public Nullable<bool> bRemoteAdditionalCopyBackup = null;
        public int nRetainCopyBkDAG = -1;
        public float fRetainCopyBkDAGDays = -1;
    };

    /// <summary>
    /// Bridges service notifications to the message queue; the stored cmdlet is kept for callers,
    /// while NotifyEventHandler itself works only with the static queue.
    /// </summary>
    public class SMEEventHandler
    {
        public System.Management.Automation.Cmdlet cmd;
        public SMEEventHandler(System.Management.Automation.Cmdlet cmdlet)
        {
            cmd = cmdlet;
        }
        public SMEEventHandler() { }

        /// <summary>
        /// Drops notifications of type 150 and those flagged as directory rename or cluster
        /// failover, and queues the text of every other one; any exception is swallowed, so the
        /// callback never throws back into the notifying code.
        /// </summary>
        public void NotifyEventHandler(int dwType, SmeNotifyMessage pMsg)
        {
            try
            {
                if (dwType == 150)
                    return;

                //Suppress Error or Warning for renaming Exchange DB Files/dir for local restore
                if (pMsg.hrResult == SMEHResults.SMEERR_FLAG_RENAMEDIR ||
                    pMsg.hrResult == SMEHResults.SMEERR_FLAG_CLUSTERFAILOVER)
                    return;

                // The text is queued before the event is set, so a thread woken by the signal
                // already finds it; because an AutoResetEvent collapses several sets into one
                // wake-up, the consumer must drain with Pop instead of expecting one message per
                // signal.
                SMEMsgQueue.Push(pMsg.strText);
                SMEMsgQueue.evtSync.Set();
            }
            catch (Exception)
            {
                return;
            }
            catch
            {
                return;
            }
        }
    }

    public static class SMEMsgQueue
    {
        public static string _TERMINATE_MSG = "TER_@#$%^&";
        public static Queue<string> qMsg = new Queue<string>();
        public static AutoResetEvent evtSync = new AutoResetEvent(false);

        /// <summary>
        /// Copying and clearing happen under one lock, so a message pushed concurrently is either
        /// in the returned array or left for the next call, never lost; an empty queue yields an
        /// empty array.
        /// </summary>
        public static string[] Pop()
        {
             lock(qMsg)
             {
                  string[] temparray = qMsg.ToArray();
                  qMsg.Clear();
                  return temparray;
             }
        }

        public static void Push(string strMsg)
        {
             lock(qMsg)
             {
                qMsg.Enqueue(strMsg);
             }
        }
    }
    public static class SMEPSErrors
    {
        public static string INPUT_INVALID = "INVALID INPUT PARAMETERS";
        public static string INVOKE_FAILED = "BACKUP INVOKE FAILED";
        public static string USER_CANCELLED = "USER CANCELLED THE JOB";
    }

    static class SMEPSHelper
    {
        /// <summary>
        /// Checks every name instead of stopping at the first failure, collecting each failing name
        /// in lstErr; returns true only when all pass, so an empty array returns true.
        /// </summary>
        public static bool ValidateSGs(SmeExchangeInfo exInfo, string[] lstSGs, bool LcrRequested, SMEAgent srvAgent, out List<string> lstErr )
        {
            lstErr = new List<string>();
            bool bRet = true;
            for (int i = 0; i < lstSGs.Length; i++)
            {
                if (!ValidateSG(exInfo, lstSGs[i], LcrRequested, srvAgent))
                {
                    lstErr.Add(lstSGs[i]);
                    bRet = false;
                }
            }
            return bRet;
        }
        /// <summary>
        /// True only for versions from the 2007 constant up to but not including the 2010 constant;
        /// any exception while reading the agent data yields false.
        /// </summary>
        public static bool IsLcrSupported(SMEAgent srvAgent)
        {
            bool bExchWithLcr = false;
            try
            {
                bExchWithLcr = ((srvAgent.m_Data.lSpecVersion >= SMEKeyStrings.EXCHANGE_VERSION_2007) &&
                                        (srvAgent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2010));
            }
            catch { }
            return bExchWithLcr;
        }
        /// <summary>
        /// Accepts the host part when it is empty (for example "SG1\"), when it names an LCR
        /// replica that was requested and is supported, or when it matches, ignoring case, the
        /// group's host in a DAG or the server name otherwise. Without a DAG, an LCR-tailed name is
        /// also accepted when LCR is supported, even if it was not requested.
        /// </summary>
        public static bool ValidateMultiPartSgName(SmeExchangeInfo exInfo, SmeStorageGroupInfo stgGroup, string strDbPlusServerName,
                                      bool LcrRequested, SMEAgent srvAgent)
        {
            bool retVal = false;
            string HostPart = string.Empty;
            int indx = strDbPlusServerName.IndexOf("\\");
            if (indx > 0)   // User has exclusively given the server/clusterVirtualserver(at the end) part
            {
                HostPart = strDbPlusServerName.Substring(indx + 1);
            }
            if (string.IsNullOrEmpty(HostPart))  //sg\
            {
                return true;
            }
            //Long (LCR) replica SG name handling
            if ((LcrRequested && IsLcrSupported(srvAgent)) && (strDbPlusServerName.EndsWith(SMEKeyStrings.SGNAME_LCR_TAILER)))
            {
               //User has given LCR replica SG
                retVal = true;
            }

            if (!retVal)
            {
                if (exInfo.bDAG)
                {
                    if (System.String.Compare(stgGroup.strExchHost, HostPart, true) == 0)
                        retVal = true;
                }
                else
                {
                    if (System.String.Compare(exInfo.strServer, HostPart, true) == 0)
                        retVal = true;
                    else
                    {
                        // Try this only if LCR is supported && strDbPlusServerName follows SG-LCR base naming
                        if ((IsLcrSupported(srvAgent)) && (strDbPlusServerName.EndsWith(SMEKeyStrings.SGNAME_LCR_TAILER)))
                        {
                            retVal = true;
                        }
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Overwrites the ref argument with the group's name, ignoring what was passed in, then
        /// appends the host: group "SG1" in a DAG on host "N1" becomes "SG1\N1". Names that already
        /// contain a backslash or end with the LCR tailer are left bare. Every path returns true.
        /// </summary>
        public static bool BuildFullDbName(ref string strDbPlusServerName,
                                   SmeExchangeInfo exInfo, SmeStorageGroupInfo stgGroup, SMEAgent srvAgent)
        {
            bool retVal = false;
            strDbPlusServerName = stgGroup.strSGName;
            //Total DB name, if path has already supplied
            if (-1 != strDbPlusServerName.IndexOf("\\"))
            {
                return true;
            }
            if ((IsLcrSupported(srvAgent) && (strDbPlusServerName.EndsWith(SMEKeyStrings.SGNAME_LCR_TAILER))))
            {
                retVal = true;
            }
            if (!retVal)
            {
                if (exInfo.bDAG)
                {
                    strDbPlusServerName = strDbPlusServerName + "\\";
                    strDbPlusServerName = strDbPlusServerName + stgGroup.strExchHost;
                    retVal = true;
                }
                else
                {
                    strDbPlusServerName = strDbPlusServerName + "\\";
                    strDbPlusServerName = strDbPlusServerName + exInfo.strServer;
                    retVal = true;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Looks for a group whose name matches the part before the first backslash; when a host
        /// part was given, a matching group must also pass ValidateMultiPartSgName, and on failure
        /// the search goes on to later groups. A leading backslash (index 0) skips splitting, so
        /// the whole string is compared.
        /// </summary>
        public static bool ValidateSG(SmeExchangeInfo exInfo, string strSG, bool LcrRequested, SMEAgent srvAgent)
        {
            bool retVal = false;
            string sgPart = strSG;
            int indx = strSG.IndexOf("\\");
            if (indx > 0)   //SG_NAME\
            {
                sgPart = strSG.Substring(0, indx);
            }
            foreach (SmeStorageGroupInfo stgGroup in exInfo.rgSG)
            {
                if (stgGroup.strSGName.ToLower() == sgPart.ToLower())
                {
                    retVal = true;
                }
                //Now validate for multipath db
                if (retVal && (indx > 0)) // supplied sg also have path
                {
                    retVal = ValidateMultiPartSgName(exInfo, stgGroup, strSG, LcrRequested, srvAgent);
                }
                if (retVal)
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Splits the names into valid and rejected lists, keeping input order; a name given twice
        /// lands twice in whichever list it qualifies for.
        /// </summary>
        public static void QualifyForBackup(SmeExchangeInfo exInfo, string[] lstSGs, bool LcrRequested, SMEAgent srvAgent, out List<string> lstErr, out List<string> lstValid)
        {
            lstErr = new List<string>(); lstValid = new List<string>();
            for (int i = 0; i < lstSGs.Length; i++)
            {
                if (!ValidateSGForBackup(exInfo, lstSGs[i], LcrRequested, srvAgent))
                {
                    lstErr.Add(lstSGs[i]);
                    continue;
                }
                lstValid.Add(lstSGs[i]);
            }
        }
        /// <summary>
        /// Same matching as ValidateSG, but the first group that matches decides the result through
        /// IsValidSMEConfig; if no group matches, false is returned.
        /// </summary>
        public static bool ValidateSGForBackup(SmeExchangeInfo exInfo, string strSG, bool LcrRequested, SMEAgent srvAgent)
        {
            bool retVal = false;
            string sgPart = strSG;
            int indx = strSG.IndexOf("\\");
            if (indx > 0)   //SG_NAME\
            {
                sgPart = strSG.Substring(0, indx);
            }
            foreach (SmeStorageGroupInfo stgGroup in exInfo.rgSG)
            {
                retVal = false;
                if (stgGroup.strSGName.ToLower() == sgPart.ToLower())
                {
                    retVal = true;
                }
                //Now validate for multipath db
                if (retVal && (indx > 0)) // supplied sg also have path
                {
                    retVal = ValidateMultiPartSgName(exInfo, stgGroup, strSG, LcrRequested, srvAgent);
                }
                if (retVal)
                    return (IsValidSMEConfig(stgGroup));
            }
            return false;
        }
        /// <summary>
        /// Order of checks decides the outcome: more than one volume accepts before the local or
        /// bad database flags are looked at, so cVolume 2 with bBad_DBs set returns true. Otherwise
        /// local or bad databases reject, any listed volume accepts, the snap flag rejects, and
        /// everything else is accepted.
        /// </summary>
        public static bool IsValidSMEConfig(SmeStorageGroupInfo pSG)
        {
            if (pSG.cVolume > 1)
                return true;
            if (pSG.bLocal_DBs)
                return false;
            if (pSG.bBad_DBs)
                return false;
            if (pSG.volumeInfos.Length > 0)
                return true;
            if (pSG.bSnapSG)
                return false;
            return true;
        }
    }
    // Register the SnapIn as a PS SnapIn
    [RunInstaller(true)]
    public class SMEPSSnapin : PSSnapIn
    {
        /// <summary>
        /// With RunInstaller on the class, installutil can register the snap-in, and PowerShell
        /// then loads it under this name.
        /// </summary>
        public override string Name
        {
            get { return "GaldaLor.SnapManager.Exchange.PS.Admin"; }
        }
        public override string Vendor
        {
            get { return "ObdaLin Inc."; }
        }
        public override string VendorResource
        {
            get { return "SnapManagerPSSnapin,ObdaLin"; }
        }

        public override string Description
        {
            get { return "SnapManager for Exchange - Cmdlets"; }
        }
        public override string DescriptionResource
        {
            get { return "SnapManager for Exchange - Cmdlets"; }
        }
    }
}
