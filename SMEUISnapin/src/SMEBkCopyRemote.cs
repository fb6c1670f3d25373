using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMEStrings;
using GaldaLor.SnapManager.SMEServices;   // SmeExchangeInfo


namespace SMEUISnapin
{

    /// <summary>
    /// Helpers shared by the reseed wizard and the settings pages. They keep the copy backup host
    /// selection, the retention settings and the related warnings in one place, so every page reads
    /// and writes them the same way.
    /// </summary>
    class SMEBkCopyRemote
    {
        /// <summary>
        /// Counts only the hosts marked true. Example: {A:true, B:false, C:true} gives 2.
        /// </summary>
        public static uint CountSelectedHosts(Dictionary<string, bool> lstCopyBkHosts)
        {
            uint k;

            k = 0;
            foreach (System.Collections.Generic.KeyValuePair<string, bool> kvp in lstCopyBkHosts)
            {
                if (kvp.Value)
                    k++;
            }
            return k;
        }

        /// <summary>
        /// sets bCopyBackupEnabled and bCopyBackupServersEnabled
        /// you should update the checkbox after this
        /// </summary>
        /// <param name="bCopyBackupEnabled">if true, DAG or CCR detected with more than one node
        /// </param>
        /// <param name="bCopyBackupServersEnabled">if set to false by caller, then overwrites.</param>
        public static void IntializeCopyBkHosts(ref Dictionary<string, bool> lstCopyBkHosts, 
                                                ref bool bCopyBackupEnabled,
                                                ref bool bCopyBackupServersEnabled, SMEAgent Agent)
        {
            // A new dictionary is always assigned, so the caller's previous selection is discarded
            // even when no cluster is detected.
            lstCopyBkHosts = new System.Collections.Generic.Dictionary<string, bool>();
            // default values
            bCopyBackupEnabled = false;
            bCopyBackupServersEnabled = false;

            // base the values of bCopyBackupServersEnabled and bCopyBackupEnabled
            if (Agent.m_Data.m_bIsCCR || Agent.m_Data.m_bDAG)
            {
                // For CCR every node is added as selected and the server list stays disabled, so
                // the user cannot change the targets.
                if (Agent.m_Data.m_bIsCCR) // in new ccr configuration, targets are always other nodes
                {
                    // Without a passive node, CCR leaves copy backup disabled and the host list
                    // empty.
                    if (String.IsNullOrEmpty(Agent.m_Data.m_strCCRPassiveNode))
                        return;
                    // A single-node cluster has no other node to copy to, so both flags stay false
                    // and the list stays empty.
                    if (Agent.m_ClusterData != null && Agent.m_ClusterData.m_lstNodes != null)
                        if (Agent.m_ClusterData.m_lstNodes.Count > 1)
                        {
                            foreach (string strNode in Agent.m_ClusterData.m_lstNodes)
                            {
                                lstCopyBkHosts.Add(strNode, true);
                                bCopyBackupEnabled = true;
                            }
                        }
                    bCopyBackupServersEnabled = false;
                }
                else // DAG
                {
                    if (Agent.m_ClusterData != null && Agent.m_ClusterData.m_lstNodes != null)
                        if (Agent.m_ClusterData.m_lstNodes.Count > 1)
                        {
                            Dictionary<string, bool> lstRegKeyNodes;
                            bool bSelectedByDefault;
                            lstRegKeyNodes = new Dictionary<string, bool>();
                            // When no saved host list exists, every node starts selected. When one
                            // exists, every node starts unselected and only the saved names are
                            // switched on below.
                            bSelectedByDefault = !LoadRegistryCopyBkHosts(ref lstRegKeyNodes, Agent.m_strServer);
                            // lstRegKeyNodes is empty if not set

                            foreach (string strNode in Agent.m_ClusterData.m_lstNodes)
                            {
                                // Add throws on a duplicate node name, so the node list is
                                // expected to hold each name once.
                                lstCopyBkHosts.Add(strNode, bSelectedByDefault);
                                bCopyBackupEnabled = true;
                                bCopyBackupServersEnabled = true;
                            }
                            foreach (System.Collections.Generic.KeyValuePair<string, bool> kvp in lstRegKeyNodes)
                            {
                                // Saved names that are no longer cluster nodes are ignored, so a
                                // stale setting cannot add a host. The lookup is case-sensitive,
                                // as in the default Dictionary comparer.
                                if (lstCopyBkHosts.ContainsKey(kvp.Key))
                                    lstCopyBkHosts[kvp.Key] = true; // overwrites with true
                            }
                        }

                    // lstCopyBkHosts is set
                    // sets bCopyBackupEnabled and bCopyBackupServersEnabled
                } // DAG
            } // detects DAG or CCR - else not DAG or CCR

            // now bCopyBackupServersEnabled and bCopyBackupEnabled is correctly calculated (using registry key)
            // you should update the checkbox after this
        }

