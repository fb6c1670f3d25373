using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using SMUIBaseLib;
using SMEUICommon;
using SMEStrings;
using SMHelper;   // for HelperMethods
using System.Windows.Forms;

using GaldaLor.SnapManager.SMEServices;

namespace SMEUISnapin
{
    #region SMEReseedWz

    /**
     * @brief Handles the reseed wizard. 
     * @lastupdate 12/23/2010
     */
    public class SMEReseedWz : SMWizBase
    {
        #region vars

        /** The status dialog. */
        public SMEStatusDlg m_pDlg;
        /** The SME node. */
        public SMEExchNode m_nodeSME;

        /**
         * Gets or sets the node.
         *
         * @lastupdate 12/27/2010
         * 
         * @return The node.
         */
        public SMEExchNode Node
        {
            set { m_nodeSME = value; }
            get { return m_nodeSME; }

        }
        /** The agent. */
        public SMEAgent m_Agent;
        /** The provider. */
        public SMERstTreeProvider m_Provider = new SMERstTreeProvider();
        /** The p snap pi. */
        public SmeBackupSnapshotDirInfo m_pSnapInfo = new SmeBackupSnapshotDirInfo();

        /** The page that contains the StartTree. */
        public SMEWzReseedStart ctrlRsdStart = new SMEWzReseedStart();
        /** The page that shows the snapshots for recovery. */
        public SMEWzReseedConfirm ctrlRsdCnfm = new SMEWzReseedConfirm();
        /** The Reseed job ctrl. */
        public SMEWzReseedJobCtrl ctrlRsdJb = new SMEWzReseedJobCtrl();

        /** The Reseed DBs. */
        public SMEWzReseedDBs ctrlRsdDbs = new SMEWzReseedDBs();
        /** Information describing the reseed. */
        public SmeReseedDatabaseInfo pRsdInfo = new SmeReseedDatabaseInfo();
        
        #endregion vars

        #region  SMEReseedWz
        /**
         * Minimal constructor.
         *
         * @lastupdate 12/27/2010
         */
        public SMEReseedWz(SMEExchNode exNode)
        {
            // Finish is wired before the pages are built, so it collects the page values at click
            // time.
            this.btnFinish.Click += new EventHandler(btnFinish_Click);
            m_Agent = exNode.m_svrSME;
            List<string> list = new List<string>();
            list.Add(StringTable.GetString("SMEUISNAPIN_CONFIG_START_3028"));
            list.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_SG_3075"));
            list.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_NAV5_3066"));
            list.Add(StringTable.GetString("SMEUISNAPIN_STR_RT_NAV7_3068"));


            InitializeWizard(StringTable.GetString("SMEUISNAPIN_STR_RS_WZ_HEADER_4151"),
                            StringTable.GetString("SMEUISNAPIN_STR_RS_WZ_TITLE_4152"), list);
            // These keys are used by the indexer and by ShowWizardPage. A page is reachable only
            // through the key it is registered under here.
            Dictionary<string, Control> map = new Dictionary<string, Control>();
            map.Add(SMEReseedWz.RSD_START, this.ctrlRsdStart);
            map.Add(SMEReseedWz.RSD_DBS, this.ctrlRsdDbs);
            map.Add(SMEReseedWz.RSD_JOB, this.ctrlRsdJb);
            map.Add(SMEReseedWz.RSD_CNF, this.ctrlRsdCnfm);
            InitializeControls(map);
            //Show splash screen
            ShowWizardPage(m_mapControls[SMEReseedWz.RSD_START].Tag as SMWzPageMetadata);
        }
        #endregion SMEReseedWz

        #region stuff
        /**
         * Executes the load wizard action.
         *
         * @lastupdate 12/27/2010
         */
        public void LoadWizard()
        {
            base.ShowDialog();
            this.btnNext.Select();
        }

        #endregion stuff
        #region IDisposable Members

