using System;
using System.Collections.Generic;
using System.Text;
using GaldaLor.SnapManager.SMEServices;
using System.Windows.Forms;
using SMEStrings;

namespace SMEUICommon
{ 
    public static class SMECommonHelper
    {
        /// <summary>
        /// This function will check whether Snapvault is enabled on all volumes of the db or not 
        /// </summary>
        public static bool IsSnapvaultEnableOnAllVolumeofDB(SmeStorageGroupInfo sqldb)
        {
            // Wraps the single database in a list so the single and list overloads share one rule.
            List<SmeStorageGroupInfo> dbInfos = new List<SmeStorageGroupInfo>();
            dbInfos.Add(sqldb);
            return IsSnapvaultEnableOnAllVolumeofDB(dbInfos);
        }

        public static bool IsSnapvaultEnableOnAnyVolumeofDB(List<SmeStorageGroupInfo> dbInfo)
        {
            // A null or empty list counts as not vaulted.
            if (dbInfo == null || dbInfo.Count <= 0)
                return false;

            foreach (SmeStorageGroupInfo db in dbInfo)
            {
                // Null entries are skipped, not treated as unprotected.
                if (db != null)
                {
                    // Reads cVolume entries of volumeInfos, so the array must hold at least
                    // cVolume items or indexing throws.
                    for (int i = 0; i < (int)db.cVolume; i++)
                    {
                        if (db.volumeInfos[i].bSnapVaultPrimary == true)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This function will check whether Snapvault is enabled on all volumes of the databases or not 
        /// </summary>
        public static bool IsSnapvaultEnableOnAllVolumeofDB(List<SmeStorageGroupInfo> dbInfo)
        {
            // A null or empty list returns false here, so an empty input is never "all vaulted".
            if (dbInfo == null || dbInfo.Count <= 0)
                return false;

            // Null entries and databases with zero volumes are skipped, so a list holding only
            // those returns true.
            foreach (SmeStorageGroupInfo db in dbInfo)
            {
                if (db != null)
                {
                    for (int i = 0; i < (int)db.cVolume; i++)
                    {
                        // One volume that is not a vault primary makes the whole result false.
                        if (db.volumeInfos[i].bSnapVaultPrimary == false)
                            return false;
                    }
                }
            }

            return true;
        }

        public static bool IsDataSetEnabledOnAnyDatabase(List<SmeStorageGroupInfo> dbInfo)
        {
            // Any failure while reading the list is shown to the user in a message box and
            // reported as false.
            try
            {
                if (dbInfo == null || dbInfo.Count <= 0)
                    return false;

                foreach (SmeStorageGroupInfo db in dbInfo)
                {
                    if (db != null)
                    {
                        if (db.bDataSetEnabled == true)
                            return true;
                    }
                }
            }

            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1646") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_28") + ex.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return false;
        }

        /// <summary>
        /// This function will check whether Snapvault is enabled on any volume of the db or not 
        /// </summary>
        public static bool IsSnapvaultEnableOnAnyVolumeofDB(SmeStorageGroupInfo sqldb)
        {
            // Wraps the single database so it follows the list rule; a null database yields false.
            List<SmeStorageGroupInfo> dbInfos = new List<SmeStorageGroupInfo>();
            dbInfos.Add(sqldb);
            return IsSnapvaultEnableOnAnyVolumeofDB(dbInfos);
        }

        /// <summary>
        /// The LDAP path of a directory object. Without the app setting "LdapServer" the path is
        /// serverless (LDAP://rootDSE, LDAP://DN): the directory of this machine's domain. With it
        /// ("host" or "host:port") the path names that server, and its root DSE is the entry with the
        /// empty DN, as Mono's DirectoryEntry reads no "rootDSE" alias.
        /// </summary>
        public static string GetLdapPath(string strDN)
        {
            string strServer = null;
            try
            {
                strServer = System.Configuration.ConfigurationManager.AppSettings["LdapServer"];
            }
            catch (System.Configuration.ConfigurationErrorsException)
            {
            }
            if (string.IsNullOrEmpty(strServer))
            {
                return @"LDAP://" + strDN;
            }
            return @"LDAP://" + strServer + "/" + ("rootDSE" == strDN ? string.Empty : strDN);
        }
    } 

}
