/*
 * Keeps UI configuration in two stores: DWORD and string values under CLIENT_KEY in the local
 * machine's registry, and a per-server table in an XML file beside the calling assembly, loaded
 * into the shared configStore DataSet. InitializeCfgXml must run first. It loads the file, makes
 * sure the local host has a row (cloned from the %INIT% template row when missing) and sets bInit,
 * which the XML-backed Ex setters and getters check before they touch configStore. Rows are
 * matched by the ConnectedExchServer column, compared case-insensitively, and every XML setter
 * rewrites the whole file after a change. Failures are shown in message boxes rather than thrown,
 * and the registry getters fall back to defaults or null.
 */
using System;
using Microsoft.Win32;
using System.Text;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using SMEStrings;

namespace SMEUICommon
{
	public static class SMConfig
	{
        public static string COMPANY_KEY = "Sample Vendor";
        /// <summary>
        /// Registry paths here are relative to HKLM. SetIBMBrand reassigns SERVER_KEY, CLIENT_KEY
        /// and SME_KEY, so any read made before that call uses the first values.
        /// </summary>
        public static string SERVER_KEY = "SOFTWARE\\Sample Vendor\\SnapManager for Exchange\\Server";
     
        public static string CLIENT_KEY = "SOFTWARE\\Sample Vendor\\SnapManager for Exchange\\Client";
        public static string SME_KEY    = "SOFTWARE\\Sample Vendor\\SnapManager for Exchange";

		public static string CLIENT_NOWARN_PARTIAL_MIRROR = "NoWarnOnPartialSnapMirror";
        

		/// <summary>
		/// Initialize copies the CLIENT_KEY value current at that call, so a later brand switch
		/// does not change it.
		/// </summary>
		private static string m_strBaseKey;

		static public string   COMPANYNAME  = "Sample Vendor, Inc.\0"; //for registration
		static public string   WEB_PAGE     = "http://www.vendor.example";
		static public string   NOW_WEB_PAGE = "http://now.vendor.example.";
        static public string   MAINFRAME_SD_ERR = "http://now.vendor.example/NOW/knowledge/docs/olio/guides/snapmanager_snapdrive_compatibility";

        /// <summary>
        /// Set true when InitializeCfgXml or AddServer finds or adds a row, and false when either
        /// one fails. SetCfgSettingEx, GetCfgSettingEx and GetDWORDCfgSettingEx refuse to run while
        /// it is false.
        /// </summary>
        static public bool bInit = false;
        /// <summary>
        /// File name only; GetRegDataFile joins it to the directory of the calling assembly.
        /// </summary>
        static public string CONFIG = "sme_config.xml";
		/// <summary>
		/// Shared by every XML-backed method, which use only Tables[0]: one row per server, and
		/// rows added here hold the server name in columns 0 and 1.
		/// </summary>
		static public DataSet configStore = new DataSet();
        /// <summary>
        /// Name of the registry value under SME_KEY that GetSMEVersion returns.
        /// </summary>
        static public string _FileVersion = "FileVersion";

        /// <summary>
        /// Switch the registry keys to the alternate brand location.
        /// </summary>
        public static void SetIBMBrand()
        {

            // COMPANY_KEY and the web strings keep their values. Call this before Initialize so
            // that m_strBaseKey picks up the new client key.
            SERVER_KEY = "SOFTWARE\\IBM\\SnapManager for Exchange\\Server";

            CLIENT_KEY = "SOFTWARE\\IBM\\SnapManager for Exchange\\Client";
            SME_KEY    = "SOFTWARE\\IBM\\SnapManager for Exchange";

          
        }

        public static string GetRegDataFile()
        {
            string strFullPathName;
            string strDirName;

            // CodeBase is a URI rather than a plain path, so the directory and file name are
            // joined first and the URI prefix is cut afterward. GetCallingAssembly names the
            // assembly whose code called this method, so the file is looked for beside that
            // assembly.
            string curDir = Assembly.GetCallingAssembly().CodeBase;
            strDirName = Path.GetDirectoryName(curDir);

            strFullPathName = Path.Combine(strDirName, CONFIG);
            // Drops as many leading characters as SMEKeyStrings.URI_FORMAT holds, leaving a local
            // path that ReadXml and WriteXml can open.
            strFullPathName = strFullPathName.Substring(SMEKeyStrings.URI_FORMAT.Length);

            return (strFullPathName);
        }

