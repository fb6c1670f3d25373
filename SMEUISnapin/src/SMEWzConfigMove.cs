/*
 * Wizard page, hosted through ISMWizardPage, on which the user pairs rows of treeExchange with
 * disks listed in treeStorage. treeExchange holds SGs whose bBad_DBs is set and bSnapSG is not,
 * plus their DB children; treeResults lists SGs whose DBs already have a valid or newly chosen
 * disk. Initialize binds the page to its SMEConfigureWz and reads the drive reuse setting.
 * SetActive then loads m_pExInfo and m_pVldList once through GetExchangeInfo and rebuilds all
 * three trees with InitializeSGData and then InitializeStorageTree. A click on buttonLink runs
 * PopulateSelection, the checks in ConfigureStorageGroups and MakeMove, which marks the disk used,
 * moves rows from treeExchange to treeResults and rewrites DB paths; buttonReconfigure_Click
 * reverses this for one SG, and ActionNext reads the shared m_pExInfo, m_pVldList and
 * m_bPartialMove to decide whether the wizard may leave the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEUICommon;
using SMUIBaseLib;
using System.ServiceModel;
using SMEStrings;


namespace SMEUISnapin
{
    /// <summary>
    /// Implements the wizard page contract: the host reads the Show* properties to set its buttons
    /// and calls ActionNext, ActionBack, ActionCancel, ActionFinish and ActionHelp. Navigation
    /// relies on the SMWzPageMetadata object the constructor stores in Tag; without it ActionNext
    /// still validates and ActionBack does nothing, and neither switches pages.
    /// </summary>
    public class SMEWzConfigMove : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPage
    {
        /// <summary>
        /// Wizard host, assigned by Initialize or the WzBase setter and used for every page switch.
        /// </summary>
        public SMUIBaseLib.SMWizBase m_smWz;
        public SMEAgent m_Agent;
        /// <summary>
        /// The same object as m_smWz cast to SMEConfigureWz. Only Initialize sets it, and
        /// SetActive, InitializeSGData, InitializeStorageTree and ActionNext reach sibling pages
        /// and GetToolTip through it, so Initialize must run first.
        /// </summary>
        public SMEConfigureWz m_Wizard;
        /// <summary>
        /// One log disk override per SG, indexed by SG number. SetActive refills it with cSG empty
        /// strings on each activation when data is loaded, and DisplayOneSGUsingHardLink falls back
        /// to the SG's strLOGDisk while an entry is empty.
        /// </summary>
        public System.Collections.Generic.List<string> m_LogDisk;
        /// <summary>
        /// Filled by GetExchangeInfo. Moves and undos edit the entries of these two objects in
        /// place, and InitializeSGData and InitializeStorageTree rebuild the trees from them, so
        /// their flags, not the tree rows, are what persist between activations.
        /// </summary>
        public SmeExchangeInfo m_pExInfo;
        public SmeLunList m_pVldList;
        /// <summary>
        /// Set by GetExchangeInfo when the service call fails or the agent cannot be validated;
        /// ActionNext refuses to continue while it is true.
        /// </summary>
        public bool m_bInitFailed;
        public bool m_bNeedMove;
        /// <summary>
        /// Read in SetActive only for a CCR server with no passive node; the value 1 enables
        /// buttonReconfigure and buttonLink, any other value disables both.
        /// </summary>
        public long m_lEnableReconfig;
        /// <summary>
        /// Stays 0 unless the client setting is present. When it equals 1 and m_pExInfo.bDAG is
        /// set, MakeMove lets SGs with disjoint host lists share a disk, and
        /// DeleteAllDbDisksFromList may keep a disk row listed.
        /// </summary>
        private int m_EnableDAGDriveReuse;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonLink;
        private SMUIBaseLib.TreeGridView treeStorage;
        private SMUIBaseLib.TreeGridView treeExchange;
        private System.Windows.Forms.ImageList imageList;
        private SMUIBaseLib.TreeGridView treeResults;
        private System.Windows.Forms.Button buttonReconfigure;
        private System.Windows.Forms.Button buttonDetails;
        private System.Windows.Forms.Label label1;
        private SMUIBaseLib.TreeGridColumn SG;
        private System.Windows.Forms.DataGridViewTextBoxColumn Disk;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private SMUIBaseLib.TreeGridColumn Disks;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSpace;
        private SMUIBaseLib.TreeGridColumn SGCfg;
        private System.Windows.Forms.DataGridViewTextBoxColumn From;
        private System.Windows.Forms.DataGridViewTextBoxColumn To;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// Snapshot of the treeExchange selection taken by PopulateSelection before each link;
        /// InsertSpecifiedItemsToList decides from bSG, bDB, itemSel and lstDbs which DB rows to
        /// add to treeResults.
        /// </summary>
        public SMESelectionData m_Sel = new SMESelectionData();
        /// <summary>
        /// DB tags of the treeResults SG row being reconfigured, collected before that row is
        /// removed, so InsertSpecifiedItemsToMainList can rebuild the children in treeExchange.
        /// </summary>
        public List<ItemData> lstReConfigDBs = new List<ItemData>();
        /// <summary>
        /// Starts true and is set to true again by every move, reconfigure and storage import;
        /// nothing in this class sets it to false.
        /// </summary>
        public bool m_bModified = true;
        /// <summary>
        /// Indexed by SG number. CommitPathChanges sets an entry when a single DB is linked, and
        /// MakeMove clears it once the SG's last row leaves treeExchange; ActionNext blocks while
        /// any of the first cSG entries is true.
        /// </summary>
        public bool[] m_bPartialMove = new bool[3 * SMEKeyStrings.EXCH_MAX_SGNUM];

        /// <summary>
        /// Stores the agent and builds the controls; Initialize later overwrites m_Agent with
        /// m_Wizard.m_Agent.
        /// </summary>
        public SMEWzConfigMove(SMEAgent exAgent)
        {
            this.m_Agent = exAgent;

            // Culture setup runs before InitializeComponent so it is in place when the designer
            // code applies resources.
            SMEStrings.StringTable.InitializeCulture(null);

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // SetActive may disable this again for a CCR server whose reconfigure setting is not
            // 1.
            this.buttonLink.Enabled = true;

            System.IO.Stream myStream;

            myStream = typeof(SMEUISnapin.SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp");

            Bitmap projBit = new Bitmap(myStream);

            // Bind the form as a page.
            SMUIBaseLib.SMWzPageMetadata PageMetadata = new SMUIBaseLib.SMWzPageMetadata(this);
            // ActionNext, ActionBack and IsNextSet read the metadata back from Tag and use its
            // m_panelCurrent, m_wzNext and m_wzPrev for navigation.
            this.Tag = PageMetadata;


        }

        /// <summary>
        /// Empty; the loading work for this page is done in SetActive.
        /// </summary>
        public void OnActivatePage()
        {
        }



        private void SMEWzConfigMove_TabStopChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The setter fills only m_smWz; m_Wizard and m_Agent are refreshed only by Initialize.
        /// </summary>
        public SMUIBaseLib.SMWizBase WzBase
        {
            set
            {
                m_smWz = value;
            }
            get
            {
                return m_smWz;
            }
        }
 
        /// <summary>
        /// Both strings are looked up in StringTable on each read rather than cached.
        /// </summary>
        public string NavigationID
        {
            get 
                {
                    return StringTable.GetString("SMEUISNAPIN_CONFIG_MOVE_3027");
                }
        }

        public string PageTitle
        {
            get
            {
                return StringTable.GetString("SMEUISNAPIN_SELECTASTORAGE_938");
            }
        }

        public bool ShowHelp
        {
            get
            {
                return true;
            }
        }

        public bool ShowBack
        {
            get
            {
                return true;
            }
        }

        public bool ShowNext
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Finish is hidden on this page, so the wizard leaves it only through ActionNext or
        /// ActionBack.
        /// </summary>
        public bool ShowFinish
        {
            get
            {
                return false;
            }
        }

        public bool ShowCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Must run before SetActive or any handler, because it fills m_Wizard and m_Agent. If smWz
        /// is not an SMEConfigureWz, m_Wizard is null and the next line throws
        /// NullReferenceException.
        /// </summary>
        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = m_smWz as SMEConfigureWz;
            m_Agent = m_Wizard.m_Agent;

            string temp = "0";
            // The setting is read for m_Agent.m_strServer. When it is absent the field keeps its
            // default 0; otherwise Convert.ToInt32 parses it, so "1" gives 1 while a non-numeric
            // value throws FormatException.
            string reuse = SMConfig.GetCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_CONFIGWZ_ENABLE_DAG_DRIVE_REUSE);
            if(reuse != null)
            {
                temp = reuse;
                this.m_EnableDAGDriveReuse = Convert.ToInt32(temp);
            }
        }

        /// <summary>
        /// Runs the exit checks in a fixed order, and the first blocking one shows a message and
        /// returns without leaving the page: failed load, an SG with a partial move, a bad SG with
        /// changed paths, the user declining the bad-SG prompt, then the bRunningIS checks. Only
        /// after all pass does it hide this page and show the next one. Any exception is caught and
        /// shown as an error.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                if (m_bInitFailed == true)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTGETEXCHA_1064"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A DB linked on its own leaves its SG half moved; every remaining DB of that SG
                // must be linked before the wizard can go on.
                for (uint iSG = 0; iSG < m_pExInfo.cSG; iSG++)
                {
                    if (m_bPartialMove[iSG])
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_THEREISASTORAG_939"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                
                // Checked only while treeExchange still has rows. It catches SGs still flagged
                // bBad_DBs although a DB already has bPathChanged, such as an SG sent back by
                // buttonReconfigure_Click, whose call to UndoPathChanges sets both flags.
                int iCount = treeExchange.RowCount ;

                if (iCount > 0)
                {
                    for (uint i = 0; i < m_pExInfo.cSG; i++)
                    {
                        if (m_pExInfo.rgSG[i].bBad_DBs == true)
                        {
                            for (uint j = 0; j < m_pExInfo.rgSG[i].cDatabase; j++)
                            {
                                if (m_pExInfo.rgSG[i].rgDatabase[j].bPathChanged)
                                {
                                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CONFIGURATIONW_940"),
                                                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK,
                                                    MessageBoxIcon.Asterisk);
                                    return;
                                }
                            }
                        }
                    }
                }

                // Ensures the Yes/No prompt appears at most once however many SGs are bad and not
                // bSnapSG; any answer other than Yes keeps the user on the page.
                bool showwarningmsg = true;

                for (uint iCheckSG = 0; iCheckSG < m_pExInfo.cSG; iCheckSG++)
                {
                    if (m_pExInfo.rgSG[iCheckSG].bBad_DBs == true && m_pExInfo.rgSG[iCheckSG].bSnapSG == false)
                    {
                        if (showwarningmsg)
                        {
                            if (MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CONFIGURATIONWI_1878"),
                                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Warning) != DialogResult.Yes)
                            {
                                return;
                            }
                            showwarningmsg = false;
                        }
                    }
                }

                // Evaluated only when bRunningIS is not true. With m_bExchange55 set, a
                // confirmation is asked only if bMSCS is also true; without m_bExchange55 an
                // information box is shown that does not stop the wizard.
                if (m_pExInfo.bRunningIS != true)
                {
                    if (m_Agent.m_Data.m_bExchange55)
                    {
                        if (m_pExInfo.bMSCS == true)
                        {
                            if (MessageBox.Show(StringTable.GetString("SMEUISNAPIN_WARNINGSNAPMANA_1879"),
                                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question) != DialogResult.Yes)
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_SNAPMANAGERDET_1458") +
                                        StringTable.GetString("SMEUISNAPIN_PLEASEMAKESURE_941"),
                                        StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK,
                                        MessageBoxIcon.Asterisk);
                    }
                }

                // Show the next page
                if (Tag is SMUIBaseLib.SMWzPageMetadata)
                {
                    SMWzPageMetadata metadata = (SMUIBaseLib.SMWzPageMetadata)Tag;
                    // When a next page is already linked in the metadata it is shown directly;
                    // otherwise the wizard's ctlMoveLogs page is passed to AddtoWizard together
                    // with this page.
                    if (metadata.m_wzNext != null)
                    {
                        // hide this page
                        metadata.m_panelCurrent.Visible = false;

                        m_smWz.ShowWizardPage(metadata.m_wzNext);
                    }
                    else
                    {
                        SMEWzConfigMoveLogs ctlMoveLogs = m_Wizard.ctlMoveLogs;

                        // hide this page
                        metadata.m_panelCurrent.Visible = false;

                        m_smWz.AddtoWizard(this, ctlMoveLogs);
                    }
                }
            }
            catch (System.Exception oException)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOLOADTHE_1880") +
                                StringTable.GetString("SMEUISNAPIN_DETAILS_582") + oException.Message,
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Goes back without any check, so moves already made stay recorded in m_pExInfo and
        /// m_pVldList, and InitializeSGData rebuilds the trees from those flags.
        /// </summary>
        public void ActionBack()
        {
            if ( Tag is SMUIBaseLib.SMWzPageMetadata )
            {
                SMUIBaseLib.SMWzPageMetadata metadata = (SMUIBaseLib.SMWzPageMetadata) Tag;

                // hide this page
                metadata.m_panelCurrent.Visible = false;
                // show previous page
                m_smWz.ShowWizardPage(metadata.m_wzPrev);
            }
        }

 
        /// <summary>
        /// Cancel and Finish are never vetoed by this page.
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
        /// True only when Tag holds SMWzPageMetadata whose m_wzNext is already set.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMUIBaseLib.SMWzPageMetadata metadata = Tag as SMUIBaseLib.SMWzPageMetadata;
                if (metadata == null)
                {
                    return false;
                }
                if (metadata.m_wzNext == null)
                {
                    return false;
                }
                return true;
            }
        }


        #region ISMWizardPage members

        /// <summary>
        /// Opens the help location in SMEKeyStrings.SME_ONLINEHELP_URL at a fixed topic page for
        /// this step.
        /// </summary>
        public void ActionHelp()
        {
            System.Windows.Forms.Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL,
                "GUID-014E306D-0296-4DA2-94F4-5BF99617D404.html");
        }
 
         #endregion
        #region Public members

        /// <summary>
        /// Rebuilds m_Sel from the first selected treeExchange row only. An "sg" row records the SG
        /// item and every child DB tag in tree order; a "db" row records just itself. With no
        /// selection, or a row of any other type, m_Sel stays empty with both flags false, and
        /// InsertSpecifiedItemsToList then adds no DB rows.
        /// </summary>
        public void PopulateSelection()
        {
            m_Sel = new SMESelectionData();
            DataGridViewSelectedRowCollection objNodes = treeExchange.SelectedRows;

            if (objNodes == null)
            {
                return;
            }
            if (objNodes.Count <= 0)
            {
                return;
            }
            
            DataGridViewRow objNode = objNodes[0];

            // The row tag is expected to be an ItemData; a row without one makes the next line
            // throw, which buttonLink_Click catches and reports.
            ItemData lpItem = objNode.Tag as ItemData;
        
            if (lpItem.Type == "sg")
            {
                m_Sel.bSG = true;
                m_Sel.itemSel = lpItem;

                TreeGridNode objSgNode = objNode as TreeGridNode;
                foreach (TreeGridNode objDbNode in objSgNode.Nodes)
                {
                    ItemData lpDb = objDbNode.Tag as ItemData;

                    m_Sel.lstDbs.Add(lpDb);
                }
            }
            else if (lpItem.Type == "db")
            {
                m_Sel.bDB = true;
                m_Sel.itemSel = lpItem;
            }
        }

        #endregion
 
        #region Events

        /// <summary>
        /// Handles the link button. Both trees need a selection; the three checks pick one message
        /// when neither is selected, one for a missing disk and one for a missing SG or DB, in that
        /// order.
        /// </summary>
        private void buttonLink_Click(object sender, System.EventArgs e)
        {
            try
            {
                DataGridViewSelectedRowCollection objStorageNodes = treeStorage.SelectedRows;
                DataGridViewSelectedRowCollection objExNodes = treeExchange.SelectedRows;
                if (objStorageNodes == null || objStorageNodes.Count == 0)
                {
                    if (objExNodes == null || objExNodes.Count == 0)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTTH_942"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
             
                if (objStorageNodes == null || objStorageNodes.Count == 0)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTAL_943"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
             
                if (objExNodes == null || objExNodes.Count == 0)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTTH_944"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return ;
                }
                
                // m_Sel must be filled before ConfigureStorageGroups, because MakeMove later reads
                // it through InsertSpecifiedItemsToList to add the result rows.
                PopulateSelection();

                ConfigureStorageGroups();
            }
            catch (System.Exception oException)
            {
                // The first box shows the message and Source under a stack trace label; the stack
                // trace itself follows in a second box.
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1881") +
                                StringTable.GetString("SMEUISNAPIN_DETAILS_583") + oException.Message + "\n" +
                                StringTable.GetString("SMEUISNAPIN_STACKTRACE_1711") + oException.Source,
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Windows.Forms.MessageBox.Show(oException.StackTrace);
            }
        }
         
                // - moves the selected Storage to the one selected in the Exchange List
        public void ConfigureStorageGroups() 
        {
            // Validates the selected disk against the selected SG or DB and, when every check
            // passes, calls MakeMove. iIndex, taken from the row's SMELunTag, indexes
            // m_pVldList.rgVLDInfo, while iStorageItem is the row position in treeStorage; the two
            // differ because used disks have no row. Each failed check shows a message and returns
            // before any state changes.
            int iItem = treeExchange.SelectedRows[0].Index;

            m_bModified = true;

            bool bAllowLocal = m_Agent.m_Data.m_bAllowLocal;

            SMELunTag lpTagLun = treeStorage.SelectedRows[0].Tag as SMELunTag;
            int iIndex = lpTagLun.Index;
            int iStorageItem = treeStorage.SelectedRows[0].Index;

            // A disk without NTFS is refused first, whatever its type or the local setting.
            if (m_pVldList.rgVLDInfo[iIndex].bHasNTFS == false)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_WARNINGUNABLETO_1882"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // For bDAG, every host of the selected row's SG must be in the disk's ppstrServers,
            // compared ignoring case. For example hosts A and B pass against servers a, b, c,
            // while hosts A and D fail on D. A disk whose ppstrServers is null skips this check.
            if (m_pExInfo.bDAG)
            {
                ItemData lpDag = treeExchange.SelectedRows[0].Tag as ItemData;

                if (m_pVldList.rgVLDInfo[iIndex].ppstrServers != null)
                {
                    // iterate thru the list of hosts of the today's SGs:
                    for (int i = 0; i < m_pExInfo.rgSG[lpDag.nSg].rgHost.Length; i++)
                    {
                        string wszServer = m_pExInfo.rgSG[lpDag.nSg].rgHost[i].wszServer;

                        bool bFound = false;
                        foreach (string file in m_pVldList.rgVLDInfo[iIndex].ppstrServers)
                        {
                            if (wszServer.ToLower() == file.ToLower())
                            {
                                bFound = true;
                                break;
                            }
                        }
                        if (!bFound)
                        {
                            MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTMOVEASTO_944"),
                                            StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                            return;
                        }
                    }
                }
            }

            // Disks of type NtapVldNfs with bGaldaLorDisk set cannot be chosen.
            if (m_pVldList.rgVLDInfo[iIndex].bGaldaLorDisk == true)
            {
                if(m_pVldList.rgVLDInfo[iIndex].eVDType == EnumLunType.NtapVldNfs)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTMOVEASTO_1480"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            // With m_bAllowLocal off, disks holding system files or a mount point root are
            // refused; with it on, both are accepted.
            if (bAllowLocal == false)
            {
                if (m_pVldList.rgVLDInfo[iIndex].bSysFiled == true)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTMOVEASTO_945"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }


                if (m_pVldList.rgVLDInfo[iIndex].bMountPointRoot == true)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTMOVEASTO_946"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            // The shift binds tighter than the mask, so this reads (dwOnTapLicense >> 11) & 1. For
            // example, 0x880 passes both this check and the bit 7 check below, while 0x080 fails
            // here. Only disks with bGaldaLorDisk set are checked. InitializeStorageTree tests the
            // same two bits when it builds each disk's label.
            if(m_pVldList.rgVLDInfo[iIndex].bGaldaLorDisk && (m_pVldList.rgVLDInfo[iIndex].dwOnTapLicense >> 11 & 0x01) == 0)
            {
            	string deny_msg = string.Format(StringTable.GetString("SMEUISNAPIN_CANNOTMOVETHEST_2017"), m_pVldList.rgVLDInfo[iIndex].strVLD, m_pVldList.rgVLDInfo[iIndex].strServer);
            	MessageBox.Show(deny_msg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            	return ;
            }

            // Reached only when the bit 11 check passed, so a disk missing both bits gets only the
            // first message.
            if(m_pVldList.rgVLDInfo[iIndex].bGaldaLorDisk && (m_pVldList.rgVLDInfo[iIndex].dwOnTapLicense >> 7 & 0x01) == 0)
            {
            	string deny_msg = string.Format(StringTable.GetString("SMEUISNAPIN_CANNOTMOVETHEST_2018"), m_pVldList.rgVLDInfo[iIndex].strVLD, m_pVldList.rgVLDInfo[iIndex].strServer);
            	MessageBox.Show(deny_msg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return ;
            }

           
            // Move it
            MakeMove(iItem, iIndex, iStorageItem);
        }

        // does host list 1 overlap host list 2?
        private bool DoHostListOverlap(SmeExchHost[] list1, SmeExchHost[] list2)
        {
            // Returns true at the first wszServer of list1 that equals one in list2. The ==
            // comparison is ordinal and case-sensitive, unlike the host check in
            // ConfigureStorageGroups. An empty list gives false, and {A, B} against {b, C} also
            // gives false.
            for (int i = 0; i < list1.Length; i++)
            {
                string sz1 = list1[i].wszServer;
                for (int j = 0; j < list2.Length; j++)
                {
                    string sz2 = list2[j].wszServer;

                    if (sz1 == sz2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
             
        /// <summary>
        /// Records the move of the selected treeExchange row onto rgVLDInfo[dwVLD]. It refuses a
        /// disk used by another SG, marks the disk group used for this SG, removes the source row,
        /// adds the result rows and rewrites the DB paths. When the SG has no rows left in
        /// treeExchange, it settles the SG's flags. lpState is read from the selection first,
        /// because DeleteSelectedItemList1 removes that row and changes SelectedRows.
        /// </summary>
        public void MakeMove(int iItem, int dwVLD, int nVLDBoxIndex)
        {
            int iType = 0;

            int iSG = 0;

            // An SG row carries nDb -1 and gives ADD_SGONLY; a DB row has nDb set, so the second
            // test overrides to ADD_DBONLY. iSG is the SG number in either case.
            ItemData lpState = treeExchange.SelectedRows[0].Tag as ItemData;
            iSG = lpState.nSg;
            if (lpState.nSg != -1)
            {
                iType = ADD_SGONLY;
            }
            if (lpState.nDb != -1)
            {
                iType = ADD_DBONLY;
            }


            bool bAllowLocal = m_Agent.m_Data.m_bAllowLocal;

            // A disk counts as taken when bUsed is set and dwDbFlag names another SG. With drive
            // reuse enabled on a bDAG server, the move is refused only if the two SGs share a
            // host: SG 0 on hosts A and B may reuse a disk of SG 2 on host C. Without reuse, any
            // such disk is refused.
            if (m_pVldList.rgVLDInfo[dwVLD].bUsed
                &&
                (m_pVldList.rgVLDInfo[dwVLD].dwDbFlag != iSG
                ))
            {
                int dbFlag = m_pVldList.rgVLDInfo[dwVLD].dwDbFlag;
                if (this.m_EnableDAGDriveReuse == 1 && this.m_pExInfo.bDAG)
                {
                    if (DoHostListOverlap(m_pExInfo.rgSG[iSG].rgHost, m_pExInfo.rgSG[dbFlag].rgHost))
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_THISLUNYOUSELEC_1883"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);    
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_THISLUNYOUSELEC_1883"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            // Several entries can share one nUniqueDiskID, for example a drive and a mount point
            // on the same disk. All of them are tagged with this group. Only non-system disks with
            // bGaldaLorDisk set are marked used, which is what hides them from treeStorage on the
            // next rebuild.
            for (uint iAll = 0; iAll < m_pVldList.cwVLDs; iAll++)
            {
                if (m_pVldList.rgVLDInfo[iAll].nUniqueDiskID == m_pVldList.rgVLDInfo[dwVLD].nUniqueDiskID)
                {
                    if (m_pVldList.rgVLDInfo[iAll].bGaldaLorDisk && !m_pVldList.rgVLDInfo[iAll].bSysFiled)
                    {
                        m_pVldList.rgVLDInfo[iAll].bUsed = true;
                    }

                    m_pVldList.rgVLDInfo[iAll].dwDbFlag = iSG;
                }
            }

            bool bFinishedDB = false;

            // Removes the source row. bFinishedDB comes back true when the whole SG row is gone,
            // either because the SG itself was linked or because its last DB was.
            DeleteSelectedItemList1(iItem, ref bFinishedDB);

            // Runs before CommitPathChanges, so the From column is built from the DBs' old nLUN
            // values, while the new disk name strVLD fills the To column.
            InsertSpecifiedItemsToList(lpState, m_pExInfo, m_pVldList.rgVLDInfo[dwVLD].strVLD, iType, m_pVldList, true);
    
            // lVolumeID is narrowed to int before being stored in each DB's nVolume.
            CommitPathChanges(lpState, dwVLD, (int)m_pVldList.rgVLDInfo[dwVLD].lVolumeID, iType);

            // Runs only when the SG has left treeExchange. In non-local mode the disks its DBs now
            // point to are removed from treeStorage. The SG gets bBad_DBs false and bBad_Sys true,
            // so InitializeSGData later puts it in treeResults.
            if (bFinishedDB)
            {
                if (bAllowLocal == false)
                {
                    DeleteAllDbDisksFromList(m_pExInfo, lpState);
                }
                
                if (lpState.nSg != -1)
                {
                    m_pExInfo.rgSG[lpState.nSg].bBad_DBs = false;
                    m_pExInfo.rgSG[lpState.nSg].bBad_Sys = true;
                }

                m_bPartialMove[lpState.nSg] = false;
            }

        }

        // Deletes all the dbs disks from the list, used when moving/restoring
        // to allowLocal = false
        public bool DeleteAllDbDisksFromList(SmeExchangeInfo pExInfo, ItemData lp)
        {
            // Removes from treeStorage the disk rows of every DB in lp's SG and shows one warning
            // if any DB has nLUN -1 or a removal reports false; the return value says whether the
            // warning appeared. Repeats are skipped only when they equal the first DB's disk, so
            // nLUN values 5, 5, 7, 7 remove 5 once and call DeleteOneDiskFromList for 7 twice, the
            // second call matching nothing and returning true.
            bool bReturn = false;
            int iFirst = -1;

            for (uint i = 0; i < pExInfo.rgSG[lp.nSg].cDatabase; i++)
            {
                if (pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN != -1)
                {
                    // With drive reuse on a bDAG server, a DB is skipped while the selected
                    // treeStorage disk lists more servers than the SG has hosts, so that disk's
                    // rows remain available to other SGs. The disk is taken from the current
                    // treeStorage selection, not from the DB.
                    if (this.m_EnableDAGDriveReuse == 1 && pExInfo.bDAG)
                    {
                        // get lun id
                        int dwVLD0 = (treeStorage.SelectedRows[0].Tag as SMELunTag).Index;
                        // are the number of hosts in the vlds server List > the number of hosts for this SG
                        if (m_pVldList.rgVLDInfo[dwVLD0].ppstrServers != null &&
                            m_pVldList.rgVLDInfo[dwVLD0].ppstrServers.Length > pExInfo.rgSG[lp.nSg].rgHost.Length)
                        {
                            // skip this DB, so we don't delete it
                            continue;
                        }
                    }

                    if (iFirst == -1)
                    {
                        iFirst = pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN;

                        if (DeleteOneDiskFromList(iFirst) == false)
                        {
                            bReturn = true;
                        }
                    }
                    else
                    {
                        if (iFirst != pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN)
                        {
                            if (DeleteOneDiskFromList(pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN) == false)
                            {
                                bReturn = true;
                            }
                        }
                    }
                }
                else
                {
                    bReturn = true;
                }
            }

            if (bReturn)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_WARNINGTHEREIS_1065"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return (bReturn);
        }

        /// <summary>
        /// Removes every bGaldaLorDisk row whose disk ID matches nDisk. If nothing matches, it
        /// returns true. It returns false if a row's tag index is out of range or a removed disk
        /// was not marked used.
        /// </summary>
        public bool DeleteOneDiskFromList(int nDisk)
        {
            // Matches on nUniqueDiskID, so every row of a disk that appears under several names,
            // such as a drive and a mount point, is removed in one call.
            bool bReturn = true;
            int iTemp = -1;

            for (int i = 0, iCount = treeStorage.Nodes.Count; i < iCount; i++)
            {
                TreeGridNode treeNode = treeStorage.Nodes[i];
                SMELunTag lpLunTag = treeNode.Tag as SMELunTag;
                int iIndex = lpLunTag.Index;

                // Rows whose tag index lies outside the list are skipped and only turn the result
                // to false.
                if (iIndex > (int) m_pVldList.cwVLDs || iIndex < 0)
                {
                    bReturn = false;
                    continue; // shouldn't necessarily exit...
                }

                if (m_pVldList.rgVLDInfo[iIndex].nUniqueDiskID == nDisk && m_pVldList.rgVLDInfo[iIndex].bGaldaLorDisk)
                {
                    treeStorage.Nodes.Remove(treeStorage.Nodes[i]);
                    // After a removal the following rows shift down one place, so the count and
                    // the index are both decremented and the row now at position i is examined
                    // next.
                    iCount--;
                    i--;

                    if (m_pVldList.rgVLDInfo[iIndex].bUsed == false)
                    {
                        bReturn = false;
                    }

                    if (iTemp == -1)
                    {
                        iTemp = i + 1;
                    }
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Removes the selected row from treeExchange and reports through bFinishedDB whether its
        /// SG has left the tree. An "sg" row is removed with its children. A "db" row is removed
        /// from its parent, and the parent goes too once it has no children: for an SG with two DBs
        /// the first link returns false and the second returns true.
        /// </summary>
        private void DeleteSelectedItemList1(int nItem, ref bool bFinishedDB)
        {
            bFinishedDB = false;
            TreeGridNode objSGNode = treeExchange.SelectedRows[0] as TreeGridNode;

            ItemData lpItem = objSGNode.Tag as ItemData;

            if (lpItem.Type == "sg")
            {
                treeExchange.Nodes.Remove(objSGNode);
                bFinishedDB = true;

                return;
            }

            TreeGridNode objSGnew = objSGNode.Parent;

            objSGnew.Nodes.Remove(objSGNode);

            if (objSGnew != null)
            {
                if (objSGnew.HasChildren)
                {
                    bFinishedDB = false;
                    return;
                }

                treeExchange.Nodes.Remove(objSGnew);
                bFinishedDB = true;
            }
        }

        /// <summary>
        /// Applies the move to m_pExInfo for lp's SG. nSg -1 converts to uint.MaxValue and is
        /// reported as an invalid index. ADD_SGONLY rewrites every DB of the SG; ADD_DBONLY
        /// rewrites only lp.nDb and marks the SG as partially moved. Any other nType changes
        /// nothing.
        /// </summary>
        public void CommitPathChanges(ItemData lp, int dwVLD, int lVolume, int nType)
        {
            uint dwSG = (uint)lp.nSg;

            if (dwSG == uint.MaxValue)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDINDEX_1250"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (nType == ADD_SGONLY)
            {
                for (uint iDB = 0; iDB < m_pExInfo.rgSG[dwSG].cDatabase; iDB++)
                {
                    CommitPathChangesToOneDb((int)dwSG, dwVLD, lVolume, (int)iDB);
                }
            }

            if (nType == ADD_DBONLY)
            {
                if (lp.nDb == -1)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDDATABAS_947"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                uint dwDB = (uint) lp.nDb;

                CommitPathChangesToOneDb((int)dwSG, dwVLD, lVolume, (int)dwDB);

                m_bPartialMove[dwSG] = true;
            }
        }

        /// <summary>
        /// Points DB k of SG dwSG at disk dwVLD. It sets bPathChanged, sets nLUN to the disk's
        /// nUniqueDiskID and nVolume to lVolume. It then derives the new EDB and STM paths with
        /// ReplaceFilePathWithNewDrive from the old file path, its old disk and the new disk name.
        /// The flags and disk ID are written even when a path cannot be rewritten.
        /// </summary>
        public void CommitPathChangesToOneDb(int dwSG, int dwVLD, int lVolume, int k)
        {
            string pszOut = string.Empty;
            m_pExInfo.rgSG[dwSG].rgDatabase[k].bPathChanged = true;
            m_pExInfo.rgSG[dwSG].rgDatabase[k].nLUN = m_pVldList.rgVLDInfo[dwVLD].nUniqueDiskID;
            m_pExInfo.rgSG[dwSG].rgDatabase[k].nVolume = lVolume;

            if (m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB != null && m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB != string.Empty
                && m_pVldList.rgVLDInfo[dwVLD].strVLD != null && m_pVldList.rgVLDInfo[dwVLD].strVLD != string.Empty)
            {
                // Cleared first, so a failed rewrite leaves null rather than a path from an
                // earlier move.
                m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewEDB = null;
                if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDB,
                                                      m_pExInfo.rgSG[dwSG].rgDatabase[k].strEDBDisk, m_pVldList.rgVLDInfo[dwVLD].strVLD, ref pszOut))
                {
                    m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewEDB = pszOut;
                }
                else
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_948"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_949"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // STM failures are reported only when lSpecVersion is below EXCHANGE_VERSION_2007 and
            // m_bExchange55 is false; otherwise a missing or unchangeable STM path passes without
            // a message.
            if (m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM != null && m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM != string.Empty
                && m_pVldList.rgVLDInfo[dwVLD].strVLD != null && m_pVldList.rgVLDInfo[dwVLD].strVLD != string.Empty)
            {
                m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewSTM = null;
                if (m_Agent.ReplaceFilePathWithNewDrive(m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTM,
                                                     m_pExInfo.rgSG[dwSG].rgDatabase[k].strSTMDisk, m_pVldList.rgVLDInfo[dwVLD].strVLD, ref pszOut))
                {
                    m_pExInfo.rgSG[dwSG].rgDatabase[k].strNewSTM = pszOut;
                }
                else
                {
                    if (m_Agent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2007)
                    {
                        if (m_Agent.m_Data.m_bExchange55 == false)
                        {
                            MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_950"));
                        }
                    }
                }
            }
            else
            {
                if (m_Agent.m_Data.lSpecVersion < SMEKeyStrings.EXCHANGE_VERSION_2007)
                {
                    if (m_Agent.m_Data.m_bExchange55 == false)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_CANNOTCHANGETH_951"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Adds result rows for a link to treeResults. The To text is the new disk name followed by
        /// a space, such as "E:\ ", or the reconfigure string when wszNewDisk is null or bFromTo is
        /// false. An existing treeResults row with the same nSg is reused as parent, otherwise a
        /// new SG row is created. DB children come from m_Sel: all collected DBs for an SG
        /// selection, the single DB for a DB selection. Icons 35 and 12 index the strip loaded in
        /// the Load handler.
        /// </summary>
        public void InsertSpecifiedItemsToList(ItemData lpAdd, SmeExchangeInfo pExInfo,
                                             string wszNewDisk,
                                             int nType, SmeLunList pVldList, bool bFromTo)
        {
            TreeGridNode hParent = null;
            
            string wszOut = StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            if (wszNewDisk != null)
            {
                wszOut = string.Format("{0} ", wszNewDisk);
            }
            if (bFromTo == false)
            {
                wszOut = StringTable.GetString("SMEUISNAPIN_RECONFIG_4147");
            }

            // iterate thru all existing nodes
            foreach (TreeGridNode objNode in treeResults.Nodes)
            {
                ItemData temp = objNode.Tag as ItemData;

                if (temp.nSg == lpAdd.nSg)
                {
                    hParent = objNode;
                    break;
                }
            }

            if (hParent == null)
            {
                int iCountDB = 0;
                string wszDisk1 = string.Empty;
 
                // With bFromTo true the From column lists the SG's distinct disks; when called
                // from MakeMove this happens before CommitPathChanges, so they are the old disks.
                GetDbVDiskList(pExInfo.rgSG[lpAdd.nSg], ref wszDisk1, ref iCountDB, bFromTo); //bFromTo: true move from task/wizard/from

                ItemData lpItem = new ItemData("sg");
                lpItem.nSg = lpAdd.nSg;
                lpItem.nDb = lpAdd.nDb;
                lpItem.nLg = lpAdd.nLg;
                lpItem.nSys = lpAdd.nSys;

                hParent = treeResults.Nodes.Add(new object[] { pExInfo.rgSG[lpAdd.nSg].strSGName, wszDisk1,
                    wszOut});
                lpItem.Index = hParent.Index;
                hParent.Tag = lpItem;
                hParent.ImageIndex = 35;
            }
            
            //bFromTo true from wizard/from
            if (m_Sel.bSG)
            {
                foreach (ItemData lpDbItem in m_Sel.lstDbs)
                {
                    string wszDisk = string.Empty;
                    string wszNew = string.Empty;
                    // bFromTo true resolves the DB's nLUN to a drive path; false uses the recorded
                    // strEDBDisk text.
                    if (bFromTo)
                    {
                        m_Agent.GetDrivePathByID(pExInfo.rgSG[lpDbItem.nSg].rgDatabase[lpDbItem.nDb].nLUN, pVldList, out wszNew);
                        wszDisk = wszNew;
                    }
                    else
                    {
                        wszDisk = string.Format("{0}", pExInfo.rgSG[lpDbItem.nSg].rgDatabase[lpDbItem.nDb].strEDBDisk);
                    }
                   
                    TreeGridNode hItem = hParent.Nodes.Add(new object[] { pExInfo.rgSG[lpDbItem.nSg].rgDatabase[lpDbItem.nDb].strDatabaseDisplayName, wszDisk, wszOut });

                    ItemData lpItemDB = new ItemData(lpDbItem.nSg, lpDbItem.nDb, lpDbItem.nLg, lpDbItem.nSys);
                    lpItemDB.Type = "db";
                    lpItemDB.Index = hItem.Index;
                    hItem.Tag = lpItemDB;
                    hItem.ImageIndex = 12;
                }
            }
            else if (m_Sel.bDB)
            {
                // new.
                string wszDisk = string.Empty;
                string wszNew = string.Empty;
                if (bFromTo)
                {
                    m_Agent.GetDrivePathByID(pExInfo.rgSG[m_Sel.itemSel.nSg].rgDatabase[m_Sel.itemSel.nDb].nLUN, pVldList, out wszNew);
                    wszDisk = wszNew;
                }
                else
                {
                    wszDisk = string.Format("{0}", pExInfo.rgSG[m_Sel.itemSel.nSg].rgDatabase[m_Sel.itemSel.nDb].strEDBDisk);
                }
                TreeGridNode hItem = hParent.Nodes.Add(new object[] { pExInfo.rgSG[m_Sel.itemSel.nSg].rgDatabase[m_Sel.itemSel.nDb].strDatabaseDisplayName, wszDisk, wszOut });

                ItemData lpDb = new ItemData(m_Sel.itemSel.nSg, m_Sel.itemSel.nDb, m_Sel.itemSel.nLg, m_Sel.itemSel.nSys);
                lpDb.Type = "db";
                lpDb.Index = hItem.Index;
                hItem.Tag = lpDb;
                hItem.ImageIndex = 12;
            }
        }
        	
        /// <summary>
        /// Same pattern as InsertSpecifiedItemsToList, but on treeExchange. It finds or creates the
        /// SG row, adds one child per entry of lstReConfigDBs, puts the reconfigure string in the
        /// status column and expands the SG. buttonReconfigure_Click calls it with bFromTo false,
        /// so the disk columns show strEDBDisk and the SG row uses the first DB's disk.
        /// </summary>
        public void InsertSpecifiedItemsToMainList(ItemData lpAdd, SmeExchangeInfo pExInfo,
                                             string wszNewDisk,
                                             int nType, SmeLunList pVldList, bool bFromTo)
        {
            TreeGridNode hParent = null;

            // iterate thru all existing nodes
            foreach (TreeGridNode objNode in treeExchange.Nodes)
            {
                ItemData temp = objNode.Tag as ItemData;

                if (temp.nSg == lpAdd.nSg)
                {
                    hParent = objNode;
                    break;
                }
            }

            if (hParent == null)
            {
                int iCountDB = 0;
                string wszDisk1 = string.Empty;
                
                GetDbVDiskList(pExInfo.rgSG[lpAdd.nSg], ref wszDisk1, ref iCountDB, bFromTo); //bFromTo: true move from task/wizard/from

                ItemData lpItem = new ItemData("sg");
                lpItem.nSg = lpAdd.nSg;
                lpItem.nDb = lpAdd.nDb;
                lpItem.nLg = lpAdd.nLg;
                lpItem.nSys = lpAdd.nSys;

                hParent = treeExchange.Nodes.Add(new object[] { pExInfo.rgSG[lpAdd.nSg].strSGName, wszDisk1, 
                    StringTable.GetString("SMEUISNAPIN_RECONFIGURE_4148")});
                lpItem.Index = hParent.Index;

                hParent.ImageIndex = 35;
                hParent.Tag = lpItem;
            }
            
            //bFromTo true from wizard/from
            foreach (ItemData lpDbItem in lstReConfigDBs)
            {
                string wszDisk = string.Empty;
                string wszNew = string.Empty;

                if (bFromTo)
                {
                    m_Agent.GetDrivePathByID(pExInfo.rgSG[lpDbItem.nSg].rgDatabase[lpDbItem.nDb].nLUN, pVldList, out wszNew);
                    wszDisk = wszNew;
                }
                else
                {
                    wszDisk = string.Format("{0}", pExInfo.rgSG[lpDbItem.nSg].rgDatabase[lpDbItem.nDb].strEDBDisk);
                }

                TreeGridNode hItem = hParent.Nodes.Add(new object[] { pExInfo.rgSG[lpDbItem.nSg].rgDatabase[lpDbItem.nDb].strDatabaseDisplayName, wszDisk, StringTable.GetString("SMEUISNAPIN_RECONFIGURE_4148") });

                ItemData lpItemDB = new ItemData(lpDbItem.nSg, lpDbItem.nDb, lpDbItem.nLg, lpDbItem.nSys);
                lpItemDB.Type = "db";
                lpItemDB.Index = hItem.Index;
                hItem.Tag = lpItemDB;
                hItem.ImageIndex = 12;
            }
            // Expanded so the rebuilt DB rows are visible under the SG at once.
            hParent.Expand();
        }
        #endregion

        private void treeStorage_AfterSelect_1(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {

        }

        #region Methods to be moved to Base class

        /// <summary>
        /// Prepares the page each time it is shown. Data is fetched only while m_pExInfo is null,
        /// so later activations keep earlier moves. InitializeSGData must run before
        /// InitializeStorageTree because it resets and then sets the bUsed flags that decide which
        /// disks get a row. If loading failed, InitializeSGData returns at once and
        /// InitializeStorageTree leaves treeStorage empty.
        /// </summary>
        public void SetActive()
        {
            if (m_pExInfo == null)
            {
                GetExchangeInfo();
            }
            
            if (m_pExInfo != null)
            {
                // Capacity and count both equal cSG so entries line up with SG numbers; any log
                // disk overrides are dropped on each activation.
                m_LogDisk = new System.Collections.Generic.List<string>((int)m_pExInfo.cSG);
                for (int i = 0; i < m_pExInfo.cSG; i++)
                {
                    m_LogDisk.Add("");
                }
            }

            InitializeSGData();

            string str1stDisk = string.Empty;
            InitializeStorageTree(out str1stDisk, true, true);

            try
            {
                // Sibling pages are initialised here; a failure there is shown as a warning and
                // does not stop this page.
                m_Wizard.ctlDataSetSel.InitializeDataSetInfo();
                m_Wizard.ctlDataSetPolicy.InitializeDataSetInfo();
            }
            catch (System.Exception oException)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCUREDW_1884") +
                                StringTable.GetString("SMEUISNAPIN_DETAILS_544") + oException.Message,
                                StringTable.GetString("SMEUISNAPIN_SNAPMANAGERFOR_1416"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Only a CCR server with no passive node name reads the reconfigure setting; in every
            // other case the two buttons keep their current state.
            if (m_Agent.m_Data.m_bIsCCR)
            {
                if (m_Agent.m_Data.m_strCCRPassiveNode == null ||
                    m_Agent.m_Data.m_strCCRPassiveNode == string.Empty)
                {
                    m_lEnableReconfig = SMConfig.GetDWORDCfgSetting(m_Agent.m_strServer, SMEKeyStrings.CLIENT_KEY_ENABLE_RECONFIG);

                    if (m_lEnableReconfig == 1)
                    {
                        this.buttonReconfigure.Enabled = true;
                        this.buttonLink.Enabled = true;
                    }
                    else
                    {
                        this.buttonReconfigure.Enabled = false;
                        this.buttonLink.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Marks every entry sharing nUniqueDiskID nDisk as belonging to SG dwDbFlag. bUsed is set
        /// only for bGaldaLorDisk entries, whereas MakeMove also leaves bSysFiled ones unmarked. An
        /// ID matching nothing changes nothing.
        /// </summary>
        public void SetUsedDisk(int nDisk, SmeLunList pVldList, uint dwDbFlag)
        {
            for (int i = 0; i < pVldList.cwVLDs; i++)
            {
                if (pVldList.rgVLDInfo[i].nUniqueDiskID == nDisk)
                {
                    if (pVldList.rgVLDInfo[i].bGaldaLorDisk)
                    {
                        pVldList.rgVLDInfo[i].bUsed = true;
                    }

                    pVldList.rgVLDInfo[i].dwDbFlag = (int)dwDbFlag;
                }
            }
        } 

        /*
          - displays one SG onto our results List, does not take hard linked path into account
        */
        public void DisplayOneSGNoSGOldPath(uint j, ref int iTopCount, ref int iBotCount, bool bUseHardLink, TreeGridNode nodeSIF)
        {
            // Adds one SnapInfo row for SG j under nodeSIF and sets its bBad_SIF; with
            // bUseHardLink the work goes to DisplayOneSGUsingHardLink. Otherwise the server-wide
            // strSnapInfoFolder and strSnapInfoDisk are used. When both are set and the disk is a
            // VLD entry found free by exact name, the row reads OK, iBotCount rises and the SG
            // takes that folder and disk. Any other case adds an Invalid row, raises iTopCount and
            // sets bBad_SIF.
            if (bUseHardLink)
            {
                DisplayOneSGUsingHardLink((int)j, ref iTopCount, ref iBotCount, m_pExInfo.strSnapInfoFolder, m_pExInfo.strSnapInfoDisk, nodeSIF);
                return;
            }

            string wszText = string.Empty;

            if (m_pExInfo.strSnapInfoFolder != null
                && m_pExInfo.strSnapInfoFolder != string.Empty
                && m_pExInfo.strSnapInfoDisk != null
                && m_pExInfo.strSnapInfoDisk != string.Empty
                && m_pExInfo.strSnapInfoFolder != ""
                && m_pExInfo.strSnapInfoDisk != "")
            {
                if (m_pExInfo.bVLDed_Info)
                {
                    if (m_pExInfo.eInfoVDType == EnumLunType.NtapVldNfs)
                    {
                        wszText = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0_2026"), m_pExInfo.strSnapInfoDisk);
                    }
                    else if (m_pExInfo.eInfoVDType == EnumLunType.NtapVdiskFCP)
                    {
                        wszText = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0_2027"), m_pExInfo.strSnapInfoDisk);
                    }
                    else
                    {
                        wszText = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0_2028"), m_pExInfo.strSnapInfoDisk);
                    }
                }
                else
                {
                    wszText = string.Format(StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.strSnapInfoDisk);
                }

                // 255 stands for no index, matching the value GetVLDIndex2 writes when nothing is
                // found.
                int iTmp = 255;
                ItemData lpSIFData = new ItemData("snapinfo");
                lpSIFData.nSg = (int)j;

                if (m_pExInfo.bVLDed_Info == true && GetVLDIndex2(m_pExInfo.strSnapInfoDisk, ref iTmp, true))
                {
                    lpSIFData.Data = iTmp;
                    
                    TreeGridNode hItemParent = nodeSIF.Nodes.Add(new object[] { m_pExInfo.rgSG[j].strSGName + "[" + m_pExInfo.strSnapInfoFolder + "]", "OK", wszText, string.Empty });

                    lpSIFData.Index = hItemParent.Index;
                    hItemParent.Tag = lpSIFData;

                    iBotCount++;
 
                    m_pExInfo.rgSG[j].strSGNewSnapInfo = m_pExInfo.strSnapInfoFolder;
                    m_pExInfo.rgSG[j].nSIFLUN = m_pVldList.rgVLDInfo[iTmp].nUniqueDiskID;
                    m_pExInfo.rgSG[j].bBad_SIF = false;
                    return;
                }
            
                TreeGridNode hItemParent2 =
                    nodeSIF.Nodes.Add(new object[] { m_pExInfo.rgSG[j].strSGName + "[" + m_pExInfo.strSnapInfoFolder + "]", "Invalid", wszText, string.Empty});

                lpSIFData.Index = hItemParent2.Index;
                hItemParent2.Tag = lpSIFData;
                hItemParent2.ImageIndex = 13;
                
                iTopCount++;
 
                m_pExInfo.rgSG[j].bBad_SIF = true;
                return;
            }
    
            // Reached when either server-wide value is missing; the row shows the SG as not set.
            ItemData lpItemHeader = new ItemData("snapinfo");
            lpItemHeader.nSg = (int)j;

            TreeGridNode hItemHeader =
                nodeSIF.Nodes.Add(new object[] { m_pExInfo.rgSG[j].strSGName + " " + StringTable.GetString("SMEUISNAPIN_NOTSET_3172"),
                    "Invalid", StringTable.GetString("SMEUISNAPIN_NA_1983"), string.Empty});

            lpItemHeader.Index = hItemHeader.Index;
            hItemHeader.Tag = lpItemHeader;
            hItemHeader.ImageIndex = 13;

            iTopCount++;
 
            m_pExInfo.rgSG[j].bBad_SIF = true;
            return;
        }

        /// <summary>
        /// Rebuilds treeResults and treeExchange from m_pExInfo, after first resetting every disk
        /// to unused with dwDbFlag 0. An SG with bBad_DBs false goes to treeResults with its DBs,
        /// whose disks are then marked used for it. An SG with bBad_DBs true and bSnapSG false goes
        /// to treeExchange in red. A bad SG with bSnapSG set is listed in neither tree.
        /// </summary>
        public void InitializeSGData()
        {
            SmeExchangeInfo pExInfo = m_pExInfo;
            SmeLunList pVldList = m_pVldList;
            
            if(pExInfo == null || pVldList == null) return;
            
            for (uint i = 0; i < pVldList.cwVLDs; i++)
            {
                pVldList.rgVLDInfo[i].bUsed = false;
                pVldList.rgVLDInfo[i].dwDbFlag = 0;
            }

            if (treeExchange.Nodes.Count > 0)
            {
                treeExchange.Nodes.Clear();
            }

            if (treeResults.Nodes.Count > 0)
            {
                treeResults.Nodes.Clear();
            }

            for (uint i = 0; i < pExInfo.cSG; i++)
            {
                if (pExInfo.rgSG[i].bBad_DBs == false)
                {
                    object[] objSgRowValues = new object[3];

                    objSgRowValues[0] = pExInfo.rgSG[i].strSGName;
                    int iCountDB = 0;
                    // GetDbVDiskList with bFromTo true always overwrites this initial text.
                    string strDisk = "Mixed"; 
                    GetDbVDiskList(pExInfo.rgSG[i], ref strDisk, ref iCountDB, true);

                    // Without m_bVSS, an SG spread over more than one distinct disk gets bBad_Sys,
                    // so two entries from GetNonDupSGDisksListString give iCountDB 2 and set the
                    // flag. With m_bVSS it is set when the server has no SnapInfo folder.
                    if (m_Agent.m_Data.m_bVSS == false)
                    {
                        if (iCountDB > 1)
                        {
                            pExInfo.rgSG[i].bBad_Sys = true;
                        }
                    }
                    else
                    {
                        if (pExInfo.strSnapInfoFolder == null || pExInfo.strSnapInfoFolder == string.Empty)
                        {
                            pExInfo.rgSG[i].bBad_Sys = true;
                        }
                    }
                    
                    // handle new panel:
                    objSgRowValues[1] = strDisk;

                    // For an imported control file with imported storage, the To column shows the
                    // disks of the new EDB paths instead of the current ones.
                    if (m_Wizard.ctlStart.m_bUseCtrlFile == true && m_Wizard.ctlImpExp.m_bImport == true)
                    {
                        if (m_Wizard.ctlImpExp.m_bStorageImported == true)
                        {
                            GetDbNewDiskList(pExInfo.rgSG[i], ref strDisk);
                            m_bModified = true;
                        }
                    }

                    objSgRowValues[2] = strDisk;

                    ItemData lpItemSG = new ItemData((int)i, -1, -1, -1);
                    lpItemSG.Type = "sg";

                    // FIRST level of sub-GDS
                    TreeGridNode hItem = treeResults.Nodes.Add(objSgRowValues);
                    lpItemSG.Index = hItem.Index;
                    hItem.Tag = lpItemSG;
                    hItem.ImageIndex = 35;

                    // This is the first level of databases, SECOND level in the sub-GDS.
                    for (int iDB = 0; iDB < pExInfo.rgSG[i].cDatabase; iDB++)
                    {
                        object[] objSgDbRowValues = new object[3];

                        objSgDbRowValues[0] = pExInfo.rgSG[i].rgDatabase[iDB].strDatabaseDisplayName;

                        strDisk = string.Format("{0}", pExInfo.rgSG[i].rgDatabase[iDB].strEDBDisk);
                        
                        objSgDbRowValues[1] = strDisk;

                        if (m_Wizard.ctlStart.m_bUseCtrlFile == true && m_Wizard.ctlImpExp.m_bImport == true)
                        {
                            if (m_Wizard.ctlImpExp.m_bStorageImported == true)
                            {
                                m_Agent.GetDiskNameFromFilePath(pExInfo.rgSG[i].rgDatabase[iDB].strNewEDB, pVldList, ref strDisk);
                            }
                        }

                        // new panel
                        objSgDbRowValues[2] = strDisk;
                        TreeGridNode hItem1 = hItem.Nodes.Add(objSgDbRowValues);

                        ItemData lpItemDB = new ItemData((int)i, iDB, -1, -1);
                        lpItemDB.Type = "db";
                        lpItemDB.Index = hItem1.Index;
                        hItem1.Tag = lpItemDB;
                        hItem1.ImageIndex = 12;

                        // Marks the DB's disk used for SG i so InitializeStorageTree leaves it out
                        // of treeStorage.
                        SetUsedDisk(pExInfo.rgSG[i].rgDatabase[iDB].nLUN, pVldList, i);
                    }
                }
                else if (pExInfo.rgSG[i].bBad_DBs == true && pExInfo.rgSG[i].bSnapSG == false)
                {
                    object[] objSgRowValues = new object[3];

                    objSgRowValues[0] = pExInfo.rgSG[i].strSGName;

                    int iCountDB = 0;
                    string strDisk = "Mixed";
                    GetDbVDiskList(pExInfo.rgSG[i], ref strDisk, ref iCountDB, true);

                    // The status column reads Local for SGs flagged bLocal_DBs and Invalid
                    // otherwise, for the SG row and each DB row.
                    string strStatus = "Invalid";
                    if (pExInfo.rgSG[i].bLocal_DBs == true)
                    {
                        strStatus = "Local";
                    }

                    // panel 0 disk list
                    objSgRowValues[1] = strDisk;
                    // panel 1 options
                    objSgRowValues[2] = strStatus;

                    ItemData lpItemSG = new ItemData((int)i, -1, -1, -1);
                    lpItemSG.Type = "sg";
                    TreeGridNode hItem = treeExchange.Nodes.Add(objSgRowValues);
                    lpItemSG.Index = hItem.Index;
                    hItem.Tag = lpItemSG;
                    hItem.ImageIndex = 35;
                    hItem.DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
                    for (int iDB = 0; iDB < pExInfo.rgSG[i].cDatabase; iDB++)
                    {
                        object[] objSgDbRowValues = new object[3];

                        objSgDbRowValues[0] = pExInfo.rgSG[i].rgDatabase[iDB].strDatabaseDisplayName;

                        strDisk = string.Format("{0}",pExInfo.rgSG[i].rgDatabase[iDB].strEDBDisk);

                        objSgDbRowValues[1] = strDisk;
                        objSgDbRowValues[2] = strStatus;

                        TreeGridNode hItemDB = hItem.Nodes.Add(objSgDbRowValues);

                        ItemData lpItemDB = new ItemData((int)i, iDB, -1, -1);
                        lpItemDB.Type = "db";
                        lpItemDB.Index = hItemDB.Index;
                        hItemDB.Tag = lpItemDB;
                        hItemDB.ImageIndex = 12;
                    }
                } 
            }
        }

        /// <summary>
        /// Rebuilds treeStorage from m_pVldList, considering only entries that are not bUsed, or
        /// every entry when m_bAllowLocal is set. Non-snapshot bGaldaLorDisk entries get a type
        /// label with licence, NTFS and, with bCheckSTMP, flag suffixes. Other entries, snapshots
        /// included, appear as local disks only when m_bAllowLocal is set. str1stDisk returns the
        /// strVLD of the first listed disk that is both licensed and NTFS, or empty.
        /// </summary>
        public void InitializeStorageTree(out string str1stDisk, bool bCheckSTMP, bool bWarning)
        {
            str1stDisk = string.Empty;
            SmeLunList pVldList = m_pVldList;
         
            treeStorage.Nodes.Clear();
            
            bool bAllowLocal = m_Agent.m_Data.m_bAllowLocal;

            if (pVldList == null)
            {
                return;
            }

            int nCount = 0;

            if (pVldList.cwVLDs > 0)
            {
                bool first = false;

                for (uint i = 0; i < pVldList.cwVLDs; i++)
                {
                    // && binds tighter than ||, so this counts non-snapshot bGaldaLorDisk entries,
                    // or every entry when local disks are allowed, whether used or not. With
                    // bWarning, fewer than two counted disks triggers the message at the end.
                    if (pVldList.rgVLDInfo[i].bGaldaLorDisk && !pVldList.rgVLDInfo[i].bSnapshot || bAllowLocal)
                    {
                        nCount++;
                    }

                    if (pVldList.rgVLDInfo[i].bUsed == false || bAllowLocal)
                    {
                        if (pVldList.rgVLDInfo[i].bGaldaLorDisk && !pVldList.rgVLDInfo[i].bSnapshot)
                        {
                            string wszText = string.Empty;
                            string wszTmp;
                            string wszTmp2= string.Empty; 
                            
                            wszTmp = string.Empty;
                            
                            // The same two bits ConfigureStorageGroups checks. Bit 11 clear gives
                            // (NL/SME); otherwise bit 7 clear gives (NL/SnapRes), so 0x800 gets
                            // (NL/SnapRes).
                            if ((pVldList.rgVLDInfo[i].dwOnTapLicense >> 11 & 0x01) <= 0 )
                            {
                                wszTmp = "(NL/SME)";
                            }
                            else if ((pVldList.rgVLDInfo[i].dwOnTapLicense >> 7 & 0x01) <= 0)
                            {
                                wszTmp =  "(NL/SnapRes)";
                            }
                            else
                            {
                            	//licensed 
                            	first= true;
                            }
                            
                            if (pVldList.rgVLDInfo[i].bHasNTFS)
                            {
                                if (pVldList.rgVLDInfo[i].eVDType == EnumLunType.NtapVldNfs)
                                {
                                    wszText += string.Format(StringTable.GetString("SMEUISNAPIN_VLD0NA_2029"), pVldList.rgVLDInfo[i].strVLD);
                                }
                                else if(pVldList.rgVLDInfo[i].eVDType == EnumLunType.NtapVdiskFCP)
                                {
                                    wszText = string.Format(StringTable.GetString("SMEUISNAPIN_LUN01_2030"), pVldList.rgVLDInfo[i].strVLD, wszTmp);
                                }
                                else
                                {
                                    wszText = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK01_2031"), pVldList.rgVLDInfo[i].strVLD, wszTmp);
                                }
                        
                            }
                            else
                            {
                                // A disk without NTFS never becomes str1stDisk, even if licensed,
                                // because the flag is cleared here.
                                first=false;
                            
                                if(pVldList.rgVLDInfo[i].eVDType == EnumLunType.NtapVldNfs)
                                {
                                    wszText = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0NA_2029"), pVldList.rgVLDInfo[i].strVLD);
                                }
                                else if(pVldList.rgVLDInfo[i].eVDType == EnumLunType.NtapVdiskFCP)
                                {
                                    wszText = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0NA_2032"), pVldList.rgVLDInfo[i].strVLD);
                                }
                                else
                                {
                                    wszText = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0NA_2033"), pVldList.rgVLDInfo[i].strVLD);
                                }
                            }
                            
                            if(bCheckSTMP) //as paramter
                            {
                                if(pVldList.rgVLDInfo[i].bSTMPed)
                                {
                                    wszText += " (S/M)"; // don't localize
                                }
                                if (pVldList.rgVLDInfo[i].bSysFiled)
                                {
                                	wszText += " (SYS)"; // don't localize
                                }
                                if (pVldList.rgVLDInfo[i].bMountPointRoot)
                                {
                                    wszText += " (MPRoot)"; // don't localize
                                }
                            }
                            
                            // We also need to know if the LUN is already moved to another SG
                            GetOtherReferenceStringToLUN(i, pVldList, out wszTmp2);
                            // Appends the other names of the same disk, so a drive that also hosts
                            // a mount point shows both.
                            wszText += wszTmp2;

                            if (first == true && (str1stDisk == null || str1stDisk == string.Empty))
                            { 
                                str1stDisk = pVldList.rgVLDInfo[i].strVLD; 
                            }

                            TreeGridNode hItem = treeStorage.Nodes.Add(wszText);
                            m_Wizard.GetToolTip(hItem, wszText, (int)i, m_pVldList);
                            // The tag keeps the rgVLDInfo index, which ConfigureStorageGroups,
                            // DeleteOneDiskFromList and AddOneDiskToList read back because row
                            // positions do not match list indexes.
                            hItem.Tag = new SMELunTag((int)i);
                            hItem.ImageIndex = 39;
                        } // for checking VLD
                        else
                        {
                            if (bAllowLocal)
                            {                                
                                string wszText = string.Format(StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), pVldList.rgVLDInfo[i].strVLD);
                                if (pVldList.rgVLDInfo[i].bHasNTFS == false)
                                {
                                    wszText += " (N/A)";
                                }
                                
                                TreeGridNode treeNode = treeStorage.Nodes.Add(wszText);
                                m_Wizard.GetToolTip(treeNode, wszText, (int)i, m_pVldList);
                                treeNode.Tag = new SMELunTag((int)i);
                                treeNode.ImageIndex = 39;

                            }
                        }
                    }
                } // the main for loop
            
           } // headLun check

            if (bWarning == true && nCount < 2)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_THEMINIMUMNUMB_1512"),
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        // - show "other" disks for given disk index, i.e. this disk is used by ...
        public void GetOtherReferenceStringToLUN(uint lIndex, SmeLunList pVldList, out string strRef)
        {
            // Builds " <name>;" for each other entry with the same nUniqueDiskID. Index 2 at E:\
            // sharing its ID with E:\mnt\ gives " <E:\mnt\>;", and a disk with a single entry
            // gives an empty string.
            strRef = string.Empty;

            //only one level
            for (uint i = 0; i < pVldList.cwVLDs; i++)
            {
                if (lIndex != i && (pVldList.rgVLDInfo[lIndex].nUniqueDiskID == pVldList.rgVLDInfo[i].nUniqueDiskID))
                {
                    strRef = strRef + " <" + pVldList.rgVLDInfo[i].strVLD + ">;";
                }
            }
        }

        /// <summary>
        /// Builds the disk text shown for an SG and the count of its distinct disks. The prefix
        /// comes from the type of volumeInfos[0], or Local, and a bad SG with a reason gets it
        /// appended in brackets. With bFromTo the distinct disks from GetNonDupSGDisksListString
        /// follow, joined by commas: prefix LUN with disks E: and F: gives "LUN E:, F:" and nCount
        /// 2. Without bFromTo only the first DB's strEDBDisk follows, nCount stays 0, and strDisk
        /// is left unchanged when that disk is empty.
        /// </summary>
        public void GetDbVDiskList(SmeStorageGroupInfo pSG, ref string strDisk, ref int nCount, bool bFromTo)
        {
            string wszTemp = string.Empty;

            if (pSG.volumeInfos != null && pSG.volumeInfos.Length > 0)
            {
                if (pSG.volumeInfos[0] != null)
                {
                    if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVldNfs)
                    {
                        wszTemp = "VLD";
                    }
                    else if (pSG.volumeInfos[0].eLunType == EnumLunType.NtapVdiskFCP)
                    {
                        wszTemp = "LUN";
                    }
                    else
                    {
                        wszTemp = "VDISK";
                    }
                }
            }
            else if (pSG.bLocal_DBs == true)
            {
                wszTemp = "Local";
            }
            else
            {
                wszTemp = "";
            }

            if (pSG.bBad_DBs && !string.IsNullOrEmpty(pSG.strBad_DBReason))
            {
                wszTemp = wszTemp + "[" + pSG.strBad_DBReason + "]";
            }

            nCount = 0;

            if (bFromTo)
            {
                // - gets all the non-duplicates in an SG by creating a list of wide strings.

                // list of wide chars
                System.Collections.Generic.List<string> mwszNonDupDataDisk = new System.Collections.Generic.List<string>();

                m_Agent.GetNonDupSGDisksListString(pSG, ref mwszNonDupDataDisk, false);

                string finalStr = string.Empty;

                if (mwszNonDupDataDisk != null)
                {
                    for (int i = 0; i < mwszNonDupDataDisk.Count; i++)
                    {
                        if (i == 0)
                        {
                            finalStr = string.Format("{0}", mwszNonDupDataDisk[i]);
                        }
                        else
                        {
                            string tmp = string.Format("{0}", mwszNonDupDataDisk[i]);
                            finalStr += ", ";
                            finalStr += tmp;
                        }
                    }
                }

                strDisk = string.Format("{0} {1}", wszTemp, finalStr);
                nCount = mwszNonDupDataDisk.Count;

                return;
            }

            if (pSG.rgDatabase != null)
            {
                if (pSG.rgDatabase[0].strEDBDisk != null && pSG.rgDatabase[0].strEDBDisk != string.Empty)
                {
                    strDisk = string.Format("{0} {1}", wszTemp, pSG.rgDatabase[0].strEDBDisk);
                }
            }
        }

        // Modify the code to get the list of disks using SmeExchangeInfo object directly rather than using the data
        public bool GetExchangeInfo()
        {
            // Fetches m_pExInfo and m_pVldList for m_Agent.m_strServer and sets m_bInitFailed to
            // the outcome. Both fields are cleared first, so a failed call leaves no data from an
            // earlier fetch. Every exception becomes a numeric result: an SmException fault
            // supplies its ErrorCode, others go through Marshal.GetHRForException, and
            // SMEHResults.FAILED decides. The failure message appends ppszServer when it is not
            // empty, else the description of the result code.
            if (m_Agent.ValidateISnapMgr())
            {
                m_pExInfo = null;
                m_pVldList = null;

                uint result = 0;
                string ppszServer = "";

                try
                {
                    result = m_Agent.ServiceProvider.exchangeAdmin.GetExchangeInfo
                        (m_Agent.m_strServer,
                          out m_pExInfo,
                          true,
                         out m_pVldList, false,
                         out ppszServer);
                }
                catch (System.ServiceModel.ProtocolException ex)
                {
                    result = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                }
                catch (System.ServiceModel.FaultException<GaldaLor.SnapManager.SMEServices.SmException> ex1)
                {
                    result = (uint)ex1.Detail.ErrorCode;
                }
                catch (System.ServiceModel.FaultException fe)
                {
                    result = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(fe);
                }
                catch (System.Exception oException)
                {
                    result = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(oException);
                }

                if (SMEHResults.FAILED(result))
                {
                    m_bInitFailed = true;

                    string strMessage = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOGETTHE_952"), m_Agent.m_strServer);

                    if (ppszServer != "")
                    {
                        strMessage += ppszServer;
                    }
                    else
                    {
                        strMessage += SMEUICommon.SmeErrors.GetErrorDescription((int)result);
                    }

                    MessageBox.Show(strMessage, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    m_bInitFailed = false;
                    return true;
                }
            }

            // Reached when ValidateISnapMgr fails; the page is marked failed without calling the
            // service.
            MessageBox.Show(StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1442"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            m_bInitFailed = true;
            return false;
       
        }
       
		/// <summary>
		/// Does nothing; selection data for this page is built by PopulateSelection.
		/// </summary>
		public void LoadExSelectionData()
	    {
			// do nothing
	    }

	    /*
	     * After 'Next' button is pressed and the next screen is being initialzed
	     */
		public bool ValidateExSelection()
        {
            // Always accepts.
            return true; 
        }
		#endregion 
        private void labelTitle_Click(object sender, System.EventArgs e)
        {
      
        }

        /// <summary>
        /// Prepares the shared image list when the control loads. ImageSize is set before AddStrip,
        /// which cuts the bitmap into 16 by 16 images, and the colour (0, 255, 0) is treated as
        /// transparent. treeResults already uses the same imageList from the designer code, so the
        /// icon numbers used by all three trees refer to one strip.
        /// </summary>
        private void SMEWzConfigMove_Load_1(object sender, System.EventArgs e)
        {
            Color colorTransparent = Color.FromArgb(0, 255, 0);

            imageList.ImageSize = new System.Drawing.Size(16, 16);
            imageList.TransparentColor = colorTransparent;

            imageList.ImageSize = new System.Drawing.Size(16, 16);

            System.IO.Stream myStream;

            myStream = typeof(SMEUISnapin.SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp");

            Bitmap projBit = new Bitmap(myStream);

            imageList.Images.AddStrip(projBit);

            this.treeExchange.ImageList = imageList;
            this.treeStorage.ImageList = imageList;

            treeExchange.SelectionChanged += new EventHandler(treeExchange_SelectionChanged);
            treeStorage.SelectionChanged += new EventHandler(treeStorage_SelectionChanged);
        }

        /// <summary>
        /// Subscribed in the Load handler; it does nothing, so changing a selection has no effect
        /// until a button is clicked.
        /// </summary>
        private void treeStorage_SelectionChanged(object sender, EventArgs e)
        {
        }


        private void treeExchange_SelectionChanged(object sender, EventArgs e)
        {
        }

        // Modify the code to get the list of disks using SmeExchangeInfo object directly rather than using the data
        public void DisplayOneSGOldPath(uint j, ref int iTopCount, ref int iBotCount, TreeGridNode nodeSIF)
        {
            // Adds the SnapInfo row for SG j using the SG's own strSGSnapInfoDisk and nSIFLUN.
            // bBad_SIF starts true and is cleared only when bVLDed_SIF is set and GetVLDIndex
            // finds nSIFLUN on a disk that is not used; the row then reads OK, Data holds the disk
            // index and iBotCount rises. Otherwise the status is the local or invalid text and
            // iTopCount rises.
            string wszText;
            string wszStatus = "OK";

            m_pExInfo.rgSG[j].bBad_SIF = true;

            {
                if (m_pExInfo.rgSG[j].bVLDed_SIF == true)
                {
                    if (m_pExInfo.rgSG[j].eSIFVDType == EnumLunType.NtapVldNfs)
                    {
                        // An NtapVldNfs SnapInfo disk is recorded as not VLDed, so below it gets
                        // the local status and bBad_SIF stays true.
                        m_pExInfo.rgSG[j].bVLDed_SIF = false;

                        wszText = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0_2026"), m_pExInfo.rgSG[j].strSGSnapInfoDisk);
                    }
                    else if (m_pExInfo.rgSG[j].eSIFVDType == EnumLunType.NtapVdiskFCP)
                    {
                        wszText = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0_2027"), m_pExInfo.rgSG[j].strSGSnapInfoDisk);
                    }
                    else
                    {
                        wszText = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0_2028"), m_pExInfo.rgSG[j].strSGSnapInfoDisk);
                    }
                }
                else
                {
                    wszText = string.Format(StringTable.GetString("SMEUISNAPIN_LOCAL0_1251"), m_pExInfo.rgSG[j].strSGSnapInfoDisk);
                }
            }

            int iTmp = 255;
            // GetVLDIndex shows its own error box when no entry has nSIFLUN.
            if (m_pExInfo.rgSG[j].bVLDed_SIF == true && GetVLDIndex(m_pExInfo.rgSG[j].nSIFLUN, out iTmp))
            {
                m_pExInfo.rgSG[j].bBad_SIF = false;
            }
            else
            {
                m_pExInfo.rgSG[j].bBad_SIF = true;

                if (m_pExInfo.rgSG[j].bVLDed_SIF == false)
                {
                    wszStatus = StringTable.GetString("SMEUISNAPIN_LOCALSIF_4145");
                }
                else
                {
                    wszStatus = StringTable.GetString("SMEUISNAPIN_INVALID_4146");
                }
            }

            ItemData lpItemParent = new ItemData("snapinfo");
            lpItemParent.nSg = (int)j;

            if (m_pExInfo.rgSG[j].bBad_SIF == false)
            {
                lpItemParent.Data = iTmp;

                TreeGridNode hItemParent = nodeSIF.Nodes.Add(new object[] { m_pExInfo.rgSG[j].strSGName, "OK", wszText, string.Empty});

                lpItemParent.Index = hItemParent.Index;
                hItemParent.Tag = lpItemParent; 
                hItemParent.ImageIndex = 13;

                iBotCount++;
            }
            else
            {
                TreeGridNode hItemParent = nodeSIF.Nodes.Add(new object[] { m_pExInfo.rgSG[j].strSGName, wszStatus, wszText, string.Empty });

                lpItemParent.Index = hItemParent.Index;
                hItemParent.Tag = lpItemParent;
                hItemParent.ImageIndex = 13;

                iTopCount++;
            }
        }

        // - displays one SG onto our results List, taking the hard linked path into account

        // Get all the variables by using the SmeExchangeInfo object directly rather than through the SmeLunList object
        public void DisplayOneSGUsingHardLink(int j, ref int iTopCount, ref int iBotCount, string wszOldSnapInfoFolder, string wszOldSnapInfoDisk, TreeGridNode nodeSIF)
        {
            // Adds an OK SnapInfo row for SG j placed on the SG's log disk. The log disk is
            // m_LogDisk[j] when set, else strLOGDisk, so SetActive must have filled m_LogDisk
            // first. The new SnapInfo path comes from ReplaceFilePathWithNewDrive applied to the
            // old folder and disk, or to C:\ plus SNAPINFO_FOLDER_DEFAULT when no old folder is
            // known. The SG then takes that path and nLogLUN as its SnapInfo location.
            String wszLogDisk = string.Empty;

            if (m_LogDisk[j] == null || m_LogDisk[j] == string.Empty || m_LogDisk[j] == "")
            {
                wszLogDisk = m_pExInfo.rgSG[j].strLOGDisk;
            }
            else
            {
                wszLogDisk = m_LogDisk[j];
            }

            // The third column shows the old SnapInfo disk, or the not-available text when none
            // was set.
            string _wszNow = StringTable.GetString("SMEUISNAPIN_NA_1983");

            string wszNewSnapInfo = string.Empty;
            if (wszOldSnapInfoFolder != null
                && wszOldSnapInfoFolder != string.Empty
                && wszOldSnapInfoDisk != null
                && wszOldSnapInfoDisk != string.Empty
                && wszOldSnapInfoFolder != ""
                && wszOldSnapInfoDisk != "")
            {
                m_Agent.ReplaceFilePathWithNewDrive(wszOldSnapInfoFolder, wszOldSnapInfoDisk, wszLogDisk, ref wszNewSnapInfo);
                _wszNow = wszOldSnapInfoDisk;
            }
            else
            {
                System.Text.StringBuilder mwszTmp = new System.Text.StringBuilder(SMEKeyStrings.SME_MAX_PATH);
                mwszTmp.Append("C:\\");
                SMEUICommon.SMESvrAgentBase.PathAppend(ref mwszTmp, new System.Text.StringBuilder(SMEKeyStrings.SNAPINFO_FOLDER_DEFAULT));
                m_Agent.ReplaceFilePathWithNewDrive(mwszTmp.ToString(), "C:\\", wszLogDisk, ref wszNewSnapInfo);
            }

            int iTmp = 255;

            ItemData lpItemParent = new ItemData("snapinfo");
            // Data holds 255, the no-index value, since no disk lookup is done on this path.
            lpItemParent.Data = ( iTmp);
            lpItemParent.nSg = j;
            
            TreeGridNode hItemParent = nodeSIF.Nodes.Add(new object[] { m_pExInfo.rgSG[j].strSGName + "["+wszNewSnapInfo+"]", "OK", _wszNow, wszLogDisk});

            lpItemParent.Index = hItemParent.Index;
            hItemParent.Tag = lpItemParent;
            hItemParent.ImageIndex = 13;

            iBotCount++;

            m_pExInfo.rgSG[j].strSGNewSnapInfo = wszNewSnapInfo;
            m_pExInfo.rgSG[j].nSIFLUN = m_pExInfo.rgSG[j].nLogLUN;
            m_pExInfo.rgSG[j].bBad_SIF = false;
        }

        //Modify the code to get the list of disks using SmeExchangeInfo object directly rather than using the data
        public bool GetVLDIndex2(string wszPath, ref int dwIndex, bool bDisk)
        {
            // Finds the rgVLDInfo index for a path and says whether that disk may take SnapInfo.
            // With bDisk the whole path must equal strVLD, ignoring case, and the first match
            // wins. Without bDisk the longest strVLD that is a prefix of the path wins, so
            // E:\mnt\db\x.edb with entries E:\ and E:\mnt\ gives the E:\mnt\ index. It returns
            // true only when a match was found and that disk is not a used bGaldaLorDisk; dwIndex
            // can hold an index even when false is returned.
            dwIndex = 255; //(DWORD)-1
            
            bool bReturn = false;

            string wszPATH = wszPath;

            int ilen = 0;
            
            if (m_pVldList != null)
            {
                bool bFound = false;
                for (uint i = 0; i < m_pVldList.cwVLDs; i++)
                {
                    if (!bDisk)
                    {
                        int temp = m_pVldList.rgVLDInfo[i].strVLD.Length;

                        string result = wszPATH.Substring(0, temp);

                        //we need to lowercase all compare cause VolumePathGetDriveNumber_UniqueID() returns lowercase driveLetter
                        if (m_pVldList.rgVLDInfo[i].strVLD.ToLower() == result.ToLower())
                        {
                            bFound = true;
                            if (ilen < temp)
                            {
                                ilen = temp;
                                dwIndex = (int)i;
                            }
                        }
                    }
                    else
                    {
                        if (m_pVldList.rgVLDInfo[i].strVLD.ToLower() == wszPath.ToLower())
                        {
                            bFound = true;
                            dwIndex = (int)i;
                            break;
                        }
                    }
                }

                if (bFound)
                {
                    if (m_pVldList.rgVLDInfo[dwIndex].bUsed && m_pVldList.rgVLDInfo[dwIndex].bGaldaLorDisk)
                    {
                        bReturn = false;
                    }
                    else
                    {
                        bReturn = true;
                    }
                }
            }

            return bReturn;
        }

        //Modify the code to get the list of disks using SmeExchangeInfo object directly rather than using the data
        public bool GetVLDIndex(int nDisk, out int dwIndex)
        {
            // Finds the first entry whose nUniqueDiskID equals nDisk and returns true unless that
            // entry is a used bGaldaLorDisk. The error box appears only when no entry matches,
            // which leaves dwIndex at 255.
            dwIndex = 255;//(DWORD)-1;
            bool bReturn = false;

            if (m_pVldList != null)
            {
                for (uint i = 0; i < m_pVldList.cwVLDs; i++)
                {
                    if (m_pVldList.rgVLDInfo[i].nUniqueDiskID == nDisk)
                    {
                        if (m_pVldList.rgVLDInfo[i].bUsed && m_pVldList.rgVLDInfo[i].bGaldaLorDisk)
                        {
                            bReturn = false;
                        }
                        else
                        {
                            bReturn = true;
                        }
                        
                        dwIndex = (int)i;
                        break;
                    }
                }
            }

            if (bReturn == false && dwIndex == 255)
            {
                string wszOut = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOFINDTH_953"), nDisk);

                MessageBox.Show(wszOut, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return bReturn;
        }

        /// <summary>
        /// Sends SG lp.nSg back to the unconfigured state. It sets bBad_DBs and, for each DB,
        /// bPathChanged, and recomputes nLUN from the DB's recorded strEDBDisk with
        /// VolumePathGetDriveNumber_UniqueID. Returns false only for nSg -1.
        /// </summary>
        public bool UndoPathChanges(ItemData lp, SmeExchangeInfo pExInfo)
        {
            if (lp.nSg == -1)
            {
                return false;
            }

            int dwSG = lp.nSg;
            
            pExInfo.rgSG[dwSG].bBad_DBs = true;

            for (uint iDB = 0; iDB < pExInfo.rgSG[dwSG].cDatabase; iDB++)
            {
                pExInfo.rgSG[dwSG].rgDatabase[iDB].bPathChanged = true;

                pExInfo.rgSG[dwSG].rgDatabase[iDB].nLUN = m_Agent.VolumePathGetDriveNumber_UniqueID(pExInfo.rgSG[dwSG].rgDatabase[iDB].strEDBDisk, m_pVldList);
            }
            
            return true;
        }

        /// <summary>
        /// Values for the nType arguments; MakeMove and CommitPathChanges compare them with ==
        /// rather than as bit flags.
        /// </summary>
        private const int ADD_SGONLY = 1; //0x00000001
        private const int ADD_DBONLY = 2; //0x00000002
        
        /// <summary>
        /// Sends the selected treeResults SG back to treeExchange, accepting only an "sg" row of an
        /// SG with at least one DB. The child tags are copied into lstReConfigDBs before the row is
        /// removed. AddUndoVDisksBackToList must run before UndoPathChanges: it frees the disks
        /// named by the current nLUN values, which UndoPathChanges then overwrites.
        /// </summary>
        private void buttonReconfigure_Click(object sender, EventArgs e)
        {
            try
            {
                // Check if it has at least one DB; if not do not move this
                // as we have no way to reconfigure a SG thats empty
                if (treeResults.SelectedRows == null || treeResults.SelectedRows.Count == 0)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEHIGHLIGH_954"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                
                ItemData lpState = treeResults.SelectedRows[0].Tag as ItemData;

                if (lpState.Type != "sg")
                {
                    // This message box has no caption, unlike the others on this page.
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTTH_955"));
                    return;
                }

                if (lpState.nSg != -1)
                { 
                    if (m_pExInfo.rgSG[lpState.nSg].cDatabase == 0)
                    {
                        MessageBox.Show(StringTable.GetString("SMEUISNAPIN_THEREISNODATAB_956"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                TreeGridNode objNode = treeResults.SelectedRows[0] as TreeGridNode;

                lstReConfigDBs = new List<ItemData>();
                foreach (TreeGridNode objDbNode in objNode.Nodes)
                {
                    lstReConfigDBs.Add(objDbNode.Tag as ItemData);
                }
                 
                m_bModified = true;

                // Remove from the results list
                AddUndoVDisksBackToList(lpState, m_pExInfo);

                UndoPathChanges(lpState, m_pExInfo);

                // Now delete this node from the results by calling the delete function
                treeResults.Nodes.Remove(treeResults.SelectedRows[0] as TreeGridNode);

                // Now insert a line to represent the disk move on the
                // result's page but mark it as requiring reconfiguration only
                InsertSpecifiedItemsToMainList(lpState, m_pExInfo, null, ADD_SGONLY, m_pVldList, false);
            }
            catch (System.Exception oException)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1885") +
                                StringTable.GetString("SMEUISNAPIN_DETAILS_584") + oException.Message,
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void DeleteSelectedItemsfromResults()
        {
        }

        /// <summary>
        /// Frees the disks used by lp's SG and lists them in treeStorage again. Like
        /// DeleteAllDbDisksFromList, it skips a DB disk only when it equals the first DB's disk.
        /// The log and system disks are added too unless they equal that first disk; an ID of -1 is
        /// accepted by AddOneDiskToList. Returns true if any AddOneDiskToList call failed.
        /// </summary>
        public bool AddUndoVDisksBackToList(ItemData lp, SmeExchangeInfo pExInfo)
        {
            bool bReturn = false;

            int iTemp = -1;
            int iCurr = -1;


            for (uint i = 0; i < pExInfo.rgSG[lp.nSg].cDatabase; i++)
            {
                iCurr = pExInfo.rgSG[lp.nSg].rgDatabase[i].nLUN;

                if (iTemp == -1)
                {
                    iTemp = iCurr;

                    if (AddOneDiskToList(iTemp) == false)
                    {
                        bReturn = true;
                    }
                }
                else
                {
                    if (iTemp != iCurr)
                    {
                        if (AddOneDiskToList(iCurr) == false)
                        {
                            bReturn = true;
                        }
                    }
                }
            }
            
            if (iTemp != pExInfo.rgSG[lp.nSg].nLogLUN)
            {
                if (AddOneDiskToList(pExInfo.rgSG[lp.nSg].nLogLUN) == false)
                {
                    bReturn = true;
                }
            }
            if (iTemp != pExInfo.rgSG[lp.nSg].nSysLUN)
            {
                if (AddOneDiskToList(pExInfo.rgSG[lp.nSg].nSysLUN) == false)
                {
                    bReturn = true;
                }
            }
    return bReturn;
        }

        // Modify the code to get the list of disks using SmeExchangeInfo object directly rather than using the data
        public bool AddOneDiskToList(int nDisk)
        {
            // Marks disk nDisk unused with dwDbFlag -1 and makes sure treeStorage lists it; -1
            // means no disk and succeeds at once. Rows already listed for a non-snapshot entry
            // with that ID are unmarked in place. A row with no tag ends the method with false at
            // once. Otherwise it returns false with a message only when no non-snapshot entry has
            // that ID.
            if (nDisk == -1)
            {
                return true;
            }

            int iIndex = -1;
            bool bFound = false;

            foreach (TreeGridNode node in treeStorage.Nodes)
            {
                if (node.Tag == null)
                {
                    return false;
                }

                iIndex = (node.Tag as SMELunTag).Index;
                if (m_pVldList.rgVLDInfo[iIndex].bSnapshot == false &&
                    m_pVldList.rgVLDInfo[iIndex].nUniqueDiskID == nDisk)
                {
                    m_pVldList.rgVLDInfo[iIndex].dwDbFlag = -1;
                    m_pVldList.rgVLDInfo[iIndex].bUsed = false;
                    bFound = true;
                }
            }

            // Not found in
            if (bFound == false)
            { 
                // The disk was not listed yet, so it is searched for in the full list and a row is
                // added. Only disks with bGaldaLorDisk set that are not of type VLD get a row. The
                // others are only unmarked.
                iIndex = -1;

                uint i;
                
                // find the disk in m_pVldList
                for (i = 0; i < m_pVldList.cwVLDs; i++)
                {
                
                    // Every matching entry is unmarked and, if eligible, gets its own row, so a
                    // disk known under two names is listed twice.
                    if (m_pVldList.rgVLDInfo[i].bSnapshot == false &&
                        m_pVldList.rgVLDInfo[i].nUniqueDiskID == nDisk)
                    {
                        iIndex = (int)i;
                        m_pVldList.rgVLDInfo[iIndex].bUsed = false;
                        m_pVldList.rgVLDInfo[iIndex].dwDbFlag = -1;

                        // insert pszOut string into the list control
                        if (m_pVldList.rgVLDInfo[iIndex].bGaldaLorDisk &&
                            m_pVldList.rgVLDInfo[iIndex].eVDType != EnumLunType.NtapVldNfs)                                                                                                
                        {
                            string wszOut;
                            if (m_pVldList.rgVLDInfo[iIndex].eVDType == EnumLunType.NtapVldNfs)
                            {
                                wszOut = string.Format(StringTable.GetString("SMEUISNAPIN_VLD0_2026"), m_pVldList.rgVLDInfo[iIndex].strVLD);
                            }
                            else if (m_pVldList.rgVLDInfo[iIndex].eVDType == EnumLunType.NtapVdiskFCP)
                            {
                                wszOut = string.Format(StringTable.GetString("SMEUISNAPIN_LUN0_2027"), m_pVldList.rgVLDInfo[iIndex].strVLD);
                            }
                            else
                            {
                                wszOut = string.Format(StringTable.GetString("SMEUISNAPIN_VDISK0_2028"), m_pVldList.rgVLDInfo[iIndex].strVLD);
                            }

                            // We also need to know if the LUN is already moved to another SG
                            string wszOtherString = string.Empty; // OtherReferenceStrings
                            GetOtherReferenceStringToLUN((uint)iIndex, m_pVldList, out wszOtherString);

                            wszOut += wszOtherString;

                            TreeGridNode hItem = treeStorage.Nodes.Add(wszOut);
                            m_Wizard.GetToolTip(hItem, wszOut, iIndex, m_pVldList );
                            hItem.Tag = new SMELunTag(iIndex);
                            hItem.ImageIndex = 39;

                        }
                    }
                }

                if (iIndex == -1)
                {
                    string wszOut= string.Format(StringTable.GetString("SMEUISNAPIN_CANNOTFINDDISK_1969") , nDisk);
                    MessageBox.Show(wszOut);
                    return false;
                }
            }

            return true;
        }
               
        /// <summary>
        /// Handles buttonDetails. For an "sg" row it opens SMESGPropDlg with the SG name in its
        /// title; for any other row it opens SMEDBPropDlg titled with the first cell text. Both
        /// dialogs get the page's own m_pExInfo and m_pVldList and run modally.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeResults.SelectedRows == null||treeResults.SelectedRows.Count < 1)
                {
                    MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASEHIGHLIGH_957"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                
                ItemData lpState = treeResults.SelectedRows[0].Tag as ItemData;

                if (lpState.Type == "sg")
                {
                    SMESGPropDlg dlg = new SMESGPropDlg(m_Agent);
                    
                    dlg.m_pExInfo = m_pExInfo;
                    dlg.m_pVldList = m_pVldList;
                    dlg.Text = dlg.Text + "-" + m_pExInfo.rgSG[lpState.nSg].strSGName; 
                     
                    dlg.SetSGVLDIndex(lpState);

                    dlg.ShowDialog();
                }
                else
                {
                    string wszTmp = treeResults.SelectedRows[0].Cells[0].Value as string;

                    SMEDBPropDlg dlg = new SMEDBPropDlg(m_Agent);

                    dlg.Text = dlg.Text + "-" + wszTmp;

                    dlg.m_pExInfo = m_pExInfo;
                    dlg.m_pVldList = m_pVldList;

                    dlg.SetSGVLDIndex(lpState);

                    dlg.ShowDialog();
                }
            }
            catch (System.Exception oException)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1886") +
                                StringTable.GetString("SMEUISNAPIN_DETAILS_585") + oException.Message,
                                StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void treeStorage_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
        
        /// <summary>
        /// Lists the distinct disks of an SG's new EDB paths, compared ignoring case and kept in
        /// first-seen order, as "LUN " plus the names joined by commas. Disks E:, e: and F: give
        /// "LUN E:, F:", and an SG with no DBs gives "LUN ".
        /// </summary>
        private void GetDbNewDiskList(SmeStorageGroupInfo pSG, ref string strDiskList)
        {
            strDiskList = null;

            string wszVDisk = null;

            System.Collections.Generic.List<string> lstVDisk = new System.Collections.Generic.List<string>();

            for (int i = 0; i < pSG.cDatabase; i++)
            {
                m_Agent.GetDiskNameFromFilePath(pSG.rgDatabase[i].strNewEDB, m_pVldList, ref wszVDisk);
                bool bFound = false;
                for (int j = 0; j < lstVDisk.Count; j++)
                {
                    if (wszVDisk.ToLower() == lstVDisk[j].ToLower())
                    {
                        bFound = true;
                        break;
                    }
                }

                if (bFound == false)
                {
                    lstVDisk.Add(wszVDisk);
                }
            }

            for (int i = 0; i < lstVDisk.Count; i++)
            {
                if (i == 0)
                {
                    wszVDisk = lstVDisk[i];
                }
                else
                {
                    wszVDisk += ", ";
                    wszVDisk += lstVDisk[i];
                }

            }

            strDiskList = string.Format("LUN {0}", wszVDisk);
        }

        /// <summary>
        /// Disposes the designer components, which include imageList, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. treeStorage and treeResults allow one selected row, while
        /// treeExchange keeps the default multi-select, but every handler reads only
        /// SelectedRows[0]. No column is sortable and editing is programmatic only, so rows stay in
        /// the order the code adds them. buttonDetails is wired to button2_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzConfigMove));
            this.treeStorage = new SMUIBaseLib.TreeGridView();
            this.Disks = new SMUIBaseLib.TreeGridColumn();
            this.ColumnSpace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.treeExchange = new SMUIBaseLib.TreeGridView();
            this.SG = new SMUIBaseLib.TreeGridColumn();
            this.Disk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonLink = new System.Windows.Forms.Button();
            this.treeResults = new SMUIBaseLib.TreeGridView();
            this.SGCfg = new SMUIBaseLib.TreeGridColumn();
            this.From = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.To = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonReconfigure = new System.Windows.Forms.Button();
            this.buttonDetails = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeExchange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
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
            resources.ApplyResources(this.treeStorage, "treeStorage");
            this.treeStorage.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeStorage.ImageList = null;
            this.treeStorage.MultiSelect = false;
            this.treeStorage.Name = "treeStorage";
            this.treeStorage.RowHeadersVisible = false;
            this.treeStorage.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.treeStorage.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.treeStorage_CellContentClick);
            // 
            // Disks
            // 
            this.Disks.DefaultNodeImage = null;
            resources.ApplyResources(this.Disks, "Disks");
            this.Disks.Name = "Disks";
            this.Disks.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Disks.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnSpace
            // 
            resources.ApplyResources(this.ColumnSpace, "ColumnSpace");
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
            this.Disk,
            this.Status});
            resources.ApplyResources(this.treeExchange, "treeExchange");
            this.treeExchange.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeExchange.ImageList = this.imageList;
            this.treeExchange.Name = "treeExchange";
            this.treeExchange.RowHeadersVisible = false;
            this.treeExchange.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // SG
            // 
            this.SG.DefaultNodeImage = null;
            resources.ApplyResources(this.SG, "SG");
            this.SG.Name = "SG";
            this.SG.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Disk
            // 
            resources.ApplyResources(this.Disk, "Disk");
            this.Disk.Name = "Disk";
            this.Disk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Status
            // 
            resources.ApplyResources(this.Status, "Status");
            this.Status.Name = "Status";
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.tableLayoutPanel1.SetColumnSpan(this.labelTitle, 3);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Click += new System.EventHandler(this.labelTitle_Click);
            // 
            // buttonLink
            // 
            resources.ApplyResources(this.buttonLink, "buttonLink");
            this.buttonLink.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.UseVisualStyleBackColor = false;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // treeResults
            // 
            this.treeResults.AllowUserToAddRows = false;
            this.treeResults.AllowUserToDeleteRows = false;
            this.treeResults.AllowUserToResizeRows = false;
            this.treeResults.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeResults.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SGCfg,
            this.From,
            this.To});
            this.tableLayoutPanel1.SetColumnSpan(this.treeResults, 2);
            resources.ApplyResources(this.treeResults, "treeResults");
            this.treeResults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeResults.ImageList = this.imageList;
            this.treeResults.MultiSelect = false;
            this.treeResults.Name = "treeResults";
            this.treeResults.RowHeadersVisible = false;
            this.treeResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // SGCfg
            // 
            this.SGCfg.DefaultNodeImage = null;
            resources.ApplyResources(this.SGCfg, "SGCfg");
            this.SGCfg.Name = "SGCfg";
            this.SGCfg.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SGCfg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // From
            // 
            resources.ApplyResources(this.From, "From");
            this.From.Name = "From";
            this.From.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // To
            // 
            resources.ApplyResources(this.To, "To");
            this.To.Name = "To";
            this.To.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // buttonReconfigure
            // 
            resources.ApplyResources(this.buttonReconfigure, "buttonReconfigure");
            this.buttonReconfigure.BackColor = System.Drawing.SystemColors.Control;
            this.buttonReconfigure.Name = "buttonReconfigure";
            this.buttonReconfigure.UseVisualStyleBackColor = false;
            this.buttonReconfigure.Click += new System.EventHandler(this.buttonReconfigure_Click);
            // 
            // buttonDetails
            // 
            resources.ApplyResources(this.buttonDetails, "buttonDetails");
            this.buttonDetails.BackColor = System.Drawing.SystemColors.Control;
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.UseVisualStyleBackColor = false;
            this.buttonDetails.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.treeExchange, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.treeStorage, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonLink, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.treeResults, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonReconfigure, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonDetails, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // SMEWzConfigMove
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SMEWzConfigMove";
            this.Load += new System.EventHandler(this.SMEWzConfigMove_Load_1);
            ((System.ComponentModel.ISupportInitialize)(this.treeStorage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeExchange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeResults)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
