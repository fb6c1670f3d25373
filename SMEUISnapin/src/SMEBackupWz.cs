/*
 * Runs a multi-page wizard that collects settings for backing up Exchange storage groups or
 * databases on the server behind an SMEAgent, then either starts the backup at once or hands it to
 * a job scheduler. The constructor builds the page list and a key-to-control map, adding the
 * database filter page only when the agent reports a DAG, and wires the Finish and Schedule
 * buttons. LoadWizard fills the option combos from per-server configuration settings and shows the
 * wizard modally. Backup_handler records the chosen storage groups and hosts in m_lstSelSGs and
 * m_lstExchHosts, which GetBackupInData later relies on. Both launch paths call GetBackupInData,
 * which reads every page, writes the choices back to the server's configuration and builds the
 * SmeBackupInfo passed to a status dialog or a job initializer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO.Compression;
using GaldaLor.SnapManager.SMEServices;
using SMEUICommon;
using SMEStrings;
using SMUIBaseLib;

namespace SMEUISnapin
{
	public class SMEBackupWz : SMWizBase
	{
		#region Variables


        /// <summary>
        /// Lookup keys for the wizard pages; each one is added once to the dictionary built in the
        /// constructor and can be passed to the string indexer to get that page's control back.
        /// </summary>
        public static string BK_START			= "BK_START";
        public static string BK_FILTER          = "BK_FILTER";
        public static string BK_BKUP			= "BK_BKUP";
        public static string BK_OPTIONS		    = "BK_OPTIONS";
        public static string BK_BKCOPYOPT       = "BK_BKCOPYOPT";
        public static string BK_TYPE            = "BK_TYPE";
		public static string BK_MGMT			= "BK_MGMT";
		public static string BK_NAMING			= "BK_NAMING";
		public static string BK_DEL				= "BK_DEL";
		public static string BK_RETAINUTM		= "BK_RETAINUTM";
		public static string BK_TRUNCLOG		= "BK_TRUNCLOG";
		public static string BK_VERIFY			= "BK_VERIFY";
		public static string BK_UPTMIRR			= "BK_UPTMIRR";
		public static string BK_ARCHBKUP		= "BK_ARCHBKUP";
		public static string BK_RUNCMD			= "BK_RUNCMD";
		public static string BK_END				= "BK_END";
        public static string BK_VER             = "BK_VER";

        /// <summary>
        /// One flag per storage group index, sized from m_exInfo.cSG; Backup_handler allocates it
        /// all false, and GetBackupInData rebuilds it and has the agent mark the selected groups
        /// before the array goes to the backup or scheduling code.
        /// </summary>
        public bool[] m_pCheck;
        /// <summary>
        /// Names of the storage groups chosen on the selection page, set by Backup_handler; IsDirty
        /// compares a new selection against this list, so it stays null until the first successful
        /// Backup_handler call.
        /// </summary>
        public List<string> m_lstSelSGs;
		/// <summary>
		/// Exchange hosts of the selected groups, holding only the non-null host names, so it can
		/// be shorter than m_lstSelSGs.
		/// </summary>
		public List<string> m_lstExchHosts;
        /// <summary>
        /// Non-modal status dialog created by InvokeBackup for each immediate backup; it receives
        /// this wizard through m_Launch.
        /// </summary>
        public SMEStatusDlg m_pDlg;
        public SMEAgent m_Agent;
        /// <summary>
        /// Tree provider for the storage group page; its m_exInfo supplies the server, group count
        /// and running state used by every launch path.
        /// </summary>
        public SMEBkUpTreeProvider m_Provider;

        public SMEExchNode m_nodeSME;
        /// <summary>
        /// Set by Backup_handler: true when at least one selected group has a dataset enabled.
        /// </summary>
        public bool bDatasetConfigured;
        /// <summary>
        /// Set by Backup_handler: true when at least one selected group has no dataset, so both
        /// flags are true for a mixed selection.
        /// </summary>
        public bool bNotAllSGInDataset;
        /// <summary>
        /// True when the shared helper reports SnapVault enabled on any volume of the selected
        /// databases; refreshed on each Backup_handler call.
        /// </summary>
        public bool bNativeSnapVaultConfigured;

        public SMEExchNode Node
        {
            get { return m_nodeSME; }
            set { m_nodeSME = value; }
        }

        /// <summary>
        /// Returns the page control registered under a key, or null when the key is unknown,
        /// because it uses TryGetValue on m_mapControls instead of indexing and throwing.
        /// </summary>
        public Control this[string strKey]
        {
            get
            {
                Control ctrl = null;
                m_mapControls.TryGetValue(strKey, out ctrl);
                return ctrl;
            }
        }

		#endregion Variables

		#region Constructor

		/// <summary>
		/// DAG filter settings; GetBackupInData copies its active/passive, target server and
		/// activation preference fields into the backup info only for scheduled jobs on a DAG.
		/// </summary>
		public SMEBackupTreeFilter	m_treeFilter = new SMEBackupTreeFilter();

		/// <summary>
		/// One instance per wizard page, created with the wizard; the constructor registers them by
		/// key, and the launch code reads their radio buttons and combos directly.
		/// </summary>
		public SMEWzBackupStart			ctlBkStart		    = new SMEWzBackupStart();
        public SMEWzBackupFilter           ctlBkFilter         = new SMEWzBackupFilter();
		public SMEWzBackupSGs				ctlBkSGs		    = new SMEWzBackupSGs();
		public SMEWzBackupOptions			ctlBkOptions	    = new SMEWzBackupOptions();
		public SMEWzBackupCopyOpt          ctlBkCopySecondaryOpt = new SMEWzBackupCopyOpt();
        public SMEWzBackupType             ctlBkType           = new SMEWzBackupType();
		public SMEWzBackupMgmtGroup		ctlBkMgmtGroup	    = new SMEWzBackupMgmtGroup();
		public SMEWzBackupNaming			ctlBkNaming		    = new SMEWzBackupNaming();
		public SMEWzBackupDeletion			ctlBkDeletion	    = new SMEWzBackupDeletion();
		public SMEWzBackupPITUTM			ctlBkRetainUTM	    = new SMEWzBackupPITUTM();
		public SMEWzBackupTruncLogs		ctlBkTruncateLogs   = new SMEWzBackupTruncLogs();
		public SMEWzBackupVerDBLogs		ctlBkVerDBLogs	    = new SMEWzBackupVerDBLogs();
		public SMEWzBackupUpdMirror		ctrlUpdateMirror    = new SMEWzBackupUpdMirror();
		public SMEWzBackupArchiveOptions	ctrlBkArchBkupOption= new SMEWzBackupArchiveOptions();
		public SMEWzBackupRunCommand	    ctlBkRunCommand     = new SMEWzBackupRunCommand();
		public SMEWzBackupEnd				ctlBkEnd		    = new SMEWzBackupEnd();
        public SMEWzBackupVerSvr           ctlBkVerSvr         = new SMEWzBackupVerSvr();

		#endregion Constructor



		#region Constructor

		/// <summary>
		/// Requires exNode to carry an agent in m_svrSME, because m_Agent.m_Data is read right away
		/// to decide whether the DAG filter page is included.
		/// </summary>
		public SMEBackupWz( SMEExchNode exNode)
		{
			// Finish starts an immediate backup and the Schedule button on the last page creates a
			// scheduled job; both end up in GetBackupInData.
			btnFinish.Click += new EventHandler(this.btnFinish_Click);			
			ctlBkEnd.buttonSchedule.Click += new EventHandler(this.buttonSchedule_Click);
			
			m_nodeSME = exNode;
			m_Agent = exNode.m_svrSME;
			List<string> rgstrWizardPages = new List<string>();                        
			
			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_START_194" ));

			// The filter page title is added only for a DAG, and the control dictionary below
			// applies the same test, so both stay in step for non-DAG servers.
			if(m_Agent.m_Data.m_bDAG)
			{
				rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_DATABASEFILTER_4071" ));
			}

			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_STORAGEGROUPS_3173" ));
			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_BACKUPORVERIFY_4002" ));
            rgstrWizardPages.Add(StringTable.GetString("SMEUISNAPIN_BACKUPTYPE_4120"));
			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_MANAGEMENTGROU_195" ));
			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_DELETEBACKUPS_4003" ));
			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_TRANSACTIONLOGS_4004" ));
			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_VERIFYDATABASE_4005" ));
			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_ARCHIVEBACKUP_4006" ));
			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_RUNCOMMAND_197" ));
			rgstrWizardPages.Add(StringTable.GetString( "SMEUISNAPIN_COMPLETE_198" ));
			InitializeWizard(StringTable.GetString( "SMEUISNAPIN_SNAPMANAGERFOR_1540" ), StringTable.GetString( "SMEUISNAPIN_SNAPMANAGERFOR_1540" ), rgstrWizardPages);
			
			// The provider is bound to the selection page's list and the agent before the tree
			// gets it, so the tree can fill itself from the agent's data.
			m_Provider = new SMEBkUpTreeProvider(ctlBkSGs.listSME, m_Agent);
			ISMTree t =	ctlBkSGs.treeBackup;

			t.TreeProvider = m_Provider;

			// Dictionary.Add throws on a repeated key, so each page key must be distinct; the
			// filter page is skipped here for non-DAG servers just as its title is.
			Dictionary<string, Control> dict = new Dictionary<string, Control>();
			dict.Add(BK_START, ctlBkStart);
			if(m_Agent.m_Data.m_bDAG)
			{
				dict.Add(BK_FILTER, ctlBkFilter);
			}
			dict.Add(BK_BKUP, ctlBkSGs);
			dict.Add(BK_OPTIONS, ctlBkOptions);
			dict.Add(BK_BKCOPYOPT, ctlBkCopySecondaryOpt);
            dict.Add(BK_TYPE, ctlBkType);
			dict.Add(BK_MGMT, ctlBkMgmtGroup);
			dict.Add(BK_NAMING, ctlBkNaming);
			dict.Add(BK_DEL, ctlBkDeletion);
			dict.Add(BK_RETAINUTM, ctlBkRetainUTM);
			dict.Add(BK_TRUNCLOG, ctlBkTruncateLogs);
			dict.Add(BK_VERIFY, ctlBkVerDBLogs);
			dict.Add(BK_UPTMIRR, ctrlUpdateMirror);
			dict.Add(BK_ARCHBKUP, ctrlBkArchBkupOption);
			dict.Add(BK_RUNCMD, ctlBkRunCommand);
			dict.Add(BK_END, ctlBkEnd);
            dict.Add(BK_VER,  ctlBkVerSvr);
            
			InitializeControls(dict);
			// The wizard opens on the start page, whose Tag must hold its SMWzPageMetadata; a
			// different Tag would make the cast yield null.
			ShowWizardPage(ctlBkStart.Tag as SMWzPageMetadata);
		}

		#endregion Constructor

		#region Event Handlers
		/// <summary>
		/// Builds the backup settings in scheduled mode and opens the job scheduler; the wizard
		/// closes only when scheduling returns OK, and any exception is shown with the inner
		/// exception's message appended when it has one.
		/// </summary>
		private void buttonSchedule_Click(object sender, EventArgs e)
		{
            try
            {
                // When the provider reports the information store is not running, the user must
                // confirm with Yes to go on; any other answer ends the click with nothing
                // scheduled.
                if( !m_Provider.m_exInfo.bRunningIS )
                {
                    string strMsg1 = StringTable.GetString( "SMEUISNAPIN_SNAPMANAGERDET_3128" );
                    DialogResult result = System.Windows.Forms.MessageBox.Show(   strMsg1,
                                                                                  StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), 
                                                                                  MessageBoxButtons.YesNo, 
                                                                                  MessageBoxIcon.Question );
                    if( result != DialogResult.Yes )
						return;
                }

                string strHost;
                // If the agent finds a file server drive in the backup configuration for the
                // selected groups, the message it returns in strHost is shown and scheduling
                // stops.
                bool bFileServerConfigured = m_Agent.IsNFSDriveInBackupConfig(m_Provider.m_exInfo, out strHost, m_lstSelSGs);

                if (bFileServerConfigured)
                {
                    System.Windows.Forms.MessageBox.Show(strHost,
                                                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Information);
                    return;
                }

                GaldaLor.SnapManager.SMEServices.SmeBackupInfo pBkInfo = null;
                string strHostTemp = null;
                string strPathTemp = null;
                string strArgsTemp = null;

				// Passing true makes GetBackupInData add the DAG filter fields; the out values are
				// run-command host, path and arguments in that order, and false means a message
				// was already shown or the user declined.
				bool bret = GetBackupInData(true, out pBkInfo, out strHostTemp, out strPathTemp, out strArgsTemp);
                if (!bret)
                    return;

				SMEJobInitializer jobObj = new SMEJobInitializer(m_Agent);
                // The job is created with the current time and a trailing zero, together with the
                // provider's server data, the group flags and whether only verification was
                // chosen.
                jobObj.SetDataStructure(m_Provider.m_exInfo, m_pCheck, pBkInfo, ctlBkOptions.radioVerifyDBLog.Checked, strHostTemp, strPathTemp, strArgsTemp, DateTime.Now, 0);
                jobObj.SetIncludedTreeSG(m_Provider.m_includedTreeSG);
				System.Windows.Forms.DialogResult retfrmJob = jobObj.ScheduleJob();
                // On any result other than OK the wizard stays open so the user can change
                // settings and try again.
                if(retfrmJob== System.Windows.Forms.DialogResult.OK)
                    this.Close();
			}
            catch(Exception exc)
            {                    
                // The inner try keeps a failure while showing the error box from escaping the
                // click handler.
                try
                {
                    string strexcmessage = string.Empty;
                    if (exc.InnerException != null && SMEUICommon.SMSTR.Valid(exc.InnerException.Message))
                    {
                        strexcmessage = exc.InnerException.Message;
                    }
                    System.Windows.Forms.MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1639") + StringTable.GetString("SMEUISNAPIN_DETAILS_199") + exc.Message + "\n" + strexcmessage, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception)
                {
                }
            }
		}



		/// <summary>
		/// Wraps InvokeBackup so an exception escaping it ends in a generic error box instead of
		/// leaving the handler.
		/// </summary>
		private void btnFinish_Click( object sender, System.EventArgs e )
		{
            try
            {
                InvokeBackup();
            }
            catch(System.Exception)
            {
                System.Windows.Forms.MessageBox.Show( StringTable.GetString( "SMEUISNAPIN_ANEXCEPTIONOCC_200" ), StringTable.GetString( "SMEUISNAPIN_MSG_TITLE_3041" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
		}

        //verify whether the combobox contains valid data. datatype checking
        public bool ValidateCombo(ComboBox combo)
        {
            // Accepts only digits and dots, so "12" and "1.5" pass, "1.2.3" also passes, and "-1"
            // or "1e3" fail; text rejected by SMSTR.Valid fails before the loop.
            string validfloat = "0123456789.";
            string text = combo.Text;
            if(!SMEUICommon.SMSTR.Valid(text))
            {
                return false;
            }
            char c;
            foreach (char currentChar in text)
            {
                c = currentChar;
                if (validfloat.IndexOf(c) == -1)
                {
                    return false;
                }
            }

            return true;
        }
		//load the data in to the wizard controls and spawn the dialog
        public void LoadWizard()
		{
			// Fills and presets the page controls before Next gets focus and the wizard is shown
			// modally, so ShowDialog returns only when the wizard closes.
			InitializeControl();
			btnNext.Select();
			this.ShowDialog();
		}

 		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMERestoreWz));
			this.SuspendLayout();
			// 
			// SMEBackupWz
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "SMEBackupWz";
			this.ResumeLayout(false);
		}

		
        #endregion Event Handlers

		/// <summary>
		/// Records whether the selected groups have SnapMirror volumes; InitializeSnapMirrorCtrls
		/// recomputes it each time it runs.
		/// </summary>
		public bool bSnapMirror;
        public void InitializeSnapMirrorCtrls()
		{
			bSnapMirror = false;
			//call the helper here to see on what sides snapmirror is enabled....
			if(m_Agent.DoSelectedStorageGroupsHaveSnapMirrorVolume(m_lstSelSGs, m_Provider.m_exInfo, m_lstExchHosts))
			{
				bSnapMirror = true;
			}

			//if the snapmirror is enabled... then both are enabled, else both are disabled
			if(bSnapMirror)
			{
				// With mirroring available, updating the mirror and verifying on the mirror are
				// both preselected and left editable.
				ctrlUpdateMirror.radioNoUpdateMirror.Enabled = true;
				ctrlUpdateMirror.radioUpdateMirror.Enabled = true;
				ctrlUpdateMirror.radioNoUpdateMirror.Checked = false;
				ctrlUpdateMirror.radioUpdateMirror.Checked = true;
				ctrlUpdateMirror.checkVerMir.Enabled = true;
				ctrlUpdateMirror.checkVerMir.Checked = true;
			}
			else
			{
				// Without mirroring, both choices are forced off and disabled, so GetBackupInData
				// always reads radioUpdateMirror as unchecked and skips the mirror check.
				ctrlUpdateMirror.radioNoUpdateMirror.Checked = true;
				ctrlUpdateMirror.radioUpdateMirror.Checked = false;
				ctrlUpdateMirror.radioUpdateMirror.Enabled = false;
				ctrlUpdateMirror.radioNoUpdateMirror.Enabled = false;
				ctrlUpdateMirror.checkVerMir.Enabled = false;
				ctrlUpdateMirror.checkVerMir.Checked = false; 
			}
		}

		public bool IsDirty(List<string> lstSGs )
		{
			try
			{
				//
				//this function checks if the selected SGs are different from the previous selection
				// thsi helps us decide to show the / not to show the snapmirror name
				//

				//first of all, we might never have initialized the m_lstSelSGs... let's fuel 1st time load..
				if(m_lstSelSGs == null || m_lstSelSGs.Count <= 0)
					return true;

				//if the count has changed, then obviously something is diff....
				if(m_lstSelSGs.Count != lstSGs.Count)
					return true;

				// The loop compares positions, not sets: ["SG1","SG2"] against ["sg1","sg2"] is
				// clean because ToLower is applied to both sides, but ["SG2","SG1"] counts as
				// changed.
				int counter1, counter2;

				//the count is same... see if the names are same
				for(counter1 = m_lstSelSGs.Count, counter2 = 0; counter2 < counter1; counter2++)
				{
					if(m_lstSelSGs[counter2].ToLower() != lstSGs[counter2].ToLower())
						return true;        
				}
                
				return false;
			}
			catch(Exception)
			{
				// Any failure, such as a null lstSGs making the Count comparison throw, is treated
				// as a changed selection so the mirror controls get reinitialized.
				return true;
			}
		}

		/// <summary>
		/// Checks the storage group page: with nothing selected it warns and returns false;
		/// otherwise it stores the selected names and hosts, resets m_pCheck, sets the dataset
		/// flags, and refreshes the mirror controls when the selection changed.
		/// </summary>
		public bool Backup_handler()
		{
			try
			{
				// An empty or null selection stops here with a warning, leaving the earlier
				// selection lists untouched.
				List<TreeNode> seltreenodes = ctlBkSGs.treeBackup.GetSelectedStorageGroups();
				if( seltreenodes == null || seltreenodes.Count <= 0 )
				{
					MessageBox.Show((IWin32Window)this, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_NOSGSSEL_3040"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
				
				// Both flags are cleared first so a previous selection cannot leave them set; the
				// loop below raises them again.
				bDatasetConfigured = false;
				bNotAllSGInDataset = false;

			    List<SmeStorageGroupInfo> listSGs = new List<SmeStorageGroupInfo>();
    			foreach( TreeNode node in seltreenodes )
				{
					// Each selected node's Tag must be an SMNode whose m_Data has a "DATA" entry;
					// otherwise a NullReferenceException is thrown and reported by the catch as a
					// load failure.
					SmeStorageGroupInfo data = ( (node.Tag as SMNode).m_Data )[ "DATA" ] as SmeStorageGroupInfo;
					listSGs.Add(data);	
				}
				// SnapVault state covers all selected groups together: one group with SnapVault on
				// any volume is enough to set the flag.
				bNativeSnapVaultConfigured = SMECommonHelper.IsSnapvaultEnableOnAnyVolumeofDB(listSGs);
				SMECommonHelper.IsDataSetEnabledOnAnyDatabase(listSGs);
	
				List<string> lstSGs = new List<string>();
				List<string> lstHosts = new List<string>();
				foreach( TreeNode node in seltreenodes )
				{
					SmeStorageGroupInfo data = ( ( node.Tag as SMNode ).m_Data )[ "DATA" ] as SmeStorageGroupInfo;
					lstSGs.Add( data.strSGName );
					// Groups without an Exchange host add no entry, so host and group lists are
					// not matched by index.
					if(data.strExchHost != null)
					{
						lstHosts.Add( data.strExchHost );
					}
					if (data.bDataSetEnabled)
					{
						bDatasetConfigured = true;
					}
					else
					{
						bNotAllSGInDataset = true;
					}
				}
				// IsDirty must run before m_lstSelSGs is overwritten, since it compares the new
				// names with the previous selection.
				bool bDirty = IsDirty( lstSGs );
				m_lstSelSGs = lstSGs ;
				m_lstExchHosts = lstHosts;
				// The check array is reset to all false here; GetBackupInData later rebuilds and
				// fills it from the stored selection.
				m_pCheck = new bool[ m_Provider.m_exInfo.cSG ];
				
				//if we have to load the new selections... then basically, we should mirror them out ..
				if (bDirty)
				{
					InitializeSnapMirrorCtrls();
				}
				
				return true;
			}
			catch(Exception exc)
			{
				System.Windows.Forms.MessageBox.Show( SMEStrings.StringTable.GetString( "SMEUISNAPIN_FAILEDTOLOADTHE_1640" ) + SMEStrings.StringTable.GetString( "SMEUISNAPIN_DETAILS_201" ) + exc.Message, SMEStrings.StringTable.GetString( "SMEUISNAPIN_MSG_TITLE_3041" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			}
		}
		public void InitializeControl()
		{
			try
            {
				int counter = 1;

				// Deletion count, deletion days and verify count offer 1 to FILER_MAX_SNAPSHOT,
				// while the two up-to-the-minute combos below also offer 0.
				for(counter = 1; counter <= SMEUICommon.SMEKeyStrings.FILER_MAX_SNAPSHOT; counter++)
				{
					string temp = System.Convert.ToString(counter);
                    ctlBkDeletion.comboExcess.Items.Add(temp);
                    ctlBkDeletion.comboOlder.Items.Add(temp);
                    ctlBkOptions.comboVer.Items.Add(temp); 
				}

				for(counter = 0; counter <= SMEUICommon.SMEKeyStrings.FILER_MAX_SNAPSHOT; counter++)
				{
					string temp = System.Convert.ToString(counter);
                    ctlBkRetainUTM.comboUtmBkups.Items.Add(temp);
                    ctlBkRetainUTM.comboUtmDays.Items.Add(temp);
				}

				// Backup count to keep defaults to 8 and is replaced by the server's setting when
				// that reads non-zero.
				int tempnum = 8;
				UInt32 uTempResult = 0;
				uTempResult = SMEUICommon.SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY);
				if( uTempResult != 0)
					tempnum = (int)uTempResult;

                // Setting SelectedItem selects the matching list entry only when such an entry
                // exists; a stored count above FILER_MAX_SNAPSHOT has no entry in the list.
                ctlBkDeletion.comboExcess.SelectedItem = System.Convert.ToString(tempnum);
                ctlBkDeletion.comboExcess.SelectedText = System.Convert.ToString(tempnum);
				ctlBkDeletion.comboExcess.Invalidate();
				string temp1 = "7";
				string strret = SMEUICommon.SMConfig.GetCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1);
				if(strret != null)
				{
					temp1 = strret;
				}
				else
				{
					strret = SMEUICommon.SMConfig.GetCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1);
					if(strret != null)
					{						
						temp1 = strret;
					}

				}
				// A stored value of "0" or "-2" parses to zero or below and is replaced by "7",
				// while "2.5" is kept as text.
				double dd = System.Convert.ToDouble(temp1);
				//if backup retention days are 0... then update to 7
				if (dd <= 0)
                    temp1 = "7";
				
                ctlBkDeletion.comboOlder.Text = temp1;
                ctlBkDeletion.comboOlder.SelectedItem = temp1;
                ctlBkDeletion.comboOlder.SelectedText = temp1;
                ctlBkDeletion.comboOlder.Invalidate();
				
				// The count of up-to-the-minute backups to keep ends as 8 when the setting reads 0
				// and as the stored value otherwise, so the initial 20 never reaches the combo.
				tempnum = 20;
				uTempResult = 0;
				uTempResult = SMEUICommon.SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);
				if( uTempResult <= 0)
				{
					tempnum = 8;
				}

				if( uTempResult > 0)
					tempnum = (int)uTempResult;

                ctlBkRetainUTM.comboUtmBkups.Text = System.Convert.ToString(tempnum);
                ctlBkRetainUTM.comboUtmBkups.SelectedItem = System.Convert.ToString(tempnum);
				ctlBkRetainUTM.comboUtmBkups.Invalidate();
			
				// Up-to-the-minute days default to "3" when unset; as above, zero or negative
				// values also fall back to "3".
				temp1 = "3";
                strret = SMEUICommon.SMConfig.GetCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
				if(strret != null)
				{	
					temp1 = strret;
				}

				dd = System.Convert.ToDouble(temp1);
				//if retention days are 0... then update to 3
				if (dd <= 0)
                    temp1 = "3";
				
                ctlBkRetainUTM.comboUtmDays.Text = temp1;
                ctlBkRetainUTM.comboUtmDays.SelectedItem = temp1;
                ctlBkRetainUTM.comboUtmDays.Invalidate();
				
				
				// The verify-only count defaults to 5 and takes the stored value when non-zero.
				tempnum = 5;
				uTempResult = SMEUICommon.SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY);
				if( uTempResult!= 0)
					tempnum = (int)uTempResult;

                ctlBkOptions.comboVer.SelectedItem = System.Convert.ToString(tempnum);
                ctlBkOptions.comboVer.SelectedText = System.Convert.ToString(tempnum);
                ctlBkOptions.comboVer.Invalidate();
                // The wizard always starts with "create backup" chosen and the verify count combo
                // disabled, whatever was saved before.
                ctlBkOptions.radioCreateBackUp.Checked = true;

                //initialize radio buttons here
                ctlBkCopySecondaryOpt.InitializeControl();
				UInt32[] uCntrl = new UInt32[1];
				uCntrl[0] = SMEUICommon.SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);
				// Stored mode 0 selects keep-by-count, 1 keep-by-days and 2 keep-all;
				// GetBackupInData writes the same codes back, and any other value leaves the
				// radios untouched.
				switch(uCntrl[0])
				{
					case 0:
						ctlBkRetainUTM.radioUtmBkups.Checked = true;
						break;
					case 1:
						ctlBkRetainUTM.radioUtmDays.Checked = true;
						break;
					case 2:
						ctlBkRetainUTM.radioUtmAll.Checked = true;
						break;
					default:
						break;
				}

				// Deletion mode uses the same coding as GetBackupInData writes: 0 delete in excess
				// of a count, 1 delete older than days, 2 no deletion.
				uCntrl[0] = SMEUICommon.SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2);
				switch(uCntrl[0])
				{
					case 0:
						ctlBkDeletion.radioExcessof.Checked = true;
						break;
					case 1:
						ctlBkDeletion.radioOlder.Checked = true;
						break;
					case 2:
						ctlBkDeletion.radioNoDelete.Checked = true;
						break;
					default:
						break;
				}

				// Database verification is preselected and the standard management group is chosen
				// on each load.
				ctlBkVerDBLogs.radioYes.Checked = true;
				ctlBkOptions.comboVer.Enabled = false;

				ctlBkMgmtGroup.radioStandard.Checked = true;

				uCntrl[0] = 1;
				uCntrl[0] = SMEUICommon.SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_USERECENT_KEY);

				// A non-zero stored naming setting selects generic naming and zero selects unique
				// naming; GetBackupInData saves 1 or 0 to match.
				ctlBkNaming.radioGeneric.Checked = ( uCntrl[0] != 0);
				ctlBkNaming.radioUnique.Checked = !(uCntrl[0] != 0);
							
			}
			catch(Exception exc)
			{
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIAL_1641") + StringTable.GetString("SMEUISNAPIN_DETAILS_254")+exc.Message,StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		
		private void InvokeBackup()
		{
			try
			{
				// An operation already active for this server blocks a new backup, and the user is
				// told to finish it first.
				if(SMEActiveOperations.IsActive(m_Agent.m_strServer))
				{
					MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASECOMPLETE_255"),StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}

                // A stopped information store needs an explicit Yes before the backup goes ahead.
                if( !m_Provider.m_exInfo.bRunningIS )
                {
                    string strMsg1 = StringTable.GetString( "SMEUISNAPIN_SNAPMANAGERDET_3121" );
                    DialogResult result = System.Windows.Forms.MessageBox.Show(   strMsg1,
                                                                                  StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), 
                                                                                  MessageBoxButtons.YesNo, 
                                                                                  MessageBoxIcon.Question );
                    if( result != DialogResult.Yes )
						return;
                }

                string strHost;
                // Same file server test as when scheduling: if the agent reports one, its message
                // is shown and no backup starts.
                bool bFileServerConfigured = m_Agent.IsNFSDriveInBackupConfig(m_Provider.m_exInfo, out strHost,m_lstSelSGs);
                
                if(bFileServerConfigured)
                {
                    System.Windows.Forms.MessageBox.Show(strHost,
                                                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Information);
                    return;
                }

                GaldaLor.SnapManager.SMEServices.SmeBackupInfo BkInfo = null;
                string strScriptPath = null;
                string strScriptHost = null;    // host name to execute the script 'on'
                string strScriptArgs = null;    // agruments to be passed for the script

                //this function itself takes a message box...
                bool bret = GetBackupInData( false, out BkInfo, out strScriptHost, out strScriptPath, out strScriptArgs );
                // Passing false skips the DAG filter fields; on failure the attempt is logged as
                // critical and no status dialog opens.
                if( !bret )
				{
					SMEUICommon.Logger.Write(SMEStrings.StringTable.GetString("SMEUISNAPIN_GETBACKUPINDATA_1655"),SMEStrings.StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
					return;
				}
                // The status dialog gets the provider's data, group flags, parsed settings and
                // script details; it is shown non-modally, so this method returns while the backup
                // proceeds.
                m_pDlg = new SMEStatusDlg(m_Agent);
                m_pDlg.SetType(SMEUICommon.SMEKeyStrings.TASK_TYPE_BACKUP );
                m_pDlg.SetDataStructure(m_Provider.m_exInfo, m_pCheck, BkInfo, ctlBkOptions.radioVerifyDBLog.Checked, strScriptHost, strScriptPath, strScriptArgs);
				m_pDlg.m_Launch = this;
				m_pDlg.Show();
				m_pDlg.Activate();
			}
			catch(System.Exception exc)
			{
				MessageBox.Show(SMEStrings.StringTable.GetString( "SMEUISNAPIN_ANERROROCCURRED_1642" ) + SMEStrings.StringTable.GetString( "SMEUISNAPIN_DETAILS_257" ) + exc.Message, SMEStrings.StringTable.GetString( "SMEUISNAPIN_MSG_TITLE_3041" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		public bool GetBackupInData( bool bScheduledJob, out GaldaLor.SnapManager.SMEServices.SmeBackupInfo pBkInfo, out string strRunCmdHost, out string strRunCmdPath, out string strRunCmdArgs )
		{
            // All outs start as null so that every early return false leaves no partial backup
            // info or command details behind.
            pBkInfo = null;
            strRunCmdHost = null;
            strRunCmdPath = null;
            strRunCmdArgs = null;

			try
			{
                // Each combo's text is parsed here, so any non-numeric entry throws before a
                // setting is written and leads to the failure box and a false result.
                int ExcessKeepNum = System.Convert.ToInt32(ctlBkDeletion.comboExcess.Text);
                float OlderKeepNum = (float)System.Convert.ToDouble(ctlBkDeletion.comboOlder.Text);
                int VerifyKeepNum = System.Convert.ToInt32(ctlBkOptions.comboVer.Text);
                int UTMNum = System.Convert.ToInt32(ctlBkRetainUTM.comboUtmBkups.Text);
                double UTMDays = System.Convert.ToDouble(ctlBkRetainUTM.comboUtmDays.Text);
                GaldaLor.SnapManager.SMEServices.EnumRetentionType mgmtType= GaldaLor.SnapManager.SMEServices.EnumRetentionType.RetentNormal;
              			
				if(ctlBkMgmtGroup.radioStandard.Checked)
				{
                    mgmtType = GaldaLor.SnapManager.SMEServices.EnumRetentionType.RetentNormal;
				}
				else if(ctlBkMgmtGroup.radioDaily.Checked)
				{
                    mgmtType = GaldaLor.SnapManager.SMEServices.EnumRetentionType.RetentDaily;
				}
				else if(ctlBkMgmtGroup.radioAll.Checked)
				{
                    mgmtType = GaldaLor.SnapManager.SMEServices.EnumRetentionType.RetentAll;
				}
				else if(ctlBkMgmtGroup.radioWeekly.Checked)
				{
                    mgmtType = GaldaLor.SnapManager.SMEServices.EnumRetentionType.RetentWeekly;
				}
				// Minimum keep count: the verify count for verify-only runs, the days or count of
				// the chosen deletion rule for backups that delete, and 8 otherwise; for example
				// "older than 7.5 days" gives 7.5.
				float fMinKeep = 8;
				if(ctlBkOptions.radioVerifyDBLog.Checked)
				{
					fMinKeep = VerifyKeepNum;
				}
				else if(ctlBkOptions.radioCreateBackUp.Checked && ctlBkDeletion.radioNoDelete.Checked == false)
				{
					if(ctlBkDeletion.radioOlder.Checked)
					{
						fMinKeep = OlderKeepNum;
					}
					else if(ctlBkDeletion.radioExcessof.Checked)
					{
						fMinKeep = ExcessKeepNum;
					}
				}
                // The check array is rebuilt from the stored group names and hosts, so
                // Backup_handler must have run and set m_lstSelSGs first.
                m_pCheck = new bool[m_Provider.m_exInfo.cSG];
                bool bRetVal = false;
                m_Agent.GetSelectedStorageGroups(ref m_pCheck, m_lstSelSGs, m_lstExchHosts, m_Provider.m_exInfo);

                // Mirror consistency is checked only when mirror updating is chosen; when the
                // check fails, the agent's message is shown and the user can still choose to
                // continue.
                if (ctrlUpdateMirror.radioUpdateMirror.Checked)
                {
                    string strMessage = null;
                    bRetVal = m_Agent.CheckSnapMirror(m_pCheck, m_Provider.m_exInfo, out strMessage);
                    if (bRetVal == false)
                    {
                        SMEMsgDlg msg = new SMEMsgDlg();
                        msg.label1.Text = strMessage;
                        DialogResult retval = msg.ShowDialog();
                        try
                        {
                            // Ticking the box saves 1 under the partial-mirror no-warn setting; a
                            // failure writing that setting is ignored and does not stop the
                            // backup.
                            if (msg.checkAgain.Checked == true)
                            {
                                uint uvalNoWarn = 1;
                                SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEUICommon.SMRegHelper.CLIENT_NOWARN_PARTIAL_MIRROR, uvalNoWarn);
                            }
                        }
                        catch (Exception)
                        {

                        }
                        // A No answer abandons the run before any retention setting is written.
                        if (retval == DialogResult.No)
                        {
                            return false;
                        }
                    }                    
                }

				// Run-command details are taken from the page only when the user chose to run a
				// command; otherwise they stay null.
				if (ctlBkRunCommand.radioYes.Checked)
				{
					strRunCmdHost = ctlBkRunCommand.strRunCmdHost;
					strRunCmdPath = ctlBkRunCommand.strRunCmdPath;
					strRunCmdArgs = ctlBkRunCommand.strRunCmdArgs;
				}

				UInt64 freevalue = 0;
                // Free disk space is checked only for real backups, not verify-only runs, and a
                // failed check returns false with no retention settings saved.
                if (ctlBkOptions.radioCreateBackUp.Checked && (m_Agent.CheckFreeDiskSpaceForBackup(m_pCheck, ref freevalue, m_Provider.m_exInfo)) == false)
				{
                    return false;
				}
				//
				// ok write the data in the regadmin area....
				//
				long lval = (long)fMinKeep;
                string strkey;
                UInt32 uval;
                string sCfgVal;
                // Settings are saved before the backup info is built, so they persist even if a
                // later step throws; the next InitializeControl reads them back as defaults.
                if (ctlBkOptions.radioVerifyDBLog.Checked)
				{
					strkey = SMEUICommon.SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY;
                    SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, strkey, (UInt32)lval);
				}
				else
				{
					//write the regkey...
					//second set of reg...
                    string strkeyOLD = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2;
                    // For "older than", the combo text itself is saved, so "7.5" stays 7.5 in the
                    // setting even though the long conversion above would give 7; "in excess of"
                    // saves the whole count.
                    if (ctlBkDeletion.radioOlder.Checked)
					{
						//first set of reg....
						strkey = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1;
						SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, strkey, ctlBkDeletion.comboOlder.Text);
						uval = 1;
					}
					else if(ctlBkDeletion.radioExcessof.Checked)
					{
						//first set of reg....
						strkey = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY;
						SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, strkey, (UInt32)lval);
						uval = 0;
					}
					else
					{
						uval = 2;
					}
                    // The saved deletion mode code, 1, 0 or 2, is what InitializeControl switches
                    // on to reselect the deletion radio.
                    SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, strkeyOLD, uval);
				}

                // Backup info is built from the provider's server name and the agent's
                // verification and mount point data, followed by the wizard's choices.
                pBkInfo = new GaldaLor.SnapManager.SMEServices.SmeBackupInfo();
                pBkInfo.strServer = m_Provider.m_exInfo.strServer;
				pBkInfo.strEseComputer = m_Agent.m_VerData.m_strEseComputer;
				pBkInfo.strMountPointDir = m_Agent.m_MPData.m_strMountPointDir;
				pBkInfo.bUseDrvLetterIfAvail = m_Agent.m_MPData.m_bUseDrvIfAvail;

				// The ESE utility pause is sent only when throttling is enabled; otherwise it is
				// 0.
				if(m_Agent.m_VerData.m_bEseUtilThrottlingEnabled == true)
				{
					pBkInfo.IOPause = (UInt32)m_Agent.m_VerData.m_nEseUtilThrottling;
				}
				else
					pBkInfo.IOPause = 0;


                pBkInfo.bDelExcess = ctlBkDeletion.radioExcessof.Checked;
				// Skipping log truncation is honoured only when the agent reports VSS; otherwise
				// logs are always truncated.
				if(m_Agent.m_Data.m_bVSS)
				{
					pBkInfo.bNoBackTruncateLog = ctlBkTruncateLogs.radioNo.Checked;
				}
				else
				{
					pBkInfo.bNoBackTruncateLog = false;
				}
				// Log verification runs for verify-only mode or whenever database verification is
				// on.
				pBkInfo.fKeep = fMinKeep;
				pBkInfo.bRunEse = ctlBkVerDBLogs.radioYes.Checked;
				
		        //	<Checks if verify transaction log files only option is selected    
				pBkInfo.bRunLogEse = ctlBkOptions.radioVerifyDBLog.Checked || ctlBkVerDBLogs.radioYes.Checked;
				// Deletion is on for either delete rule and off for "no deletion".
				if(ctlBkDeletion.radioExcessof.Checked || ctlBkDeletion.radioOlder.Checked)
				{
					pBkInfo.bDel = true;
				}
				else
				{
					pBkInfo.bDel = false;
				}

				pBkInfo.retentType = mgmtType;
				pBkInfo.bUpdateMirror = ctrlUpdateMirror.radioUpdateMirror.Checked;
				pBkInfo.bRunVerifOnDest = ctrlUpdateMirror.checkVerMir.Checked;
				
				// Archive only sets bRemoteBackup, verify only sets bVerifyOnRemoteBackup, and
				// archive with verify sets both.
				if(ctrlBkArchBkupOption.radioArchive.Checked || ctrlBkArchBkupOption.radioArchiveVerify.Checked)
				{
					pBkInfo.bRemoteBackup = true;
				}
				else
				{
					pBkInfo.bRemoteBackup = false;
				}
				if(ctrlBkArchBkupOption.radioVerify.Checked || ctrlBkArchBkupOption.radioArchiveVerify.Checked)
				{
					pBkInfo.bVerifyOnRemoteBackup = true;
				}
				else
				{
					pBkInfo.bVerifyOnRemoteBackup = false;
				}

				//checking the retention type
				if(pBkInfo.bVerifyOnRemoteBackup || pBkInfo.bRemoteBackup)
				{
					// Remote retention is set only when archiving or remote verification is
					// chosen; it comes from the item selected in the remote management group
					// combo.
					if(ctlBkVerDBLogs.radioYes.Checked)
					{
						pBkInfo.remoteRetentType = SMEUICommon.SMESvrAgentBase.RemoteRetentionType(ctrlBkArchBkupOption.comboRemoteMgmtGroup.SelectedItem as string);
					}
					else
					{
						pBkInfo.remoteRetentType = SMEUICommon.SMESvrAgentBase.RemoteRetentionType(ctrlBkArchBkupOption.comboRemoteMgmtGroup.SelectedItem as string);
					}
				}

                //5.0 secondary copy backup properties
                pBkInfo.fDAGSecondaryKeep = -1;
                // Secondary copy defaults mean no copy backup, no remote backup on the copy, no
                // hosts, and a keep value of -1; they are replaced only when the copy option is
                // selected.
                pBkInfo.bDAGSecondaryDelExcess = false;
                pBkInfo.cDAGSecondary = 0;
                pBkInfo.rgDAGSecondaryNode = null;
                pBkInfo.bDoCCRSecondary = false;
                pBkInfo.bDoRemoteBkOnCCRSecondary = false;
                if (ctlBkCopySecondaryOpt.IsSecondaryCopyBkSelected())
                {
                    pBkInfo.bDoCCRSecondary = ctlBkCopySecondaryOpt.GetCopyBackupRequested();
                    pBkInfo.bDoRemoteBkOnCCRSecondary = ctlBkCopySecondaryOpt.GetCopyBackupArchiveToSnapvaultDsRequested();
                    //delete
                    if (-1 != ctlBkCopySecondaryOpt.GetSecondaryCopyBkDeleteAmt())
                    {
                        pBkInfo.bDAGSecondaryDelExcess = ctlBkCopySecondaryOpt.rdbtnDelExcess.Checked;
                        pBkInfo.fDAGSecondaryKeep = ctlBkCopySecondaryOpt.GetSecondaryCopyBkDeleteAmt();
                    }
                    else
                    {
                        // A delete amount of -1 from the copy page falls back to deleting in
                        // excess of 255 backups.
                        pBkInfo.bDAGSecondaryDelExcess = true;  
                        pBkInfo.fDAGSecondaryKeep = 255;
                    }
                    //hosts
                    SMEBkCopyRemote.ConvertCopyBkHostsToBkInfo(ref pBkInfo.cDAGSecondary, ref pBkInfo.rgDAGSecondaryNode,
                        ctlBkCopySecondaryOpt.m_lstCopyBkHosts);
                }

                //
                // UTM OPTIONS
                //
                pBkInfo.bNewUtm = true;
                // Up-to-the-minute keep value is days or backups as text parsed to float, or
                // FILER_MAX_SNAPSHOT for "all"; a parse error is swallowed, so fUtmKeep keeps
                // whatever it held.
                pBkInfo.bUtmDays = ctlBkRetainUTM.radioUtmDays.Checked;
                try
                {
                    if (ctlBkRetainUTM.radioUtmDays.Checked)
                    {
                        pBkInfo.fUtmKeep = (float)System.Convert.ToDouble(ctlBkRetainUTM.comboUtmDays.Text);
                    }
                    else if (ctlBkRetainUTM.radioUtmBkups.Checked)
                    {
                        pBkInfo.fUtmKeep = (float)System.Convert.ToDouble(ctlBkRetainUTM.comboUtmBkups.Text);
                    }
                    else if (ctlBkRetainUTM.radioUtmAll.Checked)
                    {
                        pBkInfo.fUtmKeep = SMEKeyStrings.FILER_MAX_SNAPSHOT;
                    }
                }
                catch
                {
                }
				//
				// ok write the data in the regadmin area....
				//
                string strkeyOld;
                strkeyOld = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY;
                // Up-to-the-minute mode is saved as 1 for days, 0 for backup count and 2 for all,
                // the coding InitializeControl reads back.
                if (ctlBkRetainUTM.radioUtmDays.Checked)
                {
                    //first set of reg....
                    strkey = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY;
                    SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, strkey, ctlBkRetainUTM.comboUtmDays.Text);
                    uval = 1;
                }
                else if (ctlBkRetainUTM.radioUtmBkups.Checked)
                {
                    // The count text is stored whole, so "12.9" is saved as 12; if it does not
                    // parse, the exception reaches the outer catch and the method returns false.
                    float f = (float)System.Convert.ToDouble(ctlBkRetainUTM.comboUtmBkups.Text);
                    long lval1 = (long)f;
                    //first set of reg....
                    strkey = SMEUICommon.SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY;
                    SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, strkey, (UInt32)lval1);
                    uval = 0;
                }
                else
                {
                    uval = 2;
                }
                SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, strkeyOld, uval);



				// Generic naming reuses a recent backup name; the matching 1 or 0 is saved, and a
				// failure saving it is ignored.
				pBkInfo.bUseRecent = ctlBkNaming.radioGeneric.Checked;
				try
				{
					uint uvalnaming = 0;
					if(ctlBkNaming.radioGeneric.Checked)
					{
						uvalnaming = 1;
					}
					SMEUICommon.SMConfig.SetCfgSetting(m_Agent.m_strServer, SMEUICommon.SMEKeyStrings.CLIENT_USERECENT_KEY,uvalnaming);
				}
				catch(Exception)
				{
				}
				//
				// DAG, Homogeneous view
				//
				if(bScheduledJob)
				{
					// DAG filter settings apply only to scheduled jobs on a DAG; immediate backups
					// leave those fields at their defaults.
					if(m_Agent.m_Data.m_bDAG)
					{
						if(m_treeFilter != null)
						{
							pBkInfo.bActiveDBOnly					= m_treeFilter.bActiveDBOnly;
							pBkInfo.bPassiveDBOnly					= m_treeFilter.bPassiveDBOnly;
							pBkInfo.strBackupTargetServer			= m_treeFilter.strBackupTargetServer;
							pBkInfo.nBackOnActivationPreference		= m_treeFilter.nBackOnActivationPreference;
						}
					}
				}

                // When neither backup type radio is checked, eBackupType keeps the default the new
                // SmeBackupInfo was created with.
                if(ctlBkType.rdbtnFullBackupType.Checked)
                {
                    pBkInfo.eBackupType = GaldaLor.SnapManager.SMEServices.EnumBackupType.FullBackup;
                }
                else if(ctlBkType.rdbtnCopyBackupType.Checked)
                {
                    pBkInfo.eBackupType = GaldaLor.SnapManager.SMEServices.EnumBackupType.CopyBackup;
                }

                return true;
			}
			catch(Exception)
			{				
				// Any exception in gathering or saving settings shows a single failure message;
				// the outs keep whatever had been assigned before the exception.
				MessageBox.Show(SMEStrings.StringTable.GetString( "SMEUISNAPIN_FAILEDTOINITIAL_1643" ), SMEStrings.StringTable.GetString( "SMEUISNAPIN_MSG_TITLE_3041" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
            return false;
		}
	}
}
