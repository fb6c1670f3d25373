/*
 * Provides registry and Exchange setup helpers, a cleanup workflow activity's fixed properties,
 * disposal for a server agent, and the parsing that turns backup names into timestamps. Backup
 * data flows through SmeBackupSetInfo.Initialize, which chooses how to get a DateTime: it either
 * parses the backup name with SmeTime.GetBackupTimeStamp, or finds the SnapInfo file in a
 * directory with SmeTime.GetBackupTimeStampEx. SmeSGBackupInfo then holds these sets for one
 * storage group, ordered by that DateTime. Apart from public static strings, the classes share no
 * state, and none of them needs its calls made in a set order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Microsoft.Win32;
using SMEServices = GaldaLor.SnapManager.SMEServices;
using System.IO;
using System.Text.RegularExpressions;
using SMBCCommonLib;
using SMBCInterfaces;
using GaldaLor.SnapManager.SMEServices;



namespace SMBCExchangeLib
{
    /// <summary>
    /// Holds registry path constants and a small file-rewrite helper; every member is static.
    /// </summary>
    public class SMRegHelper
    {
        public static string _ex07_setup = @"SOFTWARE\Microsoft\Exchange\Setup";
        public static string _ex07_msipath = @"MsiInstallPath";
        public static string _exStoreRegKeyPath = @"SYSTEM\CurrentControlSet\services\MSExchangeIS\";
       
        /// <summary>
        /// Opens the path relative to HKEY_LOCAL_MACHINE and reports true only when OpenSubKey
        /// returns a key. Any exception is swallowed by the empty catch, and the result then stays
        /// false.
        /// </summary>
        public static bool DoesRegistryKeyExist(string fullKeyPath)
        {
            RegistryKey key = null;
            RegistryKey subKey = null;
            bool bRes = false;

            key = (RegistryKey)Registry.LocalMachine;

            try
            {
                subKey = key.OpenSubKey(fullKeyPath);
                if (null != subKey)
                {
                    bRes = true;
                }
                subKey.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (key != null)
                    key.Close();
            }

            return bRes;
        }

        /// <summary>
        /// Reads the whole file into memory, replaces text, and writes the result back over the
        /// same file. searchText is a regular expression pattern, not a literal string, so
        /// characters such as '.' or '\' keep their regex meaning. replaceText can use
        /// substitutions such as $1.
        /// </summary>
        private static void ReplaceInFile(string filePath, string searchText, string replaceText)
        {
            StreamReader reader = null;
            String content = null;
            StreamWriter writer = null;

            // The reader is closed before the StreamWriter opens the same path for overwrite, so
            // the file is not held open twice.
            reader = new StreamReader(filePath);
            content = reader.ReadToEnd();
            reader.Close();

            content = Regex.Replace(content, searchText, replaceText);

            writer = new StreamWriter(filePath);
            writer.Write(content);
            writer.Close();
        }
    }

    /// <summary>
    /// Builds command-line arguments and executable paths for Exchange 2007 setup; the instance
    /// fields only hold the values given to the constructor and error and output text.
    /// </summary>
    public class SMEx07SetupInvoker
    {
        //MSI Arguments
        //Exchange 2007 Arguments related to SMB Cluster
        //Exchange 2007 exsetup.exe operation provides additional functionality.
        public static string _recover_cms = "/RecoverCMS /CMSName:{0} /CMSIPaddress:{1}";
        public static string _local_cms = "/ClearLocalCMS";
        public static string _setup_com = @"{0}bin\Setup.com";
        public static string _exsetup_exe = @"{0}bin\ExSetup.exe";

        string m_strIPAddress;
        string m_strNetworkName;
        ISMWFEngineEvents events;

        public string m_strErrorDetails;
        public string m_strOutputDetails;

        /// <summary>
        /// The event sink is left null here; only the three-argument constructor sets it.
        /// </summary>
        public SMEx07SetupInvoker()
        {
            SMLogMgr.Log("SMEx07SetupInvoker::SMEx07SetupInvoker[default constructor]-Begin");


            m_strIPAddress = string.Empty;
            m_strNetworkName = string.Empty;

            m_strErrorDetails = string.Empty;
            m_strOutputDetails = string.Empty;

            SMLogMgr.Log("SMEx07SetupInvoker::SMEx07SetupInvoker[default constructor]-End");
        }

        /// <summary>
        /// Stores the network name, IP address and event sink as given, with no validation, and
        /// resets the error and output text to empty.
        /// </summary>
        public SMEx07SetupInvoker(string strNetName, string strIPAddress, ISMWFEngineEvents eventSink)
        {

            SMLogMgr.Log("SMEx07SetupInvoker::SMEx07SetupInvoker-Begin");

            m_strNetworkName = strNetName;
            m_strIPAddress = strIPAddress;
            events = eventSink;
            
            m_strErrorDetails = string.Empty;
            m_strOutputDetails = string.Empty;


            SMLogMgr.Log("SMEx07SetupInvoker::SMEx07SetupInvoker-End");
        }

        // *****************************************************************************************
        // Function Name:   GetRecoverCMSArguments
        // Description:     
        //
        // Parameters:
        // Return:          string  -   arguments. in case of failure the returned value is null
        // *****************************************************************************************
        public static string GetRecoverCMSArguments(string strNetName, string strIPAddress)
        {
            string strRet = null;

            strRet = string.Format(_recover_cms, strNetName, strIPAddress);

            return strRet;
        }

        // *****************************************************************************************
        // Function Name:   GetClearLocalCMSArguments
        // Description:     
        //
        // Parameters:
        // Return:          string  -   arguments. in case of failure the returned value is null
        // *****************************************************************************************
        public static string GetClearLocalCMSArguments()
        {
            string strRet = null;

            strRet = _local_cms;

            return strRet;
        }

        /// <summary>
        /// The install path is placed directly in front of "bin\", so it must end with a backslash.
        /// For example, "C:\Exchange\" gives "C:\Exchange\bin\Setup.com", but "C:\Exchange" would
        /// give "C:\Exchangebin\Setup.com".
        /// </summary>
        public static string GetEx07Setup(string strMsiPath)
        {
            string strRet = string.Format(_setup_com, strMsiPath);
            return strRet;
        }

        /// <summary>
        /// Same rule as GetEx07Setup: the path needs a trailing separator to resolve to
        /// "...\bin\ExSetup.exe".
        /// </summary>
        public static string GetEx07ExSetup(string strMsiPath)
        {
            string strRet = string.Format(_exsetup_exe, strMsiPath);
            return strRet;
        }


    }

    public partial class SMBCCleanup : ISMActivity
    {
        /// <summary>
        /// Starts as eIdle; it changes only through the State setter.
        /// </summary>
        private SMBCOperationStatus status = SMBCOperationStatus.eIdle;
        private SMBCPlan plan = null;
        private ISMWorkFlowEngine wkContext = null;
        private string strTask;
        private string strBcResGroup;
        private string strOriginalResGroup;
        private string strRenamedResGroup;
        /// <summary>
        /// Its source text and strTask are both set from the same task description in the
        /// constructor.
        /// </summary>
        SMBCCleanupResults resultsCleanup = new SMBCCleanupResults();


        public SMBCCleanup()
        {
            resultsCleanup.strSource = SMBCHelper.GetTaskDescription(SMEBcActivities._cleanup_site);
            strBcResGroup = string.Empty;
            strOriginalResGroup = string.Empty;
            strRenamedResGroup = string.Empty;

            strTask = SMBCHelper.GetTaskDescription(SMEBcActivities._cleanup_site);

        }

        /// <summary>
        /// Preview only forwards to PreviewTask. Cancel and CleanUp below have empty bodies, so
        /// calling them has no effect.
        /// </summary>
        public virtual void Preview(ISMWorkFlowEngine context)
        {
            PreviewTask(context);
        }

        public virtual void Cancel(ISMWorkFlowEngine context)
        {
        }

        public virtual void CleanUp(ISMWorkFlowEngine context)
        {
        }



        public virtual string Name
        {
            get
            {
                return SMEBcActivities._cleanup_site;
            }
        }
 

        public virtual string Description
        {
            get
            {
                string desc = SMBCHelper.GetTaskDescription(SMEBcActivities._cleanup_site);

                return desc;
            }

        }


        public virtual SMBCOperationStatus State
        {
            set
            {
                status = value;
            }

            get
            {
                return status;
            }

        }

        /// <summary>
        /// Always true, so an error in this activity is reported as one that should stop the
        /// workflow.
        /// </summary>
        public virtual bool AbortOnError
        {
            get
            {
                return true;
            }
        }

    }


    public class SMExHelpers
    {
        public static ulong EXCHANGE_VERSION_2007 = 800;
        public SMExHelpers() { }
    }

    public partial class SMEServerAgent : IDisposable 
    {
        public SMBCInterfaces.SMESvrData svrData;
        public SMEServices.SMEServiceProvider provider;
        public SMEServices.ISMEBackup backup;
        public SMEServices.ISMERestore restore = null;
        public SMEServices.ISMEVerify verify = null;
        public SMEServices.ISMEDelete del = null;
        public SMEServices.ISMEConfigure configure = null;
        public SMEServices.ISMEExchangeAdmin admin;
        public ISMWFEngineEvents events;
        public SMEServices.NotifyEventHandler handlerSmeEvents = null;
        public SmeStorageLayout smLayout;

        /// <summary>
        /// Exists only to route the disposing path into ReleaseResources.
        /// </summary>
        private void FinalRelease()
        {
            ReleaseResources();
        }

        /// <summary>
        /// Both branches end in ReleaseResources (FinalRelease only calls it), so the disposing
        /// flag does not change what is released.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing == true)
            {
                FinalRelease();
            }
            else
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after an explicit Dispose keeps the runtime from finalizing
            // this object later.
            GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Wraps a DateTime and turns backup names into timestamps. The string properties give
    /// zero-padded parts of the wrapped time.
    /// </summary>
    public class SmeTime
    {
        public DateTime m_Time;        

        /// <summary>
        /// Expects a name that starts with "mm-dd-yyyy_hh.mm.ss". Any "__weekly" or "__daily"
        /// suffix is matched without regard to case and cut off together with everything after it.
        /// For example, "03-15-2009_14.05.30__daily" becomes "03-15-2009_14.05.30", which gives
        /// month 3, day 15, year 2009, and time 14:05:30.
        /// </summary>
        public static DateTime GetBackupTimeStamp(string strBkup)
        {            
            DateTime dateStamp;            
            DateTime timeStamp;

            string[] tsDateTime = null;
            string[] tsDate = null, tsTime = null;
            int yr, mon, day, hr, min, sec;

            //find the index of "_weekly"
            int index = strBkup.ToLower().IndexOf("__weekly");
            // Remove(index) drops everything from the suffix to the end, not just the suffix word.
            if (index >= 0)
                 strBkup = strBkup.Remove(index);
            index = strBkup.ToLower().IndexOf("__daily");
            if (index >= 0)
                strBkup = strBkup.Remove(index);
            
            // Only the first two underscore-separated pieces are read. A name without an
            // underscore, without three date or time parts, or with non-numeric or out-of-range
            // parts throws instead of returning a value.
            tsDateTime = strBkup.Split('_');
            tsDate = tsDateTime[0].Split('-');
            tsTime = tsDateTime[1].Split('.');
            
            mon =  Convert.ToInt32(tsDate[0]);
            day =  Convert.ToInt32(tsDate[1]);
            yr  =  Convert.ToInt32(tsDate[2]);
            
            hr =  Convert.ToInt32(tsTime[0]);
            min =  Convert.ToInt32(tsTime[1]);
            sec =  Convert.ToInt32(tsTime[2]);

            // The DateTime is built with an unspecified kind, not marked as local or UTC.
            timeStamp = new DateTime(yr, mon, day, hr, min, sec);

            return dateStamp = timeStamp;
        }

        // For ex_ag version 2.0
        // Here the backup format has been changed from exsnap__dbname__recent_mm-dd-yyyy_hh.mm.ss__R__<n_of_days> __xxx to exsnap__dbname__recent_mm-dd-yyyy_hh.mm.ss
        // This format is for backups we take using 2.0
        public static DateTime GetBackupTimeStampEx(string strBackup)
        {
            DateTime zeroTime = new DateTime();         
 
            //Try to find SnapInfo file
            string[] snapInfoFiles = null;
            if (Directory.Exists(strBackup) == false)
                return zeroTime;

            snapInfoFiles = Directory.GetFiles(strBackup, "*.sme");

            if (snapInfoFiles == null)
                return zeroTime;

            if (snapInfoFiles.Length <= 0)
                return zeroTime;


            // Only whichever .sme file GetFiles lists first is looked at; any others are ignored.
            string snapInfoFilePath = snapInfoFiles[0];
            // remove directories and extenstion
            string fileName = Path.GetFileNameWithoutExtension(snapInfoFilePath);

            
            if( (null == fileName) || (fileName.Length <= 0) )
                return zeroTime;
           
            // find the timestamp inside the file name
            // first filter snapInfo files
            if (-1 != fileName.ToLower().IndexOf("snapinfo__"))
            {
                string tail = "SnapInfo__";
                string snapName = fileName.Substring(tail.Length);

                return GetBackupTimeStamp(snapName);
            }
            else
            {
                return zeroTime;
            }
        }

        public SmeTime(DateTime time)
        {
            m_Time = time;
        }

        /// <summary>
        /// Captures the local current time once, at construction.
        /// </summary>
        public SmeTime()
        {
            DateTime current = DateTime.Now;
            m_Time = current;
        }

        /// <summary>
        /// Pads to two digits: month 3 gives "03", and 11 gives "11". Day, Minutes, Seconds and
        /// Hours below use the same rule.
        /// </summary>
        public string Month
        {
            get
            {
                int mon = m_Time.Month;
                string strMonth;

                if (mon < 10)
                {
                    strMonth = "0" + Convert.ToString(mon);
                }
                else
                {
                    strMonth = Convert.ToString(mon);
                }
                return strMonth;
            }
        }

        public string Day
        {
            get
            {
                int day = m_Time.Day;
                string strDay = null;

                if (day < 10)
                {
                    strDay = "0" + Convert.ToString(day);
                }
                else
                {
                    strDay = Convert.ToString(day);
                }
                return strDay;
            }
        }

        public string Minutes
        {
            get
            {
                int min = m_Time.Minute;
                string strMin = null;

                if (min < 10)
                {
                    strMin = "0" + Convert.ToString(min);
                }
                else
                {
                    strMin = Convert.ToString(min);
                }
                return strMin;
            }
        }

        public string Seconds
        {
            get
            {
                int sec = m_Time.Second;
                string strSec = null;

                if (sec < 10)
                {
                    strSec = "0" + Convert.ToString(sec);
                }
                else
                {
                    strSec = Convert.ToString(sec);
                }
                return strSec;
            }
        }

        public string Hours
        {
            get
            {
                int hour = m_Time.Hour;
                string strHour = null;

                if (hour < 10)
                {
                    strHour = "0" + Convert.ToString(hour);
                }
                else
                {
                    strHour = Convert.ToString(hour);
                }
                return strHour;
            }
        }

        /// <summary>
        /// Unlike the other parts, the year is not padded; year 987 would give "987".
        /// </summary>
        public string Year
        {
            get
            {
                string yr = Convert.ToString(m_Time.Year);
                return yr;
            }
        }
    }

    // Added for ex_ag version 2.0

    public class SmeBackupSetInfo
    {
        // after discussion with developers on 9/18/2008 we need to replace with normal backup names for previously taken backups
        public static string _time_stamp_reg_expression = @"xx-xx-xxxx_xx.xx.xx";

        public string snapshot;
        public string snapinfo;
        public DateTime timestamp;

        public SmeBackupSetInfo() {
            snapshot = string.Empty;
            snapinfo = string.Empty;
        }

        // appInstance is in case of Exchange the Storage group name
        public void Initialize(string appInstance, string strBkup, string sifPath)
        {
            string recentBkp =appInstance + "__recent";

            if( strBkup.ToLower() == recentBkp.ToLower())
            {
                snapshot = string.Format("exchsnap__{0}__recent", appInstance);
                snapinfo = sifPath;

                // sifPath is treated here as a directory to search for the .sme file. If none is
                // found, the timestamp becomes the default DateTime.
                DateTime ts = SmeTime.GetBackupTimeStampEx(sifPath);
                timestamp = ts;

            }
            else
            {
                snapshot = string.Format("exchsnap__{0}_{1}", appInstance, strBkup);
                snapinfo = sifPath;
                
                // This route throws if strBkup does not start with a parsable date and time,
                // unlike the recent route, which falls back to the default value.
                DateTime stamp = SmeTime.GetBackupTimeStamp(strBkup);
                timestamp = stamp;
            }
        }

        /// <summary>
        /// Returns the full path of the first .sme file in the directory. It returns an empty
        /// string for a null or empty argument, a missing directory, no match, or any exception,
        /// which is logged first.
        /// </summary>
        public static string FormatSnapInfoFilePath(string strSnapInfoDir)
        {
            try
            {
                if (string.IsNullOrEmpty(strSnapInfoDir))
                    return string.Empty;

                if (Directory.Exists(strSnapInfoDir) == false)
                    return string.Empty;

                string[] snapInfoFiles = null;
                snapInfoFiles = Directory.GetFiles(strSnapInfoDir, "*.sme");

                if (snapInfoFiles == null)
                    return string.Empty;

                if (snapInfoFiles.Length <= 0)
                    return string.Empty;

                string SnapInfoFile = snapInfoFiles[0];
                return SnapInfoFile;
            }
            catch (Exception ex)
            {
                SMLogMgr.Log("An Error occurred in SmeBackupSetInfo::FormatSnapInfoFilePath. Details:");
                SMLogMgr.Log(ex);
                return string.Empty;
            }
        }

    }

    /// <summary>
    /// Groups one storage group with its backup sets and the set last restored on this node.
    /// </summary>
    public class SmeSGBackupInfo
    {
        public static string _lcr_tag = "LCR";

        // don't change the order of member variables
        public SMEServices.SmeStorageGroup StorageGroup;
        // sorted to prise better search performance 
        public SortedList<DateTime, SmeBackupSetInfo> backups;
        // backup which set has been successfully restored previously
        // if restore has never been performed
        // or failed
        // or restore has been done on a clustered site and the cluster has failed over the node which restored the backup leaving volno valid information on this node
        //      and user has been asked to recover sme to previous node and recover cms and backup was
        //          selected from re-interrogated backup set then bkupRestored == null
        public SmeBackupSetInfo bkupRestored;

        public SmeSGBackupInfo()
        {
            StorageGroup = null;
            backups = new SortedList<DateTime, SmeBackupSetInfo>();
            bkupRestored = null;
        }
        
        /// <summary>
        /// Returns an empty string rather than null when there is no storage group or its name is
        /// null or empty.
        /// </summary>
        public string StorageGroupName
        {
            get
            {
                               
                string sgName;
                if( (null == StorageGroup) || string.IsNullOrEmpty(StorageGroup.strSGName))
                    sgName = string.Empty;
                else
                    sgName = StorageGroup.strSGName;
                return sgName;
            }
        }
                

    }

}