        /// <summary>
        /// Set m_strBaseKey 
        /// </summary>
        public static void Initialize()
        {
         
            m_strBaseKey = CLIENT_KEY;
        }

        /// <summary>
        /// Initialize the configuration store from the local xml file.
        /// </summary>
        public static void InitializeCfgXml()
        {
            
            try
            {
                string strFullPathName;

                strFullPathName = GetRegDataFile();

                // A missing or malformed file throws into the catch below, which shows an error
                // and sets bInit to false.
                configStore.ReadXml(strFullPathName);
                

                // Check to see if ConfigStore already has an entry for the local system.
                // If not, create it from the default entry.
                // Need to go through the whole file
                bool bGotThis = false;
                object[] dataInit = null;
 
                // The scan does not stop on a match, because it both checks for the local host and
                // remembers the %INIT% template row. If several rows are %INIT%, the last one is
                // kept.
                for( int i=0; i<configStore.Tables[0].Rows.Count; i++ ) 
                {
                   
                    string str = configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
                   
					// An empty ConnectedExchServer cell reads as DBNull, which the as cast turns
					// into null. That ends initialization with an error message and leaves bInit
					// unchanged.
					if( str == null ) 
					{
                        // Inform user and just exit 
                        MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_37"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"),MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
					}
                    
                    // Names are compared in lower case, so a row holding srv01 matches a host
                    // named SRV01.
                    if(str.ToLower() == System.Net.Dns.GetHostName().ToLower())
                    {
                        bGotThis = true;
                     
                    }

                    if (str == "%INIT%")
                    {
                        dataInit = configStore.Tables[0].Rows[i].ItemArray;
                    }

                    
                };

                // When the host already has a row, the file is not rewritten.
                if (bGotThis==true)
                {
                    bInit = true;
                    return; //no anything updated, just return.
                }

                // Example: host SRV01 with rows %INIT% and srv02 gets a new row whose first two
                // columns are srv01 and whose other columns come from the %INIT% row, and then the
                // file is rewritten. If no %INIT% row exists, dataInit is still null, the
                // assignment below throws, and the catch reports the error.
                string szServer = System.Net.Dns.GetHostName().ToLower();

                dataInit[0] = szServer;
                dataInit[1] = szServer;

                configStore.Tables[0].Rows.Add(dataInit);
                configStore.WriteXml(strFullPathName);
               
                bInit = true;
				return;
			}
			catch (System.Exception /*e*/)   
			{
                MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_37"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				bInit = false;
			}
        }//InitializeCfgXml