        #endregion
        /**
         * Control mapping using a dictionary
         * which maps string values with controls.
         * 
         * To get the respective control, query the indexer 
         * with a particular key, for example this[RSD_START]. 
        */
        #region SMEReseedWz Members
        /// <summary>
        /// Gets the control mapped to a key.
        /// </summary>
        /// <value>The control for the key.</value>

        public Control this[string strKey]
        {
            get
            {
                Control ctrl = null;
                // Returns null for an unknown key instead of throwing.
                m_mapControls.TryGetValue(strKey, out ctrl);
                return ctrl;
            }

        }

        #endregion

        #region Control Strings

        /** The value for the Reseed DBs key. */
        public static string RSD_DBS = "RSD_DBS";
        /** The value for the Reseed confirm key. */
        public static string RSD_CNF = "RSD_CNF";
        /** The value for the Reseed start job page. */
        public static string RSD_JOB = "RSD_JOB";

        #endregion InitializeComponent

        #region controls

        /** The value for the Reseed start key. */
        public static string RSD_START = "RSD_START";

        #endregion controls

        #region EventHandlers

        #endregion EventHandlers


        /**
         * Event handler. Called by btnFinish for click events.
         *
         * @lastupdate 12/27/2010
         * 
         * @param sender - Source of the event.
         * @param e      - Event information.
         */
        void btnFinish_Click(object sender, EventArgs e)
        {
            // The confirm page found no backup to reseed from (its error box was shown): the wizard
            // ends, as it does when the server has no snapshot of the copy.
            if (null == ctrlRsdCnfm.lastSnapshot)
            {
                this.Close();
                return;
            }
            //do all the stuff you're supposed to
            m_pDlg = new SMEStatusDlg(m_Agent);
            SmeRestoreStorageGroupInfo rstrGrpInfo = null;
            m_pDlg.SetType(SMEKeyStrings.TASK_TYPE_RESEED);


            // The reseed structure is built from the page state at the moment Finish is clicked.
            GetReseedStructure(out rstrGrpInfo);
            m_pDlg.SetReeedStructure(rstrGrpInfo);
            // The status dialog needs this wizard to start the job, so this must be set before
            // Show.
            m_pDlg.m_Launch = this; //needed for starting the job!
            m_pDlg.Show();
            m_pDlg.Activate();
        }        /**
     * Gets a reseed structure.
     *
     * @lastupdate 12/27/2010
     * 
     * @param [OUT] RestoreIn  The restore in.
     */
        #region Submethods
        /// <summary>
        ///  Gets the seed structure.
        /// </summary>
        /// <param name="pRestoreIn">.</param>
        public void GetReseedStructure(out SmeRestoreStorageGroupInfo pRestoreIn)
        {
            // This is a restore structure set up for a reseed: a full restore of one passive
            // database copy with no mount, using the snapshot chosen on the confirm page.
            pRestoreIn = new SmeRestoreStorageGroupInfo();
            //bArcMode;
            pRestoreIn.bArcMode = false;
            // bCancelBackup
            pRestoreIn.bCancelBackup = this.ctrlRsdJb.radioButtonCancelBackup.Checked;
            // bCheckBackup
            pRestoreIn.bCheckBackup = true;
            // bCheckCurrLog
            pRestoreIn.bCheckCurrLog = true;
            // bDAGInternalCall
            pRestoreIn.bDAGInternalCall = false;
            // bFastCheck
            pRestoreIn.bFastCheck = true;
            // bKeepLog
            pRestoreIn.bKeepLog = false;
            // bMount
            pRestoreIn.bMount = false;
            // bNativeSnapVaultRestore
            pRestoreIn.bNativeSnapVaultRestore = false;
            // bNoLocalAccessToRemoteBackup
            pRestoreIn.bNoLocalAccessToRemoteBackup = false;
            // bOverrideEse
            pRestoreIn.bOverrideEse = true;
            // bPassiveDatabaseCopy
            pRestoreIn.bPassiveDatabaseCopy = true;
            // bPointToTime
            pRestoreIn.bPointToTime = false;
            // bReHomeMailBox
            pRestoreIn.bReHomeMailBox = false;
            // bReseed
            pRestoreIn.bReseed = true;
            // bRunEse
            pRestoreIn.bRunEse = false;
            // bRunVerifOnDest
            pRestoreIn.bRunVerifOnDest = false;
            // bSingleMailbox
            pRestoreIn.bSingleMailbox = false;
            // bstrEsePC
            pRestoreIn.bstrEsePC = m_Agent.m_VerData.m_strEseComputer;    // new initialization
            // bstrInfoFilePath
            pRestoreIn.bstrInfoFilePath = ctrlRsdCnfm.lastSnapshot.strSnapInfoPath;
            // bstrServer
            string strServer = m_Agent.m_strServer;
            // For a DAG, m_strServer holds the DAG itself, so the target comes from the chosen
            // database's server, and the DAG name goes into strDAG below.
            if (m_Agent.m_Data.m_bDAG)
                strServer = ctrlRsdDbs.strSrvr;
            pRestoreIn.bstrServer = strServer;
            // bstrTempPath
            pRestoreIn.bstrTempPath = null;
            // bUpdateHeader
            pRestoreIn.bUpdateHeader = true;
            // bUseRemoteBackup
            pRestoreIn.bUseRemoteBackup = false;
            // bVerify
            pRestoreIn.bVerify = false;
            // bVerifyOnSrcVolWhenNoDestVol
            pRestoreIn.bVerifyOnSrcVolWhenNoDestVol = false;
            // bWaitForBackup
            pRestoreIn.bWaitForBackup = this.ctrlRsdJb.radioButtonWaitBackup.Checked;
            // _cDBs
            pRestoreIn.cDBs = 1;
            // strDatabaseNameList
            List<string> strDatabaseNameList = new List<string>();
            // Only one database is reseeded, which matches cDBs = 1.
            strDatabaseNameList.Add(ctrlRsdDbs.strDB);


            // eRestoreType
            pRestoreIn.eRestoreType = EnumSMERestoreType.SME_RESTORE_TYPE_NORMAL;
            // nBackupVersion
            pRestoreIn.nBackupVersion = 0;
            // nRemoteBackup
            pRestoreIn.nRemoteBackup = 0;
            // nSelRemoteBackup
            pRestoreIn.nSelRemoteBackup = 0; //theres just a list there
            // pRemoteBackups
            pRestoreIn.pRemoteBackups = null;
            // SrcDestVolumeList
            pRestoreIn.SrcDestVolumeList = null;

            // strBackupLocationSvr
            pRestoreIn.strBackupLocationSvr = ctrlRsdDbs.strSrvr;
            // strDAG
            if (m_Agent.m_Data.m_bDAG)
                pRestoreIn.strDAG = m_Agent.m_strServer;

            // strDatabaseNameList
            pRestoreIn.strDatabaseNameList = new string[strDatabaseNameList.Count];
            // Copies the list into the array form that the structure requires.
            for (int i = 0; i < strDatabaseNameList.Count; i++)
                pRestoreIn.strDatabaseNameList[i] = strDatabaseNameList[i];
            // strRstrSnapshotName
            pRestoreIn.strRstrSnapshotName = ctrlRsdCnfm.lastSnapshot.strSnapShotName;
            // TargetExchangeVersionNum
            pRestoreIn.TargetExchangeVersionNum = (uint)m_Agent.m_Data.lSpecVersion;
        }
        #endregion Submethods

        /**
         * Initializes the component.
         *
         * @lastupdate 12/27/2010
         */
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SMEReseedWz));
            this.SuspendLayout();
            // 
            // SMEReseedWz
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SMEReseedWz";
            this.ResumeLayout(false);


        }
    }
    #endregion SMEReseedWz
}
