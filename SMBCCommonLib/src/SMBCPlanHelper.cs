using System;
using System.Management;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;
using System.IO;

using SMBCInterfaces;
using SmCommonData;
using SMStrings;
using SMHelpers;

using SDDRInterfaces;
using System.Security.Principal;

namespace SMBCCommonLib
{
    #region SMBcPathInfo

    /// <summary>
    /// Pair of UNC paths for one host: the plan XML file and its matching .smeconfig file. Both
    /// start empty, never null.
    /// </summary>
    public class SMBcPathInfo
    {
        #region Data Members
       public string strConfigPath;
       public string strDRPlanPath;
        #endregion
        #region Methods
        public SMBcPathInfo()
        {
            strConfigPath = string.Empty;
            strDRPlanPath = string.Empty;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Helper class to create path strings to store  business continuance plan copies on storage systems
    /// and to parse business continuance plan copy locations to retrieve flow description
    /// </summary>
    public class SMBCPlanHelper
    {
        /// <summary>
        /// Joins app name, source host, destination host and plan name in a plan file name, so none
        /// of those parts may contain '#' or Initialize misreads the fields.
        /// </summary>
        private static string _Separator = "#";
        /// <summary>
        /// Share name on every host; GetBCShare, GetBCPlanPaths, GetBCPaths and Initialize all
        /// build or parse paths with it.
        /// </summary>
        private static string _BC_SHARE_NAME = "SMEBCFolder";
        /// <summary>
        /// Initialize strips exactly this many characters from the end, so the path must end in
        /// ".xml".
        /// </summary>
        private static string _EXT = ".xml";
        static string _CONFIG = ".smeconfig";
        private string m_strPath = null;
        private string m_strAppName = null;
        private string m_strHostSource = null;
        private string m_strHostDestination = null;
        private string m_strPlanName = null;

        /// <summary>
        /// Throws SMException if the path does not follow the share and file name layout built by
        /// GetBCPaths.
        /// </summary>
        public SMBCPlanHelper(string strHost, string strPath)
        {
            Initialize(strHost, strPath);
        }

        /// <summary>
        /// Initializes the helper object with the host machine on which the DR Plan file resides 
        /// and the physical path of the DR plan file.
        /// </summary>
        /// <param name="strHost">The host on which the DR plan file resides</param>
        /// <param name="strPath">The physical path of the DR plan file</param>
        /// <throws>SMException</throws>
        public void Initialize(string strHost, string strPath)
        {
            SMException smEx = null;
            string strPlanInfo = null;
            string[] strPaths = null;
            SMException ex = null;
            Exception exec = null;

            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanHelper::Initialize" + " - Begin");

                // Fields are cleared first so a failed call leaves empty strings rather than
                // values from an earlier path.
                m_strPath = string.Empty;
                m_strAppName = string.Empty;
                m_strHostSource = string.Empty;
                m_strHostDestination = string.Empty;
                m_strPlanName = string.Empty;

                if (!SMSTR.Valid(strHost))                
                {
                    throw new SMException("SMBCPlanHelper:The host name specified is empty.");
                }
                if (!SMSTR.Valid(strPath))
                {
                    throw new SMException("SMBCPlanHelper:The Business Continuance plan path specified is empty.");
                }
                m_strPath = strPath;
                // The path must start with exactly "\\host\SMEBCFolder\" for this host. For host
                // "H1", the prefix is 15 characters and is cut off unchecked.
                string strtemp = @"\\" + strHost + @"\" + _BC_SHARE_NAME + @"\";
                int len = strtemp.Length;
                // Example: "\\H1\SMEBCFolder\App#S#D#Plan.xml" gives "App#S#D#Plan". A path
                // shorter than prefix plus extension throws, and that error is wrapped by the
                // general catch.
                strPlanInfo = strPath.Substring(len, strPath.Length - len - _EXT.Length);
                if (!SMSTR.Valid(strPlanInfo))
                {
                    throw new SMException("SMBCPlanHelper:The Business Continuance plan path format is invalid.\n" +
                                            "Path: " + strPath);
                }
                // Extra '#' fields beyond four are ignored; a plan name that contains '#' is cut
                // at its first '#'.
                strPaths = strPlanInfo.Split(_Separator.ToCharArray());
                if ((null == strPaths) || (strPaths.Length < 4))
                {
                    throw new SMException("SMBCPlanHelper:The Business Continuance plan path format is invalid.\n" +
                                            "Path: " + strPath);
                }
                // Field order must match the file name order built in GetBCPlanPaths and
                // GetBCPaths.
                m_strAppName = strPaths[0];
                m_strHostSource = strPaths[1];
                m_strHostDestination = strPaths[2];
                m_strPlanName = strPaths[3];
            }
            catch (SMException ssme)
            {
                ex = ssme;
                // SMException from the validation checks is rethrown without being logged; only
                // other exceptions are reported.
                throw ex;
            }
            catch (Exception exc)
            {
                exec = exc;
                smEx = new SMException(exec, "An Error occurred while initializing the Plan Helper");
                SMLogMgr.ReportandLog(smEx);
                throw smEx;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanHelper::Initialize" + " - End");

            }
        }

        /// <summary>
        /// This method returns the list of paths where the business continuance plan will be stored. 
        /// The paths are generated from the host name, share name and flow name 
        /// </summary>
        /// <param name="bcPlan">The business continuance plan</param>
        /// <returns>The paths as a list of strings</returns>
        public static List<string> GetBCPlanPaths(SMBCPlan bcPlan)
        {
            string strSourceHost = null;
            string strDestinationHost = null;
            string strPlanFileName = null;
            List<string> saPaths = null;
            List<string> saTempHostInfo  = null;
            string strPath = null;
            SMException smEx = null;
            Exception ex = null;

            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanHelper::GetBCPlanPaths" + " - Begin");

                saPaths = new List<string>();
                if (null == bcPlan)
                {
                    return saPaths;
                }

                // Assumes at least two sites, with site 0 as source and site 1 as destination.
                // Fewer sites fail here and are rethrown as SMException.
                strSourceHost = bcPlan.smSites[0].host.strName;
                strDestinationHost = bcPlan.smSites[1].host.strName;
                strPlanFileName = bcPlan.strAppName + _Separator + strSourceHost + _Separator +
                                  strDestinationHost + _Separator + bcPlan.strPlan + _EXT;

                saTempHostInfo = new List<string>();

                for (int x = 0; x < bcPlan.smSites.Count; x++)
                {
                    // A standalone cluster with known nodes gets one copy per node; any other host
                    // gets one copy on its own name.
                    if ((bcPlan.smSites[x].host.eHostType == SMHostType.Cluster) &&
                        (bcPlan.smSites[x].host.hostData != null) &&
                        (bcPlan.smSites[x].host.hostData.lstNodes != null) &&
                        (bcPlan.smSites[x].host.hostData.lstNodes.Count > 0))
                    {
                        saTempHostInfo.AddRange(bcPlan.smSites[x].host.hostData.lstNodes);
                    }
                    else
                    {
                        saTempHostInfo.Add(bcPlan.smSites[x].host.strName);
                    }
                }
                // Duplicate host names produce duplicate paths, because no de-duplication is done.
                for (int x = 0; x < saTempHostInfo.Count; x++)
                {
                    strPath = @"\\" + saTempHostInfo[x] +
                        @"\" + _BC_SHARE_NAME +
                        @"\" + strPlanFileName;
                    saPaths.Add(strPath);
                }
                return saPaths;
            }
            catch (Exception exc)
            {
                ex = exc;
                smEx = new SMException(ex);
                smEx.Message = "The retrieval of paths to store the Business Continuance Plan failed.\n" + ex.Message;
                smEx.Description = "The retrieval of paths to store the Business Continuance Plan from the input Plan failed.";
                smEx.Resolution = "Please check the validity of the Business Continuance Plan";
                throw smEx;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanHelper::GetBCPlanPaths" + " - End");

            }
        }