        // Add a new server with the initial value from the %INIT% entry
        public static void AddServer( string szServer )
        {
            // Needs configStore already loaded by InitializeCfgXml. Otherwise Tables[0] throws,
            // and the catch shows the error and clears bInit.
            try
            {
                bool bGotThis = false;
                object[] dataInit = null;

                for (int i = 0; i < configStore.Tables[0].Rows.Count; i++)
                {
                    string str = configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
                   
                    if (str == null)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_37"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    if (str.ToLower() == szServer.ToLower())
                    {
                        bGotThis = true;

                    }

                    if (str == "%INIT%")
                    {
                        dataInit = configStore.Tables[0].Rows[i].ItemArray;
                    }


                };

                // An existing row leaves the file untouched but still sets bInit, so adding a
                // known server also re-enables the XML-backed methods after an earlier failure.
                if (bGotThis == true)
                {
                    bInit = true;
                    return;
                }

                // Unlike InitializeCfgXml, the name is stored exactly as passed, without
                // lower-casing. Later lookups still match because they compare in lower case.
                dataInit[0] = szServer;
                dataInit[1] = szServer;
                configStore.Tables[0].Rows.Add(dataInit);
                // AcceptChanges marks the new row unchanged before the whole DataSet is written
                // back to the file.
                configStore.AcceptChanges();
                configStore.WriteXml(GetRegDataFile());

                bInit = true;
                return;
            }
            catch (System.Exception /*e*/)
            {
                MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_37"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                bInit = false;
            }
        }

#region legacyFunctions
		/// <summary>
		/// Writes a DWORD under CLIENT_KEY on the local HKLM; strSvr is used only in the error
		/// text. This needs write access to HKLM. A missing key is created; a failure to open or
		/// create it is shown in a message.
		/// </summary>
		public static void SetCfgSetting(string strSvr,string strValue,uint dataVal)
		{ 
			try
			{
                RegistryKey ReadKey = Registry.LocalMachine;

                // Open the client subkey (created when missing)
                RegistryKey settingsSubKey = ReadKey.CreateSubKey(CLIENT_KEY);

                // Set the new value
                settingsSubKey.SetValue(strValue, dataVal, RegistryValueKind.DWord);

                settingsSubKey.Close();
                ReadKey.Close();
			}
			catch(Exception ex)
			{
				// The template receives strValue as {0}, dataVal as {1} and strSvr as {2}. The
				// exception text is appended to the template before formatting.
				MessageBox.Show(String.Format(StringTable.GetString("SMEUICOMMON_SAVINGTHECLIEN_41") +
                    StringTable.GetString("SMEUICOMMON_DETAILS_1") +
                    ex.Message,
                    strValue, dataVal, strSvr), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK,MessageBoxIcon.Error );
			}
		}//SetCfgSetting


		/// <summary>
		/// Works like the DWORD overload but stores a string value. A null dataVal returns before
		/// the registry is opened, and no message is shown.
		/// </summary>
		public static void SetCfgSetting(string strSvr,string strValue,string dataVal)
		{ 
			try
			{
                if (dataVal == null) return;
                
				RegistryKey ReadKey = Registry.LocalMachine;

				// Open the client subkey (created when missing)
                RegistryKey settingsSubKey = ReadKey.CreateSubKey(CLIENT_KEY);
                
				// Set the new value
				settingsSubKey.SetValue(strValue, dataVal, RegistryValueKind.String );

				settingsSubKey.Close();
				ReadKey.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show(String.Format(StringTable.GetString("SMEUICOMMON_SAVINGTHECLIEN_41") +
                    StringTable.GetString("SMEUICOMMON_DETAILS_2") +
                    ex.Message,
                    strValue, dataVal, strSvr), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK,MessageBoxIcon.Error );
			}
		}


		/// <summary>
		/// Retrieves the product version that is stored in the 
		/// registry on the specified server (this is a UNC name w/o the '\\')
		/// </summary>
		/// <param name="szSvr"></param>
		/// <returns></returns>
		public static string GetSMEVersion(string szSvr)
		{
			string strVal = null;
			RegistryKey LocalMachine = null;
            RegistryKey akey = null;

			// The local host is read through Registry.LocalMachine and any other name through the
			// remote registry. The two names are compared in lower case.
			try
			{
				//Open the local machine of the remote server
				if( szSvr.ToLower() == System.Net.Dns.GetHostName().ToLower() )
				{
					LocalMachine= Registry.LocalMachine;
				}
				else
				{
					LocalMachine = RegistryKey.OpenRemoteBaseKey( RegistryHive.LocalMachine,
										szSvr );
				}

				// Open the product key 
				akey = LocalMachine.OpenSubKey(SME_KEY);

				//get the version information contained by the value string.
				//If an exception occurs, strVal will be null
				Object o = akey.GetValue(_FileVersion);
				// A missing key leaves akey null, so GetValue throws and the method returns null.
				// A value that is not a string also yields null through the as cast.
				if(o != null)
					strVal = o as string;
			}
			catch (System.Exception /*ex*/)
			{
			}
			finally
			{
				if(akey != null)
					akey.Close();
				if(LocalMachine != null)
					LocalMachine.Close();
			}
			return strVal;
		}

        /// <summary>
        /// Reads the local registry only, with null as the fallback.
        /// </summary>
        public static string GetCfgSetting(string szSvr, string strValue)
        {
            return (GetStrCfgSettingEx(szSvr, strValue, null));
        }

