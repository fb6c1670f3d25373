/*
 * Wizard page that lets the user pick one data set policy and apply it to the storage groups
 * chosen for protection. Each entry point first pulls the shared SmeExchangeInfo from the wizard's
 * move page, so Initialize must set m_Wizard before any of them runs. InitializeDataSetInfo has
 * the wizard load policies, fills the drop-down once and shows the selected policy's retention
 * times through convertRetentionDuration. ActionNext calls ProcessData to stamp a data set name
 * and the policy onto each selected storage group, then picks the next page from the CCR and iSCSI
 * flags. The qtree helpers map disk IDs to qtree IDs and flag storage groups as invalid for
 * SnapVault, which IsInvalidforSnapVault later reads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Management.Automation;
using System.Text;
using System.Windows.Forms;

using GaldaLor.SnapManager.SMEServices;

namespace SMEUISnapin
{
    public class SMEWzConfigDataSetPolicy : UserControl, SMUIBaseLib.ISMWizardPage
    {
        /// <summary>
        /// Format template; GetDataSetName fills {0} with the server name from the move page or,
        /// failing that, the local machine name.
        /// </summary>
        private static string _dataset = "SnapMgr_Exchange_{0}";
        public SMEAgent m_Agent;
        /// <summary>
        /// Stays null until Initialize runs, and the "as" cast leaves it null when the host wizard
        /// is not an SMEConfigureWz; SetActive, InitializeDataSetInfo, GetDataSetName and
        /// ProcessData all reach ctlMove through it, so Initialize must come first.
        /// </summary>
        public SMEConfigureWz m_Wizard = null;
        /// <summary>
        /// Exchange layout shared with the move page; refreshed from ctlMove.m_pExInfo by
        /// SetActive, InitializeDataSetInfo and ProcessData, and read by ActionNext and
        /// IsInvalidforSnapVault.
        /// </summary>
        public SmeExchangeInfo m_pExInfo;

        /// <summary>
        /// Host wizard, set both by Initialize and by the WzBase setter; ActionNext and ActionBack
        /// navigate through it.
        /// </summary>
        protected SMUIBaseLib.SMWizBase m_smWz;

        /// <summary>
        /// m_Wizard is not set here; only Initialize assigns it.
        /// </summary>
        public SMEWzConfigDataSetPolicy(SMEAgent exAgent)
        {
            m_Agent = exAgent;
            // Culture setup runs before InitializeComponent, whose ApplyResources calls read the
            // layout and text from resources.
            global::SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();
            // DropDownList forbids typed text, so SelectedItem is either null or one of the policy
            // names added by InitializeDataSetInfo.
            this.comboBoxPolicy.DropDownStyle = ComboBoxStyle.DropDownList;

            //
            // Fill out some data used to manage intra-class(wizard) navigation
            //
            SMUIBaseLib.SMWzPageMetadata md = new SMUIBaseLib.SMWzPageMetadata(this);
            // The metadata kept in Tag is how ActionNext, ActionBack and IsNextSet find this panel
            // and its linked next and previous pages.
            md.m_panelCurrent = this;
            this.Tag = md;
        }

        #region ISMWizardPage Members

        /// <summary>
        /// Mirrors m_smWz, which Initialize also sets.
        /// </summary>
        public SMUIBaseLib.SMWizBase WzBase
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.m_smWz; }

            [System.Diagnostics.DebuggerStepThrough]
            set { this.m_smWz = value; }
        }

        /// <summary>
        /// Looked up from the string table on every read rather than cached.
        /// </summary>
        public string NavigationID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return global::SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIG_DATASET_3177"); }
        }

        public string PageTitle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return global::SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIGUREBACKU_1252"); }
        }

        /// <summary>
        /// The button flags below are constant: Help, Back, Next and Cancel are shown and Finish is
        /// hidden.
        /// </summary>
        public bool ShowHelp
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return true; }
        }

        public bool ShowBack
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return true; }
        }

        public bool ShowNext
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return true; }
        }

        public bool ShowFinish
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return false; }
        }

        public bool ShowCancel
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return true; }
        }

        /// <summary>
        /// Must run before the page is used, because the cast result stored in m_Wizard is what
        /// every data method dereferences.
        /// </summary>
        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            this.m_smWz = smWz;
            this.m_Wizard = this.m_smWz as SMEConfigureWz;

        }

        /// <summary>
        /// Activation only refreshes m_pExInfo; it does not refill the drop-down, which
        /// InitializeDataSetInfo handles.
        /// </summary>
        public void OnActivatePage()
        {
            this.SetActive();
        }

        #endregion

        /// <summary>
        /// Turns a retention duration into localized text in the largest fitting unit. The input is
        /// divided by 60 into minutes, so it is treated as seconds: 7,230 gives 120 minutes, then 2
        /// hours, shown with the hours string. The comparisons are strict, so exactly 60 minutes
        /// stays in minutes, exactly 24 hours stays in hours and exactly 7 days stays in days.
        /// </summary>
        public string convertRetentionDuration(UInt64 retentionDuration)
        {
            string value;
            float hours = 0;
            float days = 0;
            float weeks = 0;
            float minutes = 0;
            // The division is done on the unsigned integer before conversion to float, so the
            // remainder is dropped: 119 yields 1 minute, not 1.98.
            minutes = retentionDuration / 60;
            if (minutes > 60)
            {
                hours = minutes / 60;
                if (hours > 24)
                {
                    days = hours / 24;
                }
                else
                {
                    value = String.Format(global::SMEStrings.StringTable.GetString("SMEUISNAPIN_RETENTIONHOURS_4018"), hours);
                    return value; 
                }
                // Reached only when hours exceeded 24. For example 1,209,600 gives 20,160 minutes,
                // 336 hours, 14 days, then 2 weeks.
                if (days > 7)
                {
                    weeks = days / 7;
                    value = String.Format(global::SMEStrings.StringTable.GetString("SMEUISNAPIN_RETENTIONWEEKS_4019"), weeks);
                    return value;
                }
                else
                {
                    // Days from just over 1 up to exactly 7 land here as a fractional value; 36
                    // hours shows as 1.5 days.
                    value = String.Format(global::SMEStrings.StringTable.GetString("SMEUISNAPIN_RETENTIONDAYS_4017"), days);
                    return value;
                }
            }
            else
            {
                value = String.Format(global::SMEStrings.StringTable.GetString("SMEUISNAPIN_RETENTIONMINUTE_4016"), minutes);
                return value;
            }
        }

        /// <summary>
        /// Prepares the page from the move page's Exchange layout and returns silently when that
        /// layout is missing. When IsDataSetPossible is false it turns off the policy controls and
        /// hides the description and picture. Otherwise it labels the diagram, reads the policy
        /// already recorded on a storage group, asks the wizard to load policies and fills the
        /// drop-down. Any exception ends in a warning box instead of propagating.
        /// </summary>
        public void InitializeDataSetInfo()
        {
            try
            {
                SMEWzConfigMove ctlMove = this.m_Wizard.ctlMove;

                if (ctlMove == null || ctlMove.m_pExInfo == null)
                {
                    return;
                }

                m_pExInfo = ctlMove.m_pExInfo;

                if (!m_pExInfo.IsDataSetPossible())
                {
                    // no protection possible, turn off stuff
                    this.Enabled = true;
                    // The page itself stays enabled; only the policy controls are turned off or
                    // hidden.
                    this.comboBoxPolicy.Enabled = false;
                    labelPolicyDesc.Visible = false;
                    labelPolicySelection.Enabled = false;
                    pictureBox1.Visible = false;
                    return;
                }
                else
                {
                    this.Enabled = true;
                    this.labelPrimaryData.Text = global::SMEStrings.StringTable.GetString("SMEUISNAPIN_PRIMARYDATA_4148");
                    this.labelBackup.Text = global::SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUP_4149");
                }

                // The first storage group that already has a data set name supplies the recorded
                // policy name; later groups are not consulted, and the string stays empty when no
                // group has one.
                string strPolicy = string.Empty;
                if (m_pExInfo != null)
                {
                    for (int i = 0; i < m_pExInfo.cSG; i++)
                    {
                        if (!string.IsNullOrEmpty(m_pExInfo.rgSG[i].strDataSet))
                        {
                            strPolicy = m_pExInfo.rgSG[i].strDataSetPolicy;
                            break;
                        }
                    }
                }

                // The checks below then read the wizard's lstPolicies, with nPolicyCount bounding
                // the loop over rgPolicy.
                m_Wizard.LoadDataSetPolicies();

                // Skipping population when the combo already holds items means a repeated call
                // neither duplicates entries nor re-applies the recorded-policy lock.
                if (this.comboBoxPolicy.Items.Count <= 0 && m_Wizard.lstPolicies != null && m_Wizard.lstPolicies.nPolicyCount > 0
                    && m_Wizard.lstPolicies.rgPolicy != null && m_Wizard.lstPolicies.rgPolicy.Length > 0)
                {
                    // Only populate when this combo is empty.
                    for (int i = 0; i < m_Wizard.lstPolicies.nPolicyCount; i++)
                    {
                        SmeDataSetPolicy pPolicy = m_Wizard.lstPolicies.rgPolicy[i];
                        if (pPolicy != null && !string.IsNullOrEmpty(pPolicy.strPolicyName))
                        {
                            // Only array entry 0 fills the labels here, and only when it is
                            // non-null and named; setting SelectedItem below raises
                            // SelectedIndexChanged, which rewrites them for the chosen policy.
                            if (i == 0)
                            {
                                this.labelPolicyDesc.Text = global::SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETPOLDESCR_4009") + pPolicy.strPolicyDescription;
                                this.labelHourly.Text = convertRetentionDuration(pPolicy.iHourlyRetentionDuration);
                                this.labelDaily.Text = convertRetentionDuration(pPolicy.iDailyRetentionDuration);
                                this.labelWeekly.Text = convertRetentionDuration(pPolicy.iWeeklyRetentionDuration);
                                this.labelMonthly.Text = convertRetentionDuration(pPolicy.iMonthlyRetentionDuration);
                            }
                            this.comboBoxPolicy.Items.Add(pPolicy.strPolicyName);

                            // Names match ignoring case through ToLower, so a recorded "Gold"
                            // selects the entry "gold"; a match also locks the combo so the
                            // recorded policy cannot be changed on this page.
                            if (!string.IsNullOrEmpty(strPolicy) && strPolicy.ToLower() == pPolicy.strPolicyName.ToLower())
                            {
                                // policy already exists for SG (and maybe all others)
                                this.comboBoxPolicy.SelectedItem = pPolicy.strPolicyName;
                                this.comboBoxPolicy.Enabled = false;
                                this.labelPolicySelection.Text = global::SMEStrings.StringTable.GetString("SMEUISNAPIN_POLICYCHANGE_4022");
                            }
                        }
                    }

                    // With no recorded policy, or none that matched, the first entry becomes the
                    // default selection.
                    if (this.comboBoxPolicy.SelectedItem == null || string.IsNullOrEmpty(this.comboBoxPolicy.SelectedItem.ToString()))
                    {
                        //To set selected first item by default.
                        this.comboBoxPolicy.SelectedItem = this.comboBoxPolicy.Items[0];
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(global::SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCUREDW_1862") + global::SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_544") + ex.Message, global::SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERFOR_1416"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        /// <summary>
        /// Refreshes only the shared Exchange layout from the move page, keeping the current value
        /// when the move page or its layout is null.
        /// </summary>
        public void SetActive()
        {
            SMEWzConfigMove ctlMove = this.m_Wizard.ctlMove;

            if (ctlMove == null || ctlMove.m_pExInfo == null)
            {
                return;
            }

            m_pExInfo = ctlMove.m_pExInfo;
        }

        /// <summary>
        /// Data set names depend only on the host, never on the storage group: a server named EX01
        /// gives "SnapMgr_Exchange_EX01", and every protected storage group gets that same name.
        /// </summary>
        public string GetDataSetName()
        {
            string strMachine = System.Environment.MachineName;
            SMEWzConfigMove ctlMove = this.m_Wizard.ctlMove;
            if (ctlMove != null && ctlMove.m_pExInfo != null && !string.IsNullOrEmpty(ctlMove.m_pExInfo.strServer))
            {
                strMachine = ctlMove.m_pExInfo.strServer;
            }
            string strDataSetName = string.Format(_dataset, strMachine);

            return strDataSetName;
        }

        /// <summary>
        /// Writes the chosen data set assignment onto the shared storage group records. Returns
        /// false only when nothing is selected and the user declines to continue; with no layout,
        /// or after an error shown in a warning box, it returns true and ActionNext moves on. If
        /// the user continues without a selection, protected groups get an empty policy string.
        /// </summary>
        public bool ProcessData()
        {
            try
            {
                SMEWzConfigMove ctlMove = this.m_Wizard.ctlMove;

                if (ctlMove == null || ctlMove.m_pExInfo == null)
                {
                    return true;
                }

                m_pExInfo = ctlMove.m_pExInfo;

                string selectedPolicy = string.Empty;

                string selectedItem = this.comboBoxPolicy.SelectedItem as string;

                if (!string.IsNullOrEmpty(selectedItem))
                {
                    selectedPolicy = selectedItem;
                }
                else
                {
                    if (MessageBox.Show(global::SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTAP_2118") + global::SMEStrings.StringTable.GetString("SMEUISNAPIN_NDOYOUWANTTOCO_2119"), global::SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return false;
                    }
                }

                // Protection status comes per storage group name from the data set selection page;
                // null or unnamed entries keep whatever data set values they had.
                for (int i = 0; i < m_pExInfo.cSG; i++)
                {
                    SMEWzConfigDataSet ctlDataSetSel = this.m_Wizard.ctlDataSetSel;
                    SmeStorageGroupInfo pSG = m_pExInfo.rgSG[i];

                    if (pSG == null || string.IsNullOrEmpty(pSG.strSGName))
                    {
                        continue;
                    }

                    bool protect = ctlDataSetSel.IsSGSelectedforProtection(pSG.strSGName);

                    if (protect)
                    {
                        // get the data set name and policy for the SG
                        pSG.strDataSet = GetDataSetName();
                        pSG.strDataSetPolicy = selectedPolicy;
                    }
                    else
                    {
                        // Deselected groups are cleared to null, so an earlier assignment does not
                        // survive a change of selection.
                        pSG.strDataSet = null;
                        pSG.strDataSetPolicy = null;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(global::SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCUREDW_1863") + global::SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_544") + ex.Message, global::SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERFOR_1416"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return true;
        }

        /// <summary>
        /// Navigation runs only after ProcessData returns true. An already linked next page is
        /// simply shown; otherwise the page is chosen from the layout: CCR goes to the CCR data set
        /// page, non-CCR goes to the iSCSI dependency page when bDependiSCSI is set or the layout
        /// is null, and to the auto page otherwise.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                if (!ProcessData())
                {
                    return;
                }

                SMUIBaseLib.SMWzPageMetadata md = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                md.m_panelCurrent.Visible = false;

                if (md.m_wzNext != null)
                {
                    this.m_smWz.ShowWizardPage(md.m_wzNext);
                }
                else
                {
                    // A null layout counts as non-CCR and also takes the iSCSI branch at the next
                    // test.
                    if (m_pExInfo == null || !m_pExInfo.bCCR)
                    {
                        if (m_pExInfo == null || m_pExInfo.bDependiSCSI)
                        {
                            SMEWzConfigISCSIDep ctlISCSI = m_Wizard.ctlISCSI;
                            this.m_smWz.AddtoWizard(this, ctlISCSI);
                        }
                        else
                        {
                            SMEWzConfigAuto ctlAuto = m_Wizard.ctlAuto;
                            this.m_smWz.AddtoWizard(this, ctlAuto);
                        }
                    }
                    else
                    {
                        SMEWzConfigDataSetCCR ctlNext = this.m_Wizard.ctlDataSetCCR;
                        this.m_smWz.AddtoWizard(this, ctlNext);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(global::SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1864") + global::SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_626") + ex.Message, global::SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Returns along the previous link stored in the Tag metadata; nothing is written back, so
        /// a selection made here is applied only through ActionNext.
        /// </summary>
        public void ActionBack()
        {
            SMUIBaseLib.SMWzPageMetadata md = this.Tag as SMUIBaseLib.SMWzPageMetadata;
            md.m_panelCurrent.Visible = false;
            this.m_smWz.ShowWizardPage(md.m_wzPrev);
        }

        /// <summary>
        /// Cancel and Finish are accepted unconditionally, with no cleanup on this page.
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
        /// True only when Tag holds page metadata whose next page has already been linked.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMUIBaseLib.SMWzPageMetadata md = this.Tag as SMUIBaseLib.SMWzPageMetadata;
                if (md == null)
                {
                    return false;
                }

                if (md.m_wzNext == null)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Opens a fixed help topic under the online help location.
        /// </summary>
        public void ActionHelp()
        {
            Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-AEFFC5FB-5EC7-499D-9599-D57039692527.html");
        }

        private void SMEWzConfigDataSetPolicy_Load(object sender, EventArgs e)
        {

        }

        #region Private members

        /// <summary>
        /// Shows the chosen policy's description and four retention durations. Names are compared
        /// with case-sensitive Equals, unlike the ToLower match in InitializeDataSetInfo, and the
        /// loop does not stop at a match, so with duplicate names the last matching entry sets the
        /// labels.
        /// </summary>
        private void comboBoxPolicy_SelectedIndexChanged(object sender, EventArgs e)
        {

            string selectedItem = this.comboBoxPolicy.SelectedItem.ToString();

            if (selectedItem == null || string.IsNullOrEmpty(selectedItem))
            {
                return;
            }

            // The same guards as in InitializeDataSetInfo keep the loop from running against a
            // missing or empty policy list.
            if (this.comboBoxPolicy.Items.Count > 0 && m_Wizard.lstPolicies != null && m_Wizard.lstPolicies.nPolicyCount > 0
                && m_Wizard.lstPolicies.rgPolicy != null && m_Wizard.lstPolicies.rgPolicy.Length > 0)
            {
                for (int i = 0; i < m_Wizard.lstPolicies.nPolicyCount; i++)
                {
                    SmeDataSetPolicy pPolicy = m_Wizard.lstPolicies.rgPolicy[i];
                    if (pPolicy != null && !string.IsNullOrEmpty(pPolicy.strPolicyName) && selectedItem.Equals(pPolicy.strPolicyName))
                    {
                        this.labelPolicyDesc.Text = global::SMEStrings.StringTable.GetString("SMEUISNAPIN_DATASETPOLDESCR_4009") + pPolicy.strPolicyDescription;
                        this.labelHourly.Text = convertRetentionDuration(pPolicy.iHourlyRetentionDuration);
                        this.labelDaily.Text = convertRetentionDuration(pPolicy.iDailyRetentionDuration);
                        this.labelWeekly.Text = convertRetentionDuration(pPolicy.iWeeklyRetentionDuration);
                        this.labelMonthly.Text = convertRetentionDuration(pPolicy.iMonthlyRetentionDuration);
                    }
                }                
            }
        }


        /// <summary>
        /// Reports the SnapVault flag set by SetExchangeStructInvalidForSnapVaultFlag for the named
        /// storage group, matched ignoring case, with the first match deciding. A missing name, a
        /// missing layout, an unknown group or any exception all count as invalid.
        /// </summary>
        public bool IsInvalidforSnapVault(string strSG)
        {
            try
            {
                if (string.IsNullOrEmpty(strSG) || m_pExInfo == null || m_pExInfo.cSG == 0 || m_pExInfo.rgSG == null)
                {
                    return true;
                }
                for (int i = 0; i < m_pExInfo.cSG; i++)
                {
                    SmeStorageGroupInfo pSG = m_pExInfo.rgSG[i];

                    if (pSG == null || string.IsNullOrEmpty(pSG.strSGName))
                    {
                        continue;
                    }

                    if (pSG.strSGName.ToLower() == strSG.ToLower())
                    {
                        return pSG.bInvalidForSnapVault;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return true;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Fills the qtree IDs for every database, log and SIF LUN of each storage group through
        /// GetQTreeID, giving -1 where no usable qtree exists. It must run before
        /// SetExchangeStructInvalidForSnapVaultFlag, which compares these nQTree, nLogQTree and
        /// nSIFQTree values. It always returns 0.
        /// </summary>
        public int GetExchangeStructQTreeID(SmeExchangeInfo pExInfo, SmeLunList pVldList)
        {
            for (int i = 0; i < pExInfo.cSG; i++)
            {
                for (int j = 0; j < pExInfo.rgSG[i].cDatabase; j++)
                {
                    pExInfo.rgSG[i].rgDatabase[j].nQTree = GetQTreeID(pExInfo.rgSG[i].rgDatabase[j].nLUN, pVldList);
                }
                pExInfo.rgSG[i].nLogQTree = GetQTreeID(pExInfo.rgSG[i].nLogLUN, pVldList);
                pExInfo.rgSG[i].nSIFQTree = GetQTreeID(pExInfo.rgSG[i].nSIFLUN, pVldList);
            }

            return 0;
        }

        /// <summary>
        /// Returns -1 (no usable qtree) for a -1 disk ID, a null list, an unknown disk, a snapshot
        /// disk, or a disk that is not bGaldaLorDisk. The first entry with the matching ID decides.
        /// </summary>
        public int GetQTreeID(int nUniqueDiskID, SmeLunList pVldList)
        {
            if (nUniqueDiskID == -1 || pVldList == null) 
            {
                return -1;
            }

            // The scan covers the first cwVLDs entries of rgVLDInfo; an ID not found there falls
            // through to -1.
            for (int i = 0; i < pVldList.cwVLDs; i ++)
            {
                if (nUniqueDiskID == pVldList.rgVLDInfo[i].nUniqueDiskID)
                {
                    // The snapshot check comes before the disk-type check, so a snapshot yields -1
                    // even on a bGaldaLorDisk disk.
                    if (pVldList.rgVLDInfo[i].bSnapshot)
                    {
                        return (-1);
                    }

                    if (pVldList.rgVLDInfo[i].bGaldaLorDisk)
                    {
                        return pVldList.rgVLDInfo[i].nQTreeID;
                    }
                    else
                    {
                        // ignore Software disk
                        return (-1);
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Marks a storage group invalid for SnapVault when any of its databases has qtree -1,
        /// shares a qtree with a database of another group, shares a qtree with another database of
        /// its own group on a different LUN, or sits in any group's log or SIF qtree, or when its
        /// log qtree holds any group's database. A group with bBad_DBs is invalid outright, and a
        /// shared qtree marks both groups. Example: group A and group B each with a database on
        /// qtree 5 are both flagged. Always returns 0.
        /// </summary>
        public int SetExchangeStructInvalidForSnapVaultFlag(SmeExchangeInfo pExInfo)
        {
            // default to false
            for (int i = 0; i < pExInfo.cSG; i++)
            {
                // Every flag is reset first, because the loops below only set flags to true and
                // can mark an inner group before its own turn as the outer one.
                pExInfo.rgSG[i].bInvalidForSnapVault = false;
            }

            for (int sgCountOuter = 0; sgCountOuter < pExInfo.cSG; sgCountOuter ++)
            {
                // The inner loop covers every group, the outer one included, so the log and SIF
                // checks also compare a database with its own group's log and SIF qtrees.
                if (!pExInfo.rgSG[sgCountOuter].bBad_DBs)
                {
                    for (int sgCountInner = 0; sgCountInner < pExInfo.cSG; sgCountInner ++)
                    {
                        for (int dbCountOuter = 0; dbCountOuter < pExInfo.rgSG[sgCountOuter].cDatabase; dbCountOuter ++)
                        {
                            for (int dbCountInner = 0; dbCountInner < pExInfo.rgSG[sgCountInner].cDatabase; dbCountInner++)
                            {
                                // disk type: software
                                if (pExInfo.rgSG[sgCountOuter].rgDatabase[dbCountOuter].nQTree == -1)
                                {
                                    pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault = true;
                                    break;
                                }
                                    
                                if (sgCountOuter != sgCountInner)
                                {
                                    if (pExInfo.rgSG[sgCountOuter].rgDatabase[dbCountOuter].nQTree ==
                                        pExInfo.rgSG[sgCountInner].rgDatabase[dbCountInner].nQTree)
                                    {
                                            // same qtree
                                            pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault = true;
                                            pExInfo.rgSG[sgCountInner].bInvalidForSnapVault = true;
                                            break;
                                    }
                                }
                                else
                                {
                                    // Within one group, two databases may share a qtree only if
                                    // they also share a LUN: databases on qtree 3 with LUNs 1 and
                                    // 2 flag the group, two on qtree 3 and LUN 1 do not.
                                    if (pExInfo.rgSG[sgCountOuter].rgDatabase[dbCountOuter].nQTree ==
                                        pExInfo.rgSG[sgCountInner].rgDatabase[dbCountInner].nQTree &&
                                        dbCountInner != dbCountOuter &&
                                        pExInfo.rgSG[sgCountOuter].rgDatabase[dbCountOuter].nLUN != 
                                        pExInfo.rgSG[sgCountInner].rgDatabase[dbCountInner].nLUN)
                                    {
                                            // same qtree
                                            pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault = true;
                                            pExInfo.rgSG[sgCountInner].bInvalidForSnapVault = true;
                                            break;
                                    }
                                }

                            }

                            // Each break leaves only the innermost loop, so these repeated checks
                            // carry the outer group's invalid state upward and stop further
                            // comparison for it.
                            if (pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault)
                            {
                                break;
                            }

                            // database mustn't be in log qtree
                            if (pExInfo.rgSG[sgCountOuter].rgDatabase[dbCountOuter].nQTree == pExInfo.rgSG[sgCountInner].nLogQTree)
                            {
                                pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault = true;
                                break;
                            }

                            // database mustn't be in SIF qtree
                            if (pExInfo.rgSG[sgCountOuter].rgDatabase[dbCountOuter].nQTree == pExInfo.rgSG[sgCountInner].nSIFQTree)
                            {
                                pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault = true;
                                break;
                            }
                        
                        }

                        if (pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault)
                        {
                            break;
                        }

                        // When the inner index equals the outer one this also compares against the
                        // group's own databases, so a database placed on its own group's log qtree
                        // is caught here too.
                        for (int dbCountInner = 0; dbCountInner < pExInfo.rgSG[sgCountInner].cDatabase; dbCountInner++)
                        {
                            // log qtree mustn't be in any other database qtree
                            if (pExInfo.rgSG[sgCountOuter].nLogQTree == pExInfo.rgSG[sgCountInner].rgDatabase[dbCountInner].nQTree)
                            {
                                pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault = true;
                                pExInfo.rgSG[sgCountInner].bInvalidForSnapVault = true;
                                break;
                            }
                        }

                        if (pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault)
                        {
                            break;
                        }

                    }
                }
                else
                {
                    // A group with bBad_DBs skips all qtree checks and is invalid directly.
                    pExInfo.rgSG[sgCountOuter].bInvalidForSnapVault = true;
                }
            }

            return 0;
        }
        
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only when disposing is true, that is on an explicit
            // Dispose call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzConfigDataSetPolicy));
            this.labelPolicySelection = new System.Windows.Forms.Label();
            this.comboBoxPolicy = new System.Windows.Forms.ComboBox();
            this.labelPolicyDesc = new System.Windows.Forms.Label();
            this.labelHourlyText = new System.Windows.Forms.Label();
            this.labelDailyText = new System.Windows.Forms.Label();
            this.labelWeeklyText = new System.Windows.Forms.Label();
            this.labelMonthlyText = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelMonthly = new System.Windows.Forms.Label();
            this.labelWeekly = new System.Windows.Forms.Label();
            this.labelDaily = new System.Windows.Forms.Label();
            this.labelHourly = new System.Windows.Forms.Label();
            this.labelRetentionDesc = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelBackup = new System.Windows.Forms.Label();
            this.labelPrimaryData = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPolicySelection
            // 
            resources.ApplyResources(this.labelPolicySelection, "labelPolicySelection");
            this.labelPolicySelection.Name = "labelPolicySelection";
            // 
            // comboBoxPolicy
            // 
            this.comboBoxPolicy.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPolicy, "comboBoxPolicy");
            this.comboBoxPolicy.Name = "comboBoxPolicy";
            this.comboBoxPolicy.SelectedIndexChanged += new System.EventHandler(this.comboBoxPolicy_SelectedIndexChanged);
            // 
            // labelPolicyDesc
            // 
            resources.ApplyResources(this.labelPolicyDesc, "labelPolicyDesc");
            this.labelPolicyDesc.Name = "labelPolicyDesc";
            // 
            // labelHourlyText
            // 
            resources.ApplyResources(this.labelHourlyText, "labelHourlyText");
            this.labelHourlyText.Name = "labelHourlyText";
            // 
            // labelDailyText
            // 
            resources.ApplyResources(this.labelDailyText, "labelDailyText");
            this.labelDailyText.Name = "labelDailyText";
            // 
            // labelWeeklyText
            // 
            resources.ApplyResources(this.labelWeeklyText, "labelWeeklyText");
            this.labelWeeklyText.Name = "labelWeeklyText";
            // 
            // labelMonthlyText
            // 
            resources.ApplyResources(this.labelMonthlyText, "labelMonthlyText");
            this.labelMonthlyText.Name = "labelMonthlyText";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelMonthly);
            this.groupBox1.Controls.Add(this.labelWeekly);
            this.groupBox1.Controls.Add(this.labelDaily);
            this.groupBox1.Controls.Add(this.labelHourly);
            this.groupBox1.Controls.Add(this.labelRetentionDesc);
            this.groupBox1.Controls.Add(this.labelHourlyText);
            this.groupBox1.Controls.Add(this.labelDailyText);
            this.groupBox1.Controls.Add(this.labelWeeklyText);
            this.groupBox1.Controls.Add(this.labelMonthlyText);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // labelMonthly
            // 
            resources.ApplyResources(this.labelMonthly, "labelMonthly");
            this.labelMonthly.Name = "labelMonthly";
            // 
            // labelWeekly
            // 
            resources.ApplyResources(this.labelWeekly, "labelWeekly");
            this.labelWeekly.Name = "labelWeekly";
            // 
            // labelDaily
            // 
            resources.ApplyResources(this.labelDaily, "labelDaily");
            this.labelDaily.Name = "labelDaily";
            // 
            // labelHourly
            // 
            resources.ApplyResources(this.labelHourly, "labelHourly");
            this.labelHourly.Name = "labelHourly";
            // 
            // labelRetentionDesc
            // 
            resources.ApplyResources(this.labelRetentionDesc, "labelRetentionDesc");
            this.labelRetentionDesc.Name = "labelRetentionDesc";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelBackup);
            this.groupBox2.Controls.Add(this.labelPrimaryData);
            this.groupBox2.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // labelBackup
            // 
            resources.ApplyResources(this.labelBackup, "labelBackup");
            this.labelBackup.Name = "labelBackup";
            // 
            // labelPrimaryData
            // 
            resources.ApplyResources(this.labelPrimaryData, "labelPrimaryData");
            this.labelPrimaryData.Name = "labelPrimaryData";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // labelInfo
            // 
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.Name = "labelInfo";
            // 
            // SMEWzConfigDataSetPolicy
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labelPolicyDesc);
            this.Controls.Add(this.comboBoxPolicy);
            this.Controls.Add(this.labelPolicySelection);
            this.Name = "SMEWzConfigDataSetPolicy";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
       
        #endregion

        /// <summary>
        /// Controls created by InitializeComponent and added to the page or to its group boxes.
        /// </summary>
        private Label labelPolicySelection;
        /// <summary>
        /// Holds policy names only, as strings; ProcessData reads SelectedItem back with a string
        /// cast.
        /// </summary>
        private ComboBox comboBoxPolicy;
        private Label labelPolicyDesc;
        /// <summary>
        /// Hidden together with the policy description when IsDataSetPossible reports false.
        /// </summary>
        private PictureBox pictureBox1;
        private Label labelHourlyText;
        private Label labelDailyText;
        private Label labelWeeklyText;
        private Label labelMonthlyText;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label labelInfo;
        private Label labelRetentionDesc;
        /// <summary>
        /// labelHourly, labelDaily, labelWeekly and labelMonthly receive the converted retention
        /// durations; the labels ending in Text get their captions only from resources.
        /// </summary>
        private Label labelHourly;
        private Label labelMonthly;
        private Label labelWeekly;
        private Label labelDaily;
        private Label labelBackup;
        private Label labelPrimaryData;
    }
}
