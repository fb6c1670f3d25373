/*
 * Keeps the working state of an Exchange disaster-recovery run and offers helpers that read it.
 * The state covers host and connected LUNs, each volume's LUN layout, each volume's snapshots
 * grouped by time, and which snapshot each volume was restored from. The constructor creates every
 * collection empty. The plan, the sites, the event sink and the other collaborators start null and
 * are assigned by the caller. The two snapshot pickers walk a volume's time-sorted list from
 * newest to oldest. Each returns the first snapshot whose name begins with a tag built from the
 * source site's Exchange name. IsDRPlanLunsAvailable checks the LUNs in the source site's plan
 * against LUNs the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Xsl;
using System.Xml.XPath;
using Microsoft.Win32;
using System.ServiceModel;
using GaldaLor.SnapManager.SMEServices;
using System.Runtime.InteropServices;
using System.Management;
using System.Management.Automation;
using System.Management.Automation.Runspaces;


namespace SMBCExchangeLib
{
    public class SmeDROperationsMgr : IDisposable
    {

        public List<SMBCInterfaces.SmLun> lunsHost;  //Host Existing Luns
        /// <summary>
        /// Keyed by mount point and matched ignoring case, which is how IsLunConnected looks LUNs
        /// up.
        /// </summary>
        public Dictionary<String, SMBCInterfaces.SmLun> lunsConnected;//Connected Luns on the destination host.
        public Dictionary<String, SMBCInterfaces.SmLun> lunsErr;
        /// <summary>
        /// DoesVolumehasConnectedLuns only checks whether a volume key is present, so an entry with
        /// an empty or null list still counts.
        /// </summary>
        public Dictionary<String, List<SMBCInterfaces.SmLun>> volExistingLayout;//Volume->Luns Map.
        /// <summary>
        /// Each SortedList is ordered by ascending DateTime, so its last index is the newest time.
        /// One time can hold several snapshots, which are checked in list order.
        /// </summary>
        public Dictionary<String, SortedList<DateTime, List<SMBCInterfaces.SmSnapShotInfo>>> volSnaps;//Volume->Snapshots Map.
        public List<SMBCInterfaces.SMLUNInitiators> lunsDrPlan;
        public List<SMBCInterfaces.SMSnapMirror> mirrors;
        public List<String> volQualifiedforVbsr;//VBSR Qualified Volumes.
        /// <summary>
        /// Maps a volume to the snapshot name it was restored from; IsAlreadyVolumeSnapRestored
        /// compares that name ignoring case.
        /// </summary>
        public Dictionary<String, String> volumesVbsred;//VBSRed Volumes.

        public SMBCInterfaces.SMBCPlan plan;
        public SmeConfigure config;
        public SmeStorageLayout smeLayout;
        public SMBCInterfaces.SMBCPlanContextInfo context;
        public SMEServerAgent agent;
        /// <summary>
        /// Passed to every ReportandLog call in IsDRPlanLunsAvailable, so its messages go wherever
        /// this sink sends them.
        /// </summary>
        public SMBCCommonLib.ISMWFEngineEvents events;
        public SMBCCommonLib.SMBCStorageManager storageMgr;
        public SMBCCommonLib.SMReplicationMgr replicationMgr;
        public SMBCInterfaces.SMSite siteFrom;
        public SMBCInterfaces.SMSite siteTo;
        public List<SmeSGBackupInfo> sgBackupInfoList;
        public SMBCInterfaces.SMLunConnectResults resultsSifLuns;
        public SMBCInterfaces.SMLunConnectResults resultsExLuns;
        public Dictionary<String, String> lstSGsPIT;
        public List<String> lstNonGaldaLorOrFailedDisks;
        public String strNode;
        public bool bVolSnapShotInfoInitialized;
        public bool bBackupSetInfoInitialized;
        public bool bSgsNotConfigured;
        public int nSgsNotConfigured;
        public SMBCInterfaces.SMValidationSummaryResult smValidationSummary;
        /// <summary>
        /// Every dictionary is built with StringComparer.OrdinalIgnoreCase, so volume and
        /// mount-point keys that differ only in case are the same key. Object references other than
        /// the storage and replication managers are left null.
        /// </summary>
        public SmeDROperationsMgr()
        {
            using (SMBCCommonLib.SmLog lfunc = new SMBCCommonLib.SmLog("SMBCExchangeLib::SmeDROperationsMgr::SmeDROperationsMgr"))
            {
                // The node name comes from the local machine, not from the plan or sites.
                strNode = Environment.MachineName;
                lunsHost = new List<SMBCInterfaces.SmLun>();
                lunsConnected = new Dictionary<String, SMBCInterfaces.SmLun>(StringComparer.OrdinalIgnoreCase);
                lunsErr = new Dictionary<String, SMBCInterfaces.SmLun>(StringComparer.OrdinalIgnoreCase);
                lstSGsPIT = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);
                mirrors = new List<SMBCInterfaces.SMSnapMirror>();
                volQualifiedforVbsr = new List<String>();
                volumesVbsred = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);
                lunsDrPlan = new List<SMBCInterfaces.SMLUNInitiators>();
                sgBackupInfoList = new List<SmeSGBackupInfo>();
                storageMgr = new SMBCCommonLib.SMBCStorageManager();
                replicationMgr = new SMBCCommonLib.SMReplicationMgr();
                volExistingLayout = new Dictionary<String, List<SMBCInterfaces.SmLun>>(StringComparer.OrdinalIgnoreCase);
                volSnaps = new Dictionary<String, SortedList<DateTime, List<SMBCInterfaces.SmSnapShotInfo>>>(StringComparer.OrdinalIgnoreCase);
                resultsSifLuns = null;
                resultsExLuns = null;
                lstNonGaldaLorOrFailedDisks = new List<String>();
                plan = null;
                siteFrom = null;
                siteTo = null;
                config = null;
                smeLayout = null;
                context = null;
                agent = null;
                events = null;
                bVolSnapShotInfoInitialized = false;
                bBackupSetInfoInitialized = false;
                bSgsNotConfigured = false;
                nSgsNotConfigured = 0;
                smValidationSummary = new SMBCInterfaces.SMValidationSummaryResult();
            }
        }

        /// <summary>
        /// Cleanup runs only on the Dispose() path. dwn has an empty body, so disposing releases
        /// nothing here.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if(bDisposing == true)
                dwn();
        }
        public void Dispose()
        {

            Dispose(true);
            // Tells the runtime not to run a finalizer for this instance once Dispose has run.
            GC.SuppressFinalize(this);


        }
        private void dwn()
        {
        }

        /// <summary>
        /// Keeps the first entry for each Filer, MountPoint and FilerPath triple, compared ignoring
        /// case, and preserves the input order. Each entry is checked against every entry kept so
        /// far. Example: [A, a, B], where a differs from A only in case, becomes [A, B]. Through
        /// the ref parameter the caller's variable gets a new list, and the list object passed in
        /// is left unchanged. A null or empty list returns at once without changes.
        /// </summary>
        public void EliminateDuplicates(ref List<SMBCInterfaces.SMLUNInitiators> luns)
        {
            using (SMBCCommonLib.SmLog lfunc = new SMBCCommonLib.SmLog("SMBCExchangeLib::SmeDROperationsMgr::EliminateDuplicates"))
            {
                if (luns == null || luns.Count == 0)
                    return;
                List<SMBCInterfaces.SMLUNInitiators> lunsx = null;
                try
                {
                    lunsx = new List<SMBCInterfaces.SMLUNInitiators>();
                    foreach ( SMBCInterfaces.SMLUNInitiators lun in luns )
                   {
                       bool bExist = false;
                       foreach (SMBCInterfaces.SMLUNInitiators lunTemp in lunsx)
                       {
                           // A null Filer, MountPoint or FilerPath throws here. The finally block
                           // is empty, so the exception goes to the caller and luns is never
                           // reassigned.
                           if ( lunTemp.Filer.ToLower() == lun.Filer.ToLower() &&   
                           lunTemp.MountPoint.ToLower() == lun.MountPoint.ToLower() &&
                           lunTemp.FilerPath.ToLower() == lun.FilerPath.ToLower() )
                           {
                               bExist = true;
                               break;
                           }
                       }
                       if ( bExist == false )
                            lunsx.Add(lun);
                   }
                   // Reached only when the whole loop finishes, so the caller's variable is either
                   // replaced completely or not at all.
                   luns = lunsx;

                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Returns true whenever the volume has an entry in volExistingLayout, whatever that
        /// entry's list holds.
        /// </summary>
        protected bool DoesVolumehasConnectedLuns(String strVolume)
        {
            using (SMBCCommonLib.SmLog lfunc = new SMBCCommonLib.SmLog("SMBCExchangeLib::SmeDROperationsMgr::DoesVolumehasConnectedLuns"))
            {

                bool bExist;
                List<SMBCInterfaces.SmLun> lunList = null;
                bExist = volExistingLayout.TryGetValue(strVolume, out lunList);
                return bExist;

            }

        }
        /// <summary>
        /// Picks the newest snapshot on the volume whose name starts with the database tag for the
        /// source site's Exchange name. Example: for the name EX1 the tag is "exchsnap__EX1_".
        /// "EXCHSNAP__ex1_recent" matches because case is ignored. A name with the tag starting at
        /// index 2 is skipped.
        /// </summary>
        protected SMBCInterfaces.SmSnapShotInfo GetSnapforDbOnlyVolume(String strVolume)
        {

            using (SMBCCommonLib.SmLog lfunc = new SMBCCommonLib.SmLog("SMBCExchangeLib::SmeDROperationsMgr::GetSnapforDbOnlyVolume"))
            {

                SortedList<DateTime, List<SMBCInterfaces.SmSnapShotInfo>> snaps = null;
                // A volume with no entry, a null list or an empty list gives null, with no
                // scanning.
                if (volSnaps.TryGetValue(strVolume, out snaps) == true && snaps != null && snaps.Count > 0)
                {
                }else
                {
                    return null;
                }


                SMBCInterfaces.SmSnapShotInfo snapShot = null;
                List<SMBCInterfaces.SmSnapShotInfo> snapList = null;
                SMBCInterfaces.SmSnapShotInfo selectedSnap = null;
                String snapName = null;
                String snapTag = null;
                snapTag = DbSnapTag(SMBCInterfaces.SMBCPlan.GetSiteExchangeName(siteFrom,plan));

                // Walks from the newest time back to the oldest. At each time it returns the first
                // matching snapshot in list order.
                for (int i = snaps.Count - 1; i >= 0; i--)
                {
                    DateTime datetime = snaps.Keys[i];
                    snapList = snaps[datetime];
                    if (snapList == null || snapList.Count <= 0)
                        continue;
                    foreach (SMBCInterfaces.SmSnapShotInfo snapShotx in snapList)
                    {
                        snapShot = snapShotx;
                        if (snapShot == null || String.IsNullOrEmpty(snapShot.snapName))
                            continue;
                        snapName = snapShot.snapName;
                        SMBCCommonLib.SMLogMgr.Log("Snapshot(forDbOnlyVolume): " +  snapName);
                        // Only a match at index 0 counts, so the tag must be a prefix of the name.
                        int index = snapName.IndexOf(snapTag, StringComparison.CurrentCultureIgnoreCase);
                        if (index == 0)
                        {
                            selectedSnap = snapShot;
                            return selectedSnap;
                        }
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Returns the newest snapshot a log/SIF/Exchange-data volume can use. At each time, from
        /// newest to oldest, a first pass checks every snapshot for the SnapMirror, FRP or log tag,
        /// in that order, and returns the first hit. Only if none is found does a second pass at
        /// the same time accept a database snapshot. Example: with times T1 before T2, where T2
        /// holds only "exchsnap__EX1_x" and T1 holds "eloginfo__EX1_y", the T2 database snapshot is
        /// returned.
        /// </summary>
        protected SMBCInterfaces.SmSnapShotInfo GetSnapforLogSifExDataOnlyVolume(String strVolume)
        {
            using (SMBCCommonLib.SmLog lfunc = new SMBCCommonLib.SmLog("SMBCExchangeLib::SmeDROperationsMgr::GetSnapforLogSifExDataOnlyVolume"))
            {

                SortedList<DateTime, List<SMBCInterfaces.SmSnapShotInfo>> snaps = null;
                if (volSnaps.TryGetValue(strVolume, out snaps) == true && snaps != null && snaps.Count > 0)
                {
                }else
                {
                    return null;
                }
                

                SMBCInterfaces.SmSnapShotInfo snapShot = null;
                List<SMBCInterfaces.SmSnapShotInfo> snapList = null;
                SMBCInterfaces.SmSnapShotInfo selectedSnap = null;
                String snapName = null;
                String logSifExDataTag = null;
                String snapMirrorTag = null;
                String frpSnapTag = null;
                String dbSnapTag = null;
                // snapTag holds the bare Exchange name, and the three name-specific prefixes below
                // are built from it.
                String snapTag = SMBCInterfaces.SMBCPlan.GetSiteExchangeName(siteFrom, plan);
                logSifExDataTag = LogSifExDataSnapTag(snapTag);
                // This prefix has no Exchange name in it, so a SnapMirror snapshot of any name at
                // the newest time is picked first.
                snapMirrorTag = SnapMirrorSnapTag();
                frpSnapTag = FrpSnapTag(snapTag);
                dbSnapTag = DbSnapTag(snapTag);



                for (int i = snaps.Count - 1; i >= 0; i--)
                {
                    DateTime datetime = snaps.Keys[i];
                    snapList = snaps[datetime];
                    if (snapList == null || snapList.Count <= 0)
                        continue;

                    foreach (SMBCInterfaces.SmSnapShotInfo snapPtr in snapList)
                    {

                        snapShot = snapPtr;
                        if (snapShot == null || String.IsNullOrEmpty(snapShot.snapName))
                            continue;
                        snapName = snapShot.snapName;
                        SMBCCommonLib.SMLogMgr.Log("Snapshot(forLogSifExDataOnlyVolume): " + snapName);
                        int index = snapName.IndexOf(snapMirrorTag, StringComparison.CurrentCultureIgnoreCase);
                        if (index == 0)
                        {
                            selectedSnap = snapShot;
                            return selectedSnap;
                        }
                        index = snapName.IndexOf(frpSnapTag, StringComparison.CurrentCultureIgnoreCase);
                        if (index == 0)
                        {
                            selectedSnap = snapShot;
                            return selectedSnap;
                        }
                        index = snapName.IndexOf(logSifExDataTag, StringComparison.CurrentCultureIgnoreCase);
                        if (index == 0)
                        {
                            selectedSnap = snapShot;
                            return selectedSnap;
                        }
                    }

                    // The fallback pass runs only after no preferred tag matched at this time. It
                    // runs before moving to an older time.
                    foreach (SMBCInterfaces.SmSnapShotInfo snapPtr in snapList)
                    {
                        
                        snapShot = snapPtr;
                        if (snapShot == null || String.IsNullOrEmpty(snapShot.snapName))
                            continue;
                        snapName = snapShot.snapName;
                        int index = snapName.IndexOf(dbSnapTag, StringComparison.CurrentCultureIgnoreCase);
                        if (index == 0)
                        {
                            selectedSnap = snapShot;
                            return selectedSnap;
                        }
                    }
                }
                return null;
            }
            
        }

        /// <summary>
        /// A null LUN returns true without a lookup. Otherwise the lowercased mount point is looked
        /// up in lunsConnected. A null MountPoint throws before the lookup.
        /// </summary>
        protected bool IsLunConnected(SMBCInterfaces.SMLUNInitiators lun)
        {

            using (SMBCCommonLib.SmLog lfunc = new SMBCCommonLib.SmLog("SMBCExchangeLib::SmeDROperationsMgr::IsLunConnected"))
            {

                if (lun == null)
                {
                    return true;
                }

                bool bExist;
                SMBCInterfaces.SmLun connectedLun = null;
              

                bExist = lunsConnected.TryGetValue(lun.MountPoint.ToLower(), out connectedLun);
                if(bExist) 
                    SMBCCommonLib.SMLogMgr.Log(lun.MountPoint + " is connected.");
                else 
                    SMBCCommonLib.SMLogMgr.Log(lun.MountPoint + " is not connected.");
                return bExist;

            }

        }
        /// <summary>
        /// True only when the volume has a recorded, non-empty snapshot name equal to strSnap,
        /// ignoring case. A missing entry or an empty recorded name gives false.
        /// </summary>
        protected bool IsAlreadyVolumeSnapRestored(string strVolume, string strSnap)
        {

            using (SMBCCommonLib.SmLog lfunc = new SMBCCommonLib.SmLog("SMBCExchangeLib::SmeDROperationsMgr::IsAlreadyVolumeSnapRestored"))
            {

                String strVolSnap = null;

                bool bRestored = volumesVbsred.TryGetValue(strVolume, out strVolSnap);
                if (bRestored == false)
                    return false;

                if (String.IsNullOrEmpty(strVolSnap))
                    return false;

                // A null strSnap throws here when a non-empty name is recorded.
                if (strVolSnap.ToLower() == strSnap.ToLower())
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Accepts "&lt;app&gt;__recent", ignoring case; for example app "SG1" accepts
        /// "sg1__RECENT". Otherwise it cuts the name at the first "__weekly" and then at the first
        /// "__daily". The remainder is accepted when its length equals the length of
        /// SmeBackupSetInfo._time_stamp_reg_expression. A null or empty name or app gives false.
        /// </summary>
        protected bool IsValidSnapManagerBackupSet(string strBackup, String strAppName)
        {
            using (SMBCCommonLib.SmLog lfunc = new SMBCCommonLib.SmLog("SMBCExchangeLib::SmeDROperationsMgr::IsValidSnapManagerBackupSet"))
            {

                if (String.IsNullOrEmpty(strBackup) || String.IsNullOrEmpty(strAppName))
                    return false;

                String recent = null;

                recent = strAppName + "__recent";

                if (strBackup.ToLower() == recent.ToLower())
                    return true;

                String backup = strBackup;
                int tindex = 0;
                int index = 0;

                // The position is found in a lowercased copy but removed from the original string.
                // Everything from the suffix onward is dropped.
                index = strBackup.ToLower().IndexOf("__weekly");
                if (index >= 0)
                    backup =  strBackup.Remove(index);

                tindex = backup.ToLower().IndexOf("__daily");
                if (tindex >= 0)
                    backup = backup.Remove(tindex);
            
                // Only the length of the remainder is compared, not its characters.
                if (backup.Length != SmeBackupSetInfo._time_stamp_reg_expression.Length)
                    return false;
                return true;
            }


        }
        /// <summary>
        /// Each tag ends with an underscore after the name, so "exchsnap__EX1_" is not a prefix of
        /// "exchsnap__EX10_a". The two differ at the character after "EX1".
        /// </summary>
        static protected String DbSnapTag(string strApp)
        {
            String str;

            str = String.Format("exchsnap__{0}_", strApp);
            return str;
        }
        static protected String LogSifExDataSnapTag(string strApp)
        {
            String str;

            str = String.Format("eloginfo__{0}_", strApp);
            return str;
        }
        static protected String FrpSnapTag(string strApp)
        {
            String str;

            str = String.Format("efrpinfo__{0}_", strApp);
            return str;
        }
 
        /// <summary>
        /// A fixed prefix, the same for every site and application.
        /// </summary>
        static protected String SnapMirrorSnapTag()
        {
            String str;

            str = "@snapmir@{";
            return str;
        }
        /// <summary>
        /// Returns false when any LUN in lunsEx has the same Filer, FilerPath and MountPoint,
        /// ignoring case, as a LUN in the source site's plan. Only the first clash is reported. A
        /// null lunsEx, or a plan with no LUNs, gives true. The finally block reports a success or
        /// failure summary after every return.
        /// </summary>
        protected bool IsDRPlanLunsAvailable(List<SMBCInterfaces.SmLun> lunsEx)
        {
            bool bResult = true;
            SMBCInterfaces.SmLun lunEx = null;
            SMBCInterfaces.SMLUNInitiators drPlanLun = null;
            List<SMBCInterfaces.SMLUNInitiators> luns = null;
            String strLunDescription = null;

            try
            {
                using (SMBCCommonLib.SmLog lfunc = new SMBCCommonLib.SmLog("SMBCExchangeLib::SmeDROperationsMgr::IsDRPlanLunsAvailable"))
                {
                    if (lunsEx == null)
                        return bResult;

                    // A null siteFrom throws here, which ends in the catch block with a false
                    // result.
                    luns = siteFrom.GetLuns();

                    if (luns == null || luns.Count == 0)
                        return bResult;
                    foreach (SMBCInterfaces.SmLun each_lunEx in lunsEx)
                    {
                        lunEx = each_lunEx;
                        foreach (SMBCInterfaces.SMLUNInitiators each_drPlanLun in luns)
                        {
                            drPlanLun = each_drPlanLun;
                            SMBCCommonLib.SMLogMgr.Log("Dr filer  : " + drPlanLun.Filer);
                            SMBCCommonLib.SMLogMgr.Log("Plan filer: " + lunEx.Filer);

                            SMBCCommonLib.SMLogMgr.Log("Dr filer path  : " + drPlanLun.FilerPath);
                            SMBCCommonLib.SMLogMgr.Log("Plan filer path: " + lunEx.FilerPath);

                            SMBCCommonLib.SMLogMgr.Log("Dr MP  : " + drPlanLun.MountPoint);
                            SMBCCommonLib.SMLogMgr.Log("Plan MP: " + lunEx.MountPoint);


                            if ( drPlanLun.Filer.ToLower() == lunEx.Filer.ToLower() &&
                                drPlanLun.FilerPath.ToLower() == lunEx.FilerPath.ToLower() &&
                                drPlanLun.MountPoint.ToLower() == lunEx.MountPoint.ToLower()
                                )
                            {
                                bResult = false;
                                // Leaves only the inner loop; the check below then reports the
                                // clashing LUN and returns.
                                break;
                            }
                        }
                        if (bResult == false)
                        {
                            strLunDescription = lunEx.LunDescription();
                            SMBCCommonLib.SMLogMgr.ReportandLog("Error: LUN: [" + strLunDescription + "] in the Business Continuance Plan is already used by Exchange server.\n", events);
                            SMBCCommonLib.SMLogMgr.ReportandLog("It can not be used for mailbox re-homing.", events);
                            return bResult;
                        }
                    }
                    return bResult;
                }
            }
            catch (Exception)
            {
                SMBCCommonLib.SMLogMgr.ReportandLog("An Error occurred while validating the LUN in the Business Continuance plan against the cuurent usage on desitination Exchange server.", events);
                bResult = false;
                return bResult;
            }
            finally
            {
                // Because finally runs after the returns above, a clash logs the specific LUN
                // message first and then this failure summary.
                if ( bResult == true )
                    SMBCCommonLib.SMLogMgr.ReportandLog("Validation of LUN in the Business Continuance plan against the current usage on destination Exchange server completed successfully.", events);
                else
                {
                    SMBCCommonLib.SMLogMgr.ReportandLog("Validation of LUN in the Business Continuance plan against the current usage on destination Exchange server completed withe Errors.", events);
                    SMBCCommonLib.SMLogMgr.ReportandLog("The LUN is being used by the destination Exchange Server.", events);
                }

            }
        }
    }
}