        /// <summary>
        /// This method returns the list of paths where the business continuance plan will be stored. 
        /// The paths are generated from the host name, share name and flow name 
        /// </summary>
        /// <param name="bcPlan">The business continuance plan</param>
        /// <returns>The paths as a list of SMBcPathInfo</returns>
        public static List<SMBcPathInfo> GetBCPaths(SMBCPlan bcPlan)
        {
            string strSourceHost = null;
            string strDestinationHost = null;
            string strPlanFileName = null;
            string strConfigFileName = null;
            List<SMBcPathInfo> saPaths = null;
            List<string> saTempHostInfo= null;
            SMException smEx = null;
            Exception ex = null;

            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanHelper::GetBCPaths" + " - Begin");

                saPaths = new List<SMBcPathInfo>();
                if (null == bcPlan)
                {
                    return saPaths;
                }

                // Same naming rule as GetBCPlanPaths, so Initialize can parse files from either
                // method.
                strSourceHost = bcPlan.smSites[0].host.strName;
                strDestinationHost = bcPlan.smSites[1].host.strName;
                strPlanFileName = bcPlan.strAppName + _Separator + strSourceHost + _Separator +
                                  strDestinationHost + _Separator + bcPlan.strPlan + _EXT;
                strConfigFileName = bcPlan.strAppName + _Separator + strSourceHost + _Separator +
                                    strDestinationHost + _Separator + bcPlan.strPlan + _CONFIG;

                saTempHostInfo = new List<string>();

                for (int x = 0; x < bcPlan.smSites.Count; x++)
                {
                    //Check for valid host types
                    if ((true == (bcPlan.smSites[x].host.eHostType != SMHostType.StandAlone)) &&
                        (bcPlan.smSites[x].host.hostData != null) &&
                        (bcPlan.smSites[x].host.hostData.lstNodes != null) &&
                        (bcPlan.smSites[x].host.hostData.lstNodes.Count > 0))
                    {
                        //The host is not a single server, so the list should hold all its node names
                        saTempHostInfo.AddRange(bcPlan.smSites[x].host.hostData.lstNodes);
                    }
                    else
                    {
                        saTempHostInfo.Add(bcPlan.smSites[x].host.strName);
                    }

                    // For a storage-only failover plan, only the first site's hosts are listed, so
                    // copies stay on the source site.
                    if (SMBCPlan.IsStorageOnlyFailover(bcPlan))
                    {
                        SMLogMgr.Log("It is a storage only failover plan.Both the sites need not be checked");
                        break;
                    }
                }
                for (int x = 0; x < saTempHostInfo.Count; x++)
                {
                    SMBcPathInfo info = new SMBcPathInfo();
                    info.strDRPlanPath = @"\\" + saTempHostInfo[x] +
                                    @"\" + _BC_SHARE_NAME +
                                    @"\" + strPlanFileName;
                    // The config file sits beside the plan file and shares its base name.
                    info.strConfigPath = @"\\" + saTempHostInfo[x] +
                                         @"\" + _BC_SHARE_NAME +
                                         @"\" + strConfigFileName;
                    saPaths.Add(info);
                }
                return saPaths;
            }
            catch (Exception exc)
            {
                ex = exc;
                smEx = new SMException(ex);
                smEx.Message = "The retrieval of paths to store the Business Continuance Plan failed.\n" + ex.Message;
                smEx.Description = "The retrieval of paths to store the Business Continuance Plan from the input Plan failed.";
                smEx.Resolution = "Please check the validity of the Business Continuance Plan";
                throw smEx;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMBCPlanHelper::GetBCPaths" + " - End");

            }

        }

