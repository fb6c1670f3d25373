/*
 * Edits an application's configuration file and a directory's access control list on behalf of a
 * caller. The two app-setting methods open the configuration of the executable at strAppPath and
 * each handles a pair of keys in one load. The update path can first copy the file aside, and then
 * it writes back only the modified settings. SetDirectoryFullAccess checks that the directory
 * exists before handing off to AddDirectorySecurity, which grants an inheritable rule. The class
 * holds no state, so its disposal methods do no work.
 */
using System;
using System.Management.Automation.Runspaces;
using System.DirectoryServices;

using System.Configuration;
using System.IO;
using System.Xml.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

using System.Runtime.ExceptionServices;

namespace GalviVio
{
    public class CSmeManageLib : IDisposable
    {
        public CSmeManageLib()
        {
        }

        private void DisposeCSmeManageLib()
        {
        }

        /// <summary>
        /// Reads both keys from a single load of the file. A missing key sets its ref output to
        /// null instead of throwing, and every call that completes returns true.
        /// </summary>
        public bool GetSpecifiedAppSettingValue(string strAppPath, string strSetting,
                                                ref string strValue,
                                                string strSetting2,
                                                ref string strValue2)
        {

            // OpenExeConfiguration takes the executable's path and opens its companion file. For
            // example, app.exe opens app.exe.config.
            System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(strAppPath);
            AppSettingsSection appSettings = (AppSettingsSection)cfg.GetSection("appSettings");

            KeyValueConfigurationElement entry;
            entry = appSettings.Settings[strSetting];
            if (entry == null)
            {
                strValue = null;
            }
            else
            {
                strValue = entry.Value.ToString();
            }
            entry = appSettings.Settings[strSetting2];
            if (entry == null)
            {
                strValue2 = null;
            }
            else
            {
                strValue2 = entry.Value.ToString();
            }

            return true;
        }

        /// <summary>
        /// Passing null as a new value leaves that key untouched, so passing null for one pair
        /// updates only the other. A non-null value is added when its key is absent and overwrites
        /// the existing value when present.
        /// </summary>
        public bool UpdateSpecifiedAppSettingValue(string strAppPath, string strSetting,
                                                   string strNewValue,
                                                   string strSetting2,
                                                   string strNewValue2,
                                                   bool bMakeCopy)
        {
            System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(strAppPath);

            if (bMakeCopy)
            {
                string strOriginalFile = cfg.FilePath.ToString();
                // The backup is written next to the original, so app.exe.config is copied to
                // app.exe.config.backup. The overwrite flag on File.Copy replaces any earlier
                // backup.
                string strBackup = strOriginalFile + ".backup";

                File.Copy(strOriginalFile, strBackup, true);
            }

            AppSettingsSection appSettings = (AppSettingsSection)cfg.GetSection("appSettings");



            if (strNewValue != null)
            {
                if (appSettings.Settings[strSetting] == null)


                {
                    appSettings.Settings.Add(strSetting, strNewValue);
                }
                else
                {
                    appSettings.Settings[strSetting].Value = strNewValue;
                }
            }

            if (strNewValue2 != null)
            {
                if (appSettings.Settings[strSetting2] == null)
                {
                    appSettings.Settings.Add(strSetting2, strNewValue2);
                }
                else
                {
                    appSettings.Settings[strSetting2].Value = strNewValue2;
                }
            }

            // Nothing is written to disk before this call. Modified mode saves only the settings
            // that changed.
            cfg.Save(ConfigurationSaveMode.Modified);
            return true;
        }

        /// <summary>
        /// Returns false without changing anything when the directory is missing. Otherwise it
        /// grants FullControl to the account, and subfolders and files inherit that grant.
        /// </summary>
        public bool SetDirectoryFullAccess(string directoryName, string accountName)
        {
            if (!Directory.Exists(directoryName))
            {
                return false;
            }
            AddDirectorySecurity(directoryName, accountName,FileSystemRights.FullControl,AccessControlType.Allow);
            return true;
        }

        private void DisposeSigletonObject()
        {
        }

        /// <summary>
        /// Removes the rules that match the account, the rights and the allow or deny type, then
        /// writes the changed ACL back to the directory.
        /// </summary>
        protected void RemoveDirectorySecurity(string directoryName, string account, FileSystemRights rights, AccessControlType controlType)
        {
            // Get a DirectorySecurity object that represents the 
            // current security settings.
            DirectoryInfo dInfo = new DirectoryInfo(directoryName);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();

            dSecurity.RemoveAccessRule(new FileSystemAccessRule(account, rights, controlType));

            dInfo.SetAccessControl(dSecurity);
        }

        protected void AddDirectorySecurity(string directoryName, string account, FileSystemRights rights, AccessControlType controlType)
        {
            // Get a DirectorySecurity object that represents the 
            // current security settings.
            DirectoryInfo dInfo = new DirectoryInfo(directoryName);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
			
			
            // The comparison ignores case, so "network service" also takes this path.
            if (string.Compare(account,"NETWORK SERVICE",true) == 0)
            {
				// The built-in account is resolved from its well-known SID, so the NTAccount
				// carries the name the local system uses for it rather than the literal string the
				// caller passed.
				SecurityIdentifier nsidentity = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
				NTAccount nsResolve = nsidentity.Translate(typeof(NTAccount)) as NTAccount;
				// ContainerInherit with ObjectInherit and PropagationFlags.None makes the rule
				// apply to the directory, its subdirectories and its files at every depth.
				dSecurity.AddAccessRule(new FileSystemAccessRule(nsResolve, rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));
		    }
			else
			{
                dSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));
		    }

		    // Set the new access settings.
            dInfo.SetAccessControl(dSecurity);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool bDisposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

   
}
