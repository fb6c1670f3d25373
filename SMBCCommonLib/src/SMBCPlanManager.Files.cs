using System;
using System.IO;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    public partial class SMBCPlanManager
    {
        /// <summary>
        /// Deletes one copy of a plan: its plan file and its config file. Missing files count as
        /// deleted; false when a file could not be deleted.
        /// </summary>
        static bool DeletePlanFiles(SMBcPathInfo info)
        {
            bool bOk = true;
            foreach (string strFile in new string[] { info.strDRPlanPath, info.strConfigPath })
            {
                if (string.IsNullOrEmpty(strFile))
                    continue;
                try
                {
                    if (File.Exists(strFile))
                    {
                        File.Delete(strFile);
                        SMLogMgr.Log("Deleted: " + strFile);
                    }
                }
                catch (Exception ex)
                {
                    SMLogMgr.Log("An Error occurred while deleting " + strFile + ": " + ex.Message);
                    bOk = false;
                }
            }
            return bOk;
        }
    }
}