        /// <summary>
        /// Runs the flag calculation, then shows the selected hosts in the text box. The text is
        /// cleared first, so stale names never remain.
        /// </summary>
        public static void IntializeCopyBkHosts(ref Dictionary<string, bool> lstCopyBkHosts,
                                                ref bool bCopyBackupEnabled,
                                                ref bool bCopyBackupServersEnabled,
                                                ref System.Windows.Forms.TextBox txboxCopyBackupServers,
                                                SMEAgent Agent)
        {
            IntializeCopyBkHosts(ref lstCopyBkHosts, ref bCopyBackupEnabled, ref bCopyBackupServersEnabled, Agent);

            txboxCopyBackupServers.Text = String.Empty;
            if (bCopyBackupEnabled)
            {
                FillCopyBkHostsTextBox(ref txboxCopyBackupServers, lstCopyBkHosts);
            }
            // When the server list cannot be edited (CCR, or no cluster), the hosts are still
            // shown above but the list is dropped, so no explicit host list reaches the backup.
            if (!bCopyBackupServersEnabled)
                lstCopyBkHosts = new System.Collections.Generic.Dictionary<string, bool>();
        }

        /// <summary>
        /// Joins the selected host names with commas in dictionary enumeration order. Example:
        /// {A:true, B:false, C:true} gives "A,C". Returns false when nothing is selected, including
        /// for a null or empty list.
        /// </summary>
        public static bool BuildCopyBkHosts(ref string strCopyBkHosts, Dictionary<string, bool> lstCopyBkHosts)
        {
            strCopyBkHosts = String.Empty;
            if (lstCopyBkHosts != null && 0 < lstCopyBkHosts.Count)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, bool> kvp in lstCopyBkHosts)
                {
                    if (kvp.Value)
                    {
                        if (!String.IsNullOrEmpty(strCopyBkHosts))
                            strCopyBkHosts += ",";
                        strCopyBkHosts += kvp.Key;
                    }
                }
            }
            return !String.IsNullOrEmpty(strCopyBkHosts);
        }

        public static void FillCopyBkHostsTextBox(ref System.Windows.Forms.TextBox txboxCopybBackupServers,
                                                  Dictionary<string, bool> lstCopyBkHosts)
        {
            string strHosts;

            strHosts = String.Empty;
            // The text box is left unchanged when no host is selected.
            if (BuildCopyBkHosts(ref strHosts, lstCopyBkHosts))
                txboxCopybBackupServers.Text = strHosts;
        }

        // initialize from 1 to FILER_MAX_SNAPSHOT
        public static void InitializeSnapshotLimitedComboBox(ref System.Windows.Forms.ComboBox combox)
        {
            // The items are strings "1" through FILER_MAX_SNAPSHOT, so callers select them by
            // their string form.
            String strnum;
            combox.Items.Clear();
            for (int i = 1;
                i <= SMEUICommon.SMEKeyStrings.FILER_MAX_SNAPSHOT; i++)
            {
                strnum = System.Convert.ToString(i);
                combox.Items.Add(strnum);
            }
            // "1" is the initial selection. Callers that load saved values overwrite it
            // afterwards.
            combox.SelectedItem = "1";
        }

        /// <summary>
        /// works for exchange because CLIENT_CPBK is in exchange
        /// 
        /// DelOlder => value greater than 0
        /// DelExcess => integer from 1 to FILER_MAX_SNAPSHOT
        /// </summary>
        /// <param name="strDelExcess"></param>
        /// <param name="strDelOlder"></param>
        /// <param name="delOptionTypePrev"></param>
        public static void GetCfgDeleteRetention(out string strDelExcess, out string strDelOlder,
                                out uint delOptionTypePrev,
                                string strCfgServer, bool bCopyBackup)
        {
            // default value
            strDelExcess = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_EXCS_DEFAULT;

            strDelOlder = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT;

            // used by GUI
            // 0 means delete excess, 1 is delete expired
            delOptionTypePrev = 0;

            // The four names are, in order: the excess count, the days key, the fallback days key,
            // and the option type.
            string strname1, strname2,  strname3, strname4;


            // these are the old calls - keep this code for backward compatibility
            strname1 = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY;
            strname2 = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1;
            strname3 = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1;
            strname4 = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2;

            // Copy backups read their own keys. The days key is used for both the primary and the
            // fallback read, so the fallback adds nothing here.
            if (bCopyBackup) 
            {
                // this is the registry call for secondary replication archive
                strname1 = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_EXCS_KEY;
                strname2 = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY;
                strname3 = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY;
                strname4 = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_OTYP_KEY;
            }

            delOptionTypePrev = 0;
            uint cType;
            cType = 0;
            // UInt32.MaxValue serves as the "not found" marker, so an option type is only taken
            // from settings when it was actually stored. Any stored value other than 1 is later
            // treated as delete-excess.
            cType = SMEUICommon.SMConfig.GetDwordCfgSettingEx(strCfgServer, strname4, UInt32.MaxValue);
            // serverKey, keyname to look for, return UInt32.MaxValue or ULONG_MAX or 0xFFFFFFFF if the value does not exist, or the key has an error
            if (cType != UInt32.MaxValue)
            {
                delOptionTypePrev = cType;
            }

            // Restores the defaults so the reads below start from known values.
            strDelExcess = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_EXCS_DEFAULT;
            strDelOlder = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT;

            // delete the exceeded snapshot count
            // if no strDelOlder, delete older value
            int kValue;
            // Assumes the default excess string parses as an integer. A stored count of 0 cannot
            // be told apart from a missing value, so it falls back to the default.
            kValue = System.Convert.ToInt32(strDelExcess);
            cType = SMEUICommon.SMConfig.GetDWORDCfgSetting(strCfgServer, strname1);
            // serverKey, keyname to look for, return 0 if the value does not exist, or the key has an error
            if (cType != 0)
            {
                kValue = (int)cType;
            }


            // create default
            try
            {
                strDelExcess = kValue.ToString();
            }
            catch
            {
            }

            // The primary key wins whenever it exists, even if it holds an empty string. The
            // fallback key is read only when the primary returns null.
            String strVal;
            // string strname3 is for backward compatibility, from when the key was not available
            strVal = SMEUICommon.SMConfig.GetCfgSetting(strCfgServer, strname2);
            // serverKey, keyname to look for, value for the key
            if (strVal != null)
            {
                strDelOlder = strVal;
            }
            else // old key for backward compatibility
            {
                strVal = SMEUICommon.SMConfig.GetCfgSetting(strCfgServer, strname3);
                if (strVal != null)
                {
                    strDelOlder = strVal;
                }
            }
            // make sure it is greater than 0
            try
            {
                // Any value that is not positive falls back to the default day count. A value that
                // fails to parse is kept as-is, because the exception is swallowed.
                double dval;
                dval = System.Convert.ToDouble(strDelOlder);
                if (dval <= 0)
                    strDelOlder = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Numeric form of the stored retention setting. fDelAmt holds a count for delete-excess or
        /// a number of days for delete-older. If parsing fails, the defaults of 8 and delete-excess
        /// remain.
        /// </summary>
        public static void GetCfgDeleteRetention(ref float fDelAmt, ref bool bDelExcessOptionType,
                                            string strCfgServer, bool bCopyBackup)
        {
            // default is to reserve 8 snapshots
            fDelAmt = 8;

            // default option type of display is delExcess
            bDelExcessOptionType = true;

            uint delOptionType;
            String strDelExcess;
            String strDelOlder;
            GetCfgDeleteRetention(out strDelExcess, out strDelOlder, out delOptionType,
                                    strCfgServer, bCopyBackup);

            try
            {
                // Unknown option types fall into the default branch together with 0, so only 1
                // selects delete-older.
                switch (delOptionType)
                {
                    case 0 /* delexcess */:
                    default:
                        fDelAmt = (float)(System.Convert.ToDouble(strDelExcess));
                        break;
                    case 1 /* delOlder */:
                        fDelAmt = (float)(System.Convert.ToDouble(strDelOlder));
                        bDelExcessOptionType = false;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The combo boxes must be filled before their selection is set; otherwise SelectedItem
        /// would find no matching item.
        /// </summary>
        public static void InitializeDeleteRetention(ref System.Windows.Forms.ComboBox comboxDelExcess,
										   ref System.Windows.Forms.ComboBox comboxDelOlder,
                                         ref System.Windows.Forms.RadioButton rdbtnDelExcess,
                                         ref System.Windows.Forms.RadioButton rdbtnDelOlder,
                                         string strCfgServer, 
                                         bool bCopyBackup)
        {
            InitializeSnapshotLimitedComboBox(ref comboxDelExcess);
            InitializeSnapshotLimitedComboBox(ref comboxDelOlder);

            uint delOptionType;
            String strDelExcess;
            String strDelOlder;

            // opType 0 is DEL_OPT_EXCESS
            GetCfgDeleteRetention(out strDelExcess, out strDelOlder, out delOptionType, strCfgServer, bCopyBackup);

            comboxDelExcess.Invalidate();
            comboxDelExcess.SelectedItem = strDelExcess;

            comboxDelOlder.Invalidate();
            // Text is set before SelectedItem so that a stored value not in the
            // 1..FILER_MAX_SNAPSHOT list, such as a fractional day count, still shows.
            comboxDelOlder.Text = strDelOlder;
            comboxDelOlder.SelectedItem = strDelOlder;

            switch (delOptionType)
            {
                case 0 /* delexcess */:
                default:
                    rdbtnDelExcess.Checked = true;
                    break;
                case 1 /* delOlder */:
                    rdbtnDelOlder.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// called by SMEReseedWzControl.EnabledBkCopyRemoteOptionControls(), 
        /// SMEAppSettingAdvancedCntrl.EnabledBkCopyRemoteOptionControls(), 
        /// SMEAppSettingMainCntrl.EnabledBkCopyRemoteOptionControls(bool bSnapVaultSupported).
        /// </summary>
        public static void EnableCopyBkServers(bool bEnabled,
                                          ref System.Windows.Forms.Label lblCopyBackupServers,
                                          ref System.Windows.Forms.Button btnCopyBackupServers,
                                         ref System.Windows.Forms.TextBox txboxCopyBackupServers)
        {
            lblCopyBackupServers.Enabled = bEnabled;
            btnCopyBackupServers.Enabled = bEnabled;
            txboxCopyBackupServers.Enabled = bEnabled;
        }

        /// <summary>
        /// called by SMEReseedWzControl.InitializeRemoteBkOptionControls(),
        /// SMEAppSettingAdvancedCntrl.EnableBkCopyRemoteOptionControls
        /// SMEAppSettingMainCntrl.EnableBkCopyRemoteOptionControls
        /// 
        /// The below controls are purposefully outside the group control encompassing all controls,
        /// so be careful to hide these controls
        /// </summary>
        public static void CheckMarkCopyBkControls(bool bCopyBackupChecked,
                                                ref System.Windows.Forms.CheckBox chkboxCopyBackup,
                                                ref System.Windows.Forms.CheckBox chkboxDeleteExpiredBackups,
                                                ref System.Windows.Forms.RadioButton rdbtnDelOlder,
                                                ref System.Windows.Forms.RadioButton rdbtnDelExcess,
                                                ref System.Windows.Forms.CheckBox chkboxCopyBkArchive,
                                                string strCfgServer)
        {
            // Always resets the radio buttons to delete-excess. InitializeDeleteRetention must run
            // after this to restore the stored choice.
            rdbtnDelOlder.Checked = false;
            rdbtnDelExcess.Checked = true;
            chkboxCopyBackup.Checked = bCopyBackupChecked;
            chkboxDeleteExpiredBackups.Checked = bCopyBackupChecked;
            chkboxCopyBkArchive.Checked = bCopyBackupChecked;
        }

        /// <summary>
        /// called by SMEReseedWzControl, SMEAppSettingAdvancedCntrl, SMEAppSettingMainCntrl
        /// </summary>
        public static void EnableCopyBkDeleteRetention(bool bChkboxDelEnabled,
                                        bool bDelEnabled,
                                          ref System.Windows.Forms.RadioButton rdbtnDelExcess,
                                         ref System.Windows.Forms.RadioButton rdbtnDelOlder,
                                         ref System.Windows.Forms.ComboBox comboxDelExcess,
                                         ref System.Windows.Forms.ComboBox comboxDelOlder,
                                         ref System.Windows.Forms.CheckBox chkboxDeleteExpiredBackups)
        {
            rdbtnDelExcess.Enabled = bDelEnabled;
            rdbtnDelOlder.Enabled = bDelEnabled;
            // When deletion is enabled, only the combo box matching the checked radio button is
            // editable.
            if (bDelEnabled)
            {
                bool bDelExcess = rdbtnDelExcess.Checked;
                comboxDelExcess.Enabled = bDelExcess;
                comboxDelOlder.Enabled = !bDelExcess;
            }
            else
            {
                comboxDelExcess.Enabled = bDelEnabled;
                comboxDelOlder.Enabled = bDelEnabled;
            }

            chkboxDeleteExpiredBackups.Enabled = bChkboxDelEnabled;
        }

        /** @brief Read the registry Copy Backup Hosts key into a dictionary.
         *  The following comma separated values are read from the registry key: 
         *  CCR:  two server names (active and passive node names) 
         *  DAG:  one server name for each mailbox server in DAG (except exchange server) 
         * 
         *  The registry is missing after first install, and if user has never configured 
         *  this registry key using GUI.
         * 
         *  @param [IN] lstCopyBkHosts  the caller's hosts; possibly empty 
         *  @param [IN] strCfgServer    the caller's configuration server
         *  @param [OUT] lstCopyBkHosts may get values from registry
         **/
        static public bool LoadRegistryCopyBkHosts(ref Dictionary<string, bool> lstCopyBkHosts, string strCfgServer)
        {
            // The caller's dictionary receives the saved names, and each name is added as true. A
            // name repeated in the stored string, or one already present in the dictionary, makes
            // Add throw.
            string strHosts;

            // default is return false
            strHosts = SMEUICommon.SMConfig.GetCfgSetting(strCfgServer,
                                        SMEUICommon.SMEKeyStrings.CLIENT_CPBK_HOSTS_KEY);
            if (String.IsNullOrEmpty(strHosts))
                return false;   // surprise! it's never been set before

            // break the comma seperated values into an array
            string[] rgPriHost;
            // Names are split on commas only and not trimmed. An empty element, such as one from a
            // trailing comma, becomes a key too.
            rgPriHost = strHosts.Split(',');
            foreach (string strhost in rgPriHost)
            {
                lstCopyBkHosts.Add(strhost, true);
            }
            return lstCopyBkHosts.Count > 0;
        } // LoadRegistryCopyBkHosts

        /** @brief Write a string to the CLIENT_CPBK_HOSTS_KEY registry key.
         *  The string contains comma separated data indication which hosts to 
         *  replicate the backup to.
         *  @param [IN] strCfgServer     the server whose configuration is written
         *  @param [IN] bValidateOnly    if true, don't do any writes but indicate whether writes should have 
         *           occurred (return true).
         *                    <br>if false, do the registry write (return write status)
         *  @param [IN] lstCopyBkHosts   hosts to replicate the backup to
         *  @return true if able to validate the bValidateOnly request         
         */
        static public bool SetRegistrySecondaryCopyBkHosts(IWin32Window owner,
                                                string strCfgServer,
                                                bool bValidateOnly,
                                                Dictionary<string, bool> lstCopyBkHosts)
        {
            string strCopyBkHosts;
            strCopyBkHosts = String.Empty;
            if (bValidateOnly) // validate name is supported
            {
                // Host names need no validation, so validate-only always succeeds.
                return true;
            }
            // When no host is selected, nothing is written and the previously stored host list
            // stays in place.
            if (BuildCopyBkHosts(ref strCopyBkHosts, lstCopyBkHosts))
                SMEUICommon.SMConfig.SetCfgSetting(strCfgServer,
                                        SMEUICommon.SMEKeyStrings.CLIENT_CPBK_HOSTS_KEY,
                                        strCopyBkHosts);
            return true;
        }

        /// <summary>
        /// This function should be called immediately before calling SnapMgrServiceProxy.StartBkup
        /// This function gets DAG or CCR settings from the GUI.
        /// </summary>
        static public bool SetRegistrySecondaryCopyBkDelete(
                                            IWin32Window owner,
                                            string strCfgServer,
                                            bool bValidateOnly,
                                           bool bCopyBkDelExcess, string strDelAmt)
        {
            // fDelAmt holds the value range-checked below. nDelAmt is what gets stored for the
            // excess count.
            float fDelAmt;
            fDelAmt = -1;
            uint nDelAmt;
            nDelAmt = 0;
            try
            {
                if (bCopyBkDelExcess)
                {
                    // A count must be a whole non-negative number; ToUInt32 throws on "2.5" or
                    // "-1", which leads to the error dialog.
                    fDelAmt = (float)(System.Convert.ToUInt32(strDelAmt));
                    nDelAmt = System.Convert.ToUInt32(strDelAmt);
                }
                else
                {
                    // bOldMethod for Days UI
                    fDelAmt = (float)(System.Convert.ToDouble(strDelAmt));
                }

                // keep at least 1, or atmost keepThrshold snapshots
                if ((fDelAmt < 1) || (fDelAmt > SMEUICommon.SMEKeyStrings.FILER_MAX_SNAPSHOT))
                {
                    throw new Exception("invalid");
                }
            }
            catch
            {
				SMEUICommon.SmeExceptionHandler.ShowError(owner,
						String.Format(StringTable.GetString("SMEUISNAPIN_INVALIDCOPYBACKUP_4200"),
									strDelAmt,
									SMEUICommon.SMEKeyStrings.FILER_MAX_SNAPSHOT));
                return false;
            }

            // Validation runs before this return, so a validate-only call still reports bad input.
            if (bValidateOnly)
            {
                return true;
            }

            // set retention and value in SAN registry
            if (bCopyBkDelExcess)
            {
                // A count is stored as a number, while days are stored as the original string so
                // that fractional values survive.
                SMEUICommon.SMConfig.SetCfgSetting(strCfgServer,
                                SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_EXCS_KEY,
                                nDelAmt);
            }
            else
            {
                SMEUICommon.SMConfig.SetCfgSetting(strCfgServer,
                                SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_DAY_KEY,
                                strDelAmt);
            }

            // delete option type
            //delExcess = 0	
            //delOlder = 1	
            uint nType = bCopyBkDelExcess? 0 : (uint)1;
            // The option type is written last: 0 means delete-excess and 1 means delete-older,
            // matching the reader.
            SMEUICommon.SMConfig.SetCfgSetting(strCfgServer,
                                    SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_CPBK_OTYP_KEY,
                                    nType);
            return true;
        } // SetRegistrySecondaryCopyBkDelete

		/// <summary>
        /// It converts CopyBkHosts to cDAGSecondary, rgDAGSecondaryNode  
        /// </summary>
        /// <param name="cDAGSecondary">number of nodes that are selected to host copy backup</param>
        /// <param name="rgDAGSecondaryNode">for each node that is selected to host copy backup</param>
        public static bool ConvertCopyBkHostsToBkInfo(ref uint cDAGSecondary,
                                                        ref string[] rgDAGSecondaryNode,
                                                        Dictionary<string, bool> lstCopyBkHosts)
        {
            bool bCopyBackup = false;

            // The outputs are reset first, so the caller never keeps old values when false is
            // returned.
            cDAGSecondary = 0;
            rgDAGSecondaryNode = null;

            if (lstCopyBkHosts != null && 0 < lstCopyBkHosts.Count)
            {
                uint cnt = CountSelectedHosts(lstCopyBkHosts);

                // if all cluster nodes are selected, no host list is returned
                if (cnt == (uint)lstCopyBkHosts.Count)
                {
                    rgDAGSecondaryNode = null;
                    cDAGSecondary = 0;

                    // Perform the Copy Backup to All Available Nodes backup 
                    bCopyBackup = true;
                }
                else
                {
                    rgDAGSecondaryNode = new string[cnt];
                    int i = 0;
                    // if some cluster nodes are selected, return host to replicate the backup to
                    foreach (System.Collections.Generic.KeyValuePair<string, bool> kvp in lstCopyBkHosts)
                    {
                        if (kvp.Value)
                        {
                            rgDAGSecondaryNode[i] = kvp.Key;
                            ++i;
                        }
                    }
                    cDAGSecondary = cnt;
                    bCopyBackup = true;
                }
            }
            return bCopyBackup;
        }


        /// <summary>
        /// This function converts the (checkbox and GUI) Copy Backup Delete Retention
        /// settings to (bool and float)
        /// the strings to bool and int
        /// </summary>
        public static bool GetCopyBkDelRetention(ref bool bSecondaryCopyBkDelExcess,
                                          ref float fDelAmt,
                                          System.Windows.Forms.CheckBox chkboxDeleteExpiredBackups,
                                          System.Windows.Forms.RadioButton rdbtnDelExcess,
										  System.Windows.Forms.ComboBox comboxDelExcess,
										  System.Windows.Forms.ComboBox comboxDelOlder)
        {
            bSecondaryCopyBkDelExcess = rdbtnDelExcess.Checked;
            fDelAmt = -1;
            if (chkboxDeleteExpiredBackups.Enabled)
            {
                if (chkboxDeleteExpiredBackups.Checked)
                {
                    string strdel = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_DAY_DEFAULT;
                    if (bSecondaryCopyBkDelExcess)
                    {
                        strdel = comboxDelExcess.Text;
                    }
                    else // oldersnap
                    {
                        strdel = comboxDelOlder.Text;
                    }
                    fDelAmt = 7;
                    try
                    {
                        fDelAmt = (float)(System.Convert.ToDouble(strdel));
                    }
                    catch
                    {
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when copy backup is supported and the stored request is not 0. When
        /// the setting is missing, it defaults to 1 if supported, and to 0 otherwise.
        /// </summary>
        public static bool GetCfgRemoteCopyBackup(
            bool bRemoteCopyBkSupported, 
            string strCfgServer)
        {
            uint dwCfgRemoteCopyBackup = 0;
            if (bRemoteCopyBkSupported)
            {
                /* default value of dwCfgRemoteCopyBackup */ dwCfgRemoteCopyBackup = 1;
            }

            uint cType = SMEUICommon.SMConfig.GetDwordCfgSettingEx(strCfgServer, 
                                                 SMEUICommon.SMEKeyStrings.CLIENT_CPBK_REQUEST_KEY,
                                                 /* default value */ dwCfgRemoteCopyBackup);
            // serverKey, keyname to look for, dwCfgRemoteCopyBackup is default	
            bool bRemoteCopyBkSupported2;
            bRemoteCopyBkSupported2 = (0 == cType)?false:bRemoteCopyBkSupported;
            return bRemoteCopyBkSupported2;
        }

        /// <summary>
        /// sets bRemoteCopyBkSupported and bCopyBackupServersSupported
        /// you should update the checkbox after this
        /// </summary>
        public static void InitializeCopyBkControlsCommon(ref bool bRemoteCopyBkSupported,
                                                  ref bool bCopyBackupServersSupported,
                                          ref Dictionary<string, bool> lstCopyBkHosts,
                                          ref System.Windows.Forms.CheckBox chkboxCopyBackup,
                                          ref System.Windows.Forms.CheckBox chkboxDeleteExpiredBackups,
                                          ref System.Windows.Forms.CheckBox chkboxCopyBkArchive,
                                          ref System.Windows.Forms.Label lblCopyBackupServers,
                                          ref System.Windows.Forms.TextBox txboxCopyBackupServers,
                                          ref System.Windows.Forms.Button btnCopyBackupServers,
                                         ref System.Windows.Forms.RadioButton rdbtnDelExcess,
                                         ref System.Windows.Forms.RadioButton rdbtnDelOlder,
                                         ref System.Windows.Forms.ComboBox comboxDelExcess,
                                         ref System.Windows.Forms.ComboBox comboxDelOlder,
                                         SMEAgent Agent)
        {

            IntializeCopyBkHosts(ref lstCopyBkHosts,
                     ref bRemoteCopyBkSupported,
                     ref bCopyBackupServersSupported,
                     ref txboxCopyBackupServers,
                     Agent);

            // bRemoteCopyBkSupported was just set by IntializeCopyBkHosts, so this call must come
            // after it.
            bool bCopyBackupChecked = GetCfgRemoteCopyBackup(bRemoteCopyBkSupported, Agent.m_strServer);

            // enable or disable the server backup list
            bool bCopyBkServerEnabled = bCopyBackupServersSupported;

            // if the copyBackup is not checked, cannot configure some items
            if (!bCopyBackupChecked)
            {
                bCopyBkServerEnabled = false;
            }

            // Must run before InitializeDeleteRetention, which overrides the radio buttons that
            // this call resets.
            CheckMarkCopyBkControls(bCopyBackupChecked, ref chkboxCopyBackup, 
                ref chkboxDeleteExpiredBackups, ref rdbtnDelOlder, ref rdbtnDelExcess, ref chkboxCopyBkArchive, 
                Agent.m_strServer);

            InitializeDeleteRetention(ref comboxDelExcess, ref comboxDelOlder,
                                          ref rdbtnDelExcess, ref rdbtnDelOlder, Agent.m_strServer, true);

            // The delete controls follow the checkbox state that CheckMarkCopyBkControls just set.
            EnableCopyBkDeleteRetention(bCopyBackupChecked,
                                            chkboxDeleteExpiredBackups.Checked,
                                             ref rdbtnDelExcess, ref rdbtnDelOlder,
                                             ref comboxDelExcess, ref comboxDelOlder,
                                             ref chkboxDeleteExpiredBackups);

            EnableCopyBkServers(bCopyBkServerEnabled, 
                ref lblCopyBackupServers, ref btnCopyBackupServers, ref txboxCopyBackupServers);

            // enable this only if copy backup is on
            chkboxCopyBkArchive.Enabled = bCopyBackupChecked;
            chkboxCopyBackup.Enabled = bRemoteCopyBkSupported;
        }

        public static bool IsContinueOnPrimaryCopyBackup(ref bool bPrimaryCopyBackupWarned,
                                            System.Windows.Forms.RadioButton rdbtnCopyBackupType, 
                                            IWin32Window owner)
        {
            // if warned once PrimaryCopyBackup, don't warn repeatedly
            if (!bPrimaryCopyBackupWarned)
            {
                // Warns only once per flag. The flag is set before the dialog, so answering No
                // still suppresses the warning the next time.
                if (rdbtnCopyBackupType.Checked)
                {
                    bPrimaryCopyBackupWarned = true;
                    string strmsg;
                    strmsg = StringTable.GetString("SMEUISNAPIN_YOUHAVESELECTED_4201");
                    if (DialogResult.No == 
                        SMEUICommon.SmeExceptionHandler.ShowWarning(owner, strmsg,
                        MessageBoxButtons.YesNo))
                        return false;
                }
            }
            return true; // continue processing
        }

        /// <summary>
        /// one warning telling the user that some databases are getting duplicate copy backups
        /// 
        /// example SG1 might be selected for 2 servers, SG2 might be selected for 3 servers.
        /// </summary>
        /// <param name="bExtraCopyBackupWarned">if (bExtraCopyBackupWarned), error flag was already set</param>
        /// <param name="lstSelSGs">SGs selected for backup</param>
        /// <param name="lstExchHosts">one element per SG, e.g. "sgname - hostname1, hostname2"</param>
        public static bool IsContinueOnDuplicateCopyBackups(ref bool bExtraCopyBackupWarned,
                                            System.Collections.Generic.List<string> lstSelSGs, 
                                            System.Collections.Generic.List<string> lstExchHosts,
                                            IWin32Window owner)
        {
            if (lstSelSGs == null)
                return true;

            // list of SGs that have extra copy backups
            string strSGs;
            strSGs = String.Empty;
            // Compares every pair, so the cost grows with the square of the list size. Names
            // differing only in case count as duplicates.
            for (int i=0; i<lstSelSGs.Count; ++i)
            {
                for (int k = 0; k < lstSelSGs.Count; ++k)
                {
                    if (k != i)
                    {
                        if (0 == String.Compare(lstSelSGs[i], lstSelSGs[k], true))
                        {
                            // found duplicate in list
                            // don't add same string twice
                            string strSGiName; 
                            string strSGName;
                            strSGiName = lstSelSGs[i].ToUpper();
                            strSGName = strSGs.ToUpper();
                            // The substring test on the collected text can also skip a name that
                            // is merely part of one already listed, for example "SG1" when "SG10"
                            // is present.
                            if (strSGName.Contains(strSGiName))
                                break;

                            if (!String.IsNullOrEmpty(strSGs))
                                strSGs += "\n";
                            strSGs += lstSelSGs[i];

                            break;
                        }
                    }
                }
                // Stops collecting once the text passes 100 characters, to keep the dialog short.
                if (strSGs.Length > 100)
                {
                    strSGs += "\n...";
                   i = lstSelSGs.Count;
                   break;
                }
            }

            if (!String.IsNullOrEmpty(strSGs))
            {
                string strmsg = String.Format(StringTable.GetString("SMEUISNAPIN_YOUHAVESELECTED_4202"), strSGs);
                string strNext = StringTable.GetString("SMEUISNAPIN_TOPREVENTDUP_4203");
                string strNote = StringTable.GetString("SMEUISNAPIN_YOUCANSELECTE_4204");
                string strQ = StringTable.GetString("SMEUISNAPIN_DOYOUWANTTO_4205");
                string strOutput = strmsg + strNext + strNote + strQ;
                if (DialogResult.No ==
                    SMEUICommon.SmeExceptionHandler.ShowWarning(owner, strOutput,
                    MessageBoxButtons.YesNo))
                {
                    // Do not continue
                    return false;
                }

                // warning no longer given again even if more warnings given about other types
                bExtraCopyBackupWarned = true; // no longer any need to warn
            }
            return true;
        }

        /// <summary>
        /// one warning per type of warning (not per database)
        /// </summary>
        public static bool IsContinueOnNonReplicatedCopyBackups(ref bool bNonReplcatedCopyBackupWarned,
                                            System.Collections.Generic.List<string> lstSelSGs,
                                            SmeExchangeInfo exInfo,
                                            IWin32Window owner)
        {
            if (lstSelSGs == null)
                return true;
            if (exInfo == null || exInfo.rgSG == null)
                return true;
            string strSGs;
            strSGs = String.Empty;
            int iTotalNoPassive;
            iTotalNoPassive = 0;
            for (int i=0; i<lstSelSGs.Count; ++i)
            {
                for (int k=0; k<exInfo.rgSG.Length; ++k)
                {
                    // The name match ignores case. A database with more than one host is
                    // replicated, so it is skipped and not counted.
                    if (0 ==  String.Compare(lstSelSGs[i], exInfo.rgSG[k].strSGName, true))
                    {
                        // found matching entry
                        if (exInfo.rgSG[k].rgHost != null)
                        {
                            if (1 < exInfo.rgSG[k].rgHost.Length)
                            {
                                // must have lot of hosts and secondaries
                                break;
                            }
                        }
                        // The listed names are capped at about 60 characters, but every
                        // unreplicated match is still counted.
                        if (strSGs.Length < 60)
                        {
                            // no duplicates
                            string strSGiName;
                            string strSGName;
                            strSGiName = lstSelSGs[i].ToUpper();
                            strSGName = strSGs.ToUpper();
                            if (!strSGName.Contains(strSGiName))
                            {
                                if (!String.IsNullOrEmpty(strSGs))
                                    strSGs += "\n";
                                strSGs += lstSelSGs[i];
                            }
                            if (strSGs.Length >= 60)
                            {
                                strSGs += "\n...";
                            }
                        }
                        ++iTotalNoPassive;
                        break;
                    }
                }
            }

            // Warns only when every selected entry matched an unreplicated database. One
            // replicated or unknown entry suppresses the warning.
            if (!String.IsNullOrEmpty(strSGs) && iTotalNoPassive == lstSelSGs.Count)
            {
                string strmsg = String.Format(StringTable.GetString("SMEUISNAPIN_YOUHAVESELECTED_4206"), strSGs);
                string strNext = StringTable.GetString("SMEUISNAPIN_UNTILYOUSELECT_4207");
                string strQ = StringTable.GetString("SMEUISNAPIN_DOYOUWANTTO_4208");
                string strOutput = strmsg + strNext + strQ;

                if (DialogResult.No ==
                    SMEUICommon.SmeExceptionHandler.ShowWarning(owner, strOutput,
                    MessageBoxButtons.YesNo))
                {
                    // Do not continue if user responds no
                    return false;
                }
                else
                {
                    // warning only once per type of warning (not once per database)
                    bNonReplcatedCopyBackupWarned = true;
                }
            }
            return true;
        }
    }
}