		public static string GetStrCfgSettingEx(string szSvr, string strValue, string strDefaultValue)
		{
            // Starts from the default, so a missing key, a missing value or any exception returns
            // it.
            string strVal = strDefaultValue;
			RegistryKey ReadKey = null;
			RegistryKey settingsSubKey = null;
			try
			{
				ReadKey = Registry.LocalMachine;

                settingsSubKey = ReadKey.OpenSubKey(CLIENT_KEY);

                //get the value contained by the value string
                object o = settingsSubKey.GetValue(strValue);
                // A value of another registry type, such as a DWORD, is not null but fails the as
                // cast, so the result becomes null rather than the default.
                if (o != null)
                    strVal = o as string;
			}
			catch (System.Exception /*ex*/)
			{
			}
			finally
			{
				if(settingsSubKey != null)
					settingsSubKey.Close();
				if(ReadKey != null)
					ReadKey.Close();
			}
			return strVal;
		}


        public static uint GetDwordCfgSettingEx(string szSvr, string strValue, uint defaultValue)
        {
            // The default is held as an int to match the unboxed registry value. In the default
            // unchecked context, 4294967295 becomes -1 here and turns back into 4294967295 on
            // return.
            int iVal = (int)defaultValue;
            RegistryKey ReadKey = null;
            RegistryKey settingsSubKey = null;
            try
            {
                ReadKey = Registry.LocalMachine;

                settingsSubKey = ReadKey.OpenSubKey(CLIENT_KEY);

                //get the value contained by the value string
                object o = settingsSubKey.GetValue(strValue);

                // A DWORD comes back boxed as int. A value of any other type makes the cast throw,
                // and the catch leaves iVal at the default set above.
                if (o != null)
                    iVal = (int)o;
                else
                    iVal = (int)defaultValue;
            }
            catch (System.Exception /*ex*/)
            {
            }
            finally
            {
                if (settingsSubKey != null)
                    settingsSubKey.Close();
                if (ReadKey != null)
                    ReadKey.Close();
            }
            return (uint) iVal;
        }

        /// <summary>
        /// Missing or unreadable values read as 0.
        /// </summary>
        public static uint GetDWORDCfgSetting(string szSvr, string strValue)
		{
            return GetDwordCfgSettingEx(szSvr, strValue, 0);
		}//GetDWORDCfgSetting

		public static bool GetBoolCfgSetting(string szSvr, string strValue, bool bDefaultValue)
		{
            // True maps to a default of 1 and false to 0. Any nonzero stored value reads as true,
            // so a stored 2 gives true.
            uint dwDefaultValue = 0;
            if (bDefaultValue == true)
                dwDefaultValue = 1;

            uint dwVal = GetDwordCfgSettingEx(szSvr, strValue, dwDefaultValue);
			
			if(dwVal == 0)
				return false;

			return true;
		}

