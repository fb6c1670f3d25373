/*
 * Lets the user pick a new disk for each SMTP virtual server's system files and for the MTA files,
 * and also holds the storage-group move helpers that work on the same grids. SetActive borrows
 * m_pExInfo and m_pVldList from the move page (m_Wizard.ctlMove), then InitializeMTASMTPData sorts
 * each service into treeExchange (must move) or treeResults (placed), and InitializeStorageTree
 * fills treeStorage with target disks. The link button pairs one service row with one disk, checks
 * the disk, adds a result row and writes the new path into m_pExInfo through ChangeSmtpMTAFTIPath.
 * Reconfigure reverses this. Initialize must run before any page activation, because it sets
 * m_Wizard and m_Agent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using SMUIBaseLib;
using SMEUICommon;
using SMEStrings;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using System.Runtime.InteropServices;
using System.Management.Automation;

namespace SMEUISnapin
{
    public partial class SMEWzConfigMoveSMTP : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Wizard host. Initialize and the WzBase setter write it, and ActionNext and ActionBack
        /// use it to switch pages.
        /// </summary>
        public SMWizBase m_smWz;
        public SMEAgent m_Agent;
        /// <summary>
        /// Current selection in treeExchange, rebuilt by PopulateSelection.
        /// InsertSpecifiedItemsToList reads its bSG, bDB, itemSel and lstDbs to decide which
        /// database rows go under a group in treeResults.
        /// </summary>
        public SMESelectionData m_Sel = new SMESelectionData();
        public SMEConfigureWz m_Wizard;
        /// <summary>
        /// Database items that InsertSpecifiedItemsToMainList puts back under a group row in
        /// treeExchange. Each item must carry valid nSg and nDb indexes into m_pExInfo.
        /// </summary>
        public List<ItemData> lstReConfigDBs = new List<ItemData>();
        /// <summary>
        /// Indexed by storage-group number in DisplayOneSGUsingHardLink. It must have an entry at
        /// every index passed there. A null or empty entry makes that method fall back to the
        /// group's strLOGDisk.
        /// </summary>
        public List<string> m_LogDisk;
        /// <summary>
        /// Server description whose rgSG, rgSmtpVS and MTA fields this page reads and rewrites.
        /// SetActive points it at the move page's object, so path edits made here land in that same
        /// object. GetExchangeInfo can replace it with a fresh copy from the service.
        /// </summary>
        public SmeExchangeInfo m_pExInfo;
        /// <summary>
        /// Disk list shared with the move page in the same way. Its entries' bUsed and dwDbFlag
        /// mark which disks are taken and by which group. Every SMELunTag.Index in treeStorage is a
        /// position in its rgVLDInfo.
        /// </summary>
        public SmeLunList m_pVldList;
        /// <summary>
        /// Set by ConfigureStorageGroups as soon as it runs, before any of its disk checks.
        /// </summary>
        public bool m_bModified = false;
        /// <summary>
        /// Result of the last GetExchangeInfo: true after a failed service call or a failed agent
        /// validation, false after success.
        /// </summary>
        public bool m_bInitFailed = false;
        /// <summary>
        /// Rebuilt by InitializeMTASMTPData. It is true when at least one SMTP or MTA row was
        /// placed in treeExchange, and ActionNext then warns before leaving the page.
        /// </summary>
        public bool m_bNeedMove = false;
        /// <summary>
        /// When true, ActionNext sets the move page's m_bModified and clears this flag, so the move
        /// page rebuilds on its next activation.
        /// </summary>
        public bool m_bSet3Modify = false;
        /// <summary>
        /// Indexed by storage-group number. CommitPathChanges sets an entry when a single database
        /// of the group moves. MakeMove clears it once the group's last row has left treeExchange.
        /// </summary>
        public bool[] m_bPartialMove = new bool[3 * SMEKeyStrings.EXCH_MAX_SGNUM];
        /// <summary>
        /// Only the agent is taken here. The wizard reference and the shared data arrive later,
        /// through Initialize and SetActive.
        /// </summary>
        public SMEWzConfigMoveSMTP(SMEAgent exAgent)
        {
            m_Agent = exAgent;
            // Sets up the culture before any GetString call below, so the localized texts use it.
            SMEStrings.StringTable.InitializeCulture(null);
            // Must come before the text assignments below, because it creates every control they
            // touch.
            InitializeComponent();

            // Replaces the designer's fixed English texts with localized strings, and keeps the
            // link button enabled.
            this.buttonLink.Enabled = true;
            this.buttonReconfigure.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_RECONFIGURE_1997");
            this.button2.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_4041");
            this.label1.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_SERVICEFILELOC_985");

            // Column headers of the three grids: treeResults (SGCfg, From, To), treeStorage
            // (Disks) and treeExchange (SG, Disk, Status).
            this.SGCfg.HeaderText = SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGEGROUP_1550");
            this.From.HeaderText = SMEStrings.StringTable.GetString("SMEUISNAPIN_FROM_1386");
            this.To.HeaderText = SMEStrings.StringTable.GetString("SMEUISNAPIN_TO_1387");
            this.Disks.HeaderText = SMEStrings.StringTable.GetString("SMEUISNAPIN_AVAILABLEDISKS_1388");
            this.SG.HeaderText = SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGEGROUP_1550");
            this.Disk.HeaderText = SMEStrings.StringTable.GetString("SMEUISNAPIN_DISK_1384");
            this.Status.HeaderText = SMEStrings.StringTable.GetString("SMEUISNAPIN_STATUS_363");
            Bitmap bitMap = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp"));
			
			// We need the panel's tag to contain an SMWzPageMetadata object for wizard navigation.
			SMWzPageMetadata pageData = new SMWzPageMetadata(this);
			Tag = pageData;
        }

        /// <summary>
        /// Called each time the wizard shows this page. Shared data is reloaded only when the move
        /// page reports a change, and its flag is then cleared so a later visit without changes
        /// keeps the user's pairings. When the move page does not exist, nothing is done.
        /// </summary>
        public void OnActivatePage()
        {
            if (m_Wizard.ctlMove == null)
                return;
            if (m_Wizard.ctlMove.m_bModified == true)
            {
                SetActive();
                m_Wizard.ctlMove.m_bModified = false;
            }
        }

        private void SMEWzConfigMove_TabStopChanged(object sender, EventArgs e)
        {

        }
        #region static const
        /// <summary>
        /// Move kinds chosen in MakeMove and acted on in CommitPathChanges. ADD_SGONLY updates
        /// every database of the group, and ADD_DBONLY updates one database and marks the group as
        /// partly moved. A value of 0 (neither) makes CommitPathChanges do nothing after its index
        /// check.
        /// </summary>
        static int ADD_SGONLY = 1;
        static int ADD_DBONLY = 2;
        #endregion

        #region ISMWizardPage implementation
        /// <summary>
        /// Same reference as m_smWz. Initialize also sets m_Wizard from it, and the setter does
        /// not.
        /// </summary>
        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }
        /// <summary>
        /// Localized identifier used by the wizard host to find this page.
        /// </summary>
        public string NavigationID
        {
            get { return SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_SMTP_3178"); }
        }
        public string PageTitle
        {
            get { return SMEStrings.StringTable.GetString("SMEUISNAPIN_SELECTASTORAGE_962"); }
        }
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
        /// Must run before OnActivatePage, SetActive or ActionNext, because they dereference
        /// m_Wizard. The 'as' cast yields null for a host that is not an SMEConfigureWz, and the
        /// next line would then throw a NullReferenceException.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMEConfigureWz;
            m_Agent = m_Wizard.m_Agent;
            
        }
        /// <summary>
        /// Leaves the page. It may first warn about services that still need a new disk, then marks
        /// the move page modified if requested, and then shows the next page. Errors are caught and
        /// shown, so the wizard stays on this page.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                // The warning applies only when treeExchange still has rows, local disks are not
                // allowed and InitializeMTASMTPData found a service to move. The first dialog
                // informs. The second asks, and any answer other than Yes keeps the user here.
                int nItems = this.treeExchange.RowCount;
                if (nItems != 0)
                {
                    bool bAllowLocal = m_Agent.m_Data.m_bAllowLocal;

                    if (bAllowLocal == false && m_bNeedMove == true)
                    {
                        MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIGURATIONW_1487"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        if (MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASECOMPLETET_1894"),
                            SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                            return;
                    }
                }

                // A missing move page returns early. In that case navigation does not happen and
                // m_bSet3Modify stays set.
                if (m_bSet3Modify == true)
                {
                    SMEWzConfigMove ctlMove = m_Wizard.ctlMove;
                    if (ctlMove == null)
                        return;
                    ctlMove.m_bModified = true;
                    m_bSet3Modify = false;
                }
                // The Tag was filled in the constructor. If a following page is already linked it
                // is shown. Otherwise the SnapInfo move page is attached after this one through
                // AddtoWizard. In both cases the current panel is hidden first.
                SMWzPageMetadata pageData = Tag as SMWzPageMetadata;
                
                if (pageData.m_wzNext != null)
                {
                    pageData.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(pageData.m_wzNext);
                }                
                else
                {
                    SMEWzConfigMoveSIF ctlNext = m_Wizard.ctlMoveSIF;
                    pageData.m_panelCurrent.Visible = false;
                    m_smWz.AddtoWizard(this, ctlNext);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1852") +
                SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_599") +
                ex.Message,
                SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns to the linked previous page. This relies on the constructor having stored the
        /// page metadata in Tag.
        /// </summary>
        public void ActionBack()
        {
			SMWzPageMetadata pageData = Tag as SMWzPageMetadata;
			pageData.m_panelCurrent.Visible = false;
			m_smWz.ShowWizardPage(pageData.m_wzPrev);
        }
        /// <summary>
        /// Cancel and Finish are accepted without any cleanup. Changes already written into the
        /// shared m_pExInfo are not undone here.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }
        public bool ActionFinish()
        {
            return true;
        }
        /// <summary>
        /// True only when the Tag holds metadata with a following page linked. A missing Tag or a
        /// missing next page gives false.
        /// </summary>
        bool IsNextSet
        {
            get
            {
                SMWzPageMetadata pageData = Tag as SMWzPageMetadata;
                if (pageData == null)
                    return false;
                if (pageData.m_wzNext == null)
                    return false;

                return true;
            }
        }
        /// <summary>
        /// Opens the help topic for this page under the product's online-help base.
        /// </summary>
        public void ActionHelp()
        {
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-42458FB9-65FE-47A0-ABAE-8EF73F908E09.html");
        }
        #endregion

        /// <summary>
        /// Rebuilds m_Sel from the first selected treeExchange row. With no selection it stays
        /// empty, with bSG and bDB both false. A group row ("sg") collects the ItemData of each
        /// child database row. A database row ("db") records only itself. Every selected row's Tag
        /// must be an ItemData.
        /// </summary>
        public void PopulateSelection()
        {
            m_Sel = new SMESelectionData();
            DataGridViewSelectedRowCollection rows = this.treeExchange.SelectedRows;
            if (rows == null || rows.Count <= 0)
                return;
            DataGridViewRow row = rows[0];
            ItemData id = row.Tag as ItemData;

            if (id.Type == "sg")
            {
                m_Sel.bSG = true;
                m_Sel.itemSel = id;

                TreeGridNode nodeSG = row as TreeGridNode;
                foreach (TreeGridNode nodeDB in nodeSG.Nodes)
                {
                    ItemData idDB = nodeDB.Tag as ItemData;
                    m_Sel.lstDbs.Add(idDB);
                }

            }
            if (id.Type == "db")
            {
                m_Sel.bDB = true;
                m_Sel.itemSel = id;
            }

        }

        /// <summary>
        /// Link button. It needs one disk row and one service row selected. With both missing, with
        /// only the disk missing or with only the service missing, a different hint is shown. Any
        /// exception from the pairing is reported with its message and source.
        /// </summary>
        private void buttonLink_Click(object sender, EventArgs e)
        {
            try
            {
                DataGridViewSelectedRowCollection rowsDisks = this.treeStorage.SelectedRows;
                DataGridViewSelectedRowCollection rowsConfigurable = this.treeExchange.SelectedRows;
                if (rowsDisks == null || rowsDisks.Count == 0)
                {
                    if (rowsConfigurable == null || rowsConfigurable.Count == 0)
                    {
                        MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTTH_963"),
                            SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                if (rowsDisks == null || rowsDisks.Count == 0)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTAL_964"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (rowsConfigurable == null || rowsConfigurable.Count == 0)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTTH_965"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                ConfigureSMTPMTA();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1881") +
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_600") +
                    ex.Message + "\n" +
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_STACKTRACE_439") +
                    ex.Source,
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Pairs the selected service row with the selected disk. The disk must have NTFS, must not
        /// be an NtapVldNfs entry with bGaldaLorDisk set, and such entries must carry licence bit
        /// 0x800. Each refusal shows a warning and leaves both grids unchanged. On success the
        /// service row moves to treeResults.
        /// </summary>
        public void ConfigureSMTPMTA()
        {
            // The Tag's ItemData gives the service type and index. Cells 0 and 1 hold the service
            // name and its current location as built by InitializeMTASMTPData.
            DataGridViewRow conRow = this.treeExchange.SelectedRows[0];
            ItemData conItem = conRow.Tag as ItemData;

            TreeGridNode conNode = this.treeExchange.SelectedRows[0] as TreeGridNode;
            string sConfigNameOut = conNode.Cells[0].Value as string;
            string sConfigPathOut = conNode.Cells[1].Value as string;

            // The tag index is the disk's position in m_pVldList.rgVLDInfo. It is not the grid row
            // number, because InitializeStorageTree skips hidden entries.
            int storageServiceIndex = (this.treeStorage.SelectedRows[0].Tag as SMELunTag).Index;
            int nVLDBoxIndex = storageServiceIndex;

            if (m_pVldList.rgVLDInfo[nVLDBoxIndex].bHasNTFS == false)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTMOVETHES_966"),
               SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A GaldaLor disk of type LunType_VM is refused as a target for these files.
            if (m_pVldList.rgVLDInfo[nVLDBoxIndex].bGaldaLorDisk == true &&
                m_pVldList.rgVLDInfo[nVLDBoxIndex].eVDType == EnumLunType.NtapVldNfs)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTMOVETHES_1482"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A GaldaLor disk also needs bit 0x800 set in dwOnTapLicense. The message names the
            // disk and its server.
            if (m_pVldList.rgVLDInfo[nVLDBoxIndex].bGaldaLorDisk == true &&
                (m_pVldList.rgVLDInfo[nVLDBoxIndex].dwOnTapLicense & 0x800) == 0)
            {
                string strMsg = string.Format(
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTMOVETHESE_2021"),
                    m_pVldList.rgVLDInfo[nVLDBoxIndex].strVLD,
                    m_pVldList.rgVLDInfo[nVLDBoxIndex].strServer);

                MessageBox.Show(strMsg,
                                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            // nSys is the position of the SMTP server in rgSmtpVS. MTA rows leave it at its
            // default, and ChangeMTAPath does not use it.
            int dwServiceIndex = conItem.nSys;
            AddMatchToResultList(sConfigPathOut, dwServiceIndex, nVLDBoxIndex, sConfigNameOut, conItem);
            // Removed only after the result row and new path are recorded, so an exception above
            // leaves the row in place for another try.
            this.treeExchange.Nodes.Remove(conNode);
        }
        /// <summary>
        /// Adds a treeResults row [service name, old location, target text] and records the new
        /// path. The caller passes the service's current location as strVLD, and the disk entry
        /// index as dwVLD.
        /// </summary>
        public void AddMatchToResultList(string strVLD, int dwServiceIndex, int dwVLD, string strServiceName, ItemData data)
        {
            string [] sTmp = new string[3];
            sTmp[0] = strServiceName;
            sTmp[1] = strVLD;

            string strStatus;
            // The target text depends on the disk kind: VM, LUN, other virtual disk, or local for
            // a non-GaldaLor disk.
            if (m_pVldList.rgVLDInfo[dwVLD].bGaldaLorDisk)
            {
                if (m_pVldList.rgVLDInfo[dwVLD].eVDType == EnumLunType.NtapVldNfs)
                {
                    strStatus = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VLD0_2026"), m_pVldList.rgVLDInfo[dwVLD].strVLD);
                }
                else if (m_pVldList.rgVLDInfo[dwVLD].eVDType == EnumLunType.NtapVdiskFCP)
                {
                    strStatus = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LUN0_2027"), m_pVldList.rgVLDInfo[dwVLD].strVLD);
                }
                else
                {
                    strStatus = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VDISK0_2028"), m_pVldList.rgVLDInfo[dwVLD].strVLD);
                }
            }
            else
            {
                strStatus = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pVldList.rgVLDInfo[dwVLD].strVLD);
            }

            sTmp[2] = strStatus;
            // Type and nSys are copied so Reconfigure and Details can later find the same service
            // and its type from the result row.
            ItemData itemNew = new ItemData(data.Type);
            itemNew.nSys = data.nSys;
            TreeGridNode node = treeResults.Nodes.Add(sTmp);
            itemNew.Index = node.Index;
            node.Tag = itemNew;
            node.ImageIndex = 13;
            // bFreeNewOnly is false here, so the service's new path is set to the chosen disk, not
            // just cleared.
            ChangeSmtpMTAFTIPath(dwServiceIndex, dwVLD, false, data);
        }
        /// <summary>
        /// Storage-group variant of the disk checks. It also refuses system-file disks and
        /// mount-point roots unless local disks are allowed, and it requires both licence bits
        /// 0x800 and 0x80 on GaldaLor disks.
        /// </summary>
        public void ConfigureStorageGroups()
        {
            // iItem is the treeExchange row index that MakeMove passes to DeleteSelectedItemList1.
            // It indexes the top-level Nodes collection.
            int iItem = this.treeExchange.SelectedRows[0].Index;
            m_bModified = true;
            bool bAllowLocal = m_Agent.m_Data.m_bAllowLocal;
            // nVLDBoxIndex is the disk entry index from the row tag. nVLDBoxIndexForDisk is the
            // grid row position. MakeMove receives them as dwVLD and as its third argument.
            int nVLDBoxIndex = (this.treeStorage.SelectedRows[0].Tag as SMELunTag).Index;
            int nVLDBoxIndexForDisk = this.treeStorage.SelectedRows[0].Index;
            if (m_pVldList.rgVLDInfo[nVLDBoxIndex].bHasNTFS == false)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_WARNINGUNABLETO_1882"),
                SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (m_pVldList.rgVLDInfo[nVLDBoxIndex].bGaldaLorDisk == true &&
                m_pVldList.rgVLDInfo[nVLDBoxIndex].eVDType == EnumLunType.NtapVldNfs)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTMOVEASTO_1480"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (bAllowLocal == false && m_pVldList.rgVLDInfo[nVLDBoxIndex].bSysFiled == true)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTMOVEASTO_967"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (bAllowLocal == false && m_pVldList.rgVLDInfo[nVLDBoxIndex].bMountPointRoot == true)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTMOVEASTO_968"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return; //We do not support this operation
            }
            if (m_pVldList.rgVLDInfo[nVLDBoxIndex].bGaldaLorDisk == true &&
                (m_pVldList.rgVLDInfo[nVLDBoxIndex].dwOnTapLicense & 0x800) == 0)
            {
                string strMsg = string.Format(
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTMOVETHEST_2022"),
                    m_pVldList.rgVLDInfo[nVLDBoxIndex].strVLD,
                    m_pVldList.rgVLDInfo[nVLDBoxIndex].strServer);

                MessageBox.Show(strMsg,
                                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (m_pVldList.rgVLDInfo[nVLDBoxIndex].bGaldaLorDisk == true &&
                (m_pVldList.rgVLDInfo[nVLDBoxIndex].dwOnTapLicense & 0x80) == 0)
            {
                string strMsg = string.Format(
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTMOVETHEST_2023"),
                    m_pVldList.rgVLDInfo[nVLDBoxIndex].strVLD,
                    m_pVldList.rgVLDInfo[nVLDBoxIndex].strServer);

                MessageBox.Show(strMsg,
                                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }



            // Reached only after every check passed. MakeMove then checks disk ownership before
            // changing anything.
            MakeMove(iItem, nVLDBoxIndex, nVLDBoxIndexForDisk);
        }
        /// <summary>
        /// Moves the selected group or database to disk entry dwVLD. It claims the disk, moves the
        /// row from treeExchange to treeResults, rewrites database paths, and updates the group's
        /// state once no rows of that group remain to move.
        /// </summary>
        public void MakeMove(int iItem, int dwVLD, int nVLDBoxIndex)
        {
            int nSgnum = 0;
            int nType = 0;
            ItemData data = this.treeExchange.SelectedRows[0].Tag as ItemData;
            // The type follows the indexes. For example, nSg 2 with nDb -1 gives ADD_SGONLY, and
            // nSg 2 with nDb 0 gives ADD_DBONLY, because the second test overrides the first. With
            // both at -1 nType stays 0.
            nSgnum = data.nSg;
            if (data.nSg != -1)
            {
                nType = ADD_SGONLY;
            }
            if (data.nDb != -1)
            {
                nType = ADD_DBONLY;
            }
            bool bAllowLocal = m_Agent.m_Data.m_bAllowLocal;


            // A used disk is refused only when another group owns it (dwDbFlag differs). The same
            // group may put more databases on a disk it already holds.
            if (m_pVldList.rgVLDInfo[dwVLD].bUsed == true &&
                m_pVldList.rgVLDInfo[dwVLD].dwDbFlag != nSgnum)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISDISKYOUSELE_1888"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Every entry that shares nUniqueDiskID is claimed, because one physical disk can
            // appear under several paths. For example, if entries 2 and 5 both carry disk ID 7 and
            // group 1 moves to entry 2, both entries get dwDbFlag 1. Only GaldaLor entries without
            // system files are also marked bUsed.
            for (uint i = 0; i < m_pVldList.cwVLDs; i++)
            {
                if (m_pVldList.rgVLDInfo[i].nUniqueDiskID == m_pVldList.rgVLDInfo[dwVLD].nUniqueDiskID)
                {
                    if (m_pVldList.rgVLDInfo[i].bGaldaLorDisk == true &&
                        m_pVldList.rgVLDInfo[i].bSysFiled == false)
                    {
                        m_pVldList.rgVLDInfo[i].bUsed = true;
                    }
                    m_pVldList.rgVLDInfo[i].dwDbFlag = nSgnum;
                }
            }
            // The row is removed before InsertSpecifiedItemsToList runs, and that call reads
            // m_Sel, so PopulateSelection must have run for this selection. The result row's disk
            // column is read from nLUN before CommitPathChanges changes it, so it shows the old
            // location next to the new disk.
            bool bFinishedDB = false;
            DeleteSelectedItemList1(iItem, out bFinishedDB);
            InsertSpecifiedItemsToList(data, m_pExInfo, m_pVldList.rgVLDInfo[dwVLD].strVLD, nType, m_pVldList, true);
            // lVolumeID is narrowed to int for the database nVolume field.
            CommitPathChanges(data, dwVLD, (int)m_pVldList.rgVLDInfo[dwVLD].lVolumeID, nType);
            // Runs once the group's last row has left treeExchange. Without local disks, every
            // disk that now holds the group's databases is removed from treeStorage. The group's
            // databases are then flagged fine, its system files are flagged for attention, and its
            // partial-move flag is cleared.
            if (bFinishedDB == true)
            {
                if (bAllowLocal == false)
                {
                    DeleteAllDbDisksFromList(m_pExInfo, data);
                }
                if (data.nSg != -1)
                {
                    m_pExInfo.rgSG[data.nSg].bBad_DBs = false;
                    m_pExInfo.rgSG[data.nSg].bBad_Sys = true;
                }
                m_bPartialMove[data.nSg] = false;
            }
        }

        /// <summary>
        /// Removes from treeStorage the disks that hold the group's databases. Each database LUN is
        /// compared only with the first one seen, so with LUNs 4, 5, 5 the calls are for 4, 5 and 5
        /// again, and the repeat finds no rows and reports success. Returns true, after a warning,
        /// when a database has no LUN (-1) or a removal reports a problem.
        /// </summary>
        public bool DeleteAllDbDisksFromList(SmeExchangeInfo pExInfo, ItemData lp)
        {
            bool bNotFound = false;
            int nDisk = -1;
            for (uint i = 0; i < pExInfo.rgSG[lp.nSg].cDatabase; i++)
            {
                if (pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN != -1)
                {
                    if (nDisk == -1)
                    {
                        nDisk = pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN;
                        if (!DeleteOneDiskFromList(nDisk))
                        {
                            bNotFound = true;
                        }
                    }
                    else
                    {
                        if (nDisk != pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN)
                        {
                            if (!DeleteOneDiskFromList(pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN))
                            {
                                bNotFound = true;
                            }
                        }
                    }
                }
                else
                {
                    bNotFound = true;
                }
            }
            
            if (bNotFound == true)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_WARNINGTHEREIS_1066"),
                                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return (bNotFound);
        }
        /// <summary>
        /// Removes every storage row whose entry is a GaldaLor disk with this unique ID. Returns
        /// false when a row's tag index is out of range or when a removed entry had not been marked
        /// used.
        /// </summary>
        public bool DeleteOneDiskFromList(int nDisk)
        {
            bool ret = true;

            #region common
            int nListCount = treeStorage.Nodes.Count;
            int nLoop = nListCount;
            int dwIndex = -1;
            // After a removal the rows shift up, so k and nLoop are reduced and the row now at
            // position k is examined next.
            for (int k = 0; k < nLoop; k++)
            {
                // Every storage row must carry an SMELunTag, otherwise the cast gives null and
                // Index throws.
                int p = (this.treeStorage.Nodes[k].Tag as SMELunTag).Index;
                if (p > m_pVldList.cwVLDs || p < 0)
                {
                    ret =  false;
                    continue;
                }
                if (m_pVldList.rgVLDInfo[p].nUniqueDiskID == nDisk &&
                    m_pVldList.rgVLDInfo[p].bGaldaLorDisk == true)
                {
                    treeStorage.Nodes.Remove(treeStorage.Nodes[k]);
                    nLoop--;
                    k--;
                    if (m_pVldList.rgVLDInfo[p].bUsed == false)
                    {
                       ret=false;
                    }
                    if (dwIndex == -1)
                    {
                        dwIndex = k + 1;
                    }
                }
            }
            #endregion common
            return (ret);
        }

        /// <summary>
        /// Removes row nItem from treeExchange. bFinishedDB is true when a whole group row was
        /// removed, or when removing a database row left its parent group empty, in which case the
        /// parent goes too. For example, with two databases under one group, moving the first gives
        /// false and moving the second gives true.
        /// </summary>
        private void DeleteSelectedItemList1(int nItem, out bool bFinishedDB)
        {
            bFinishedDB = false;
            TreeGridNode node = this.treeExchange.Nodes[nItem];
            if ((node.Tag as ItemData).Type == "sg")
            {
                treeExchange.Nodes.Remove(node);
                bFinishedDB = true;
                return;
            }
            this.treeExchange.Nodes.Remove(node);

            // The parent is read after removal. A database row at top level has no parent, so
            // bFinishedDB stays false.
            TreeGridNode parentNode = node.Parent;

			if (parentNode != null)
			{
				if (parentNode.HasChildren)
				{
					bFinishedDB = false;
					return;
				}

				this.treeExchange.Nodes.Remove(parentNode);
				bFinishedDB = true;
			}
        }

        /// <summary>
        /// Writes the new disk into the database records for a group or a single database. A group
        /// index of -1 becomes UInt32.MaxValue after the uint cast (4294967295), which triggers the
        /// invalid-index warning.
        /// </summary>
        public void CommitPathChanges(ItemData lp, int dwVLD, int lVolume, int nType)
        {
            uint nSgnum = (uint)lp.nSg;
            if (nSgnum == UInt32.MaxValue)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDINDEX_1250"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // ADD_SGONLY walks databases 0 to cDatabase-1. ADD_DBONLY needs a real nDb and also
            // marks the group as partly moved. Any other nType changes nothing.
            if (nType == ADD_SGONLY)
            {
                for (uint i = 0; i < m_pExInfo.rgSG[nSgnum].cDatabase; i++)
                {
                    CommitPathChangesToOneDb((int)nSgnum, dwVLD, lVolume, (int)i);
                }
            }
            else if (nType == ADD_DBONLY)
            {
                if (lp.nDb == -1)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDDATABAS_969"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                uint i = (uint)lp.nDb;
                CommitPathChangesToOneDb((int)nSgnum, dwVLD, lVolume, (int)i);
                m_bPartialMove[nSgnum] = true;
            }
        }

        /// <summary>
        /// Records the new disk for database k of group dwSG. nLUN, nVolume and bPathChanged are
        /// set first, so they hold even when the path rewrite below fails.
        /// </summary>
        public void CommitPathChangesToOneDb(int dwSG, int dwVLD, int lVolume, int k)
        {
            string strNewPath = string.Empty;
            m_pExInfo.rgSG[dwSG].rgDatabase[k].bPathChanged = true;
            m_pExInfo.rgSG[dwSG].rgDatabase[k].nLUN = m_pVldList.rgVLDInfo[dwVLD].nUniqueDiskID;
            m_pExInfo.rgSG[dwSG].rgDatabase[k].nVolume = lVolume;
            // The EDB path is rebuilt from its old full path, its old disk and the target disk
            // string. strNewEDB is cleared first, so a failed rewrite leaves it null, not pointing
            // at an earlier target.
            if (m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB != null &&
                m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB != string.Empty)
            {
                char cOld = m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB[0];
                char cNew = m_pVldList.rgVLDInfo[dwVLD].strVLD[0];
                m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewEDB = null;
                if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB,
                    m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDBDisk, m_pVldList.rgVLDInfo[dwVLD].strVLD, ref strNewPath))
                {
                    m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewEDB = strNewPath;
                }
                else
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_970"),
                                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_971"),
                                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // The STM file gets the same treatment. Its warnings appear only when lSpecVersion is
            // below EXCHANGE_VERSION_2007 and m_bExchange55 is false; in other cases a missing or
            // failed STM path passes silently.
            if (m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM != null &&
                m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM != string.Empty)
            {
                char cOld = m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM[0];
                char cNew = m_pVldList.rgVLDInfo[dwVLD].strVLD[0];
                m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewSTM = null;
                if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM,
                    m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTMDisk, m_pVldList.rgVLDInfo[dwVLD].strVLD, ref strNewPath))
                {
                    m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewSTM = strNewPath;
                }
                else
                {
                    if (m_Agent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2007 && !m_Agent.m_Data.m_bExchange55)
                        MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_972"));
                }
            }
            else
            {
                if (m_Agent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2007 && !m_Agent.m_Data.m_bExchange55)
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_973"),
                                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Adds rows to treeResults for a moved group or database. The group row is found by nSg,
        /// or created when absent. Children come from m_Sel: every collected database for a group
        /// selection, or just the selected database. With neither flag set, only the group row is
        /// ensured.
        /// </summary>
        public void InsertSpecifiedItemsToList(ItemData lpAdd, SmeExchangeInfo pExInfo,
                                               string wszNewDisk, int nType, SmeLunList pVldList, bool bFromTo)
        {
            // Status text: wszNewDisk "E:\\" with bFromTo true gives "E:\\ " (with a trailing
            // space). A null disk, or bFromTo false, gives the localized reconfigure text.
            string strState = SMEStrings.StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            if (wszNewDisk != null)
            {
                strState = string.Format("{0} ", wszNewDisk);
            }
            if (bFromTo == false)
            {
                strState = SMEStrings.StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            }
            TreeGridNode parentNode = null;
            // The first treeResults row whose tag has this nSg is taken as the group row, so the
            // scan relies on each row's Tag being an ItemData.
            foreach (TreeGridNode nd in treeResults.Nodes)
            {
                if ((nd.Tag as ItemData).nSg == lpAdd.nSg)
                {
                    parentNode = nd;
                    break;
                }
            }
            #region Dblist
            {
                if (parentNode == null)
                {
                    int nCount = 0;
                    string strDisk = string.Empty;
                    GetDbVDiskList(pExInfo.rgSG[lpAdd.nSg], ref strDisk, ref nCount, bFromTo);
                    ItemData itemSG = new ItemData("sg");
                    itemSG.nSg = lpAdd.nSg;
                    itemSG.nDb = lpAdd.nDb;
                    itemSG.nLg = lpAdd.nLg;
                    itemSG.nSys = lpAdd.nSys;
                    parentNode = treeResults.Nodes.Add(
                    pExInfo.rgSG[lpAdd.nSg].strSGName,
                    strDisk,
                    strState);
                    itemSG.Index = parentNode.Index;
                    parentNode.Tag = itemSG;
                }
                if (m_Sel.bSG)
                {
                    foreach (ItemData lpAdd1 in m_Sel.lstDbs)
                    {
                        string strDisk = string.Empty;
                        object[] daArg = new object[3];
                        daArg[0] = pExInfo.rgSG[lpAdd1.nSg].rgDatabase[lpAdd1.nDb].strDatabaseDisplayName;
                        string strLUN;
                        // With bFromTo the disk column comes from the database's current nLUN
                        // through GetDrivePathByID. Otherwise it is the stored strEDBDisk.
                        if (bFromTo)
                        {
                            m_Agent.GetDrivePathByID(pExInfo.rgSG[lpAdd1.nSg].rgDatabase[lpAdd1.nDb].nLUN, pVldList, out strLUN);
                            strDisk = strLUN;
                        }
                        else
                        {
                            strDisk = string.Format("{0}", pExInfo.rgSG[lpAdd1.nSg].rgDatabase[lpAdd1.nDb].strEDBDisk);
                        }
                        daArg[1] = strDisk; 
                        daArg[2] = strState;
                        TreeGridNode nodeDb = parentNode.Nodes.Add(daArg);
                        ItemData itemDB = new ItemData(lpAdd1.nSg, lpAdd1.nDb, lpAdd1.nLg, lpAdd1.nSys);
                        itemDB.Type = "db";
                        itemDB.Index = nodeDb.Index;
                        nodeDb.Tag = itemDB;
                    }
                }
                else if (m_Sel.bDB)
                {
                    string strDisk = string.Empty;
                    object[] daArg = new object[3];
                    daArg[0] = pExInfo.rgSG[m_Sel.itemSel.nSg].rgDatabase[m_Sel.itemSel.nDb].strDatabaseDisplayName;
                    string strLUN;
                    if (bFromTo)
                    {
                        m_Agent.GetDrivePathByID(pExInfo.rgSG[m_Sel.itemSel.nSg].rgDatabase[m_Sel.itemSel.nDb].nLUN, pVldList, out strLUN);
                        strDisk = strLUN;
                    }
                    else
                    {
                        strDisk = string.Format("{0}", pExInfo.rgSG[m_Sel.itemSel.nSg].rgDatabase[m_Sel.itemSel.nDb].strEDBDisk);
                    }
                    daArg[1] = strDisk;
                    daArg[2] = strState;
                    TreeGridNode nodeDb = parentNode.Nodes.Add(daArg);
                    ItemData itemDB = new ItemData(m_Sel.itemSel.nSg, m_Sel.itemSel.nDb, m_Sel.itemSel.nLg, m_Sel.itemSel.nSys);
                    itemDB.Type = "db";
                    itemDB.Index = nodeDb.Index;
                    nodeDb.Tag = itemDB;
                }
            }
            #endregion
        }
        /// <summary>
        /// Same construction as InsertSpecifiedItemsToList, but it targets treeExchange and takes
        /// children from lstReConfigDBs. Parent and child rows all show the fixed RECONFIGURE_4148
        /// text in the status column. Children are added even when the group row already existed,
        /// so a second call for the same group duplicates them.
        /// </summary>
        public void InsertSpecifiedItemsToMainList(ItemData lpAdd, SmeExchangeInfo pExInfo,
                                               string wszNewDisk, int nType, SmeLunList pVldList, bool bFromTo)
        {
            string strState = SMEStrings.StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            if (wszNewDisk != null)
            {
                strState = string.Format("{0} ", wszNewDisk);
            }
            if (bFromTo == false)
            {
                strState = SMEStrings.StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            }
            TreeGridNode parentNode = null;
            foreach (TreeGridNode nd in treeExchange.Nodes)
            {
                if ((nd.Tag as ItemData).nSg == lpAdd.nSg)
                {
                    parentNode = nd;
                    break;
                }
            }
            #region Dblist
            {
                if (parentNode == null)
                {
                    int nCount = 0;
                    string strDisk = string.Empty;
                    GetDbVDiskList(pExInfo.rgSG[lpAdd.nSg], ref strDisk, ref nCount, bFromTo);
                    ItemData itemSG = new ItemData("sg");
                    itemSG.nSg = lpAdd.nSg;
                    itemSG.nDb = lpAdd.nDb;
                    itemSG.nLg = lpAdd.nLg;
                    itemSG.nSys = lpAdd.nSys;
                    parentNode = treeExchange.Nodes.Add(
                    pExInfo.rgSG[lpAdd.nSg].strSGName,
                    strDisk,
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_RECONFIGURE_4148"));
                    itemSG.Index = parentNode.Index;
                    parentNode.Tag = itemSG;
                }
                {
                    foreach(ItemData lpAdd1 in lstReConfigDBs)
                    {
                        string strDisk = string.Empty;
                        object[] daArg = new object[3];
                        daArg[0] = pExInfo.rgSG[lpAdd1.nSg].rgDatabase[lpAdd1.nDb].strDatabaseDisplayName;
                        string strLUN;
                        if (bFromTo)
                        {
                            m_Agent.GetDrivePathByID(pExInfo.rgSG[lpAdd1.nSg].rgDatabase[lpAdd1.nDb].nLUN, pVldList, out strLUN);
                            strDisk = strLUN;
                        }
                        else
                        {
                            strDisk = string.Format("{0}", pExInfo.rgSG[lpAdd1.nSg].rgDatabase[lpAdd1.nDb].strEDBDisk);
                        }
                        daArg[1] = strDisk;
                        daArg[2] = SMEStrings.StringTable.GetString("SMEUISNAPIN_RECONFIGURE_4148");
                        TreeGridNode nodeDb = parentNode.Nodes.Add(daArg);
                        ItemData itemDB = new ItemData(lpAdd1.nSg, lpAdd1.nDb, lpAdd1.nLg, lpAdd1.nSys);
                        itemDB.Type = "db";
                        itemDB.Index = nodeDb.Index;
                        nodeDb.Tag = itemDB;
                    }
                }
            }
            #endregion
        }

        private void treeStorage_AfterSelect_1(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Reloads the page from the move page's data. Both grids of services are rebuilt, then the
        /// disk list, without the extra markers and without the minimum-disk warning. Nothing
        /// happens if the move page was never created.
        /// </summary>
        public void SetActive()
        {
            
            SMEWzConfigMove data = m_Wizard.ctlMove;
            if (data == null)
                return;
            m_pExInfo = data.m_pExInfo;
            m_pVldList = data.m_pVldList;
            InitializeMTASMTPData();
            string strDbVDisk = string.Empty;
            InitializeStorageTree(out strDbVDisk, false, false);
        }
        /// <summary>
        /// Marks every entry that shares this unique disk ID with the owner dwDbFlag, and marks the
        /// GaldaLor ones as used. This is the same rule MakeMove applies.
        /// </summary>
        public void SetUsedDisk(int nDisk, SmeLunList pVldList, uint dwDbFlag)
        {
            // Unlike the loop in MakeMove, bSysFiled is not consulted here, so entries with
            // bGaldaLorDisk set and system files are also marked used. Other matching entries only
            // get dwDbFlag.
            for (int i = 0; i < pVldList.cwVLDs; i++)
            {
                if (pVldList.rgVLDInfo[i].nUniqueDiskID == nDisk)
                {
                    if (pVldList.rgVLDInfo[i].bGaldaLorDisk == true)
                    {
                        pVldList.rgVLDInfo[i].bUsed = true;
                    }
                    pVldList.rgVLDInfo[i].dwDbFlag = (int)dwDbFlag;
                }
            }
        }
        #region clone from Agent
        /// <summary>
        /// Adds group j's SnapInfo row under nodeSIF when the group has no own SnapInfo path.
        /// iTopCount counts problem rows and iBotCount counts good rows. With bUseHardLink the row
        /// is built from the log disk instead.
        /// </summary>
        public void DisplayOneSGNoSGOldPath(uint j, ref int iTopCount, ref int iBotCount,
                                           bool bUseHardLink, TreeGridNode nodeSIF)
        {
            if (bUseHardLink)
            {
                DisplayOneSGUsingHardLink((int)j, ref iTopCount, ref iBotCount,
                        m_pExInfo.strSnapInfoFolder, m_pExInfo.strSnapInfoDisk, nodeSIF);
            }
            else
            {
                string sFrom;
                if (m_pExInfo.strSnapInfoFolder != null &&
                    m_pExInfo.strSnapInfoFolder != string.Empty &&
                    m_pExInfo.strSnapInfoDisk != null &&
                    m_pExInfo.strSnapInfoDisk != string.Empty &&
                    m_pExInfo.strSnapInfoFolder != "" &&
                    m_pExInfo.strSnapInfoDisk != "")
                {
                    // The from text follows the server SnapInfo disk kind: NtapVldNfs,
                    // NtapVdiskFCP, another virtual disk, or local when bVLDed_Info is false.
                    if (m_pExInfo.bVLDed_Info)
                    {
                        if (m_pExInfo.eInfoVDType == EnumLunType.NtapVldNfs)
                        {
                            sFrom = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VLD0_2026"), m_pExInfo.strSnapInfoDisk);
                        }
                        else if (m_pExInfo.eInfoVDType == EnumLunType.NtapVdiskFCP)
                        {
                            sFrom = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LUN0_2027"), m_pExInfo.strSnapInfoDisk);
                        }
                        else
                        {
                            sFrom = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VDISK0_2028"), m_pExInfo.strSnapInfoDisk);
                        }
                    }
                    else
                    {
                        sFrom = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.strSnapInfoDisk);
                    }

                    // 255 is the not-found value also used by GetVLDIndex and GetVLDIndex2. On
                    // success it is replaced by the matched entry index, which is stored in the
                    // row's Data.
                    int dwIndex = 255;
                    ItemData itemSIF = new ItemData("snapinfo");
                    itemSIF.nSg = (int)j;
                    // The server-wide SnapInfo disk must match a disk path exactly (bDisk true)
                    // and must not be a GaldaLor disk already used. Otherwise the row is marked
                    // "Invalid".
                    if (m_pExInfo.bVLDed_Info && GetVLDIndex2(m_pExInfo.strSnapInfoDisk, ref dwIndex, true))
                    {
                        itemSIF.Data = dwIndex;
                        TreeGridNode node;
                        string[] sSch = new string[4];
                        sSch[0] = m_pExInfo.rgSG[j].strSGName
                                    + "[" + m_pExInfo.strSnapInfoFolder + "]";
                        sSch[1] = "OK";
                        sSch[2] = sFrom;
                        sSch[3] = string.Empty;

                        node = nodeSIF.Nodes.Add(sSch);
                        itemSIF.Index = node.Index;
                        node.Tag = itemSIF;
                        iBotCount++;
                        m_pExInfo.rgSG[j].strSGNewSnapInfo = m_pExInfo.strSnapInfoFolder;
                        m_pExInfo.rgSG[j].nSIFLUN = m_pVldList.rgVLDInfo[dwIndex].nUniqueDiskID;
                        m_pExInfo.rgSG[j].bBad_SIF = false;
                    }
                    else
                    {
                        string[] sSch = new string[4];
                        sSch[0] = m_pExInfo.rgSG[j].strSGName
                                    + "[" + m_pExInfo.strSnapInfoFolder + "]";
                        sSch[1] = "Invalid";
                        sSch[2] = sFrom;
                        sSch[3] = string.Empty;
                        TreeGridNode node = nodeSIF.Nodes.Add(sSch);
                        itemSIF.Index = node.Index;
                        node.Tag = itemSIF;
                        node.ImageIndex = 13;
                        iTopCount++;
                        m_pExInfo.rgSG[j].bBad_SIF = true;
                    }
                }
                else
                {
                    // With no server SnapInfo folder or disk, the row shows "[Not Set]" and is
                    // counted as a problem, and the group's SnapInfo is flagged bad.
                    ItemData itemSIF = new ItemData("snapinfo");
                    itemSIF.nSg = (int)j;
                    TreeGridNode node = nodeSIF.Nodes.Add(
                                    m_pExInfo.rgSG[j].strSGName
                                    + " [Not Set]",
                                    "Invalid",
                                    "N/A",
                                    string.Empty);
                    itemSIF.Index = node.Index;
                    node.Tag = itemSIF;
                    node.ImageIndex = 13;
                    iTopCount++;
                    m_pExInfo.rgSG[j].bBad_SIF = true;
                }
            }
        }
        /// <summary>
        /// Rebuilds the list of target disks. An entry is listed only while it is not used, unless
        /// local disks are allowed. GaldaLor snapshot entries are never listed, and local entries
        /// appear only when local disks are allowed.
        /// </summary>
        public void InitializeStorageTree(out string str1stDisk, bool bCheckSTMP, bool bWarning)
        {
            // The out value starts empty and is only changed inside the listing loop.
            str1stDisk = string.Empty;
            SmeLunList pVldList = m_pVldList;
            // The grid is cleared before the null check, so with no disk list the grid ends up
            // empty.
            treeStorage.Nodes.Clear();
            bool bAllowLocal = m_Agent.m_Data.m_bAllowLocal;

            if (pVldList == null)
                return;
            #region normal flow
            int nDisks = 0;
            if (pVldList.cwVLDs > 0)
            {
                bool bSetFirst = false;
                for (uint i = 0; i < pVldList.cwVLDs; i++)
                {
                    // nDisks counts the candidate disks, listed or not: non-snapshot GaldaLor
                    // disks, or every entry when local disks are allowed. The warning at the end
                    // uses this count.
                    if ((pVldList.rgVLDInfo[i].bGaldaLorDisk == true && pVldList.rgVLDInfo[i].bSnapshot == false) 
                                    || bAllowLocal)
                    {
                        nDisks++;
                    }
                    // Used entries stay hidden unless local disks are allowed, in which case every
                    // entry that passes the kind checks below is listed.
                    if (pVldList.rgVLDInfo[i].bUsed == false || bAllowLocal)
                    {

                        if (pVldList.rgVLDInfo[i].bGaldaLorDisk == true && pVldList.rgVLDInfo[i].bSnapshot == false)
                        {
                            string strNode;
                            string strReport = string.Empty;
                            // The licence suffix is chosen in order. Bit 0x800 at zero gives
                            // "(NL/SME)", otherwise bit 0x80 at zero gives "(NL/SnapRes)". With
                            // both bits set, no suffix is added and bSetFirst is set.
                            if ((pVldList.rgVLDInfo[i].dwOnTapLicense & 0x800) <= 0)
                            {
                                strReport = "(NL/SME)";
                            }
                            else if ((pVldList.rgVLDInfo[i].dwOnTapLicense & 0x80) <= 0)
                            {
                                strReport = "(NL/SnapRes)";
                            }
                            else
                            {
                                bSetFirst=true;
                            }
                            // NTFS entries use the normal text. Others use the "NA" variants and
                            // reset bSetFirst. NtapVldNfs entries use the same VLD0NA text in both
                            // branches, without the licence suffix.
                            if (pVldList.rgVLDInfo[i].bHasNTFS == true)
                            {
                                if (pVldList.rgVLDInfo[i].eVDType == EnumLunType.NtapVldNfs)
                                {
                                    strNode = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VLD0NA_2029"),
                                        pVldList.rgVLDInfo[i].strVLD);
                                }
                                else if (pVldList.rgVLDInfo[i].eVDType == EnumLunType.NtapVdiskFCP)
                                {
                                    strNode = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LUN01_2030"),
                                        pVldList.rgVLDInfo[i].strVLD, strReport);
                                }
                                else
                                {
                                    strNode = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VDISK01_2031"),
                                        pVldList.rgVLDInfo[i].strVLD, strReport);
                                }
                            }
                            else
                            {
                                bSetFirst = false;
                                if (pVldList.rgVLDInfo[i].eVDType == EnumLunType.NtapVldNfs)
                                {
                                    strNode = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VLD0NA_2029"),
                                        pVldList.rgVLDInfo[i].strVLD);
                                }
                                else if (pVldList.rgVLDInfo[i].eVDType == EnumLunType.NtapVdiskFCP)
                                {
                                    strNode = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LUN0NA_2032"),
                                        pVldList.rgVLDInfo[i].strVLD);
                                }
                                else
                                {
                                    strNode = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VDISK0NA_2033"),
                                        pVldList.rgVLDInfo[i].strVLD);
                                }
                            }
                            // Only when asked, markers are appended for entries with bSTMPed,
                            // bSysFiled or bMountPointRoot set.
                            if (bCheckSTMP == true)
                            {
                                if (pVldList.rgVLDInfo[i].bSTMPed == true)
                                {
                                    strNode += " (S/M)";
                                }
                                if (pVldList.rgVLDInfo[i].bSysFiled == true)
                                {
                                    strNode += " (SYS)";
                                }
                                if (pVldList.rgVLDInfo[i].bMountPointRoot == true)
                                {
                                    strNode += " (MPRoot)";
                                }
                            }
                            // Other paths of the same physical disk are appended. For example,
                            // when entries 2 and 5 share one unique ID, row 2 ends with " <path of
                            // 5>;".
                            string strOtherRefs;
                            GetOtherReferenceStringToLUN(i, pVldList, out strOtherRefs);
                            strNode += strOtherRefs;
                            if (bSetFirst == true && str1stDisk != null && str1stDisk != string.Empty)
                            {
                                str1stDisk = pVldList.rgVLDInfo[i].strVLD;
                            }

                            // Rows follow entry order, and each row's tag keeps the entry index,
                            // because hidden entries make row numbers drift from entry numbers.
                            TreeGridNode node = treeStorage.Nodes.Add(strNode);
                            m_Wizard.GetToolTip(node, strNode, (int)i, m_pVldList);
                            node.Tag = new SMELunTag((int)i);
                            node.ImageIndex = 39;
                        }
                        else if (bAllowLocal)
                        {
                            string strLUN = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), pVldList.rgVLDInfo[i].strVLD);

                            if (pVldList.rgVLDInfo[i].bHasNTFS == false)
                            {
                                strLUN += " (N/A)";
                            }

                            TreeGridNode node = treeStorage.Nodes.Add(strLUN);
                            m_Wizard.GetToolTip(node, strLUN, (int)i, m_pVldList);
                            node.Tag = new SMELunTag((int)i);
                            node.ImageIndex = 39;
                        }
                    }
                }
            }
            #endregion
            // nDisks counts candidates whether listed or not. With bWarning and fewer than two
            // candidates, an information message is shown.
            if (bWarning == true && nDisks < 2)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEMINIMUMNUMB_1512"),
                                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Builds the suffix listing every other entry with the same unique disk ID as entry
        /// lIndex, in entry order. When no other entry shares the ID, the result is empty.
        /// </summary>
        public void GetOtherReferenceStringToLUN(uint lIndex, SmeLunList pVldList, out string strRef)
        {
            strRef = string.Empty;
            for (uint i = 0; i < pVldList.cwVLDs; i++)
            {
                if (lIndex == i)
                    continue;

                if (pVldList.rgVLDInfo[lIndex].nUniqueDiskID == pVldList.rgVLDInfo[i].nUniqueDiskID)
                {
                    strRef += " <";
                    strRef += pVldList.rgVLDInfo[i].strVLD;
                    strRef += ">;";
                }
            }
        }
        /// <summary>
        /// Builds the disk column for a group row as "type disks". The type comes from the first
        /// volumeInfos entry (VLD, LUN or VDISK), else "Local" when bLocal_DBs is set, else empty.
        /// nCount is the number of disks listed, or 0 without bFromTo.
        /// </summary>
        public void GetDbVDiskList(SmeStorageGroupInfo pSG, ref string strDisk, ref int nCount, bool bFromTo)
        {
            string sType = string.Empty;
            if (pSG.volumeInfos != null && pSG.volumeInfos.Length>0)
            {
                if (pSG.volumeInfos[0] != null)
                {
                    if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVldNfs)
                        sType = "VLD";
                    else if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVdiskFCP)
                        sType = "LUN";
                    else
                        sType = "VDISK";
                }
            }
            else if (pSG.bLocal_DBs == true)
            {
                sType = "Local";
            }
            else
                sType = "";
            nCount = 0;
            // With bFromTo the agent supplies the group's distinct disks, joined with ", ". For
            // example, type "LUN" with disks "E:\\" and "F:\\" gives "LUN E:\\, F:\\" and nCount
            // 2.
            if (bFromTo)
            {
                List<string> wszDisksArray = new List<string>();
                m_Agent.GetNonDupSGDisksListString(pSG, ref wszDisksArray, false);
                string strDisks = string.Empty;
                for (int j = 0; j < wszDisksArray.Count; j++)
                {
                    if (j == 0)
                    {
                        strDisks = string.Format("{0}", wszDisksArray[j]);
                        continue;
                    }
                    else
                    {
                        string strOneDisk = string.Format("{0}", wszDisksArray[j]);
                        strDisks += ", ";
                        strDisks += strOneDisk;
                    }
                }
                strDisk = string.Format("{0} {1}", sType, strDisks);
                nCount = wszDisksArray.Count;
            }
            else
            {
                // Without bFromTo only the first database's EDB disk is shown. When it is missing,
                // strDisk keeps the caller's value.
                if (pSG.rgDatabase != null &&
                pSG.rgDatabase[0].strEDBDisk != null &&
                pSG.rgDatabase[0].strEDBDisk != string.Empty)
                {
                    strDisk = string.Format("{0} {1}", sType,
                        pSG.rgDatabase[0].strEDBDisk);
                }
            }
        }
        /// <summary>
        /// Asks the service for fresh server and disk data, replacing m_pExInfo and m_pVldList.
        /// Both are set to null before the call, so a failed call leaves them null. It sets
        /// m_bInitFailed and returns false after showing an error.
        /// </summary>
        public bool GetExchangeInfo()
        {
            if (m_Agent.ValidateISnapMgr() == true)
            {
                m_pExInfo = null;
                m_pVldList = null;

                uint hr = 0;
                string wszError = "";
                try
                {
                    // The trailing booleans are passed through to the service as they are, and
                    // wszError receives any text the service reports.
                    hr = m_Agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(m_Agent.m_strServer,
                         out m_pExInfo, true, out m_pVldList, false, out wszError);                    
                }
                catch (System.ServiceModel.ProtocolException e)
                {
                    hr = (uint)Marshal.GetHRForException(e);
                }
                catch (System.ServiceModel.FaultException<SmException> sme)
                {
                    hr = (uint)sme.Detail.ErrorCode;
                }
                catch (System.ServiceModel.FaultException efe)
                {
                    hr = (uint)Marshal.GetHRForException(efe);
                }
                catch (Exception e)
                {
                    hr = (uint)Marshal.GetHRForException(e);
                }
                if (SMEHResults.FAILED(hr))
                {
                    m_bInitFailed = true;
                    string strMsg = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOGETTHE_974"),
                        m_Agent.m_strServer);

                    // The message names the server. The service's error text is appended when
                    // given, otherwise the description of the HRESULT is used.
                    if (wszError != "")
                    {
                        strMsg += wszError;
                    }
                    else
                    {
                        strMsg += SMEUICommon.SmeErrors.GetErrorDescription((int)hr);
                    }
                    MessageBox.Show(strMsg, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    m_bInitFailed = false;
                    return true;
                }
            }
            else
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1442"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_bInitFailed = true;
                return false;
            }
        }
        public void LoadExSelectionData()
        {
        }
        public bool ValidateExSelection()
        {
            DataGridViewSelectedRowCollection rows = this.treeStorage.SelectedRows;
            foreach (DataGridViewRow lp in rows)
            {
                ItemData item = lp.Tag as ItemData;
            }
            return true;
        }
        #endregion
        private void labelTitle_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads the shared image strip here, not in the designer. Pure green (0, 255, 0) is made
        /// transparent, and AddStrip splits the bitmap into 16x16 images. Image indexes 13 and 39
        /// used by the grids refer to this strip.
        /// </summary>
        private void SMEWzConfigMove_Load_1(object sender, EventArgs e)
        {
            Color TransparentColor = Color.FromArgb(0, 255, 0);
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            imageList.TransparentColor = TransparentColor;
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            Bitmap img = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp"));
            imageList.Images.AddStrip(img);

            // treeStorage had no image list in the designer, so one is attached here before any
            // storage row shows ImageIndex 39.
            this.treeExchange.ImageList = this.imageList;
            this.treeStorage.ImageList = this.imageList;

            this.treeExchange.SelectionChanged += treeExchange_SelectionChanged;
            this.treeStorage.SelectionChanged += treeStorage_SelectionChanged;
        }

        void treeStorage_SelectionChanged(object sender, EventArgs e)
        {
        }

        void treeExchange_SelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds both service grids from m_pExInfo. Each SMTP virtual server, and the MTA when
        /// either of its directories is set, goes to treeExchange when its files sit on an invalid
        /// or taken disk, otherwise to treeResults. m_bNeedMove records whether any row went to
        /// treeExchange.
        /// </summary>
        public void InitializeMTASMTPData()
        {
            if (treeResults.Nodes.Count > 0)
            {
                treeResults.Nodes.Clear();
            }
            if (treeExchange.Nodes.Count > 0)
            {
                treeExchange.Nodes.Clear();
            }
            #region normal flow
            
            m_bNeedMove = false;
            if (m_pExInfo != null)
            {
                // sVLD and sStatus are reused for every service. GetSmtpFiles and GetMTAFiles
                // rewrite both on each call before they are read.
                string sVLD = string.Empty;
                string sStatus = "OK";
                int iErrorCount = 0;
                int iGoodCount = 0;
                {
                    {
                        // SMTP rows are built only when m_bExchange55 is false and the server list
                        // exists. Null entries in rgSmtpVS are skipped.
                        if (m_Agent.m_Data.m_bExchange55 == false && m_pExInfo.rgSmtpVS != null)
                        {
                            string strTmp = string.Empty;
                            for (uint i = 0; i < m_pExInfo.cSmtpVs; i++)
                            {
                                if (m_pExInfo.rgSmtpVS[i] != null)
                                {
                                    string strImportingDisk = string.Empty;
                                    bool bUsed = false;
                                    // For imported storage, the new SMTP disk is looked up
                                    // case-insensitively in the disk list. Its bUsed flag then
                                    // counts as a conflict, which sends the service back to
                                    // treeExchange.
                                    if (m_Wizard.ctlStart.m_bUseCtrlFile
                                        && m_Wizard.ctlImpExp.m_bImport && m_Wizard.ctlImpExp.m_bStorageImported)
                                    {
                                        if (m_pExInfo.rgSmtpVS[i].strNewSmtpDisk != null &&
                                            m_pExInfo.rgSmtpVS[i].strNewSmtpDisk != string.Empty)
                                        {
                                            strImportingDisk = m_pExInfo.rgSmtpVS[i].strNewSmtpDisk;
                                            for (int k = 0; k < m_pVldList.cwVLDs; k++)
                                            {
                                                if (m_pVldList.rgVLDInfo[k].strVLD.ToLower() == strImportingDisk.ToLower())
                                                {
                                                    bUsed = m_pVldList.rgVLDInfo[k].bUsed;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    strTmp = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_SMTPSYSTEMFILE_1389"), m_pExInfo.rgSmtpVS[i].nSmtpVsi);
                                    ItemData item = new ItemData("smtp");
                                    item.nSys = (int)i;
                                    if (GetSmtpFiles(ref sVLD, ref sStatus, i) == false || bUsed == true)
                                    {
                                        // When the current files are fine but the imported disk is
                                        // taken, the status reads as an invalid new location
                                        // followed by that disk.
                                        if (bUsed == true && sStatus == "OK")
                                        {
                                            sStatus = SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDNEWLOCA_975") + strImportingDisk;
                                        }
                                        string[] sTmp = new string[3];
                                        sTmp[0] = strTmp;
                                        sTmp[1] = sVLD;
                                        sTmp[2] = sStatus;
                                        TreeGridNode node = treeExchange.Nodes.Add(sTmp);
                                        item.Index = node.Index;
                                        node.Tag = item;
                                        node.ImageIndex = 13;
                                        iErrorCount++;
                                        m_bNeedMove = true;
                                    }
                                    else
                                    {
                                        // Placed services show their target in the third column:
                                        // the imported disk when there is one, otherwise the
                                        // current location.
                                        if (strImportingDisk == string.Empty)
                                        {
                                            strImportingDisk = sVLD;
                                        }
                                        string[] sTmp = new string[3];
                                        sTmp[0] = strTmp;
                                        sTmp[1] = sVLD;
                                        sTmp[2] = strImportingDisk;
                                        TreeGridNode node = treeResults.Nodes.Add(sTmp);
                                        item.Index = node.Index;
                                        node.Tag = item;
                                        node.ImageIndex = 13;
                                        iGoodCount++;
                                    }
                                }

                            }
                        }
                    }

                    if ((m_pExInfo.strMtaDbDir != null && m_pExInfo.strMtaDbDir != string.Empty) ||
                            (m_pExInfo.strMtaRunDir != null && m_pExInfo.strMtaRunDir != string.Empty))
                    {
                        string sNewVLD = string.Empty;
                        bool bUsed = false;
                        // For imported storage, the MTA's new database and run directories are
                        // mapped to disks. Both disks are listed, joined with ", ", only when they
                        // differ, for example "E:\\, F:\\". bUsed is reassigned by each lookup, so
                        // when both match, the run-directory disk's flag decides.
                        if (m_Wizard.ctlStart.m_bUseCtrlFile == true && m_Wizard.ctlImpExp.m_bImport == true
                            && m_Wizard.ctlImpExp.m_bStorageImported)
                        {
                            string strImportingDisk = string.Empty;
                            if (m_pExInfo.strNewMtaDbDir != null && m_pExInfo.strNewMtaDbDir != string.Empty
                                    && m_Agent.GetDiskNameFromFilePath(m_pExInfo.strNewMtaDbDir, m_pVldList, ref strImportingDisk))
                            {
                                for (int k = 0; k < m_pVldList.cwVLDs; k++)
                                {
                                    if (m_pVldList.rgVLDInfo[k].strVLD.ToLower() == strImportingDisk.ToLower())
                                    {
                                        bUsed = m_pVldList.rgVLDInfo[k].bUsed;
                                        break;
                                    }
                                }
                                if (strImportingDisk != null && strImportingDisk != string.Empty)
                                {
                                    sNewVLD = strImportingDisk;
                                }
                            }
                            if (m_pExInfo.strNewMtaRunDir != null && m_pExInfo.strNewMtaRunDir != string.Empty)
                            {
                                if (m_pExInfo.strNewMtaDbDir == null ||
                                    m_pExInfo.strNewMtaDbDir.ToLower() != m_pExInfo.strNewMtaRunDir.ToLower())
                                {
                                    if (m_Agent.GetDiskNameFromFilePath(m_pExInfo.strNewMtaRunDir, m_pVldList, ref strImportingDisk))
                                    {
                                        for (int k = 0; k < m_pVldList.cwVLDs; k++)
                                        {
                                            if (m_pVldList.rgVLDInfo[k].strVLD.ToLower() == strImportingDisk.ToLower())
                                            {
                                                bUsed = m_pVldList.rgVLDInfo[k].bUsed;
                                                break;
                                            }
                                        }
                                        if (strImportingDisk != null && strImportingDisk != string.Empty
                                            && strImportingDisk.ToLower() != sNewVLD.ToLower())
                                        {
                                            sNewVLD += ", ";
                                            sNewVLD += strImportingDisk;
                                        }
                                    }
                                }
                            }
                        }
                        // MTA rows carry no service index. Their ItemData type "mta" is enough for
                        // ChangeMTAPath and the Details dialog.
                        if (GetMTAFiles(ref sVLD, ref sStatus) == false || bUsed == true)
                        {
                            if (bUsed == true && sStatus == "OK")
                            {
                                sStatus = SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDNEWLOCA_976") + sNewVLD;
                            }

                            string strTmp = SMEStrings.StringTable.GetString("SMEUISNAPIN_MTASYSTEMFILES_1390");
                            string[] sTmp = new string[3];
                            sTmp[0] = strTmp;
                            sTmp[1] = sVLD;
                            sTmp[2] = sStatus;
                            TreeGridNode node = treeExchange.Nodes.Add(sTmp);
                            ItemData item = new ItemData("mta");
                            item.Index = node.Index;
                            node.Tag = item;
                            iErrorCount++;
                            node.ImageIndex = 13;
                            m_bNeedMove = true;
                        }
                        else
                        {
                            if (sNewVLD == string.Empty)
                            {
                                sNewVLD = sVLD;
                            }
                            string strTmp = SMEStrings.StringTable.GetString("SMEUISNAPIN_MTASYSTEMFILES_1391");
                            string[] sTmp = new string[3];
                            sTmp[0] = strTmp;
                            sTmp[1] = sVLD;
                            sTmp[2] = sNewVLD;
                            TreeGridNode node = treeResults.Nodes.Add(sTmp);
                            ItemData item = new ItemData("mta");
                            item.Index = node.Index;
                            node.Tag = item;
                            node.ImageIndex = 13;
                            iGoodCount++;
                        }
                    }
                }
            }
            #endregion normal flow
        }

        /// <summary>
        /// Builds the SnapInfo row for group j from the group's own SnapInfo disk. bBad_SIF starts
        /// true and becomes false only when the disk is found by LUN and is not a GaldaLor disk
        /// already used.
        /// </summary>
        public void DisplayOneSGOldPath(uint j, ref int iTopCount, ref int iBotCount, TreeGridNode nodeSIF)
        {
            string sFrom;
            string sStatus = "OK";
            m_pExInfo.rgSG[j].bBad_SIF = true;
            if (m_pExInfo.rgSG[j].bVLDed_SIF)
            {
                if (m_pExInfo.rgSG[j].eSIFVDType == EnumLunType.NtapVldNfs)
                {
                    // For an NtapVldNfs SnapInfo disk, bVLDed_SIF is cleared. The lookup below is
                    // then skipped and the row gets the local-SnapInfo status.
                    m_pExInfo.rgSG[j].bVLDed_SIF = false;
                    sFrom = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VLD0_2026"), m_pExInfo.rgSG[j].strSGSnapInfoDisk);
                }
                else if (m_pExInfo.rgSG[j].eSIFVDType == EnumLunType.NtapVdiskFCP)
                {
                    sFrom = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LUN0_2027"), m_pExInfo.rgSG[j].strSGSnapInfoDisk);
                }
                else
                {
                    sFrom = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VDISK0_2028"), m_pExInfo.rgSG[j].strSGSnapInfoDisk);
                }
            }
            else
            {
                sFrom = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.rgSG[j].strSGSnapInfoDisk);
            }

            int dwIndex = 255;
            // The group's SnapInfo LUN must map to an entry. GetVLDIndex shows its own error
            // dialog when no entry has that ID.
            if (m_pExInfo.rgSG[j].bVLDed_SIF && GetVLDIndex(m_pExInfo.rgSG[j].nSIFLUN, out dwIndex))
            {
                m_pExInfo.rgSG[j].bBad_SIF = false;
            }
            else
            {
                m_pExInfo.rgSG[j].bBad_SIF = true;
                if (m_pExInfo.rgSG[j].bVLDed_SIF == false)
                    sStatus = SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCALSIF_4145");
                else
                    sStatus = SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALID_4146");
            }
            ItemData itemSIF = new ItemData("snapinfo");
            itemSIF.nSg = (int)j;
            TreeGridNode nodeSIF1;
            if (!m_pExInfo.rgSG[j].bBad_SIF)
            {
                itemSIF.Data = dwIndex;
                string[] sSch = new string[4];
                sSch[0] = m_pExInfo.rgSG[j].strSGName;
                sSch[1] = "OK";
                sSch[2] = sFrom;
                sSch[3] = string.Empty;

                nodeSIF1 = nodeSIF.Nodes.Add(sSch);
                itemSIF.Index = nodeSIF1.Index;
                nodeSIF1.Tag = itemSIF;
                nodeSIF1.ImageIndex = 13;
                iBotCount++;
            }
            else
            {
                string[] sSch = new string[4];
                sSch[0] = m_pExInfo.rgSG[j].strSGName;
                sSch[1] = sStatus;
                sSch[2] = sFrom;
                sSch[3] = string.Empty;

                nodeSIF1 = nodeSIF.Nodes.Add(sSch);

                itemSIF.Index = nodeSIF1.Index;
                nodeSIF1.Tag = itemSIF;
                nodeSIF1.ImageIndex = 13;
                iTopCount++;
            }
        }

        /// <summary>
        /// Builds group j's SnapInfo row for the hard-link case. The SnapInfo folder is moved onto
        /// the group's new log disk, so the row is always "OK" and counted as good. The group's new
        /// SnapInfo folder and LUN are taken from that result.
        /// </summary>
        public void DisplayOneSGUsingHardLink(int j, ref int iTopCount, ref int iBotCount, string wszOldSnapInfoFolder,
                                               string wszOldSnapInfoDisk, TreeGridNode nodeSIF)
        {
            string wszNewDisk = string.Empty;
            if (m_LogDisk[j] == null || m_LogDisk[j] == string.Empty || m_LogDisk[j] == "")
            {
                wszNewDisk = m_pExInfo.rgSG[j].strLOGDisk;
            }
            else
            {
                wszNewDisk = m_LogDisk[j];
            }
            string wszOldDisk = SMEStrings.StringTable.GetString("SMEUISNAPIN_NA_1983");
            string wszNewSnapInfoFolder = string.Empty;
            // With an old SnapInfo folder and disk set, that folder is rewritten onto the new
            // disk. Otherwise the default folder under "C:\\" is rewritten onto it.
            if (wszOldSnapInfoFolder != null && wszOldSnapInfoFolder != string.Empty &&
                wszOldSnapInfoDisk != null && wszOldSnapInfoDisk != string.Empty &&
                wszOldSnapInfoFolder != "" && wszOldSnapInfoDisk != "")
            {
                m_Agent.ReplaceFilePathWithNewDrive(wszOldSnapInfoFolder, wszOldSnapInfoDisk, wszNewDisk, ref wszNewSnapInfoFolder);
                wszOldDisk = wszOldSnapInfoDisk;
            }
            else
            {
                StringBuilder wszOldAbsPath = new StringBuilder(SMEKeyStrings.SME_MAX_PATH);
                wszOldAbsPath.Append("C:\\");
                SMESvrAgentBase.PathAppend(ref wszOldAbsPath, new StringBuilder(SMEKeyStrings.SNAPINFO_FOLDER_DEFAULT));
                m_Agent.ReplaceFilePathWithNewDrive(wszOldAbsPath.ToString(),
                    "C:\\", wszNewDisk, ref wszNewSnapInfoFolder);

            }

            int dwIndex = 255;
            ItemData itemSIF = new ItemData("snapinfo");
            itemSIF.Data = dwIndex;
            itemSIF.nSg = j;
            string[] sSch = new string[4];
            sSch[0] = m_pExInfo.rgSG[j].strSGName + "[" + wszNewSnapInfoFolder + "]";
            sSch[1] = "OK";
            sSch[2] = wszOldDisk;
            sSch[3] = wszNewDisk;

            TreeGridNode node = nodeSIF.Nodes.Add(sSch);
            itemSIF.Index = node.Index;
            node.Tag = itemSIF;
            node.ImageIndex = 13;
            iBotCount++;
            m_pExInfo.rgSG[j].strSGNewSnapInfo = wszNewSnapInfoFolder;
            // SnapInfo follows the logs, so its LUN is copied from the group's log LUN.
            m_pExInfo.rgSG[j].nSIFLUN = m_pExInfo.rgSG[j].nLogLUN;
            m_pExInfo.rgSG[j].bBad_SIF = false;
        }

        /// <summary>
        /// Describes where the MTA files live and whether each of their disks is valid. strVLD gets
        /// the display text, "Unknown" when nothing applies. strStatus ends as "OK" or an
        /// invalid-location text. Returns false when any referenced disk ID has no valid entry.
        /// </summary>
        public bool GetMTAFiles(ref string strVLD, ref string strStatus)
        {
            bool bGood = true;
            int dwCount = 0;
            int[] nDisks = new int[SMEKeyStrings.MAXDISK_HOST];
            strVLD = "";
            // The database directory's disk becomes a unique ID when the disk list knows it.
            // Otherwise it is shown as local. With no disk but a directory set, the directory's
            // first character is shown as local.
            if (m_pExInfo.strMtaDbDirDisk != null && m_pExInfo.strMtaDbDirDisk != string.Empty)
            {
                int nDisk = m_Agent.VolumePathGetDriveNumber_UniqueID(m_pExInfo.strMtaDbDirDisk, m_pVldList);
                if (nDisk != -1)
                {
                    nDisks[dwCount++] = nDisk;
                }
                else
                {
                    strVLD = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.strMtaDbDirDisk);
                }
            }
            else if (m_pExInfo.strMtaDbDir != null && m_pExInfo.strMtaDbDir != string.Empty)
            {
                strVLD = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.strMtaDbDir[0]);
            }
            // The run directory's ID is added unless it equals the database one. For example, both
            // on ID 3 leaves one ID, while IDs 3 and 5 give two. An unknown run disk is appended
            // as text unless it matches the database disk case-insensitively.
            if (m_pExInfo.strMtaRunDirDisk != null && m_pExInfo.strMtaRunDirDisk != string.Empty)
            {
                int nDisk = m_Agent.VolumePathGetDriveNumber_UniqueID(m_pExInfo.strMtaRunDirDisk, m_pVldList);
                if (nDisk != -1)
                {
                    if (dwCount == 1 && nDisk != nDisks[0])
                    {
                        nDisks[dwCount++] = nDisk;
                    }
                    else if(dwCount != 1)
                    {
                        nDisks[dwCount++] = nDisk;
                    }
                }
                else
                {
                    if (m_pExInfo.strMtaDbDirDisk == null ||
                        m_pExInfo.strMtaRunDirDisk.ToLower() != m_pExInfo.strMtaDbDirDisk.ToLower())
                    {
                        strVLD += ", ";
                        strVLD += m_pExInfo.strMtaRunDirDisk;
                    }
                }
            }
            else if (m_pExInfo.strMtaRunDir != null && m_pExInfo.strMtaRunDir != string.Empty &&
                m_pExInfo.strMtaDbDir != null && m_pExInfo.strMtaDbDir != string.Empty)
            {
                // With neither disk known, the drive letters are compared. Different letters
                // append ", X", and the same letter replaces the text with one local entry.
                if (m_pExInfo.strMtaRunDir[0] != m_pExInfo.strMtaDbDir[0])
                {
                    string sTmp = string.Format(", {0}", m_pExInfo.strMtaRunDir[0]);
                    strVLD += sTmp;
                }
                else
                {
                    strVLD = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.strMtaRunDir[0]);
                }
            }
            strStatus = "OK";
            // Position 0 is shown as strMtaDbDirDisk and later positions as strMtaRunDirDisk. Each
            // ID is checked with GetVLDIndex, and one failure marks the whole result invalid.
            for (int i = 0; i < dwCount; i++)
            {
                if (i!=0)
                {
                    strVLD += ", ";
                    strVLD += m_pExInfo.strMtaRunDirDisk;
                }
                else
                {
                    strVLD += m_pExInfo.strMtaDbDirDisk;
                }
                int dwIndex = 255;
                if (GetVLDIndex(nDisks[i], out dwIndex) == false)
                {
                    bGood = false;
                    strStatus = SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDLOCATIO_1392");
                }
            }
            if (strVLD == null || strVLD == "" || strVLD == string.Empty)
                strVLD = "Unknown";
            return (bGood);
        }

        /// <summary>
        /// Describes where SMTP virtual server j keeps its queue, bad-mail, pickup and drop
        /// directories, in the same form as GetMTAFiles. Directories on a known disk add their disk
        /// ID once. Directories without one add local drive-letter text. An index beyond cSmtpVs,
        /// or a null entry, gives the invalid-index text, "Error" and false.
        /// </summary>
        public bool GetSmtpFiles(ref string strVLD, ref string strStatus, uint j)
        {
            bool bGood = true;
            int dwCount = 0;
            int[] nDisks = new int[4];
            string[] strDisks = new string[4];
            strVLD = string.Empty;
            char cOldQDisk = '\0';
            if (j < m_pExInfo.cSmtpVs && m_pExInfo.rgSmtpVS[j] != null)
            {
                #region attention
                if (m_pExInfo.rgSmtpVS[j].strStmpQueueDir != null && m_pExInfo.rgSmtpVS[j].strStmpQueueDir != string.Empty)
                {
                    // IDs are deduplicated. For example, queue and bad-mail on ID 4 named "E:\\"
                    // and pickup on ID 6 named "F:\\" give IDs [4, 6] and the text "E:\\, F:\\".
                    // With four directories the arrays of four always suffice.
                    if (m_pExInfo.rgSmtpVS[j].nSmtpQueueDisk != -1)
                    {
                        bool bFound = false;
                        for (int k = 0; k < dwCount; k++)
                        {
                            if (m_pExInfo.rgSmtpVS[j].nSmtpQueueDisk == nDisks[k])
                            {
                                bFound = true;
                                break;
                            }
                        }
                        if (bFound == false)
                        {
                            nDisks[dwCount] = m_pExInfo.rgSmtpVS[j].nSmtpQueueDisk;
                            m_Agent.GetDiskNameFromFilePath(m_pExInfo.rgSmtpVS[j].strStmpQueueDir,
                                m_pVldList, ref strDisks[dwCount]);
                            dwCount++;
                        }
                    }
                    else
                    {
                        strVLD = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.rgSmtpVS[j].strStmpQueueDir[0]);
                        cOldQDisk = m_pExInfo.rgSmtpVS[j].strStmpQueueDir[0];
                    }
                }
                if (m_pExInfo.rgSmtpVS[j].strStmpBadMailDir != null && m_pExInfo.rgSmtpVS[j].strStmpBadMailDir != string.Empty)
                {
                    if (m_pExInfo.rgSmtpVS[j].nSmtpBadMailDisk != -1)
                    {
                        bool bFound = false;
                        for (int k = 0; k < dwCount; k++)
                        {
                            if (m_pExInfo.rgSmtpVS[j].nSmtpBadMailDisk == nDisks[k])
                            {
                                bFound = true; break;
                            }
                        }
                        if (bFound == false)
                        {
                            nDisks[dwCount] = m_pExInfo.rgSmtpVS[j].nSmtpBadMailDisk;
                            m_Agent.GetDiskNameFromFilePath(m_pExInfo.rgSmtpVS[j].strStmpBadMailDir,
                                m_pVldList, ref strDisks[dwCount]);
                            dwCount++;
                        }
                    }
                    else if (cOldQDisk != m_pExInfo.rgSmtpVS[j].strStmpBadMailDir[0])
                    {
                        cOldQDisk = m_pExInfo.rgSmtpVS[j].strStmpBadMailDir[0];
                        string strTmp = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.rgSmtpVS[j].strStmpBadMailDir[0]);
                        strVLD += " ";
                        strVLD += strTmp;
                    }
                }
                if (m_pExInfo.rgSmtpVS[j].strStmpPickupDir != null && m_pExInfo.rgSmtpVS[j].strStmpPickupDir != string.Empty)
                {
                    if (m_pExInfo.rgSmtpVS[j].nSmtpPickupDisk != -1)
                    {
                        bool bFound = false;
                        for (int k = 0; k < dwCount; k++)
                        {
                            if (m_pExInfo.rgSmtpVS[j].nSmtpPickupDisk == nDisks[k])
                            {
                                bFound = true;
                                break;
                            }
                        }
                        if (bFound == false)
                        {
                            nDisks[dwCount] = m_pExInfo.rgSmtpVS[j].nSmtpPickupDisk;
                            m_Agent.GetDiskNameFromFilePath(m_pExInfo.rgSmtpVS[j].strStmpPickupDir,
                                m_pVldList, ref strDisks[dwCount]);
                            dwCount++;
                        }
                    }
                    else if (cOldQDisk != m_pExInfo.rgSmtpVS[j].strStmpPickupDir[0])
                    {
                        string strTmp = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.rgSmtpVS[j].strStmpPickupDir[0]);
                        strVLD += " ";
                        strVLD += strTmp;
                    }
                }
                if (m_pExInfo.rgSmtpVS[j].strStmpDropDir != null && m_pExInfo.rgSmtpVS[j].strStmpDropDir != string.Empty)
                {
                    if (m_pExInfo.rgSmtpVS[j].nSmtpDropDisk != -1)
                    {
                        bool bFound = false;
                        for (int k = 0; k < dwCount; k++)
                        {
                            if (m_pExInfo.rgSmtpVS[j].nSmtpDropDisk == nDisks[k])
                            {
                                bFound = true;
                                break;
                            }
                        }
                        if (bFound == false)
                        {
                            nDisks[dwCount] = m_pExInfo.rgSmtpVS[j].nSmtpDropDisk;
                            m_Agent.GetDiskNameFromFilePath(m_pExInfo.rgSmtpVS[j].strStmpDropDir,
                                m_pVldList, ref strDisks[dwCount]);
                            dwCount++;
                        }
                    }
                    else if (cOldQDisk != m_pExInfo.rgSmtpVS[j].strStmpDropDir[0])
                    {
                        string strTmp = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.rgSmtpVS[j].strStmpDropDir[0]);
                        strVLD += " ";
                        strVLD += strTmp;
                    }
                }
                #endregion attention
            }
            else
            {
                strVLD = SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDINDEX_1393");
                strStatus = "Error";
                return false;
            }
            strStatus = "OK";
            // Disk names are appended after any local text, and each ID is checked with
            // GetVLDIndex. One failure sets bGood false and the status to the invalid-location
            // text.
            for (int i = 0; i < dwCount; i++)
            {
                if (i != 0)
                {
                    strVLD += ", ";
                }
                strVLD += strDisks[i];
                int dwIndex = 255;
                if (GetVLDIndex(nDisks[i], out dwIndex) == false)
                {
                    bGood = false;
                    strStatus = SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDLOCATIO_1394");
                }
            }
            if (strVLD == null || strVLD == string.Empty || strVLD == "")
                strVLD = "Unknown";
            return (bGood);
        }

        /// <summary>
        /// Finds the disk entry for a path. With bDisk the first case-insensitive exact match wins.
        /// Without it, the longest entry that prefixes the path wins: for "E:\\Mount\\Data" with
        /// entries "E:\\" and "E:\\Mount\\", the second is picked. dwIndex stays 255 when nothing
        /// matches.
        /// </summary>
        public bool GetVLDIndex2(string wszPath, ref int dwIndex, bool bDisk)
        {
            dwIndex = 255;
            bool bGood = false;
            string wszLongPath = wszPath;
            int dwMaxLen = 0;
            if (m_pVldList != null)
            {
                bool bFound = false;
                for (uint i = 0; i < m_pVldList.cwVLDs; i++)
                {
                    if (!bDisk)
                    {
                        int dwCurLen = m_pVldList.rgVLDInfo[i].strVLD.Length;
                        string wszCur = wszLongPath.Substring(0, dwCurLen);
                        if (m_pVldList.rgVLDInfo[i].strVLD.ToLower() == wszCur.ToLower())
                        {
                            bFound = true;
                            if (dwMaxLen < dwCurLen)
                            {
                                dwMaxLen = dwCurLen;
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
                // A match counts as good unless it is a GaldaLor disk already used.
                if (bFound == true)
                {
                    if (m_pVldList.rgVLDInfo[dwIndex].bUsed == true &&
                        m_pVldList.rgVLDInfo[dwIndex].bGaldaLorDisk == true)
                    {
                        bGood = false;
                    }
                    else
                        bGood = true;
                }
            }
            return (bGood);
        }
        /// <summary>
        /// Finds the first entry with this unique disk ID. The result is false both when none
        /// exists and when the match is a GaldaLor disk already used, but the error dialog appears
        /// only when no entry matched (dwIndex still 255).
        /// </summary>
        public bool GetVLDIndex(int nDisk, out int dwIndex)
        {
            dwIndex = 255;

            bool bGood = false;
            if (m_pVldList != null)
            {
                for (uint i = 0; i < m_pVldList.cwVLDs; i++)
                {
                    // The first entry with the ID decides. Its index is returned even when it is
                    // refused as used, which stops the not-found dialog. GetMTAFiles, GetSmtpFiles
                    // and DisplayOneSGOldPath call this, so the dialog can appear while grids are
                    // being built.
                    if (m_pVldList.rgVLDInfo[i].nUniqueDiskID == nDisk)
                    {
                        if (m_pVldList.rgVLDInfo[i].bUsed == true &&
                            m_pVldList.rgVLDInfo[i].bGaldaLorDisk == true)
                        {
                            bGood = false;
                        }
                        else
                            bGood = true;
                        dwIndex = (int)i;
                        break;
                    }
                }
            }
            if (bGood == false && dwIndex == 255)
            {
                string strMsg = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOFINDTH_977"),
                    nDisk);
                MessageBox.Show(strMsg, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return (bGood);
        }


        /// <summary>
        /// Returns group lp.nSg's databases to their current disks. Each database's nLUN is
        /// recomputed from its stored strEDBDisk, and the group's databases are flagged bad again.
        /// strNewEDB and strNewSTM are left as they are. Returns false only for an item without a
        /// group.
        /// </summary>
        public bool UndoPathChanges(ItemData lp, SmeExchangeInfo pExInfo)
        {

            if (lp.nSg == -1)
            {
                return false;
            }
            int j = lp.nSg;
            pExInfo.rgSG[j].bBad_DBs = true;
            for (uint i = 0; i < pExInfo.rgSG[j].cDatabase; i++)
            {
                pExInfo.rgSG[j].rgDatabase[i].bPathChanged = true;
                pExInfo.rgSG[j].rgDatabase[i].nLUN =
                         m_Agent.VolumePathGetDriveNumber_UniqueID(pExInfo.rgSG[j].rgDatabase[i].strEDBDisk, m_pVldList);
            }
            return (true);
        }


        /// <summary>
        /// Reconfigure button. The selected result row goes back to treeExchange with the
        /// reconfigure status. Its old location stays in the second column, and its type and
        /// service index are kept. ChangeSmtpMTAFTIPath is then called with bFreeNewOnly, so only
        /// the recorded new path is cleared, and -1 is never used as a disk index.
        /// </summary>
        private void buttonReconfigure_Click(object sender, EventArgs e)
        {
            if (this.treeResults.SelectedRows == null || this.treeResults.SelectedRows.Count == 0)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASEHIGHLIGH_978"),
                SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                ItemData lp = this.treeResults.SelectedRows[0].Tag as ItemData;
                TreeGridNode node = this.treeResults.SelectedRows[0] as TreeGridNode;
                string wszText = node.Cells[0].Value as string;
                string wszText2 = node.Cells[1].Value as string;
                string[] strItem = new string[3];
                strItem[0] = wszText;
                strItem[1] = wszText2;
                strItem[2] = SMEStrings.StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
                TreeGridNode nodeNew = this.treeExchange.Nodes.Add(strItem);
                ItemData itemNew = new ItemData();
                itemNew.Type = lp.Type;
                itemNew.nSys = lp.nSys;
                itemNew.Index = nodeNew.Index;
                nodeNew.Tag = itemNew;
                nodeNew.ImageIndex = 13;
                this.treeResults.Nodes.Remove(node);
                ChangeSmtpMTAFTIPath(lp.nSys, -1, true, lp);
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1885") +
                SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_601") + ex.Message,
                SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Only "smtp" and "mta" items change anything. Group, database and SnapInfo items pass
        /// through untouched.
        /// </summary>
        public void ChangeSmtpMTAFTIPath(int dwServiceIndex, int dwVLD, bool bFreeNewOnly, ItemData data)
        {
            if (data.Type == "smtp")
            {
                ChangeSmtpPath(dwVLD, bFreeNewOnly, dwServiceIndex);
            }
            else if (data.Type == "mta")
            {
                ChangeMTAPath(dwVLD, bFreeNewOnly);
            }
        }
        /// <summary>
        /// Sets or clears the new disk of SMTP server dwIndex. The old value is always cleared
        /// first. With bFreeNewOnly the method stops there, otherwise the entry's disk string
        /// becomes the new disk. An empty disk string leaves it cleared and warns.
        /// </summary>
        public void ChangeSmtpPath(int dwVLD, bool bFreeNewOnly, int dwIndex)
        {

            if ((m_pExInfo.rgSmtpVS == null) || (m_pExInfo.rgSmtpVS[dwIndex] == null))
            {
                return;
            }
            if (m_pExInfo.rgSmtpVS[dwIndex].strNewSmtpDisk != null)
            {
                m_pExInfo.rgSmtpVS[dwIndex].strNewSmtpDisk = null;
            }
            if (bFreeNewOnly == true)
                return;
            if (m_pVldList.rgVLDInfo[dwVLD].strVLD != null && m_pVldList.rgVLDInfo[dwVLD].strVLD != string.Empty)
            {
                m_pExInfo.rgSmtpVS[dwIndex].strNewSmtpDisk = m_pVldList.rgVLDInfo[dwVLD].strVLD;
            }
            else
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_979"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Clears the MTA's new database and run directories, then, unless only freeing, rebuilds
        /// each one onto disk dwVLD from its old directory and old disk. Each directory is handled
        /// independently, so one can succeed while the other warns.
        /// </summary>
        public void ChangeMTAPath(int dwVLD, bool bFreeNewOnly)
        {
            if (m_pExInfo.strNewMtaDbDir != null)
            {
                m_pExInfo.strNewMtaDbDir = null;
            }
            if (m_pExInfo.strNewMtaRunDir != null)
            {
                m_pExInfo.strNewMtaRunDir = null;
            }
            if (bFreeNewOnly == true)
                return;
            string wszNewDir = string.Empty;
            if (m_pExInfo.strMtaDbDir != null && (m_pVldList.rgVLDInfo[dwVLD].strVLD != string.Empty))
            {
                if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.strMtaDbDir,
                    m_pExInfo.strMtaDbDirDisk, m_pVldList.rgVLDInfo[dwVLD].strVLD,
                    ref wszNewDir))
                {
                    m_pExInfo.strNewMtaDbDir = wszNewDir;
                }
                else
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_980"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_981"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (m_pExInfo.strMtaRunDir != null && (m_pVldList.rgVLDInfo[dwVLD].strVLD != string.Empty))
            {
                if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.strMtaRunDir,
                    m_pExInfo.strMtaRunDirDisk, m_pVldList.rgVLDInfo[dwVLD].strVLD,
                    ref wszNewDir))
                {
                    m_pExInfo.strNewMtaRunDir = wszNewDir;
                }
                else
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_982"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_983"),
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void DeleteSelectedItemsfromResults()
        {

        }
        /// <summary>
        /// Returns to treeStorage the disks that group lp.nSg occupies: each database LUN that
        /// differs from the first one, then the log and system LUNs when they differ from it. For
        /// example, LUNs 4, 4, 6 with log 7 and system 4 add 4, 6 and 7. Returns true when any disk
        /// could not be found.
        /// </summary>
        public bool AddUndoVDisksBackToList(ItemData lp, SmeExchangeInfo pExInfo)
        {
            #region normal flow
            bool bNotFound = false;
            int nDisk = -1;
            int lNewDisk = -1;
            for (uint i = 0; i < pExInfo.rgSG[lp.nSg].cDatabase; i++)
            {
                lNewDisk = pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN;
                if (nDisk == -1)
                {
                    nDisk = lNewDisk;
                    if (!AddOneDiskToList(nDisk))
                    {
                        bNotFound = true;
                    }
                }
                else
                {
                    if (nDisk != lNewDisk)
                    {
                        if (!AddOneDiskToList(lNewDisk))
                        {
                            bNotFound = true;
                        }
                    }
                }
            }
            if (nDisk != pExInfo.rgSG[lp.nSg].nLogLUN)
            {
                if (!AddOneDiskToList(pExInfo.rgSG[lp.nSg].nLogLUN)) bNotFound = true;
            }
            if (nDisk != pExInfo.rgSG[lp.nSg].nSysLUN)
            {
                if (!AddOneDiskToList(pExInfo.rgSG[lp.nSg].nSysLUN)) bNotFound = true;
            }
            #endregion
            return (bNotFound);
        }

        /// <summary>
        /// Frees the disk with this unique ID. A -1 ID counts as success. Rows already listed are
        /// freed in place. Otherwise every non-snapshot entry with the ID is freed, and the
        /// GaldaLor non-VM ones are listed again. Returns false, with a message, when no entry has
        /// the ID.
        /// </summary>
        public bool AddOneDiskToList(int nDisk)
        {
            if (nDisk == -1)
            {
                return true;
            }
            #region common

            int idx = -1;
            bool bFound = false;
            // First pass: rows already listed just have their entry freed. A row without a tag
            // ends the search with false.
            foreach(TreeGridNode node in this.treeStorage.Nodes)
            {
                if (node.Tag == null)
                    return false;
                idx = (node.Tag as SMELunTag).Index;
                if (m_pVldList.rgVLDInfo[idx].bSnapshot == false &&
                    m_pVldList.rgVLDInfo[idx].nUniqueDiskID == nDisk)
                {
                    m_pVldList.rgVLDInfo[idx].dwDbFlag = -1;
                    m_pVldList.rgVLDInfo[idx].bUsed = false;
                    bFound = true;
                }
            }
            if (bFound == false)
            {
                idx = -1;
                // Second pass, used when no listed row matched: every non-snapshot entry with the
                // ID is freed. Entries with bGaldaLorDisk set that are not NtapVldNfs get a new
                // row at the end of the grid, with the same text and tag form as
                // InitializeStorageTree.
                for (uint i = 0; i < m_pVldList.cwVLDs; i++)
                {
                    if (m_pVldList.rgVLDInfo[i].bSnapshot == false &&
                        m_pVldList.rgVLDInfo[i].nUniqueDiskID == nDisk)
                    {
                        idx = (int)i;
                        m_pVldList.rgVLDInfo[idx].bUsed = false;
                        m_pVldList.rgVLDInfo[idx].dwDbFlag = -1;
                        if (m_pVldList.rgVLDInfo[idx].bGaldaLorDisk == true &&
                            m_pVldList.rgVLDInfo[idx].eVDType != EnumLunType.NtapVldNfs)
                        {
                            string strItem;
                            if (m_pVldList.rgVLDInfo[idx].eVDType == EnumLunType.NtapVldNfs)
                            {
                                strItem = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VLD0_2026"), m_pVldList.rgVLDInfo[idx].strVLD);
                            }
                            else if (m_pVldList.rgVLDInfo[idx].eVDType == EnumLunType.NtapVdiskFCP)
                            {
                                strItem = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_LUN0_2027"), m_pVldList.rgVLDInfo[idx].strVLD);
                            }
                            else
                            {
                                strItem = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VDISK0_2028"), m_pVldList.rgVLDInfo[idx].strVLD);
                            }
                            string strOtherRefs;
                            GetOtherReferenceStringToLUN((uint)idx, m_pVldList, out strOtherRefs);
                            strItem += strOtherRefs;
                            TreeGridNode node = treeStorage.Nodes.Add(strItem);
                            m_Wizard.GetToolTip(node, strItem, idx, m_pVldList);
                            node.Tag = new SMELunTag(idx);
                            node.ImageIndex = 39;
                        }
                    }
                }
                if (idx == -1)
                {
                    string strMsg = string.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_CANNOTFINDDISK_1969"),
                        nDisk);
                    MessageBox.Show(strMsg);
                    return (false);
                }
            }
            #endregion common
            return true;
        }

        /// <summary>
        /// Details button. It opens the property dialog that matches the selected result row's
        /// type, with the SMTP dialog told which server through nSys. Both dialogs get the shared
        /// data and a title ending in the server name. Other types open nothing.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (this.treeResults.SelectedRows == null || this.treeResults.SelectedRows.Count < 1)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASEHIGHLIGH_984"),
                                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                ItemData lpad = this.treeResults.SelectedRows[0].Tag as ItemData;
                if (lpad.Type == "smtp")
                {
                    SMESMTPPropDlg smtpDlg = new SMESMTPPropDlg(this.m_Agent);
                    smtpDlg.m_pExInfo = m_pExInfo;
                    smtpDlg.m_pVldList = m_pVldList;
                    smtpDlg.m_dwIndex = lpad.nSys;
                    smtpDlg.Text += "-" + m_pExInfo.strServer;
                    smtpDlg.ShowDialog();
                }
                else if (lpad.Type == "mta")
                {
                    SMEMTAPropDlg mtaDlg = new SMEMTAPropDlg(this.m_Agent);
                    mtaDlg.m_pExInfo = m_pExInfo;
                    mtaDlg.m_pVldList = m_pVldList;
                    mtaDlg.Text += "-" + m_pExInfo.strServer;
                    mtaDlg.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1895") +
                SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_602") + ex.Message,
                SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void treeStorage_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
    };
}