        /// <summary>
        /// Return the UNC path configured to store the Business Continuance plan copies
        /// </summary>
        /// <returns></returns>
        public static string GetBCShare()
        {
            string strPath = null;
            // Local machine's share; GetBCPlans lists plans only from this location.
            strPath = @"\\" + System.Environment.MachineName + @"\" + GetBCShareName();
            return strPath;
        }
        
        /// <summary>
        /// Returns the Business Continuance plan share name
        /// </summary>
        /// <returns>Share Name</returns>
        public static string GetBCShareName()
        {
            string strName = _BC_SHARE_NAME;
            return strName;
        }
        /// <summary>
        /// Returns the application name stored in the particular plan copy 
        /// </summary>
        /// <returns></returns>
        public string AppName()
        {
            return m_strAppName;
        }
        /// <summary>
        /// Returns the source host name stored in the particular plan copy 
        /// </summary>
        /// <returns></returns>
        public string SourceHost()
        {
            return m_strHostSource;
        }
        /// <summary>
        /// Returns the destinationl host name stored in the particular plan copy 
        /// </summary>
        /// <returns></returns>
        public string DestinationHost()
        {
            return m_strHostDestination;
        }
        /// <summary>
        /// Returns the flow name stored in the particular plan copy 
        /// </summary>
        /// <returns></returns>
        public string BCPlanName()
        {
            return m_strPlanName;
        }
    }
}