        /// <summary>
        /// Writes to the XML table, not the registry. It needs InitializeCfgXml or AddServer to
        /// have set bInit.
        /// </summary>
        public static void SetCfgSettingEx(string szSvr, string strValue, uint dataVal)
        {
            try
            {
                if (bInit == false)
                {
                    MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_39"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error );

                    return;
                    
                }
                
                // Every row whose ConnectedExchServer matches szSvr in lower case is updated, and
                // the whole file is rewritten after each match. The value is stored as decimal
                // text, so 30 becomes "30". With no matching row, nothing is written and no
                // message appears. A strValue that names no column makes the assignment throw, and
                // the catch shows the error.
                for (int i = 0; i < configStore.Tables[0].Rows.Count; i++)
                {
                    // Rows before a row with no server name may already have been written when the
                    // loop stops at that row.
                    string str = configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
                    // Stop if there is no ConnectedExchServer field found
                    if (str == null)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_37"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"),MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }


                    // Use the format .Net provided
                    if (str.ToLower() == szSvr.ToLower())
                    {
                        // Replace the value if the serever name and the field are found
                        configStore.Tables[0].Rows[i][strValue] = Convert.ToString( dataVal );
                        configStore.AcceptChanges();
                        configStore.WriteXml(GetRegDataFile());
                    };

                }//for
            }
            catch (Exception)
            {
                MessageBox.Show(String.Format(StringTable.GetString("SMEUICOMMON_SAVINGTOVALU_18"),
                    strValue, szSvr), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }//SetCfgSettingEx


        /// <summary>
        /// Same flow as the uint overload, except that dataVal is stored without conversion.
        /// </summary>
        public static void SetCfgSettingEx(string szSvr, string strValue,string dataVal)
        {
            try
            {
                if (bInit == false)
                {
                    MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_39"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error );

                    return;

                }

                for (int i = 0; i < configStore.Tables[0].Rows.Count; i++)
                {
                    string str = configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
                    // Stop if there is no ConnectedExchServer field found
                    if (str == null)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_37"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }


                    // Use the format .Net provided
                    if (str.ToLower() == szSvr.ToLower())
                    {
                        // Replace the value if the serever name and the field are found
                        configStore.Tables[0].Rows[i][strValue] = dataVal;
                        configStore.AcceptChanges();
                        configStore.WriteXml(GetRegDataFile());
                    };

                }//for
            }
            catch (Exception)
            {
                MessageBox.Show(String.Format(StringTable.GetString("SMEUICOMMON_SAVINGTOVALU_18"), strValue, szSvr),
                    StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }//SetCfgSettingEx


        /// <summary>
        /// Returns null when bInit is false, when no row matches, when the cell is empty, or on
        /// error. If several rows match, the last one wins, because the loop does not stop.
        /// </summary>
        public static string GetCfgSettingEx(string szSvr, string strValue)
        {
            string strSetting = null;
            
            try
            {

                if (bInit == false)
                {
                    MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_39"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return strSetting;

                }

                for (int i = 0; i < configStore.Tables[0].Rows.Count; i++)
                {
                    string str = configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
                    // Stop if there is no ConnectedExchServer field found
                    if (str == null)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_37"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return strSetting;
                    }


                    // Use the format .Net provided
                    if (str.ToLower() == szSvr.ToLower())
                    {
                        // Read the value if the serever name and the field are found
                        Object settingValue = configStore.Tables[0].Rows[i][strValue];
                        // An empty cell comes back as DBNull, which is not null, so the as cast
                        // turns it into null.
                        if (settingValue != null)
                            strSetting = settingValue as string;

                    };
                    
                }//for
            }
            catch (Exception) 
            {
                MessageBox.Show(String.Format(StringTable.GetString("SMEUICOMMON_SAVINGTOVALU_18"), strValue, szSvr), 
                    StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return strSetting;

        }//GetCfgSettingEx

        /// <summary>
        /// Parses the matching row's text as an unsigned decimal, so "45" gives 45. Non-numeric or
        /// negative text makes Convert.ToUInt32 throw. The catch then shows the error and returns
        /// what uSetting held, which is 0 unless an earlier row had matched.
        /// </summary>
        public static uint GetDWORDCfgSettingEx(string szSvr, string strValue)
        {
            uint uSetting = 0;
            string str;

            try
            {
                if (bInit == false)
                {
                    MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_39"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return uSetting;

                }

                for (int i = 0; i < configStore.Tables[0].Rows.Count; i++)
                {
                    string s = configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
                    // Stop if there is no ConnectedExchServer field found
                    if (s == null)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUICOMMON_THESNAPMANAGER_37"), StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return uSetting;
                    }


                    // Use the format .Net provided
                    if (s.ToLower() == szSvr.ToLower())
                    {
                        // Read the value if the serever name and the field are found
                        Object settingValue = configStore.Tables[0].Rows[i][strValue];
                        if (settingValue != null)
                        {
                            // DBNull becomes a null string here, which Convert.ToUInt32 turns into
                            // 0.
                            str = settingValue as string;
                            uSetting = Convert.ToUInt32(str);
                        };
                    }

                }//for
            }
            catch (Exception)
            {
                MessageBox.Show(String.Format(StringTable.GetString("SMEUICOMMON_SAVINGTOVALU_18"), strValue, szSvr), 
                    StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return uSetting;

        }//GetDWORDCfgSettingEx
    }// class SMConfig
#endregion
}//SMEUICommon
