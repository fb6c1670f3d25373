/*
 * Drives a wizard page that gives each storage group in m_pExInfo a SnapInfo directory on a disk
 * from m_pVldList. SetActive takes m_pExInfo and m_pVldList from the ctlMove page and m_LogDisk
 * from ctlMoveLogs. InitializeSnapInfo then sorts every group that is not bSnapSG into one of two
 * grids: treeResults when its location resolves, or treeExchange when the user must act.
 * InitializeStorageTree fills treeStorage with the disks that may be chosen. The link button pairs
 * a treeExchange row with a treeStorage disk through ConfigureSIF, Reconfigure sends a result row
 * back, and Details edits a group's new path in a dialog, all writing strSGNewSnapInfo, nSIFLUN
 * and bBad_SIF into m_pExInfo. A further set of public helpers moves database rows and disk rows
 * between the grids and commits or undoes database path changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;

using SMEUICommon;
using SMEStrings;
using GaldaLor.SnapManager.SMEServices;
using System.Collections.Generic;
using System.Net;

using SMUIBaseLib;

namespace SMEUISnapin
{
	/// <summary>
	/// The ISMWizardPage members form the page's contract with SMWizBase. Initialize must run
	/// before OnActivatePage, ActionNext or the Load handler, because those dereference m_Wizard.
	/// The Show* properties pick the visible wizard buttons, and ActionNext and ActionBack navigate
	/// with the SMWzPageMetadata kept in Tag.
	/// </summary>
	public class SMEWzConfigMoveSIF : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPage
	{
        /// <summary>
        /// Wizard host, set by Initialize or the WzBase setter. Navigation goes through its
        /// ShowWizardPage and AddtoWizard.
        /// </summary>
        public SMUIBaseLib.SMWizBase m_smWz;
        /// <summary>
        /// Move-type code for a whole storage group. MakeMove chooses it when the selected ItemData
        /// has an nSg but no nDb, and CommitPathChanges then commits every database of the group.
        /// It stays distinct from ADD_DBONLY and from 0, which CommitPathChanges ignores.
        /// </summary>
        private static int ADD_SGONLY = 1;
        /// <summary>
        /// Move-type code for one database. MakeMove chooses it whenever nDb is not -1, even if nSg
        /// is also set. CommitPathChanges then commits only that database and flags the group in
        /// m_bPartialMove.
        /// </summary>
        private static int ADD_DBONLY = 2;
        /// <summary>
        /// Agent whose m_Data flags (m_bAllowLocal, lSpecVersion, m_bExchange55) steer many checks.
        /// The constructor stores the passed agent, and Initialize replaces it with the wizard's
        /// own m_Agent.
        /// </summary>
        public SMEAgent m_Agent;
        /// <summary>
        /// Typed view of the host wizard, giving access to sibling pages (ctlMove, ctlMoveLogs,
        /// ctlStart, ctlImpExp, ctlISCSI, ctlDataSetSel, ctlAuto). It is null until Initialize, and
        /// also null if the host is not an SMEConfigureWz.
        /// </summary>
        public SMEConfigureWz m_Wizard;
        /// <summary>
        /// Log disk per storage group chosen on the log move page, indexed by group number. An
        /// empty entry means the group keeps the strLOGDisk reported in m_pExInfo. The hard-link
        /// placement puts SnapInfo on this disk.
        /// </summary>
        public List<string> m_LogDisk;
        /// <summary>
        /// Storage group data taken from the ctlMove page by SetActive, or loaded by
        /// GetExchangeInfo. rgSG is indexed by the nSg stored in every row tag, and this page
        /// writes strSGNewSnapInfo, nSIFLUN and bBad_SIF into it.
        /// </summary>
        public SmeExchangeInfo m_pExInfo;
        /// <summary>
        /// Disk list taken from ctlMove. treeStorage rows carry an SMELunTag whose Index points
        /// into rgVLDInfo, and several entries can share one nUniqueDiskID when a disk has more
        /// than one path.
        /// </summary>
        public SmeLunList m_pVldList;
        /// <summary>
        /// Current treeExchange selection as rebuilt by PopulateSelection.
        /// InsertSpecifiedItemsToList reads bSG, bDB, itemSel and lstDbs from it to decide which
        /// child rows to add.
        /// </summary>
        public SMESelectionData m_Sel = new SMESelectionData();
        /// <summary>
        /// Databases that InsertSpecifiedItemsToMainList adds as child rows under their storage
        /// group in treeExchange.
        /// </summary>
        public List<ItemData> lstReConfigDBs = new List<ItemData>();
        public bool m_bModified;
        /// <summary>
        /// Per-group flag that a database move covers only part of the group so far.
        /// CommitPathChanges sets it for ADD_DBONLY, and MakeMove clears it once the group's last
        /// row leaves treeExchange. Sized three times EXCH_MAX_SGNUM and indexed by nSg.
        /// </summary>
        public bool[] m_bPartialMove = new bool[3 * SMEKeyStrings.EXCH_MAX_SGNUM];
        /// <summary>
        /// Set true by GetExchangeInfo when the agent is unavailable or the service call fails, and
        /// false after a successful load.
        /// </summary>
        public bool m_bInitFailed;
        public bool m_bNeedMove;
        
		/// <summary>
		/// Builds the designer controls, then replaces captions and column headers with
		/// string-table text. The Tag metadata set at the end is what ActionNext and ActionBack
		/// read back.
		/// </summary>
		public SMEWzConfigMoveSIF(SMEAgent exAgent)
		{
            m_Agent = exAgent;
            
			StringTable.InitializeCulture((System.Globalization.CultureInfo)null);

			// This call is required by the Windows Form Designer.
			InitializeComponent();

            // These assignments must follow InitializeComponent, which creates labelTitle, the
            // buttons and the grid columns; before it those fields are null and each line here
            // would throw.
            labelTitle.Text = StringTable.GetString("SMEUISNAPIN_SELECTASTORAGE_4043");
            buttonReconfigure.Text = StringTable.GetString("SMEUISNAPIN_RECONFIGURE_1994");
            button2.Text = StringTable.GetString("SMEUISNAPIN_DETAILS_4041");
            label1.Text = StringTable.GetString("SMEUISNAPIN_RESULTINGSNAPINFO_4044");

            //Left Table - Exchange
            this.Disks.HeaderText = StringTable.GetString("SMEUISNAPIN_AVAILABLEDISKS_1352");
            this.SGCfg.HeaderText = StringTable.GetString("SMEUISNAPIN_STORAGEGROUP_1346");
            this.dataGridViewTextBoxColumn1.HeaderText = StringTable.GetString("SMEUISNAPIN_SNAPINFODIRECT_1439");
            this.From.HeaderText = StringTable.GetString("SMEUISNAPIN_FROM_1349");
            this.To.HeaderText = StringTable.GetString("SMEUISNAPIN_TO_1350");

            //Right side - Storage
            this.SG.HeaderText = StringTable.GetString("SMEUISNAPIN_STORAGEGROUP_1346");
            this.SIF.HeaderText = StringTable.GetString("SMEUISNAPIN_SNAPINFODIRECT_1439");
            this.Disk.HeaderText = StringTable.GetString("SMEUISNAPIN_DISK_1374");
            this.Status.HeaderText = StringTable.GetString("SMEUISNAPIN_STATUS_1375");

            buttonLink.Enabled = true;

            Bitmap imgBitmap = new Bitmap(typeof(SMESnapIn).Assembly.
                            GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp"));
      
            // Page metadata for the wizard host. ActionNext and ActionBack fetch it from Tag with
            // an as-cast and use its m_panelCurrent, m_wzNext and m_wzPrev, so Tag must not be
            // reused for anything else.
            SMUIBaseLib.SMWzPageMetadata m = new SMUIBaseLib.SMWzPageMetadata(this);
            this.Tag = m;
		}
        
        /// <summary>
        /// Reloads the page only when the database or log move page reports a change, so returning
        /// without such a change keeps every pairing the user made. The flags are cleared
        /// afterwards, so the next activation does not reload again.
        /// </summary>
        public void OnActivatePage()
        {
            // Both sibling pages must exist, because SetActive reads m_pExInfo and m_pVldList from
            // ctlMove and m_LogDisk from ctlMoveLogs.
            if (m_Wizard.ctlMove == null)
                return;

            if (m_Wizard.ctlMoveLogs == null)
                return;

            if (m_Wizard.ctlMove.m_bModified || m_Wizard.ctlMoveLogs.m_bModified)
            {
                SetActive();
                m_Wizard.ctlMove.m_bModified = false;
                m_Wizard.ctlMoveLogs.m_bModified = false;
            }
        }

        private void SMEWzConfigMove_TabStopChanged(object sender, System.EventArgs e)
        {
        
        }
        #region ISMWizardPage Implementation

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_CONFIG_SNAPINFO_3176"); }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_SELECTDIRECTOR_1016"); }
        }

        /// <summary>
        /// Help, Back, Next and Cancel are shown and Finish is hidden, so going forward from this
        /// page goes through ActionNext.
        /// </summary>
        public bool ShowHelp
        {
            get { return true; }
        }
        
        public bool ShowBack
        {
            get { return true; }
        }
        
        public bool ShowNext
        {
            get { return true; }
        }
        
        public bool ShowFinish
        {
            get { return false; }
        }
        
        public bool ShowCancel
        {
            get { return true; }
        }
        
        /// <summary>
        /// Binds the page to its host: m_Wizard is the host cast to SMEConfigureWz, and m_Agent is
        /// read from it. The host must therefore be an SMEConfigureWz, or the next line throws
        /// NullReferenceException.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMEConfigureWz;
            m_Agent = m_Wizard.m_Agent;
        }

        /// <summary>
        /// Validates the page and moves on. The checks run only when m_bAllowLocal is false: a
        /// group still marked bBad_SIF triggers one Yes/No prompt, and an empty treeResults blocks
        /// the move outright. Navigation then reuses an already linked next page or links one
        /// chosen from m_pExInfo. Any exception is reported and the page stays.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                //Double check to make sure exchange dbs are not on local
                bool bLocal = m_Agent.m_Data.m_bAllowLocal;
                if (bLocal == false)
                {
                    bool bAskAgain = true;

                    // Only top-level rows are walked, each tag's nSg selecting the group. The
                    // prompt appears at most once: No returns and keeps the page, Yes clears
                    // bAskAgain. Example: with rows for groups 0, 1 and 2 where 0 and 2 are
                    // bBad_SIF, one prompt appears at group 0 and group 2 passes silently.
                    foreach (TreeGridNode node in this.treeExchange.Nodes)
                    {
                        ItemData lp = (ItemData)(node.Tag);
                        int nSg = lp.nSg;
                        // A row counts only when its group is bBad_SIF and not bSnapSG. Rows sent
                        // back by Reconfigure keep whatever bBad_SIF their group already had.
                        if (m_pExInfo.rgSG[nSg].bBad_SIF && !m_pExInfo.rgSG[nSg].bSnapSG)
                        {
                            if (bAskAgain)
                            {
                                if (MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CONFIGURATIONWI_1890"),
                                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                                    return;
                            }
                            bAskAgain = false;
                        }
                    }
                    // treeResults must hold at least one row; with zero rows a message is shown
                    // and the page does not advance.
                    int nListCount = this.treeResults.RowCount;
                    if (nListCount == 0)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDSNAPINFO_1891"),
                                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }

                SMUIBaseLib.SMWzPageMetadata wzPageData = this.Tag as SMUIBaseLib.SMWzPageMetadata;

                // A non-null m_wzNext means a following page is already linked, so that page is
                // shown again instead of a new one being linked.
                if (wzPageData.m_wzNext != null)
                {
                    wzPageData.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(wzPageData.m_wzNext);
                }
                else
                {
                    SMEWzConfigISCSIDep pISCSIWz;
                    SMEWzConfigDataSet pDatasetWz;
                    SMEWzConfigAuto pAutodetectWz;
                    

                    // The next page is chosen in this order: no m_pExInfo gives ctlISCSI,
                    // bDependiSCSI or IsDataSetPossible gives ctlDataSetSel, and anything else
                    // gives ctlAuto. The null test must come first because the later branches
                    // dereference m_pExInfo.
                    if (m_pExInfo == null)
                    {
                        pISCSIWz = m_Wizard.ctlISCSI;
                        wzPageData.m_panelCurrent.Visible = false;
                        m_smWz.AddtoWizard(this, pISCSIWz);
                    }
                    else if (m_pExInfo.bDependiSCSI)
                    {
                        pDatasetWz = m_Wizard.ctlDataSetSel;
                        wzPageData.m_panelCurrent.Visible = false;
                        m_smWz.AddtoWizard(this, pDatasetWz);
                    }
                    else if (m_pExInfo.IsDataSetPossible())
                    {
                        pDatasetWz = m_Wizard.ctlDataSetSel;
                        wzPageData.m_panelCurrent.Visible = false;
                        m_smWz.AddtoWizard(this, pDatasetWz);
                    }
                    else
                    {
                        pAutodetectWz = m_Wizard.ctlAuto;
                        wzPageData.m_panelCurrent.Visible = false;
                        m_smWz.AddtoWizard(this, pAutodetectWz);
                    }
                }
            }
            catch (Exception xErr)
            {   //display an error message to user
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1892") + 
                                StringTable.GetString("SMEUISNAPIN_DETAILS_28") + xErr.Message,
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                 MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Hides this page's panel and shows the previous page. The Tag metadata is relied on
        /// without a null check because the constructor always sets it.
        /// </summary>
        public void ActionBack()
        {
            SMUIBaseLib.SMWzPageMetadata wzPageData = this.Tag as SMUIBaseLib.SMWzPageMetadata;

            wzPageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(wzPageData.m_wzPrev);
        }

        /// <summary>
        /// Cancel and Finish return true without touching any state.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }
                
        public bool ActionFinish()
        {
            return true;
        }

        bool IsNextSet
        {
            get
            {
                SMUIBaseLib.SMWzPageMetadata wzPageData = this.Tag as SMUIBaseLib.SMWzPageMetadata;

                if (wzPageData == null)
                    return false;

                if (wzPageData.m_wzNext == null)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Opens a fixed help topic under SME_ONLINEHELP_URL.
        /// </summary>
        public void ActionHelp()
        {
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-014E306D-0296-4DA2-94F4-5BF99617D404.html");
        }

        /// <summary>
        /// Rebuilds m_Sel from the first selected treeExchange row. An "sg" row records itself plus
        /// the ItemData of every child node in lstDbs; a "db" row records only itself. With no
        /// selection, or a row of another type such as the "snapinfo" rows this page adds, bSG and
        /// bDB both stay false, and InsertSpecifiedItemsToList then adds no child rows.
        /// </summary>
        public void PopulateSelection()
        {
            // A fresh object each time, so lstDbs never carries databases from an earlier
            // selection.
            m_Sel = new SMESelectionData();
            
            //get selected row from exchange tree
            DataGridViewSelectedRowCollection rows = this.treeExchange.SelectedRows;

            if (rows == null)
                return;
            if (rows.Count <= 0)
                return;

            DataGridViewRow objNode = rows[0];
            ItemData pListObj = objNode.Tag as ItemData;
            
            //check if sg or db is selected
            if (pListObj.Type == "sg")
            {
                m_Sel.bSG = true;
                m_Sel.itemSel = pListObj;
                
                // The cast to TreeGridNode is needed to reach Nodes; only direct children are
                // collected.
                TreeGridNode dataNode = objNode as TreeGridNode;

                foreach (TreeGridNode childnode in dataNode.Nodes)
                {
                    ItemData pListChildItem = childnode.Tag as ItemData;
                    m_Sel.lstDbs.Add(pListChildItem);
                    
                }
            }
            else if (pListObj.Type == "db")
            {
                m_Sel.bDB = true;
                m_Sel.itemSel = pListObj;
            }
        }
        #endregion

        /// <summary>
        /// Click handler for the link button. It checks that both grids have a selection, with
        /// separate messages for neither, no disk and no storage group, then hands over to
        /// ConfigureSIF. Exceptions are shown with their message and source.
        /// </summary>
        private void buttonLink_Click(object sender, System.EventArgs e)
        {
            try
            {
                DataGridViewSelectedRowCollection rowsStorage = this.treeStorage.SelectedRows;
                DataGridViewSelectedRowCollection rowsExchange = this.treeExchange.SelectedRows;
              	// The outer test is true when no disk is selected. The inner one picks the
              	// combined message when nothing at all is selected; otherwise control falls
              	// through to the disk-only message below.
              	if (rowsStorage == null || rowsStorage.Count == 0)
				{
                    if (rowsExchange == null || rowsExchange.Count == 0)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTTH_1466"),
                                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
				}

                if (rowsStorage == null || rowsStorage.Count == 0)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTAL_1017"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (rowsExchange == null || rowsExchange.Count == 0)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTTH_1467"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

               	ConfigureSIF();

            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1881") +
                                StringTable.GetString("SMEUISNAPIN_DETAILS_640") +
                                ex.Message + StringTable.GetString("SMEUISNAPIN_STACKTRACE_439") + ex.Source,
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        /// <summary>
        /// Pairs the selected treeExchange row with the selected treeStorage disk. The disk is
        /// rejected when it lacks bHasNTFS, when it is a bGaldaLorDisk without license bit 11, or
        /// when local disks are not allowed and it is not a bGaldaLorDisk; an NFS-type disk only
        /// gets a warning. On success the group's new SnapInfo path, nSIFLUN and bBad_SIF are
        /// updated, a result row is added and the treeExchange row is removed. Callers must ensure
        /// both grids have a selection, as buttonLink_Click does.
        /// </summary>
        public void ConfigureSIF()
        {
           	int nItem = this.treeExchange.SelectedRows[0].Index;
			string strSG = this.treeExchange.SelectedRows[0].Cells[0].Value.ToString();
			string strPath = this.treeExchange.SelectedRows[0].Cells[1].Value.ToString();
			// Cell 2 is the Disk column of the treeExchange row, holding the current location's
			// disk text; it becomes the third column of the result row.
			string strDB = this.treeExchange.SelectedRows[0].Cells[2].Value.ToString();
			TreeGridNode node = this.treeExchange.SelectedRows[0].Tag as TreeGridNode;
			// The storage row's SMELunTag Index is the position in m_pVldList.rgVLDInfo that every
			// check below uses.
			int dwVLD = (this.treeStorage.SelectedRows[0].Tag as SMELunTag).Index;

        	// Checked first, so a disk without bHasNTFS is refused before any warning appears.
        	if (!m_pVldList.rgVLDInfo[dwVLD].bHasNTFS)
			{
				//can't move there
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTMOVETHES_1018"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
			}

            // An NFS-type bGaldaLorDisk only triggers a warning; there is no return, so the checks
            // go on.
            if (m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk &&
                m_pVldList.rgVLDInfo[dwVLD].eVDType == EnumLunType.NtapVldNfs)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_WARNINGTHISVER_1447"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Bit 11 of dwOnTapLicense must be set on a bGaldaLorDisk. For example, 0x800 gives
            // (0x800 >> 11) & 1 = 1 and passes, while 0x7FF gives 0 and is refused.
            // InitializeStorageTree labels disks that fail this same bit.
            if (m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk &&
                ((m_pVldList.rgVLDInfo[dwVLD].dwOnTapLicense >> 11) & 1) == 0)
			{
				//can't move there
                string errorMessage = string.Format(StringTable.GetString("SMEUISNAPIN_CANNOTSETTHESNA_2020"),
                                                    m_pVldList.rgVLDInfo[dwVLD].strVLD,
                                                    m_pVldList.rgVLDInfo[dwVLD].strServer);
                MessageBox.Show(errorMessage);
				
				return;
			}

			// When local disks are not allowed, only bGaldaLorDisk entries are accepted as a
			// SnapInfo target.
			bool bLocal = m_Agent.m_Data.m_bAllowLocal;
			if (bLocal == false)
			{
				if (!m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk)
				{
					//can't move there
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTAL_1507"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
				}
			}

        	// A disk entry with no strVLD has no path to build on, so it is refused with its own
        	// message.
        	if (m_pVldList.rgVLDInfo[dwVLD].strVLD != null && m_pVldList.rgVLDInfo[dwVLD].strVLD != string.Empty)
			{
				int nSG = (this.treeExchange.SelectedRows[0].Tag as ItemData).nSg;
				bool bChanged = false;
				string strChanged = string.Empty;
				// The old location comes from the first source that works. The order is the
				// group's own strSGSnapInfo on strSGSnapInfoDisk, then the server-wide
				// strSnapInfoFolder on strSnapInfoDisk, then, only when no server-wide folder is
				// set, a default of C:\ plus SNAPINFO_FOLDER_DEFAULT. ReplaceFilePathWithNewDrive
				// gets the old path, its disk and the chosen strVLD; a true result means
				// strChanged holds the new path.
				if (m_pExInfo.rgSG[nSG].strSGSnapInfo != null && m_pExInfo.rgSG[nSG].strSGSnapInfo != string.Empty && m_pExInfo.rgSG[nSG].strSGSnapInfoDisk != null && m_pExInfo.rgSG[nSG].strSGSnapInfoDisk != string.Empty)
				{
					if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.rgSG[nSG].strSGSnapInfo,
                                m_pExInfo.rgSG[nSG].strSGSnapInfoDisk,
                                m_pVldList.rgVLDInfo[dwVLD].strVLD, 
                                ref strChanged))
						bChanged = true;
				}
				// A group path that fails to rebuild falls back to the server-wide folder. If the
				// server-wide folder exists but also fails, the default path is not tried.
				if (!bChanged)
				{
					if (m_pExInfo.strSnapInfoFolder != null && m_pExInfo.strSnapInfoFolder != string.Empty && m_pExInfo.strSnapInfoDisk != null && m_pExInfo.strSnapInfoDisk != string.Empty && m_pExInfo.strSnapInfoFolder != "" && m_pExInfo.strSnapInfoDisk != "")
					{
						if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.strSnapInfoFolder,
                                    m_pExInfo.strSnapInfoDisk,
                                    m_pVldList.rgVLDInfo[dwVLD].strVLD, 
                                    ref strChanged))
							bChanged = true;
					}
					else
					{
                        // The default old location is joined onto a C:\ root with PathAppend, and
                        // that same C:\ is passed as its disk.
                        string strOldSnapInfoDisk = "C:\\";
                        StringBuilder sbOldSnapInfo = new StringBuilder(strOldSnapInfoDisk);
                        SMESvrAgentBase.PathAppend(ref sbOldSnapInfo, new StringBuilder(SMEKeyStrings.SNAPINFO_FOLDER_DEFAULT));
						string strOldSnapInfo = sbOldSnapInfo.ToString();

						if (m_Agent.ReplaceFilePathWithNewDrive(strOldSnapInfo,
                                    strOldSnapInfoDisk ,
                                    m_pVldList.rgVLDInfo[dwVLD].strVLD,
                                    ref strChanged))
							bChanged = true;
					}
				}

				// The group is updated before AddMatchToResultList runs, because that method reads
				// strSGNewSnapInfo for the result row. Clearing bBad_SIF stops ActionNext from
				// warning about this group, and nSIFLUN records the disk by nUniqueDiskID rather
				// than by list position.
				if (bChanged)
				{
					if (m_pExInfo.rgSG[nSG].strSGNewSnapInfo != null)
					{
						m_pExInfo.rgSG[nSG].strSGNewSnapInfo = null;
					}

					m_pExInfo.rgSG[nSG].strSGNewSnapInfo = strChanged;		
					m_pExInfo.rgSG[nSG].nSIFLUN = m_pVldList.rgVLDInfo[dwVLD].nUniqueDiskID;
					m_pExInfo.rgSG[nSG].bBad_SIF = false;

                    AddMatchToResultList(strDB, nSG, dwVLD);
                    // The treeExchange row is removed after the result row is added; the removal
                    // also drops the current selection.
                    treeExchange.Nodes.Remove(this.treeExchange.SelectedRows[0] as TreeGridNode);
				}
				else
				{
					//unable to change, too long.
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_UNABLETOCHANGE_1464"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // On failure nothing has been changed, so the row stays for another attempt.
                    return;
				}
			}
			else
			{
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_UNABLETOCHANGE_1465"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
			}
        }
        /// <summary>
        /// Adds the result row for a group just paired with disk dwVLD. The row's ItemData has type
        /// "snapinfo", the group's nSg and an SMESIFTag holding dwVLD, which Reconfigure later
        /// copies back. The columns are the group name, strSGNewSnapInfo, the strVLD argument
        /// (ConfigureSIF passes the old Disk cell text), and the new disk labelled by its type.
        /// </summary>
        public void AddMatchToResultList(string strVLD, int dwSG, int dwVLD)
        {
            ItemData resultdata = new ItemData("snapinfo");
            resultdata.nSg = dwSG;
            SMESIFTag resultTag = new SMESIFTag(dwVLD);
            resultdata.Data = resultTag;
            
            string[] strArray = new string[4];
            strArray[0] = m_pExInfo.rgSG[dwSG].strSGName;
            strArray[1] = m_pExInfo.rgSG[dwSG].strSGNewSnapInfo;
            strArray[2] = strVLD;
            // A result row is added only for a non-snapshot disk. The label gives the disk type,
            // or the local form for a disk that is not bGaldaLorDisk.
            if (m_pVldList.rgVLDInfo[dwVLD].bSnapshot == false)
            {
                string tmpString;

                if (m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk)
                {
                    if (m_pVldList.rgVLDInfo[dwVLD].eVDType == EnumLunType.NtapVldNfs)
                    {
                        tmpString = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0_2026"), 
                                                    m_pVldList.rgVLDInfo[dwVLD].strVLD);
                    }
                    else if (m_pVldList.rgVLDInfo[dwVLD].eVDType == EnumLunType.NtapVdiskFCP)
                    {
                        tmpString = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0_2027"),
                                                    m_pVldList.rgVLDInfo[dwVLD].strVLD);
                    }
                    else
                    {
                        tmpString = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0_2028"),
                                                    m_pVldList.rgVLDInfo[dwVLD].strVLD);
                    }
                }
                else
                {
                    tmpString = string.Format(StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"),
                                                    m_pVldList.rgVLDInfo[dwVLD].strVLD);
                }

                strArray[3] = tmpString;

    			TreeGridNode item = this.treeResults.Nodes.Add(strArray);
                item.ImageIndex = 13;
                // Index records the row's position at the time it was added.
                resultdata.Index = item.Index;
                item.Tag = resultdata;


            }
        }
        
        /// <summary>
        /// Commits a database move: the selected treeExchange row, a storage group or a single
        /// database, goes to disk dwVLD. Order matters: the disk's owner is checked, every entry
        /// for the disk is marked with the group, the row leaves treeExchange, the result rows are
        /// built, and only then are the new paths committed. iItem is the row index that
        /// DeleteSelectedItemList1 removes.
        /// </summary>
        public void MakeMove(int iItem, int dwVLD, int nVLDBoxIndex)
        {
        	//get new id to sg and db selection
			int nDBFlag = 0;
            int nMoveType = 0;
            ItemData lpList = this.treeExchange.SelectedRows[0].Tag as ItemData;

			// The group number doubles as the owner flag written to dwDbFlag. For the move type,
			// nSg 2 with nDb -1 gives ADD_SGONLY, and nSg 2 with nDb 0 gives ADD_DBONLY because
			// the second test overrides the first. Both -1 leave 0.
			nDBFlag = lpList.nSg;
			if (lpList.nSg != -1)
			{
				nMoveType = ADD_SGONLY;
			}
			if (lpList.nDb != -1)
			{
				nMoveType = ADD_DBONLY;
			}

			bool bLocal = m_Agent.m_Data.m_bAllowLocal;
			// A disk already marked bUsed is accepted only by the group that owns it. With
			// dwDbFlag 1, a move for group 1 goes on and a move for group 3 is refused.
			if (m_pVldList.rgVLDInfo[dwVLD].bUsed)
			{
				//Make sure user doesnt select luns used by others
				if (m_pVldList.rgVLDInfo[dwVLD].dwDbFlag != nDBFlag)
				{
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_THISLUNYOUSELEC_1883"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
				}
			}

			//find the disk in super list and update the flag on them to BUSY
			uint dwIndex = 0;
			// Every entry sharing the chosen disk's nUniqueDiskID is updated, not just dwVLD,
			// because one physical disk can be listed under several paths.
			for (dwIndex = 0; dwIndex < m_pVldList.cwVLDs; dwIndex ++)
			{
				if (m_pVldList.rgVLDInfo[dwIndex].nUniqueDiskID == m_pVldList.rgVLDInfo[dwVLD].nUniqueDiskID)
				{
					// Only bGaldaLorDisk entries that are not bSysFiled are hidden as used. Local
					// disks and the system disk stay selectable, but they still get the group's
					// dwDbFlag.
					if (m_pVldList.rgVLDInfo[dwIndex].bGaldaLorDisk &&
                        !m_pVldList.rgVLDInfo[dwIndex].bSysFiled)
						m_pVldList.rgVLDInfo[dwIndex].bUsed = true;
					m_pVldList.rgVLDInfo[dwIndex].dwDbFlag = nDBFlag;
				}
			}

            //Remove item from the list
			bool bFinishedDB = false;
        	// bFinishedDB reports whether the group has no rows left in treeExchange after this
        	// removal.
        	DeleteSelectedItemList1(iItem, out bFinishedDB);
        
			//insert items (could be more than one item if a storage group is selected) to listview
            InsertSpecifiedItemsToList(lpList, m_pExInfo, m_pVldList.rgVLDInfo[dwVLD].strVLD, nMoveType, m_pVldList, true);

			//commit edb and stm paths to Exchange structure
			CommitPathChanges(lpList, dwVLD, (int)m_pVldList.rgVLDInfo[dwVLD].lVolumeID, nMoveType);

			//if there are no more dbs in the list, ungray the disk used to later add back to the list
			if (bFinishedDB)
			{
                if (!m_Agent.m_Data.m_bAllowLocal)
                {
                    DeleteAllDbDisksFromList(m_pExInfo, lpList);
                }
                
                if (lpList.nSg != -1)
                {
				    m_pExInfo.rgSG[lpList.nSg].bBad_DBs = false;
				    m_pExInfo.rgSG[lpList.nSg].bBad_Sys = true;
				}
				m_bPartialMove[lpList.nSg] = false;
			}

        }

        //Deletes all database luns except sys and log luns
		public bool DeleteAllDbDisksFromList(SmeExchangeInfo pExInfo, ItemData lp)
        {
		    bool bUndone = false;

		    int lPrevLUN = -1;

            for (uint i = 0; i < pExInfo.rgSG[lp.nSg].cDatabase; i ++)
            {
                if (pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN != -1)
                {
                    if (lPrevLUN == -1)
                    {
                        lPrevLUN = pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN;
	                    if (!DeleteOneDiskFromList(lPrevLUN))
	                    {
	                        bUndone = true;
	                    }
                    }
                    else if (lPrevLUN != pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN)
                    {
						if (!DeleteOneDiskFromList(pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN))
						{
							bUndone = true;
						}
                    }
                }
                else
                {
                    bUndone = true;
                }
            }
			if (bUndone)
			{
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_WARNINGTHEREIS_1082"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return bUndone;
        }
		/// <summary>
		/// Removes every treeStorage row whose entry has unique disk ID nDisk and is a
		/// bGaldaLorDisk. The result starts true and turns false when a row's tag index is out of
		/// range or a removed entry was not marked bUsed. False therefore means the disk was not
		/// recorded as taken.
		/// </summary>
		public bool DeleteOneDiskFromList(int nDisk)
		{
			bool bMovedToUsed = true;

			int nIndex = -1;
			int nTreeNodeIndex = -1;
			int nCount = treeStorage.Nodes.Count;
			for (int i =0; i < nCount; i ++)
			{
				// Each row's SMELunTag index is checked against cwVLDs before use; rows that fail
				// are skipped and make the result false.
				nIndex = (this.treeStorage.Nodes[i].Tag as SMELunTag).Index;
				if (nIndex > m_pVldList.cwVLDs || nIndex < 0)
				{
					bMovedToUsed = false;
					continue;
				}
				// Every row for the same unique disk ID is removed, because one disk can appear
				// under several paths. Only bGaldaLorDisk entries are removed, so local rows stay
				// visible.
				if (m_pVldList.rgVLDInfo[nIndex].nUniqueDiskID == nDisk && m_pVldList.rgVLDInfo[nIndex].bGaldaLorDisk)
				{
    					//DB disks should always be removed.  The calling function will move them back.

    					treeStorage.Nodes.Remove(this.treeStorage.Nodes[i]);
    					// Removing a row shifts the following rows up by one, so the count shrinks
    					// and i steps back to look at the same position again. Example: with rows
    					// A, B, C and B removed at i = 1, i becomes 0 and the loop's increment
    					// revisits 1, which is now C.
    					nCount --;
    					i --;
    					if (!m_pVldList.rgVLDInfo[nIndex].bUsed)
    					{
    						bMovedToUsed = false;
    					}
    					if (nTreeNodeIndex == -1)
    					{
    							nTreeNodeIndex =i + 1;
    					}
    			}
			}
			return bMovedToUsed;
		}
		/// <summary>
		/// Removes row nItem of treeExchange and reports whether its storage group is now finished.
		/// A group row finishes it at once. A database row finishes it only when its parent has no
		/// children left, and then the empty parent row is removed too. A database row with no
		/// parent leaves bFinishedDB false.
		/// </summary>
		private void DeleteSelectedItemList1(int nItem, out bool bFinishedDB)
        {
            bFinishedDB = false;
            TreeGridNode item = treeExchange.Nodes[nItem];

            if ((item.Tag as ItemData).Type == "sg")
            {
                treeExchange.Nodes.Remove(item);
                bFinishedDB = true;
            }
            else
            {
                treeExchange.Nodes.Remove(item);

                TreeGridNode nodeSG = item.Parent;
                if (nodeSG != null)
                {
                    if (nodeSG.HasChildren == true)
                    {
                        bFinishedDB = false;
                        return;
                    }
                    treeExchange.Nodes.Remove(nodeSG);
                    bFinishedDB = true;
                }
            }
        }
		/// <summary>
		/// Writes the chosen disk into m_pExInfo for the moved row. An nSg of -1 becomes
		/// uint.MaxValue after the cast, since (uint)(-1) is 4294967295, and is refused with a
		/// message. ADD_SGONLY commits every database of the group, ADD_DBONLY commits the one nDb
		/// and records the group as partly moved, and any other type changes nothing.
		/// </summary>
		public void CommitPathChanges(ItemData lp, int dwVLD, 
                                        int lVolume, int nType)
		{
            uint dwSG = (uint)lp.nSg;
	        if (dwSG == uint.MaxValue)
	        {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDINDEX_1250"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
		
								
			if (nType == ADD_SGONLY)
			{
				for (uint  iDB = 0; iDB < m_pExInfo.rgSG[dwSG].cDatabase; ++iDB)
				{
					// Commit the path changes to one database
					CommitPathChangesToOneDb((int)dwSG, dwVLD,  lVolume, (int)iDB);
				}
			}
			else if (nType == ADD_DBONLY)
			{
				// A single-database move without nDb cannot name its database, so it is refused
				// before anything changes.
				if (lp.nDb == -1)
				{
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDDATABAS_1024"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
                uint  iDB = (uint)lp.nDb;
				// Commit the path changes to one database
				CommitPathChangesToOneDb((int)dwSG, dwVLD,  lVolume, (int)iDB);

				// Keep track of so far portion is moved...
				m_bPartialMove[dwSG] = true;
			}
		}
		
		/// <summary>
		/// Records database k of group dwSG as moved to disk dwVLD and rebuilds its EDB and STM
		/// paths onto the disk's strVLD. bPathChanged, nLUN and nVolume are written before any path
		/// check, so the database counts as moved even when a path cannot be rebuilt. Failures are
		/// reported only by message box; there is no return value.
		/// </summary>
		public void CommitPathChangesToOneDb(int dwSG, int dwVLD, 
											int lVolume, int  k)
		{
			string strOut = string.Empty;
			//mark it as user modified
			m_pExInfo.rgSG[dwSG].rgDatabase[k].bPathChanged = true;
	        m_pExInfo.rgSG[dwSG].rgDatabase[k].nLUN = m_pVldList.rgVLDInfo[dwVLD].nUniqueDiskID;
	        m_pExInfo.rgSG[dwSG].rgDatabase[k].nVolume = lVolume;
	        
	        //now change path if applicible
			if (m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB != null && 
                m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB != string.Empty && 
                m_pVldList.rgVLDInfo[dwVLD].strVLD != null && 
                m_pVldList.rgVLDInfo[dwVLD].strVLD != string.Empty)
			{
				// strNewEDB is cleared first, so a failed rebuild leaves it null rather than
				// holding an earlier result. strOut is shared with the STM step below and is
				// overwritten there.
				m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewEDB = null;

				if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB,
                            m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDBDisk, 
							m_pVldList.rgVLDInfo[dwVLD].strVLD, ref strOut))
				{
					m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewEDB = strOut;
				}
				else
				{
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_1025"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else
			{
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_1026"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                             MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// STM paths get the same treatment. A missing or unrebuildable STM path is reported
			// only when lSpecVersion is below EXCHANGE_VERSION_2007 and m_bExchange55 is false;
			// otherwise it passes without a message.
			if (m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM != null && m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM != string.Empty)
			{
				m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewSTM = null;
				if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM,
                            m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTMDisk, 
							m_pVldList.rgVLDInfo[dwVLD].strVLD, ref strOut))
				{
					m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewSTM = strOut;
				}
				else
				{
					if (m_Agent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2007 && !m_Agent.m_Data.m_bExchange55)
					{
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_1027"));
					}
				}
			}
			else
			{
				if (m_Agent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2007 && !m_Agent.m_Data.m_bExchange55)
				{
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_1028"),
	                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
        /// <summary>
        /// Adds rows to treeResults for the group of lpAdd: a group row when none exists yet, then
        /// child rows for the databases in m_Sel. The first top-level row whose ItemData has the
        /// same nSg becomes the parent. Each child row holds the database display name, its current
        /// disk and strNewDisk. nType is not read here.
        /// </summary>
        public void InsertSpecifiedItemsToList(ItemData lpAdd, 
                                                SmeExchangeInfo pExInfo, 
                                                string wszNewDisk, 
                                                int nType, 
                                                SmeLunList pVldList,
                                                bool bFromTo)
        {
            string strNewDisk = StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            if (wszNewDisk != null)
            {
                // With bFromTo true and a disk given, the disk text gets a trailing space, so E:\
                // becomes "E:\ ". Without a disk, or when bFromTo is false, the localized
                // reconfigure text is used instead.
                strNewDisk = string.Format(@"{0} ", wszNewDisk);
            }
            if (!bFromTo)
            {
                strNewDisk = StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            }

            // Find the SG in the Results List View
            TreeGridNode itemSG = null;
            foreach (TreeGridNode rNode in treeResults.Nodes)
            {
                ItemData tag = rNode.Tag as ItemData;
                if (tag.nSg == lpAdd.nSg)
                {
                    itemSG = rNode;
                    break;
                }
            }

            if (itemSG == null)
            {
                // Get database list
                int nDbCount = 0;
                string strDBs = string.Empty;
                // The group row's second column is the disk summary from GetDbVDiskList; the count
                // it returns is not used.
                GetDbVDiskList(pExInfo.rgSG[lpAdd.nSg], ref strDBs, ref nDbCount, bFromTo);

                ItemData tagSG = new ItemData("sg");
                tagSG.nSg = lpAdd.nSg; 
                tagSG.nDb = lpAdd.nDb;
                tagSG.nLg = lpAdd.nLg;
                tagSG.nSys = lpAdd.nSys;
                itemSG = this.treeResults.Nodes.Add(pExInfo.rgSG[lpAdd.nSg].strSGName, strDBs,
                                                            strNewDisk);

                tagSG.Index = itemSG.Index;
                itemSG.Tag = tagSG;
            }

            // A group selection adds one child per database gathered by PopulateSelection; a
            // database selection adds just that one. Each child gets a "db" ItemData carrying nSg,
            // nDb, nLg, nSys and its row index.
            if (m_Sel.bSG)
            {
                foreach (ItemData lItem in m_Sel.lstDbs)
                {
                    string strOut = string.Empty;
                    string[] itemData = new string[3];
                    itemData[0] = pExInfo.rgSG[lItem.nSg].rgDatabase[lItem.nDb].strDatabaseDisplayName;

                    string tmpVoldStr = string.Empty;
                    // With bFromTo true, the current disk is looked up from nLUN through the
                    // agent; otherwise the database's own strEDBDisk is shown.
                    if (bFromTo)
                    {
                        m_Agent.GetDrivePathByID(pExInfo.rgSG[lItem.nSg].rgDatabase[lItem.nDb].nLUN,
                                                     pVldList,
                                                     out tmpVoldStr);

                        strOut = tmpVoldStr;
                    }
                    else
                    {
                        strOut = string.Format(@"{0}", pExInfo.rgSG[lItem.nSg].rgDatabase[lItem.nDb].strEDBDisk);
                    }
                    itemData[1] = strOut;
                    itemData[2] = strNewDisk;
                 
                    TreeGridNode itemChild = itemSG.Nodes.Add(itemData);
                    
                    ItemData pItemData;

                    pItemData = new ItemData(lItem.nSg, lItem.nDb, lItem.nLg, lItem.nSys);
                    pItemData.Type = "db";
                    pItemData.Index = itemChild.Index;
                    itemChild.Tag = pItemData;
                }
            }
            else if (m_Sel.bDB)
            {
                string strOut = string.Empty;
                string[] itemData = new string[3];
                itemData[0] = pExInfo.rgSG[m_Sel.itemSel.nSg].rgDatabase[m_Sel.itemSel.nDb].
                                strDatabaseDisplayName;
                string tmpVoldStr = string.Empty;
                if (bFromTo)
                {
                    m_Agent.GetDrivePathByID(pExInfo.rgSG[m_Sel.itemSel.nSg].rgDatabase[m_Sel.itemSel.nDb].nLUN,
                                                    pVldList, out tmpVoldStr);
                    strOut = tmpVoldStr;
                }
                else
                {
                    strOut = string.Format(@"{0}", 
                                                 pExInfo.rgSG[m_Sel.itemSel.nSg].rgDatabase[m_Sel.itemSel.nDb].
                                                                    strEDBDisk);
                }
                itemData[1] = strOut;
                itemData[2] = strNewDisk;

                TreeGridNode itemChild = itemSG.Nodes.Add(itemData);

                ItemData pItemData;

                pItemData = new ItemData(m_Sel.itemSel.nSg, m_Sel.itemSel.nDb, m_Sel.itemSel.nLg, m_Sel.itemSel.nSys);
                pItemData.Type = "db";
                pItemData.Index = itemChild.Index;
                itemChild.Tag = pItemData;
            }
        }

        /// <summary>
        /// Counterpart of InsertSpecifiedItemsToList for treeExchange. It finds or creates the
        /// group row, then adds one child row per entry in lstReConfigDBs, without looking at
        /// m_Sel. The new-location column of the group row and of every child is the localized
        /// reconfigure text.
        /// </summary>
        public void InsertSpecifiedItemsToMainList(ItemData lpAdd,
                                                    SmeExchangeInfo pExInfo,
                                                    string wszNewDisk,
                                                    int nType,
                                                    SmeLunList pVldList, 
                                                    bool bFromTo)
        {
            string strNewDisk = StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            if (wszNewDisk != null)
            {
                strNewDisk = string.Format(@"{0} ", wszNewDisk);
            }
            if (!bFromTo)
            {
                strNewDisk = StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            }

            // Find the SG in the Exchange List View
            TreeGridNode itemSG = null;
            foreach (TreeGridNode rNode in treeExchange.Nodes)
            {
                ItemData tag = rNode.Tag as ItemData;
                if (tag.nSg == lpAdd.nSg)
                {
                    itemSG = rNode;
                    break;
                }
            }

            if (itemSG == null)
            {
                // Get database list
                int nDbCount = 0;
                string strDBs = string.Empty;
                GetDbVDiskList(pExInfo.rgSG[lpAdd.nSg], ref strDBs, ref nDbCount, bFromTo);

                ItemData tagSG = new ItemData("sg");
                tagSG.nSg = lpAdd.nSg;
                tagSG.nDb = lpAdd.nDb;
                tagSG.nLg = lpAdd.nLg;
                tagSG.nSys = lpAdd.nSys;

                itemSG = this.treeExchange.Nodes.Add(pExInfo.rgSG[lpAdd.nSg].strSGName, strDBs,
                                                            StringTable.GetString("SMEUISNAPIN_RECONFIGURE_4148"));

                tagSG.Index = itemSG.Index;
                itemSG.Tag = tagSG;
            }
            foreach (ItemData lItem in lstReConfigDBs)
            {
                string strOut = string.Empty;
                string[] itemData = new string[3];
                itemData[0] = pExInfo.rgSG[lItem.nSg].rgDatabase[lItem.nDb].strDatabaseDisplayName;

                string tmpVoldStr = string.Empty;
                if (bFromTo)
                {
                     m_Agent.GetDrivePathByID(pExInfo.rgSG[lItem.nSg].rgDatabase[lItem.nDb].nLUN,
                                                pVldList, out tmpVoldStr);

                    strOut = tmpVoldStr;
                }
                else
                {
                    strOut = string.Format(@"{0}", pExInfo.rgSG[lItem.nSg].rgDatabase[lItem.nDb].strEDBDisk);
                }
                itemData[1] = strOut;
                itemData[2] = StringTable.GetString("SMEUISNAPIN_RECONFIGURE_4148");

                TreeGridNode itemChild = itemSG.Nodes.Add(itemData);

                ItemData pItemData;

                pItemData = new ItemData(lItem.nSg, lItem.nDb, lItem.nLg, lItem.nSys);
                pItemData.Type = "db";
                pItemData.Index = itemChild.Index;
                itemChild.Tag = pItemData;
            }
        }

        private void treeStorage_AfterSelect_1(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
        
        }
        /// <summary>
        /// Reloads the page from the sibling move pages: it takes their m_pExInfo, m_pVldList and
        /// m_LogDisk, clears treeResults, sorts the groups with InitializeSnapInfo and refills
        /// treeStorage. OnActivatePage and the Load handler call it when a sibling page reports a
        /// change.
        /// </summary>
        public void SetActive()
        {
            SMEWzConfigMove Wz = m_Wizard.ctlMove;
            m_pExInfo = Wz.m_pExInfo;
            m_pVldList = Wz.m_pVldList;
            m_LogDisk = m_Wizard.ctlMoveLogs.m_LogDisk;

			if (Wz == null)
				return;

			
			treeResults.Nodes.Clear();
	        
	        //Init SnapInfo
			InitializeSnapInfo();

			string str1stDisk = string.Empty;

            // bCheckSTMP and bWarning are both false, so disk labels carry no (S/M), (SYS) or
            // (MPRoot) tags and the fewer-than-two-disks message is not shown.
            InitializeStorageTree(out str1stDisk, false, false);

        }
		/// <summary>
		/// Marks all entries for unique disk nDisk with dwDbFlag. It walks the whole list because
		/// several entries can share one nUniqueDiskID, and casts the uint flag to int for storage.
		/// </summary>
		public void SetUsedDisk(int nDisk, SmeLunList pVldList, uint dwDbFlag)
		{
			for (int i = 0; i < pVldList.cwVLDs; i ++)
			{
				if (pVldList.rgVLDInfo[i].nUniqueDiskID == nDisk)
				{
					// Same marking rule as MakeMove. Every path to the disk gets the group flag,
					// and only bGaldaLorDisk entries are hidden as used.
					if (pVldList.rgVLDInfo[i].bGaldaLorDisk)
						pVldList.rgVLDInfo[i].bUsed = true;
					pVldList.rgVLDInfo[i].dwDbFlag = (int)dwDbFlag;
				}
			}
		}
        /// <summary>
        /// Places a group that has no SnapInfo path of its own. With bUseHardLink, the server-wide
        /// folder is moved under the group's log disk. Otherwise a server-wide folder that resolves
        /// to a free entry in m_pVldList gives a result row, while an unresolved folder or no
        /// folder at all gives a treeExchange row marked invalid and sets bBad_SIF. iTopCount
        /// counts treeExchange rows and iBotCount counts result rows.
        /// </summary>
        public void DisplayOneSGNoSGOldPath(uint j, 
                                            ref int iTopCount, 
                                            ref int iBotCount, 
                                            bool bUseHardLink)
        {
            // Skip system-generated storage groups
            if (m_pExInfo.rgSG[j].bSnapSG)
            {   
                return;
            }

            if (bUseHardLink)
            {
                // Hard link option is checked
                DisplayOneSGUsingHardLink((int)j, ref iTopCount, ref iBotCount,
                                        m_pExInfo.strSnapInfoFolder,
                                        m_pExInfo.strSnapInfoDisk);
            }
            else
            {
                // No SG specific SIF location, check old one
                string strDisk = string.Empty;    

                if (m_pExInfo.strSnapInfoFolder != null && m_pExInfo.strSnapInfoFolder != string.Empty &&
                    m_pExInfo.strSnapInfoDisk != null && m_pExInfo.strSnapInfoDisk != string.Empty &&
                    m_pExInfo.strSnapInfoFolder != "" && m_pExInfo.strSnapInfoDisk != "")
                {
                    // Only a server-wide folder on a bGaldaLorDisk-type disk that is found in the
                    // disk list goes straight to results. Every other case leaves the group in the
                    // left-hand list marked invalid.
                    if (m_pExInfo.bVLDed_Info)
                    {
                        if (m_pExInfo.eInfoVDType == EnumLunType.NtapVldNfs)
                        {
                            strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0_2026"),
                                                    m_pExInfo.strSnapInfoDisk);
                        }
                        else if (m_pExInfo.eInfoVDType == EnumLunType.NtapVdiskFCP)
                        {
                            strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0_2027"),
                                                    m_pExInfo.strSnapInfoDisk);
                        }
                        else
                        {
                            strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0_2028"),
                                                    m_pExInfo.strSnapInfoDisk);
                        }
                    }
                    else
                    {
                        strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"),
                                                    m_pExInfo.strSnapInfoDisk);
                    }
                    
                    // 255 is the starting value GetVLDIndex2 also uses, and the value GetVLDIndex
                    // treats as nothing found.
                    int dwIndex = 255;

                    // Add to result list and increment count if found
                    ItemData resultdata = new ItemData("snapinfo");
                    resultdata.nSg = (int)j;

                    // GetVLDIndex2 is called with bDisk true, so strSnapInfoDisk must equal an
                    // entry's strVLD apart from letter case, and a used bGaldaLorDisk entry is
                    // refused. Because of the && short-circuit, it is not called at all when
                    // bVLDed_Info is false.
                    if (m_pExInfo.bVLDed_Info && 
                        GetVLDIndex2(m_pExInfo.strSnapInfoDisk, ref dwIndex, true))
                    {
                        SMESIFTag resultTag = new SMESIFTag(dwIndex);
                        resultdata.Data = resultTag;

                        string[] strArray = new string[4];
                        strArray[0] = m_pExInfo.rgSG[j].strSGName;
                        strArray[1] = m_pExInfo.strSnapInfoFolder;
                        strArray[2] = strDisk;
                        // Columns 2 and 3 show the same disk text because the group stays where it
                        // is.
                        strArray[3] = strDisk;

                        TreeGridNode item = treeResults.Nodes.Add(strArray);
                        resultdata.Index = item.Index;
                        item.Tag = resultdata;

                        ++iBotCount;

                        // Save this for SIF configuration purposes
                        m_pExInfo.rgSG[j].strSGNewSnapInfo = m_pExInfo.strSnapInfoFolder;
                        // The group adopts the server-wide folder as its new path, and nSIFLUN
                        // takes the matched entry's nUniqueDiskID.
                        m_pExInfo.rgSG[j].nSIFLUN = m_pVldList.rgVLDInfo[dwIndex].nUniqueDiskID;

                        m_pExInfo.rgSG[j].bBad_SIF = false;
                    }
                    else
                    {
                        // Need user action, put it in user action list
                        string[] strArray = new string[4];
                        strArray[0] = m_pExInfo.rgSG[j].strSGName;
                        strArray[1] = m_pExInfo.strSnapInfoFolder;
                        strArray[2] = strDisk;

                        string strMissing = StringTable.GetString("SMEUISNAPIN_INVALID_4146");
                        
                        strArray[3] = strMissing;

        				TreeGridNode item = this.treeExchange.Nodes.Add(strArray);
                        resultdata.Index = item.Index;
                        item.Tag = resultdata;
                        item.ImageIndex = 13;

                        ++iTopCount;

                        // bBad_SIF makes ActionNext warn about this group while local disks are
                        // not allowed.
                        m_pExInfo.rgSG[j].bBad_SIF = true;
                    }
                }
                else
                {
                    //
                    // There's no more SIF location, the SIF information was corrupted or missing
                    //

                    // Add to result list and increment count if found
                    ItemData resultdata = new ItemData("snapinfo");
                    resultdata.nSg = (int)j;

                    // No folder is known, so the path and disk columns take fixed placeholder
                    // texts from the string table and the status is the invalid text.
                    string[] strArray = new string[4];
                    strArray[0] = m_pExInfo.rgSG[j].strSGName;
                    strArray[1] = StringTable.GetString("SMBCSNAPIN_NOTSET_423");
                    strArray[2] = StringTable.GetString("SMBCSNAPIN_NA_424");

                    string strMissing = StringTable.GetString("SMEUISNAPIN_INVALID_4146");

                    strArray[3] = strMissing;

    				TreeGridNode item = this.treeExchange.Nodes.Add(strArray);
                    resultdata.Index = item.Index;
                    item.Tag = resultdata;
                    item.ImageIndex = 13;
                    
                    ++iTopCount;

                    m_pExInfo.rgSG[j].bBad_SIF = true;
                }
            }
        }
		/// <summary>
		/// Refills treeStorage from m_pVldList, returning with an empty grid when there is no list.
		/// Non-snapshot bGaldaLorDisk entries get a label with license, type and alias details;
		/// other entries are listed only when local disks are allowed, and used entries are left
		/// out unless local disks are allowed. Every row is tagged with an SMELunTag holding its
		/// list index, which is how ConfigureSIF and DeleteOneDiskFromList find the entry behind a
		/// row.
		/// </summary>
		public void InitializeStorageTree(out string str1stDisk, bool bCheckSTMP, bool bWarning)
		{
			str1stDisk = string.Empty;
			SmeLunList pVldList = m_pVldList;

			treeStorage.Nodes.Clear();
			
			bool bLocal = this.m_Agent.m_Data.m_bAllowLocal;

			if (pVldList == null)
				return;

			int nMSCSCount = 0;

			if (pVldList.cwVLDs > 0)
			{
				bool bFirst = false;

				for (uint j = 0; j < pVldList.cwVLDs; j ++)
				{
					// The count behind the minimum-disk warning includes every entry when local
					// disks are allowed. Otherwise it counts only non-snapshot bGaldaLorDisk
					// entries.
					if ((pVldList.rgVLDInfo[j].bGaldaLorDisk && !pVldList.rgVLDInfo[j].bSnapshot) || bLocal)
					{
						nMSCSCount ++;
					}

					// The count above runs before this skip, so used entries still count toward
					// the minimum.
					if (pVldList.rgVLDInfo[j].bUsed && !bLocal)
					{
						continue;
					}
					
					if (pVldList.rgVLDInfo[j].bGaldaLorDisk && !pVldList.rgVLDInfo[j].bSnapshot)
					{
						string strOut;
						string strLicense = string.Empty;

						// License suffix: bit 11 clear gives "(NL/SME)", else bit 7 clear gives
						// "(NL/SnapRes)", else there is none. For example, 0x080 gives "(NL/SME)",
						// 0x800 gives "(NL/SnapRes)" and 0x880 gives no suffix.
						if (((pVldList.rgVLDInfo[j].dwOnTapLicense >> 11) & 1) <= 0)
						{
							strLicense = "(NL/SME)";
						}
						else if (((pVldList.rgVLDInfo[j].dwOnTapLicense >> 7) & 1) <= 0)
						{
							strLicense = "(NL/SnapRes)";
						}
						else
						{
							bFirst = true;
						}

						// Entries with bHasNTFS use format keys that include the license suffix,
						// except the NFS key, which takes only strVLD. Entries without it use the
						// other keys, with no suffix, and ConfigureSIF refuses them anyway.
						if (pVldList.rgVLDInfo[j].bHasNTFS)
						{
						    if (pVldList.rgVLDInfo[j].eVDType == EnumLunType.NtapVldNfs)
							{
								strOut = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0NA_2029"),
                                                            pVldList.rgVLDInfo[j].strVLD);
							}
							else if (pVldList.rgVLDInfo[j].eVDType == EnumLunType.NtapVdiskFCP)
							{
								strOut = string.Format(StringTable.GetString("SMEUISNAPIN_LUN01_2030"),
                                                            pVldList.rgVLDInfo[j].strVLD, strLicense);
							}
							else
							{
								strOut = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK01_2031"),
                                                            pVldList.rgVLDInfo[j].strVLD, strLicense);
							}
						}
						else
						{
							//bug fix for 76162
							bFirst = false;
							if (pVldList.rgVLDInfo[j].eVDType == EnumLunType.NtapVldNfs)
							{
								strOut = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0NA_2029"),
                                                            pVldList.rgVLDInfo[j].strVLD);
							}
							else if (pVldList.rgVLDInfo[j].eVDType == EnumLunType.NtapVdiskFCP)
							{
								strOut = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0NA_2032"),
                                                            pVldList.rgVLDInfo[j].strVLD);
							}
							else
							{
								strOut = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0NA_2033"),
                                                            pVldList.rgVLDInfo[j].strVLD);
							}
						}

						// Role tags are appended only when bCheckSTMP is set, in the fixed order
						// (S/M), (SYS), (MPRoot).
						if (bCheckSTMP)
						{
							if (pVldList.rgVLDInfo[j].bSTMPed)
							{
								strOut += " (S/M)";
							}
							if (pVldList.rgVLDInfo[j].bSysFiled)
							{
								strOut += " (SYS)";
							}
							if (pVldList.rgVLDInfo[j].bMountPointRoot)
							{
								strOut += " (MPRoot)";
							}
						}

						string strref = string.Empty;
						// Appends the other paths of the same physical disk so the user can tell
						// aliases apart.
						GetOtherReferenceStringToLUN(j, pVldList, out strref);
						strOut += strref;
						
						if (bFirst && (str1stDisk != null && str1stDisk != string.Empty))
						{
							str1stDisk = pVldList.rgVLDInfo[j].strVLD;
						}

						TreeGridNode item = this.treeStorage.Nodes.Add(strOut);

                        // GetToolTip is handed the row, its text and the list index.
                        m_Wizard.GetToolTip(item, strOut, (int)j, m_pVldList);

                        item.Tag = new SMELunTag((int)j);

                        item.ImageIndex = 39;
					}
					else if (bLocal)
					{

						string strOut;

						strOut = string.Format(StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), pVldList.rgVLDInfo[j].strVLD);
						// A local entry without bHasNTFS is still listed, with an "(N/A)" suffix.
						if (!pVldList.rgVLDInfo[j].bHasNTFS)
						{
							strOut += " (N/A)";
						}
						
						TreeGridNode item = this.treeStorage.Nodes.Add(strOut);

                        m_Wizard.GetToolTip(item, strOut, (int)j, m_pVldList);

                        item.Tag = new SMELunTag((int)j);

                        item.ImageIndex = 39;

					}
				}
			}

			// The warning needs bWarning and fewer than two counted entries. Without local disks
			// allowed, a list of one non-snapshot bGaldaLorDisk plus two local disks counts 1 and
			// shows the message; with local disks allowed the same list counts 3.
			if (bWarning)
			{
				if (nMSCSCount < 2)
				{
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_THEMINIMUMNUMB_1512"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
		/// <summary>
		/// Collects the other paths of the same disk by appending " &lt;strVLD&gt;;" for every
		/// other entry with the same nUniqueDiskID. For example, entries 0 (E:\) and 3
		/// (C:\mnt\data\) sharing one ID give " &lt;C:\mnt\data\&gt;;" for index 0. A disk with no
		/// alias gives an empty string.
		/// </summary>
		public void GetOtherReferenceStringToLUN(uint lIndex, SmeLunList pVldList, out string strRef)
		{
			strRef = string.Empty;

			for (uint i = 0; i < pVldList.cwVLDs; i ++)
			{
				if (lIndex != i && 
                    pVldList.rgVLDInfo[lIndex].nUniqueDiskID == pVldList.rgVLDInfo[i].nUniqueDiskID)
				{	
					//we have a duplicated name
					strRef = strRef + " <";
					strRef = strRef + pVldList.rgVLDInfo[i].strVLD;
					strRef = strRef + ">;";
				}
			}
		}

        /// <summary>
        /// Builds the group row's disk summary. It starts with a type prefix from the first entry
        /// of volumeInfos, or the local text when bLocal_DBs is set, or an empty string. With
        /// bFromTo, every disk from GetNonDupSGDisksListString follows, joined with ", ", and
        /// nCount is set to how many there were. Without bFromTo, only the first database's
        /// strEDBDisk follows the prefix and nCount stays 0, and strDisk is left unchanged when
        /// that disk is empty.
        /// </summary>
        public void GetDbVDiskList(SmeStorageGroupInfo pSG, ref string strDisk, ref int nCount, bool bFromTo)
        {
            string strDB = string.Empty;

            if (pSG.volumeInfos != null && pSG.volumeInfos.Length > 0)
            {
                if (pSG.volumeInfos[0] != null)
                {
                    if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVldNfs)
                    {
                        strDB = StringTable.GetString("SMEUISNAPIN_VLD_2041");
                    }
                    else if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVdiskFCP)
                    {
                        strDB = StringTable.GetString("SMEUISNAPIN_LUN_2038");
                    }
                    else
                    {
                        strDB = StringTable.GetString("SMEUISNAPIN_VDISK_2039");
                    }
                }
            }
            else if (pSG.bLocal_DBs)
            {
                strDB = StringTable.GetString("SMEUISNAPIN_LOCAL_2040");
            }
            else // bug fix for 51318
            {
                strDB = "";
            }

            nCount = 0;
            if (bFromTo)
            {
                List<string> Disks = new List<string>();
                this.m_Agent.GetNonDupSGDisksListString(pSG, ref Disks, false);

                string tmpString = string.Empty;
                // Example: prefix P and disks E:\ and F:\ give "P E:\, F:\". With no disks the
                // result is the prefix followed by one space.
                for (int i = 0; i < Disks.Count; i++)
                {
                    if (i == 0)
                    {
                        tmpString = string.Format(@"{0}", Disks[i]);
                    }
                    else
                    {
                        string strAdd = string.Format(@"{0}", Disks[i]);

                        tmpString += ", ";
                        tmpString += strAdd;
                    }
                }
                strDisk = string.Format(@"{0} {1}", strDB, tmpString);
                nCount = Disks.Count;
            }
            else
            {
                if (pSG.rgDatabase != null && pSG.rgDatabase[0].strEDBDisk != null && pSG.rgDatabase[0].strEDBDisk != string.Empty)
                {
                    strDisk = string.Format(@"{0} {1}", strDB, pSG.rgDatabase[0].strEDBDisk);
                }
            }
        }

        /// <summary>
        /// Loads m_pExInfo and m_pVldList from the service for m_strServer and returns true on
        /// success. Both fields are nulled before the call, and any exception becomes a status
        /// code. On failure the message names the server and adds strMoreInfo when the service
        /// supplied one, otherwise the text SmeErrors gives for the code. m_bInitFailed records the
        /// outcome.
        /// </summary>
        public bool GetExchangeInfo()
        {
            if (m_Agent.ValidateISnapMgr())
            {
                m_pExInfo = null;
                m_pVldList = null;
                uint status = 0;
                string strMoreInfo = "";
                try
                {
                    status = m_Agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(
                        m_Agent.m_strServer, out m_pExInfo, true, out m_pVldList, false, out strMoreInfo);
                    
                }
                catch (Exception e)
                {
                    // FaultException<SmException> must be tested before the plain FaultException
                    // branch, since it derives from FaultException; its Detail.ErrorCode becomes
                    // the status. Every other exception is converted with
                    // Marshal.GetHRForException.
                    if (e is System.ServiceModel.ProtocolException)
                    {
                        status = (uint)Marshal.GetHRForException(e);
                    }
                    else if (e is System.ServiceModel.FaultException<SmException>)
                    {
                        status = (uint)(((System.ServiceModel.FaultException<SmException>)e).Detail.ErrorCode);
                    }
                    else if(e is System.ServiceModel.FaultException)
                    {
                        status = (uint)Marshal.GetHRForException(e);
                    }
                    else
                    {
                        status = (uint)Marshal.GetHRForException(e);
                    }
                }

                if (SMEHResults.FAILED(status))
                {
                    m_bInitFailed = true;
                    string strMsg = string.Format(
                        StringTable.GetString("SMEUISNAPIN_FAILEDTOGETTHE_1029"), m_Agent.m_strServer );
                    if (strMoreInfo != "")
                    {
                        strMsg += strMoreInfo;
                    }
                    else
                    {
                        strMsg += SmeErrors.GetErrorDescription((int)status);
                    }
                    MessageBox.Show(strMsg, 
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    
                    return false; 
                }

                m_bInitFailed = false;
                return true;

            }
            // Reached only when ValidateISnapMgr fails. Nothing is loaded, and the fields keep
            // their earlier values.
            MessageBox.Show(StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1442"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            m_bInitFailed = true;
            return false;
        }
        public void LoadExSelectionData()
        {
        }
        public bool ValidateExSelection()
        {
            DataGridViewSelectedRowCollection rows = this.treeStorage.SelectedRows;

            foreach (DataGridViewRow objNode in rows)
            {
                ItemData lpItem = objNode.Tag as ItemData;
            }
            return true;
        }

        private void labelTitle_Click(object sender, EventArgs e)
        {
        
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonLink;
        /// <summary>
        /// Right-hand disk grid; each row's Tag is an SMELunTag holding an index into
        /// m_pVldList.rgVLDInfo.
        /// </summary>
        private TreeGridView treeStorage;
        /// <summary>
        /// Left-hand grid of storage groups that still need a SnapInfo location; rows are tagged
        /// with ItemData carrying nSg.
        /// </summary>
        private TreeGridView treeExchange;
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Lower grid of groups whose SnapInfo location is settled. ActionNext requires at least
        /// one row here when local disks are not allowed.
        /// </summary>
        private TreeGridView treeResults;
        private System.Windows.Forms.Button buttonReconfigure;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
        private TreeGridColumn Disks;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSpace;
        private TreeGridColumn SGCfg;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn From;
        private System.Windows.Forms.DataGridViewTextBoxColumn To;
        private TreeGridColumn SG;
        private System.Windows.Forms.DataGridViewTextBoxColumn SIF;
        private System.Windows.Forms.DataGridViewTextBoxColumn Disk;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing components also disposes imageList, which InitializeComponent created
			// inside that container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzConfigMoveSIF));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonLink = new System.Windows.Forms.Button();
            this.buttonReconfigure = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.treeResults = new SMUIBaseLib.TreeGridView();
            this.SGCfg = new SMUIBaseLib.TreeGridColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.From = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.To = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.treeStorage = new SMUIBaseLib.TreeGridView();
            this.Disks = new SMUIBaseLib.TreeGridColumn();
            this.ColumnSpace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.treeExchange = new SMUIBaseLib.TreeGridView();
            this.SG = new SMUIBaseLib.TreeGridColumn();
            this.SIF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Disk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeExchange)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.labelTitle, 3);
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTitle.Location = new System.Drawing.Point(3, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(526, 44);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Select a storage group/database in the left pane and a LUN from the Disk List, th" +
    "en click the <=> button to configure the\r\nlocation of the SnapInfo directory.";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelTitle.Click += new System.EventHandler(this.labelTitle_Click);
            // 
            // buttonLink
            // 
            this.buttonLink.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonLink.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLink.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonLink.Location = new System.Drawing.Point(260, 112);
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.Size = new System.Drawing.Size(39, 23);
            this.buttonLink.TabIndex = 2;
            this.buttonLink.Text = "&<=>";
            this.buttonLink.UseVisualStyleBackColor = false;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // buttonReconfigure
            // 
            this.buttonReconfigure.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonReconfigure.BackColor = System.Drawing.SystemColors.Control;
            this.buttonReconfigure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonReconfigure.Location = new System.Drawing.Point(68, 27);
            this.buttonReconfigure.Name = "buttonReconfigure";
            this.buttonReconfigure.Size = new System.Drawing.Size(85, 23);
            this.buttonReconfigure.TabIndex = 6;
            this.buttonReconfigure.Text = "&Reconfigure";
            this.buttonReconfigure.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.buttonReconfigure.UseVisualStyleBackColor = false;
            this.buttonReconfigure.Click += new System.EventHandler(this.buttonReconfigure_Click);
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.button2.BackColor = System.Drawing.SystemColors.Control;
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(68, 105);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(85, 23);
            this.button2.TabIndex = 7;
            this.button2.Text = "&Details";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(56, 211);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(143, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Resulting SnapInfo directory:";
            // 
            // treeResults
            // 
            this.treeResults.AllowUserToAddRows = false;
            this.treeResults.AllowUserToDeleteRows = false;
            this.treeResults.AllowUserToResizeRows = false;
            this.treeResults.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SGCfg,
            this.dataGridViewTextBoxColumn1,
            this.From,
            this.To});
            this.tableLayoutPanel1.SetColumnSpan(this.treeResults, 2);
            this.treeResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeResults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeResults.ImageList = this.imageList;
            this.treeResults.Location = new System.Drawing.Point(3, 235);
            this.treeResults.MultiSelect = false;
            this.treeResults.Name = "treeResults";
            this.treeResults.RowHeadersVisible = false;
            this.treeResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeResults.Size = new System.Drawing.Size(299, 157);
            this.treeResults.TabIndex = 5;
            // 
            // SGCfg
            // 
            resources.ApplyResources(this.SGCfg, "SGCfg");
            this.SGCfg.DefaultNodeImage = null;
            this.SGCfg.HeaderText = "Storage Group/Database";
            this.SGCfg.Name = "SGCfg";
            this.SGCfg.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SGCfg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "SnapInfo Directory";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 110;
            // 
            // From
            // 
            this.From.HeaderText = "From";
            this.From.Name = "From";
            this.From.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.From.Width = 95;
            // 
            // To
            // 
            this.To.HeaderText = "To";
            this.To.Name = "To";
            this.To.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // treeStorage
            // 
            this.treeStorage.AllowUserToAddRows = false;
            this.treeStorage.AllowUserToDeleteRows = false;
            this.treeStorage.AllowUserToResizeRows = false;
            this.treeStorage.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeStorage.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Disks,
            this.ColumnSpace});
            this.treeStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeStorage.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeStorage.ImageList = null;
            this.treeStorage.Location = new System.Drawing.Point(308, 47);
            this.treeStorage.MultiSelect = false;
            this.treeStorage.Name = "treeStorage";
            this.treeStorage.RowHeadersVisible = false;
            this.treeStorage.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeStorage.Size = new System.Drawing.Size(221, 153);
            this.treeStorage.TabIndex = 0;
            // 
            // Disks
            // 
            this.Disks.DefaultNodeImage = null;
            this.Disks.HeaderText = "Available Disks";
            this.Disks.Name = "Disks";
            this.Disks.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Disks.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Disks.Width = 180;
            // 
            // ColumnSpace
            // 
            this.ColumnSpace.HeaderText = "";
            this.ColumnSpace.Name = "ColumnSpace";
            this.ColumnSpace.ReadOnly = true;
            this.ColumnSpace.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // treeExchange
            // 
            this.treeExchange.AllowUserToAddRows = false;
            this.treeExchange.AllowUserToDeleteRows = false;
            this.treeExchange.AllowUserToResizeRows = false;
            this.treeExchange.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeExchange.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SG,
            this.SIF,
            this.Disk,
            this.Status});
            this.treeExchange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeExchange.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeExchange.ImageList = this.imageList;
            this.treeExchange.Location = new System.Drawing.Point(3, 47);
            this.treeExchange.MultiSelect = false;
            this.treeExchange.Name = "treeExchange";
            this.treeExchange.RowHeadersVisible = false;
            this.treeExchange.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeExchange.Size = new System.Drawing.Size(249, 153);
            this.treeExchange.TabIndex = 4;
            // 
            // SG
            // 
            resources.ApplyResources(this.SG, "SG");
            this.SG.DefaultNodeImage = null;
            this.SG.HeaderText = "Storage Group/Database";
            this.SG.Name = "SG";
            this.SG.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SIF
            // 
            this.SIF.HeaderText = "SnapInfo Directory";
            this.SIF.Name = "SIF";
            this.SIF.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SIF.Width = 110;
            // 
            // Disk
            // 
            this.Disk.HeaderText = "Disk";
            this.Disk.Name = "Disk";
            this.Disk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Disk.Width = 80;
            // 
            // Status
            // 
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 83.53294F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.46707F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 226F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.treeStorage, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.treeResults, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonLink, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.treeExchange, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 21.80851F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 78.19149F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 162F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(532, 395);
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.buttonReconfigure, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.button2, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(308, 235);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 49.31507F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.68493F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(221, 157);
            this.tableLayoutPanel2.TabIndex = 11;
            // 
            // SMEWzConfigMoveSIF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SMEWzConfigMoveSIF";
            this.Size = new System.Drawing.Size(558, 421);
            this.Load += new System.EventHandler(this.SMEWzConfigMove_Load_1);
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeExchange)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

		/// <summary>
		/// Load handler. It fills imageList from the embedded bitmap strip, gives it to both grids
		/// and hooks the selection events, then runs the same change-driven reload as
		/// OnActivatePage. The ImageIndex values 13 and 39 used on rows elsewhere pick images from
		/// this strip.
		/// </summary>
		private void SMEWzConfigMove_Load_1(object sender, System.EventArgs e)
        {
	        Color rgb = Color.FromArgb(0, 255, 0);

			imageList.ImageSize = new System.Drawing.Size(16, 16);
            // Pure green pixels in the strip are drawn transparent.
            imageList.TransparentColor = rgb;

			imageList.ImageSize = new System.Drawing.Size(16, 16);

            Bitmap imgBitmap = new Bitmap(typeof(SMESnapIn).Assembly.
                            GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp"));
            // AddStrip cuts the bitmap into 16-pixel-wide images because ImageSize is 16 by 16. It
            // throws ArgumentException if the bitmap width is not a multiple of 16.
            imageList.Images.AddStrip(imgBitmap);
            
            
            //Left Tree
            treeExchange.ImageList = imageList;

            //Right Tree
            treeStorage.ImageList = imageList;

            this.treeExchange.SelectionChanged += new EventHandler(treeExchange_SelectionChanged);
            this.treeStorage.SelectionChanged += new EventHandler(treeStorage_SelectionChanged);
            
            if (m_Wizard.ctlMove == null)
                return;

            // Clearing both flags here means a following OnActivatePage call does not reload a
            // second time.
            if (m_Wizard.ctlMove.m_bModified || m_Wizard.ctlMoveLogs.m_bModified)
            {
                SetActive();
                m_Wizard.ctlMove.m_bModified = false;
                m_Wizard.ctlMoveLogs.m_bModified = false;
            }
		}

        private void treeStorage_SelectionChanged(object sender, EventArgs e)
        {

        }

        private void treeExchange_SelectionChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Decides how SnapInfo should be placed, then sorts each group. With a control file
        /// imported, or without local disks, AskUserSIFOptions may prompt and sets bUseHardLink and
        /// bOldSGPathOK; with local disks allowed and no import, hard links are off and nothing is
        /// asked. Imported groups use either the hard-link placement or their imported new path.
        /// Other groups with their own path either keep it or move under the log disk, and groups
        /// without one go to DisplayOneSGNoSGOldPath.
        /// </summary>
        public void InitializeSnapInfo()
        {
            if (m_pExInfo == null)
                return;
        
            int iTopCount = 0, iBotCount = 0;
            
            bool bImported = false;
            bool bUseHardLink = true;
            bool bOldSGPathOK = true;
            bool bLocal = m_Agent.m_Data.m_bAllowLocal;

			// Hard links and reset User Provided SnapInfo Directory for sg1..sg5 option,
			// but no extra scan info (LUN+VDisk info)
			if (m_Wizard.ctlStart.m_bUseCtrlFile && m_Wizard.ctlImpExp.m_bImport)
			{
				bImported = true;
                AskUserSIFOptions(ref bUseHardLink, ref bOldSGPathOK, bImported);
			}
			else if (!bLocal)
			{
                AskUserSIFOptions(ref bUseHardLink, ref bOldSGPathOK, bImported);
			}
			else
            {
                // Always reset the user provided SIF, no need to ask because 
                // this is a local database
				bUseHardLink = false;
			}

            // Enumerate the storage groups
            for (uint j = 0; j < m_pExInfo.cSG; j ++)
            {
                // Skip system-generated storage groups
                if (m_pExInfo.rgSG[j].bSnapSG)
                {
                    continue;
                }

                if (bImported)
                {
                    //
                    // Must have origninal SIF LUN/Disk name or session's log file&SIF information
                    //
                    if (bUseHardLink)
                    {
						DisplayOneSGUsingHardLink((int)j, ref iTopCount, ref iBotCount, 
                                                m_pExInfo.rgSG[j].strSGSnapInfo,
                                                m_pExInfo.rgSG[j].strSGSnapInfoDisk);
                    }
                    else
                    {
                        DisplayOneSGNewPath(j, ref iTopCount, ref iBotCount);
                    }
                }
                else
                {
                    //
                    // Use old SIF path
                    //
                    
                    // Is there an SG specific SIF location?
                    if (m_pExInfo.rgSG[j].strSGSnapInfo != null && m_pExInfo.rgSG[j].strSGSnapInfo != string.Empty && 
                        m_pExInfo.rgSG[j].strSGSnapInfoDisk != null && m_pExInfo.rgSG[j].strSGSnapInfoDisk != string.Empty)
                    {
                        // A group path moves under the log disk only when the user agreed to hard
                        // links and some group's path was found off its log disk; otherwise the
                        // old path is kept. Example: bUseHardLink true with bOldSGPathOK true
                        // keeps the old path, while bUseHardLink true with bOldSGPathOK false uses
                        // the log disk.
                        if (bUseHardLink && !bOldSGPathOK)
                        {
                            DisplayOneSGUsingHardLink((int)j, ref iTopCount, ref iBotCount,
                                                m_pExInfo.rgSG[j].strSGSnapInfo,
                                                m_pExInfo.rgSG[j].strSGSnapInfoDisk);
                        }
                        else
                        {
                            DisplayOneSGOldPath(j, ref iTopCount, ref iBotCount);
                            // A kept old path must not also carry a new one, so any earlier
                            // strSGNewSnapInfo is dropped. The Details dialog then opens with the
                            // new-path box empty and disabled.
                            if (m_pExInfo.rgSG[j].strSGNewSnapInfo != null &&
                                m_pExInfo.rgSG[j].strSGNewSnapInfo != string.Empty)
                            {
                                m_pExInfo.rgSG[j].strSGNewSnapInfo = null;
                            }
                        }
                    }
                    else
                    {
                        DisplayOneSGNoSGOldPath(j, ref iTopCount, ref iBotCount, bUseHardLink);
                    }
                    
                }
            }
        }
		/// <summary>
		/// Places a group that keeps its own SnapInfo path, labelling the disk by eSIFVDType. The
		/// group is settled only when bVLDed_SIF holds, nSIFLUN is not negative and GetVLDIndex
		/// finds the disk free. Settled groups get a result row showing the disk twice. Others get
		/// a treeExchange row whose status says whether the location is local or invalid, and keep
		/// bBad_SIF.
		/// </summary>
		public void DisplayOneSGOldPath(uint j, ref int iTopCount, ref int iBotCount)
		{
			if (m_pExInfo.rgSG[j].bSnapSG)
			{   // skip system-generated storage groups
				return;
			}

			string strDisk = string.Empty;
			string strMissing = "OK";

			m_pExInfo.rgSG[j].bBad_SIF = true;

			if (m_pExInfo.rgSG[j].bVLDed_SIF)
			{
			    if (m_pExInfo.rgSG[j].eSIFVDType == EnumLunType.NtapVldNfs)
				{
					// Clearing bVLDed_SIF for an NFS location makes the check below fail. Such a
					// group therefore always lands in treeExchange, with the status text for a
					// location that is not bVLDed_SIF.
					m_pExInfo.rgSG[j].bVLDed_SIF = false;
					strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0_2026"),
	                                        m_pExInfo.rgSG[j].strSGSnapInfoDisk);
				}
				else if (m_pExInfo.rgSG[j].eSIFVDType == EnumLunType.NtapVdiskFCP)
				{
					strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0_2027"),
	                                        m_pExInfo.rgSG[j].strSGSnapInfoDisk);
				}
				else
				{
					strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0_2028"),
	                                        m_pExInfo.rgSG[j].strSGSnapInfoDisk);
				}
			}
			else
			{
				strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"),
	                                        m_pExInfo.rgSG[j].strSGSnapInfoDisk);
			}

			int dwIndex = 255;

            // GetVLDIndex shows its own message when the disk ID is not in the list at all. A disk
            // that is found but already used as a bGaldaLorDisk fails silently.
            if (m_pExInfo.rgSG[j].bVLDed_SIF && m_pExInfo.rgSG[j].nSIFLUN >= 0  &&
								GetVLDIndex(m_pExInfo.rgSG[j].nSIFLUN, out dwIndex))
			{
				m_pExInfo.rgSG[j].bBad_SIF = false;
			}
			else // !bVLDed_SIF
			{
				m_pExInfo.rgSG[j].bBad_SIF = true;
				if (!m_pExInfo.rgSG[j].bVLDed_SIF)
				{
					strMissing = StringTable.GetString("SMEUISNAPIN_LOCALSIF_4145");
				}
				else
				{
					strMissing = StringTable.GetString("SMEUISNAPIN_INVALID_4146");
				}
			}

			// Add to result list and increment count if found
			ItemData resultdata = new ItemData("snapinfo");
			resultdata.nSg = (int)j;

			if (!m_pExInfo.rgSG[j].bBad_SIF)
			{
				SMESIFTag resultTag = new SMESIFTag(dwIndex);
				resultdata.Data = resultTag;

				string[] strArray = new string[4];
				strArray[0] = m_pExInfo.rgSG[j].strSGName;
				strArray[1] = m_pExInfo.rgSG[j].strSGSnapInfo;
				strArray[2] = strDisk;
				strArray[3] = strDisk;

				TreeGridNode item = this.treeResults.Nodes.Add(strArray);
            
                resultdata.Index = item.Index;
                item.Tag = resultdata;
                item.ImageIndex = 13;
            
				++iBotCount;
			}
			else
			{
				// Need user action, put it in user action list
				string[] strArray = new string[4];
				strArray[0] = m_pExInfo.rgSG[j].strSGName;
				strArray[1] = m_pExInfo.rgSG[j].strSGSnapInfo;
				strArray[2] = strDisk;
				strArray[3] = strMissing;

				TreeGridNode item = this.treeExchange.Nodes.Add(strArray);
                resultdata.Index = item.Index;
                item.Tag = resultdata;
                item.ImageIndex = 13;

				++iTopCount;
			}
		}

		/// <summary>
		/// Places a group from an imported control file without hard links, using its
		/// strSGNewSnapInfo. GetDiskNameFromFilePath turns the path into a disk name,
		/// VolumePathGetDriveNumber_UniqueID turns the name into a unique disk ID, and GetVLDIndex
		/// turns the ID into a list position. If all three succeed the group gets a result row
		/// showing the new path; otherwise it gets a treeExchange row showing its old
		/// strSGSnapInfo.
		/// </summary>
		public void DisplayOneSGNewPath(uint j, ref int iTopCount, ref int iBotCount)
		{
			if (m_pExInfo.rgSG[j].bSnapSG)
			{   // skip system-generated storage groups
				return;
			}

			string strDisk = string.Empty;
			string strMissing = "OK";

			m_pExInfo.rgSG[j].bBad_SIF = true;

			if (m_pExInfo.rgSG[j].bVLDed_SIF)
			{
				if (m_pExInfo.rgSG[j].eSIFVDType == EnumLunType.NtapVldNfs)
				{
					m_pExInfo.rgSG[j].bVLDed_SIF = false;
					strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0_2026"),
	                                        m_pExInfo.rgSG[j].strSGSnapInfoDisk);
				}
				else if (m_pExInfo.rgSG[j].eSIFVDType == EnumLunType.NtapVdiskFCP)
				{
					strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0_2027"),
	                                        m_pExInfo.rgSG[j].strSGSnapInfoDisk);
				}
				else
				{
					strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0_2028"),
	                                        m_pExInfo.rgSG[j].strSGSnapInfoDisk);
				}
			}
			else
			{
				strDisk = string.Format(StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"),
	                        m_pExInfo.rgSG[j].strSGSnapInfoDisk);
			}

			string wszDisk = string.Empty;

			int dwIndex = 255;
			bool bError = false;

			if (m_pExInfo.rgSG[j].strSGNewSnapInfo != null && 
                m_pExInfo.rgSG[j].strSGNewSnapInfo != string.Empty && 
                m_Agent.GetDiskNameFromFilePath(m_pExInfo.rgSG[j].strSGNewSnapInfo, m_pVldList, ref wszDisk))
			{
				// bError is set true here when the disk name was found, and dwIndex then holds the
				// unique disk ID rather than a list position.
				bError = true;
				dwIndex = m_Agent.VolumePathGetDriveNumber_UniqueID(wszDisk, m_pVldList);
			}

			int dwVLD = 255;
			// dwVLD, the list position, is what the SMESIFTag stores below. The status column
			// shows the disk name formatted with the LUN key.
			if (bError && (dwIndex >= 0) && GetVLDIndex(dwIndex, out dwVLD))
			{
				m_pExInfo.rgSG[j].bBad_SIF = false;
				strMissing = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0_2027"), wszDisk);
			}
			else
			{
				m_pExInfo.rgSG[j].bBad_SIF = true;
				if (!m_pExInfo.rgSG[j].bVLDed_SIF)
				{
					strMissing = StringTable.GetString("SMEUISNAPIN_LOCALSIF_4145");
				}
				else
				{
					strMissing = StringTable.GetString("SMEUISNAPIN_INVALID_4146");
				}
			}

			// Add to result list and increment count if found
			ItemData resultdata = new ItemData("snapinfo");
			resultdata.nSg = (int)j;

			if (!m_pExInfo.rgSG[j].bBad_SIF)
			{
				SMESIFTag resultTag = new SMESIFTag(dwVLD);
				resultdata.Data = resultTag;

				string[] strArray = new string[4];
				strArray[0] = m_pExInfo.rgSG[j].strSGName;
				strArray[1] = m_pExInfo.rgSG[j].strSGNewSnapInfo;
				strArray[2] = strDisk;
				strArray[3] = strMissing;

				TreeGridNode item = this.treeResults.Nodes.Add(strArray);
                resultdata.Index = item.Index;
                item.Tag = resultdata;
                item.ImageIndex = 13;

				++iBotCount;
			}
			else
			{
				// Need user action, put it in user action list
				string[] strArray = new string[4];
				strArray[0] = m_pExInfo.rgSG[j].strSGName;
				strArray[1] = m_pExInfo.rgSG[j].strSGSnapInfo;
				strArray[2] = strDisk;
				strArray[3] = strMissing;

				TreeGridNode item = this.treeExchange.Nodes.Add(strArray);
                resultdata.Index = item.Index;
                item.Tag = resultdata;
                item.ImageIndex = 13;

				++iTopCount;
			}
		}

		/// <summary>
		/// Places the group's SnapInfo on its log disk, which is m_LogDisk[j] when set and
		/// strLOGDisk otherwise. The new folder is the old folder rebuilt onto that disk, or C:\
		/// plus SNAPINFO_FOLDER_DEFAULT when there is no old folder. The group always gets a result
		/// row and is marked settled, with nSIFLUN taken from nLogLUN. m_LogDisk must hold an entry
		/// for index j.
		/// </summary>
		public void DisplayOneSGUsingHardLink(int j, ref int iTopCount, ref int iBotCount, 
                                                    string wszOldSnapInfoFolder, 
                                                    string wszOldSnapInfoDisk)
		{
            string wszLOGDisk = string.Empty;
            if (m_LogDisk[j] == null || m_LogDisk[j] == string.Empty || m_LogDisk[j] == "")
			{
				// Default to what comes from Exchange
				wszLOGDisk = m_pExInfo.rgSG[j].strLOGDisk;
			}
			else
			{
				wszLOGDisk = m_LogDisk[j];
			}

			// else we have user provided folder and its disk
			string strDisk = StringTable.GetString("SMEUISNAPIN_NA_1983");

			string wszNewSnapInfoFolder = string.Empty;

			if (wszOldSnapInfoFolder != null && wszOldSnapInfoFolder != string.Empty &&
                wszOldSnapInfoDisk != null && wszOldSnapInfoDisk != string.Empty && 
                wszOldSnapInfoFolder != "" && wszOldSnapInfoDisk != "")
			{
                m_Agent.ReplaceFilePathWithNewDrive(wszOldSnapInfoFolder,
                            wszOldSnapInfoDisk, wszLOGDisk, ref wszNewSnapInfoFolder);

				// The From column shows the old disk; with no old folder it keeps the localized
				// default set above.
				strDisk = wszOldSnapInfoDisk;
			}
			else
			{
                // The builder is pre-sized to SME_MAX_PATH before the root and the default folder
                // are joined by PathAppend.
                StringBuilder sbDefaultFolder = new StringBuilder(SMEKeyStrings.SME_MAX_PATH);
                sbDefaultFolder.Append("C:\\");
                SMESvrAgentBase.PathAppend(ref sbDefaultFolder, new StringBuilder(SMEKeyStrings.SNAPINFO_FOLDER_DEFAULT));

                m_Agent.ReplaceFilePathWithNewDrive(
                                sbDefaultFolder.ToString(),
                                "C:\\", wszLOGDisk, ref wszNewSnapInfoFolder);
			}

			int dwIndex = 255;

			// Add to result list and increment count if found
			ItemData resultdata = new ItemData("snapinfo");
			// No list position is looked up here, so the tag keeps the 255 starting value; the
			// disk is recorded through nLogLUN below.
			resultdata.Data = new SMESIFTag(dwIndex);
			resultdata.nSg = j;	// will use this during commit time

			string[] strArray = new string[4];
			strArray[0] = m_pExInfo.rgSG[j].strSGName;
			strArray[1] = wszNewSnapInfoFolder;
			strArray[2] = strDisk;
			strArray[3] = wszLOGDisk;

			TreeGridNode item = this.treeResults.Nodes.Add(strArray);
            resultdata.Index = item.Index;
            item.Tag = resultdata;
            item.ImageIndex = 13;

			++iBotCount;

			// Save this for SIF configuration purposes
			m_pExInfo.rgSG[j].strSGNewSnapInfo = wszNewSnapInfoFolder;
			m_pExInfo.rgSG[j].nSIFLUN = m_pExInfo.rgSG[j].nLogLUN;

			m_pExInfo.rgSG[j].bBad_SIF = false;
		}
		/// <summary>
		/// Sets both flags to true, then scans the groups in order and asks at most one Yes/No
		/// question. The question is asked for the first group that has one of three things: an
		/// imported new path on a disk other than its log disk, its own path on a disk other than
		/// its log disk, or neither but a server-wide folder. The first two cases also clear
		/// bOldSGPathOK, and answering No clears bUseHardLink. Disks are compared through ToLower,
		/// so E:\ and e:\ match and the scan moves on.
		/// </summary>
		public void AskUserSIFOptions(ref bool bUseHardLink, ref bool bOldSGPathOK, 
                                                        bool bImported)
        {
            bOldSGPathOK = true;
            bUseHardLink = true;
            
            for (uint j = 0; j < m_pExInfo.cSG; j ++)
            {
                string wszDisk = string.Empty;

                // An imported group whose new path yields no disk name neither prompts nor falls
                // through to the other cases.
                if (bImported && m_pExInfo.rgSG[j].strSGNewSnapInfo != null && 
                                m_pExInfo.rgSG[j].strSGNewSnapInfo != string.Empty)
                {
                    if (m_Agent.GetDiskNameFromFilePath(m_pExInfo.rgSG[j].strSGNewSnapInfo, m_pVldList,
						            ref wszDisk) && wszDisk != string.Empty)
					{
						// See if the disk matches moved log disk
                        string wszLOGDisk = string.Empty;
						if (m_LogDisk[(int)j] == "")
						{
							//Default to what comes from Exchange
							wszLOGDisk = m_pExInfo.rgSG[j].strLOGDisk;
						}
						else
						{
							wszLOGDisk = m_LogDisk[(int)j];
						}
						
                        if (wszDisk.ToLower() != wszLOGDisk.ToLower())
						{
							bOldSGPathOK = false;
							if (MessageBox.Show(StringTable.GetString("SMEUISNAPIN_DOYOUWANTTOSETT_1893") +
                                StringTable.GetString("SMEUISNAPIN_WITHSUCHCONFIG_1526") +
                                StringTable.GetString("SMEUISNAPIN_SNAPMANAGERWIL_1448"),
                                          StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                          MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
							{
								bUseHardLink = false;
							}
							break;
						}
					}
                }
                else if (m_pExInfo.rgSG[j].strSGSnapInfo != null &&
                            m_pExInfo.rgSG[j].strSGSnapInfo != string.Empty &&
                            m_pExInfo.rgSG[j].strSGSnapInfoDisk != null &&
                            m_pExInfo.rgSG[j].strSGSnapInfoDisk != string.Empty)
                {
                    // See if the disk matches moved log disk
                    string wszLOGDisk = string.Empty;
					if (m_LogDisk[(int)j] == "")
					{
						//Default to what comes from Exchange
						wszLOGDisk = m_pExInfo.rgSG[j].strLOGDisk;
					}
					else
					{
						wszLOGDisk = m_LogDisk[(int)j];
					}

                    if (m_pExInfo.rgSG[j].strSGSnapInfoDisk.ToLower() != wszLOGDisk.ToLower())
					{
						bOldSGPathOK = false;
                        if (MessageBox.Show(StringTable.GetString("SMEUISNAPIN_DOYOUWANTTOSETT_1893") +
                                            StringTable.GetString("SMEUISNAPIN_WITHSUCHCONFIG_1526") +
                                            StringTable.GetString("SMEUISNAPIN_SNAPMANAGERWIL_1448"),
                                        StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						{
							bUseHardLink = false;
						}
						break;
					}
                }
                else if (m_pExInfo.strSnapInfoFolder != null &&
                            m_pExInfo.strSnapInfoFolder != string.Empty &&
                            m_pExInfo.strSnapInfoDisk != null &&
                            m_pExInfo.strSnapInfoDisk != string.Empty &&
                            m_pExInfo.strSnapInfoFolder != "")
                {
                    //always use the new one...
                    if (MessageBox.Show(StringTable.GetString("SMEUISNAPIN_DOYOUWANTTOSETT_1893") +
                                        StringTable.GetString("SMEUISNAPIN_WITHSUCHCONFIG_1525") +
                                        StringTable.GetString("SMEUISNAPIN_SNAPMANAGERWIL_1448"),
                                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
						bUseHardLink = false;
                    }
					// The server-wide case ends the scan after one question and leaves
					// bOldSGPathOK true, so groups with their own path keep it.
					break;
                }
            }
        }
		/// <summary>
		/// Finds the m_pVldList entry for a path. With bDisk true, the first entry whose strVLD
		/// equals wszPath ignoring case wins. With bDisk false, the longest strVLD that starts
		/// wszPath wins: for C:\mnt\data with entries C:\ and C:\mnt\, the second is chosen, length
		/// 7 beating 3. The result is true only for a found entry that is not both bUsed and
		/// bGaldaLorDisk. dwIndex is set to the match even when the result is false, and stays 255
		/// when nothing matches.
		/// </summary>
		public bool GetVLDIndex2(string wszPath, ref int dwIndex, bool bDisk)
		{
			dwIndex = 255;
			bool bRet = false;

            string wszPath1 = wszPath;
            
            int nLength = 0;

            if (m_pVldList != null)
			{
				bool bFound = false;
				for (uint i = 0; i < m_pVldList.cwVLDs; i ++)
				{
					if (!bDisk)
					{
						int nLen1 = m_pVldList.rgVLDInfo[i].strVLD.Length;
						string wsz2 = wszPath1.Substring(0, nLen1);
                        if (m_pVldList.rgVLDInfo[i].strVLD.ToLower() == wsz2.ToLower())
						{
							bFound = true;
							if (nLength < nLen1)
							{
								nLength = nLen1;
								dwIndex = (int)i;
							}
						}
					}
                    else if (m_pVldList.rgVLDInfo[i].strVLD.ToLower() == wszPath.ToLower())
					{
						bFound = true;
						dwIndex = (int)i;

                        break;
					}
				}

				if (bFound)
				{
					if (m_pVldList.rgVLDInfo[dwIndex].bUsed && 
                        m_pVldList.rgVLDInfo[dwIndex].bGaldaLorDisk)  // Ignore local used disk by DBA
					{   
						//can't move there
						bRet = false;
					}
					else
					{
						bRet = true;
					}
				}
			}
			return bRet;
		}
		/// <summary>
		/// Finds the first m_pVldList entry with unique disk ID nDisk and returns true unless that
		/// entry is both bUsed and bGaldaLorDisk. dwIndex is the entry's position, or 255 when no
		/// entry matches, in which case an error message naming nDisk is shown.
		/// </summary>
		public bool GetVLDIndex(int nDisk, out int dwIndex)
		{
			dwIndex = 255;
			bool bRet = false;

            if (m_pVldList != null)
            {
                for (uint i = 0; i < m_pVldList.cwVLDs; i ++)
                {
                    // The first entry with the unique disk ID decides the result. A used
                    // bGaldaLorDisk entry is refused, but dwIndex is still set to its position.
                    if (m_pVldList.rgVLDInfo[i].nUniqueDiskID == nDisk)
					{
						if (m_pVldList.rgVLDInfo[i].bUsed && m_pVldList.rgVLDInfo[i].bGaldaLorDisk)
						{ //can't move there
							bRet = false;
						}
						else
						{
							bRet = true;
						}
						dwIndex = (int)i;

						break;
					}
                }
            }
            
			if (!bRet && dwIndex == 255)
			{
				string str = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOFINDTH_1030"), nDisk);
                MessageBox.Show(str, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                           MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
			return bRet;
		}
		/// <summary>
		/// Puts the group's databases back on their own disks. Every database gets bPathChanged and
		/// an nLUN recomputed from strEDBDisk; the commit path never rewrites strEDBDisk, so it
		/// still names the disk from before the move. Returns false for a tag without a group.
		/// </summary>
		public bool UndoPathChanges(ItemData lp, SmeExchangeInfo pExInfo)
		{
			if (lp.nSg == -1)
			{
				return false;
			}
			
			int dwSG = lp.nSg;

			// At least one database moved
			pExInfo.rgSG[dwSG].bBad_DBs = true;

			// Move back to the original location
			for (uint j = 0; j < pExInfo.rgSG[dwSG].cDatabase; j ++)
			{
				pExInfo.rgSG[dwSG].rgDatabase[j].bPathChanged = true;
                pExInfo.rgSG[dwSG].rgDatabase[j].nLUN =
                    m_Agent.VolumePathGetDriveNumber_UniqueID(
                                        pExInfo.rgSG[dwSG].rgDatabase[j].strEDBDisk, m_pVldList);
			}

			return true;
		}

        /// <summary>
        /// Sends the selected result row back to treeExchange with the reconfigure status so the
        /// group can be paired again. The path and disk cells and the SMESIFTag index are carried
        /// over, and the group's m_pExInfo values are left as they are. The result row is removed
        /// last, once the replacement row exists.
        /// </summary>
        private void buttonReconfigure_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.treeResults.SelectedRows == null || this.treeResults.SelectedRows.Count == 0)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEHIGHLIGH_1031"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                             MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                //1. Get the info
                ItemData listData = treeResults.SelectedRows[0].Tag as ItemData;
                TreeGridNode node = treeResults.SelectedRows[0] as TreeGridNode;

                object strSG = node.Cells[0].Value;
                string strSIFNew = node.Cells[2].Value as string;
                string strSIF = node.Cells[1].Value as string;

                int nSg = listData.nSg;

                //2. Add it to the list
                string[] sArray = new string[4];
                sArray[0] = m_pExInfo.rgSG[nSg].strSGName;
                sArray[1] = strSIF;
                sArray[2] = strSIFNew;
                sArray[3] = StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");

				ItemData resultdata = new ItemData("snapinfo");
				resultdata.nSg = listData.nSg;
				// Reading Data as SMESIFTag assumes a "snapinfo" row; a row without such a tag
				// throws here, and the catch below reports it.
				SMESIFTag tag = new SMESIFTag((listData.Data as SMESIFTag).Index);
				resultdata.Data = tag;
				
				TreeGridNode item = this.treeExchange.Nodes.Add(sArray);
                item.ImageIndex = 13;

    	        resultdata.Index = item.Index;
                item.Tag = resultdata;
                
                //3. Delete the info from the result list
                treeResults.Nodes.Remove(this.treeResults.SelectedRows[0] as TreeGridNode);
            }
            catch (Exception xErr)
            {   //display an error message to user
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1885") + 
                                StringTable.GetString("SMEUISNAPIN_DETAILS_648") + xErr.Message,
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                 MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public void DeleteSelectedItemsfromResults()
        {
        }

		/// <summary>
		/// Returns the group's disks to treeStorage after a move is undone. Each database LUN is
		/// passed (skipping repeats of the first), then the log and system LUNs unless they equal
		/// the first database LUN. Returns true when any AddOneDiskToList call failed.
		/// </summary>
		public bool AddUndoVDisksBackToList(ItemData lp, SmeExchangeInfo pExInfo)
		{
			bool bUndone = false;
			int lPrevLUN = -1;
			int lDiskNumber = -1;

			for (uint j = 0; j < pExInfo.rgSG[lp.nSg].cDatabase; j ++)
			{
				lDiskNumber = pExInfo.rgSG[lp.nSg].rgDatabase[j].nLUN;
				if (lPrevLUN == -1)
				{
					lPrevLUN = lDiskNumber;
					if (!AddOneDiskToList(lPrevLUN))
					{
						bUndone = true;
					}
				}
				else if (lPrevLUN != lDiskNumber)
				{
					if (!AddOneDiskToList(lDiskNumber))
					{
						bUndone = true;
					}
				}
			}

			// Only the first database LUN is compared. A log LUN equal to a later database LUN is
			// therefore passed again, and AddOneDiskToList then resets the now visible row once
			// more.
			if (lPrevLUN != pExInfo.rgSG[lp.nSg].nLogLUN)
			{
				if (!AddOneDiskToList(pExInfo.rgSG[lp.nSg].nLogLUN))
				{
					bUndone = true;
				}
			}
			
			if (lPrevLUN != pExInfo.rgSG[lp.nSg].nSysLUN)
			{
				if (!AddOneDiskToList(pExInfo.rgSG[lp.nSg].nSysLUN))
				{
					bUndone = true;
				}
			}
			return bUndone;
		}
		/// <summary>
		/// Makes disk nDisk selectable again. If treeStorage already shows non-snapshot rows for
		/// it, their entries get dwDbFlag -1 and bUsed false. Otherwise every non-snapshot entry
		/// for the disk is reset the same way, and those that are bGaldaLorDisk and not NFS get a
		/// new row with alias text. Returns true for nDisk -1, and false with a message when the
		/// disk is not in the list.
		/// </summary>
		public bool AddOneDiskToList(int nDisk)
		{
			if (nDisk == -1)
			{
				return true;
			}
			int nIndex = -1;
			bool bMovedToUsed = false;
			

			//first check to see if it's in the visible list
            foreach (TreeGridNode node in treeStorage.Nodes)
            {
                // A row without a tag ends the method with false before the fallback search runs.
                if (node.Tag == null)
                    return false;

				nIndex = (node.Tag as SMELunTag).Index;
				if (!m_pVldList.rgVLDInfo[nIndex].bSnapshot &&
                     m_pVldList.rgVLDInfo[nIndex].nUniqueDiskID == nDisk)
				{
						m_pVldList.rgVLDInfo[nIndex].dwDbFlag = -1;
						m_pVldList.rgVLDInfo[nIndex].bUsed = false;

						bMovedToUsed = true;
				}
            }
			//if we didn't find it, we are in this nightmare situation
			if (!bMovedToUsed)	//add Repeated SYS as white space to list
			{
				nIndex = -1;
				for (uint i = 0; i < m_pVldList.cwVLDs; i++)
				{
					if (!m_pVldList.rgVLDInfo[i].bSnapshot && 
                        m_pVldList.rgVLDInfo[i].nUniqueDiskID == nDisk)
					{
						nIndex = (int)i;
						m_pVldList.rgVLDInfo[nIndex].bUsed = false;
						m_pVldList.rgVLDInfo[nIndex].dwDbFlag = -1;
												
						if (m_pVldList.rgVLDInfo[nIndex].bGaldaLorDisk
                            && m_pVldList.rgVLDInfo[nIndex].eVDType != EnumLunType.NtapVldNfs)
						{
							string strOut;
							if (m_pVldList.rgVLDInfo[nIndex].eVDType == EnumLunType.NtapVldNfs)
							{
                                strOut = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0_2026"), 
                                                        m_pVldList.rgVLDInfo[nIndex].strVLD);
							}
							else if (m_pVldList.rgVLDInfo[nIndex].eVDType == EnumLunType.NtapVdiskFCP)
							{
                                strOut = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0_2027"), 
                                                        m_pVldList.rgVLDInfo[nIndex].strVLD);
							}
							else
							{
                                strOut = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0_2028"),
                                                        m_pVldList.rgVLDInfo[nIndex].strVLD);
							}

							string strref = string.Empty;
							GetOtherReferenceStringToLUN((uint)nIndex, m_pVldList, out strref);
							strOut += strref;

    						TreeGridNode item = this.treeStorage.Nodes.Add(strOut);
                            m_Wizard.GetToolTip(item, strOut, nIndex, m_pVldList);

                            item.Tag = new SMELunTag(nIndex);


                            item.ImageIndex = 39;
						}
					}
				}
				if (nIndex == -1)
				{
					//for some reason we can't find the disk we were looking for...
					//Delete log after this error no message box
					string strError = string.Format(StringTable.GetString("SMEUISNAPIN_CANNOTFINDDISK_1969"),
                                nDisk);
                    MessageBox.Show(strError);
            		return false;
				}
			}
			return true;
		}

        /// <summary>
        /// Opens SMESIFPropDlg for the group of the selected result row. Browsing is disabled when
        /// this machine's host name differs from m_strServer, compared without case. The new-path
        /// box is filled and enabled only when the group has a valid strSGNewSnapInfo. The current
        /// path is the group's own path, else the server-wide folder, else empty. On OK, the row's
        /// path cell and strSGNewSnapInfo both take the dialog text.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.treeResults.SelectedRows == null || this.treeResults.SelectedRows.Count < 1)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEHIGHLIGH_1032"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                SMESIFPropDlg pPropDlg = new SMESIFPropDlg(m_Agent);

                ItemData ListData = treeResults.SelectedRows[0].Tag as ItemData;
                int nSg = ListData.nSg;
                // nSg comes from the row tag, so a group row added by InsertSpecifiedItemsToList
                // works here as well as a "snapinfo" row.
                if (m_pExInfo.rgSG[nSg] == null)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDSTORAGE_1033"),
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                //New Snap Info directories path in SMSE-9.
                string strHostName = Dns.GetHostName();
                bool bMatch = true;

                if (!string.Equals(strHostName, m_Agent.m_strServer, StringComparison.OrdinalIgnoreCase))
                {
                    pPropDlg.buttonBrowse.Enabled = false;
                }

                string strSGText = string.Format(StringTable.GetString("SMEUISNAPIN_SNAPINFODIRECT_1530"),
                                                    m_pExInfo.rgSG[nSg].strSGName);
                pPropDlg.Text = strSGText;
                if (SMEUICommon.SMSTR.Valid(m_pExInfo.rgSG[nSg].strSGNewSnapInfo))
                {
                    pPropDlg.textNewSIF.Text = m_pExInfo.rgSG[nSg].strSGNewSnapInfo;
                    pPropDlg.m_bEnableNew = true;
                    pPropDlg.m_bEnableBrowse = bMatch;
                }
                else
                {
                    pPropDlg.textNewSIF.Text = string.Empty;
                    pPropDlg.m_bEnableNew = false;
                    pPropDlg.m_bEnableBrowse = false;
                }
                
                if (SMEUICommon.SMSTR.Valid(m_pExInfo.rgSG[nSg].strSGSnapInfo))
                {
                    pPropDlg.textCurSIF.Text = m_pExInfo.rgSG[nSg].strSGSnapInfo;
                }
                else if (SMEUICommon.SMSTR.Valid(m_pExInfo.strSnapInfoFolder))
                {
                    pPropDlg.textCurSIF.Text = m_pExInfo.strSnapInfoFolder;
                }
                else
                {
                    pPropDlg.textCurSIF.Text = string.Empty;
                }

                pPropDlg.m_pVldList = m_pVldList;
    			pPropDlg.m_pExInfo = m_pExInfo;

                if (pPropDlg.ShowDialog() == DialogResult.OK)
                {
                    // Cell 1 is the SnapInfo Directory column. It is updated together with
                    // strSGNewSnapInfo so the grid and m_pExInfo agree.
                    this.treeResults.SelectedRows[0].Cells[1].Value = pPropDlg.textNewSIF.Text;

                
                    if (SMEUICommon.SMSTR.Valid(m_pExInfo.rgSG[nSg].strSGNewSnapInfo))
                    {
                        m_pExInfo.rgSG[nSg].strSGNewSnapInfo = null;
                    }
                    m_pExInfo.rgSG[nSg].strSGNewSnapInfo = pPropDlg.textNewSIF.Text;
                }
            }
            catch (Exception xErr)
            {   //display an error message to user
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1886") + 
                                StringTable.GetString("SMEUISNAPIN_DETAILS_649") + xErr.Message,
                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
	}
}
