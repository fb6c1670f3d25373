/*
 * A wizard page that lists storage volumes in a grid, each with a drop-down of its mirror
 * relationships, and hands the chosen mirrors to the hosting wizard. LoadMirrorInfo asks the
 * wizard's agent for mirror details of each volume in the layout and builds one row per volume.
 * The three grid handlers keep the status, lag and state cells in step with the drop-down choice.
 * ActionNext checks that every row has a choice, stores the list in the wizard's drMirrors,
 * derives DR LUNs from the layout and moves on. m_Wizard is set only by Initialize and is
 * dereferenced by LoadMirrorInfo and ActionNext, while the page metadata kept in Tag drives
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SMUIBaseLib;
using SMEStrings;
using SMBCUILib;
using SMBCInterfaces;

namespace PriveNex
{
    public class SMEWzBcPlanDRMirrors : UserControl, ISMWizardPageEx
    {
        #region Designer

        private IContainer components;
        public TableLayoutPanel tableLayoutPanel1;
        public Panel panel1;
        public Panel panel2;
        public Label label1;
        public SMMChooseMirror smMirrors;

        /// <summary>
        /// Designer components are released only on an explicit Dispose call (disposing true), not
        /// from a finalizer.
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
        /// Builds a two-row table: row 0 holds panel2 with the label, and row 1 holds panel1 with
        /// the mirror chooser. Sizes, text and docking come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SMEWzBcPlanDRMirrors));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.smMirrors = new SMMChooseMirror();
            this.panel2 = new Panel();
            this.label1 = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.smMirrors);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // smMirrors
            // 
            resources.ApplyResources(this.smMirrors, "smMirrors");
            this.smMirrors.Name = "smMirrors";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // SMEWzBcPlanDRMirrors
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SMEWzBcPlanDRMirrors";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        public SMEWzBcPlanDRMirrors()
        {
            StringTable.InitializeCulture(null);
            InitializeComponent();

            // The metadata lives in Tag so that ActionNext, ActionBack and IsNextSet can read the
            // previous page, the next page and the current panel back from it.
            SMWzPageMetadata metadata = new SMWzPageMetadata(this);
            this.Tag = metadata;
            // These three handlers form one chain. A click on column 1 opens the drop-down, the
            // dirty-state handler commits the pick at once, and the commit raises
            // CellValueChanged, which refreshes the other columns.
            smMirrors.gridBcMirrors.CellClick += new DataGridViewCellEventHandler(gridBcMirrors_CellClick);
            smMirrors.gridBcMirrors.CurrentCellDirtyStateChanged += new EventHandler(gridBcMirrors_CurrentCellDirtyStateChanged);
            smMirrors.gridBcMirrors.CellValueChanged += new DataGridViewCellEventHandler(gridBcMirrors_CellValueChanged);
        }

        /// <summary>
        /// Only column 1 (the mirror drop-down) is handled, and it writes the three cells to its
        /// right. For example, a change in column 1 sets column 2 to the status, column 3 to the
        /// lag and column 4 to the state. Any exception is caught and dropped without a message.
        /// </summary>
        void gridBcMirrors_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex != 1)
                {
                    return;
                }

                // RowIndex is -1 for the header row, and that row has no cells to update.
                if (e.RowIndex >= 0)
                {
                    SmComboUIItem item = smMirrors.gridBcMirrors.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as SmComboUIItem;
                    if (item != null && item.mirrorInfo != null)
                    {
                        DataGridViewRow row = smMirrors.gridBcMirrors.Rows[e.RowIndex];
                        row.Cells[e.ColumnIndex + 1].Value = SMMirrorStatusHelper.GetStatus(item.mirrorInfo.eSnapMirrorStatus);
                        row.Cells[e.ColumnIndex + 2].Value = SMMirrorStatusHelper.GetLag(item.mirrorInfo.nLag);
                        row.Cells[e.ColumnIndex + 3].Value = SMMirrorStatusHelper.GetState(item.mirrorInfo.eSnapMirrorState);
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Committing on the dirty-state change makes a drop-down pick take effect immediately
        /// instead of when the cell loses focus. Without it CellValueChanged would fire late and
        /// the status columns would lag behind the choice.
        /// </summary>
        void gridBcMirrors_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                smMirrors.gridBcMirrors.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_378")+ StringTable.GetString("SMBCSNAPIN_DETAILS_294") +
                     SMBCMsgHandler.FormatEx(ex),SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// A single click on the mirror column switches to cell selection, starts editing and opens
        /// the list, so the user does not need extra clicks. The selection mode is not restored
        /// here.
        /// </summary>
        void gridBcMirrors_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 1)
                {
                    smMirrors.gridBcMirrors.SelectionMode = DataGridViewSelectionMode.CellSelect;
                    smMirrors.gridBcMirrors.BeginEdit(true);
                    object ctl = smMirrors.gridBcMirrors.EditingControl;
                    // BeginEdit may not produce an editing control, or may produce one that is not
                    // a combo box, and in either case there is nothing to drop down.
                    if (ctl == null)
                    {
                        return;
                    }
                    DataGridViewComboBoxEditingControl ctlCombo = ctl as DataGridViewComboBoxEditingControl;
                    if (ctlCombo == null)
                    {
                        return;
                    }
                    ctlCombo.DroppedDown = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_379")+ StringTable.GetString("SMBCSNAPIN_DETAILS_294") +
                SMBCMsgHandler.FormatEx(ex), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #region "Data Members"
        //
        // These public variables will be accessed by other controls/forms
        //
        public List<SMVolumeSnapMirrorInfo> volMirrorInfo = new List<SMVolumeSnapMirrorInfo>(); 
        /// <summary>
        /// Host wizard, used for page navigation in ActionNext and ActionBack.
        /// </summary>
        protected SMWizBaseEx m_smWz;
        /// <summary>
        /// The same host object, cast to the plan wizard type; it gives access to the agents, the
        /// layout and the DR results.
        /// </summary>
        public SMEBcPlanWz m_Wizard;

        /// <summary>
        /// Accessor for the wizard base
        /// </summary>
        public SMWizBaseEx WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value;}
        }

        #endregion

        #region ISMWizardPage Implementation

        /// <summary>
        /// Get the page title for display in the left window (ref wizard standards)
        /// </summary>
        public string PageTitle
        {
            get { return StringTable.GetString("SMBCSNAPIN_BUSINESSCONTIN_193"); }
        }

        public void OnActivatePage()
        {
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
        /// Initialize the page
        /// </summary>
        /// <param name="smWz">Handle to the wizard base that hosts these pages</param>
        public void Initialize(SMUIBaseLib.SMWizBaseEx smWz)
        {  
            //Squirrel away pointers to stuff here
            m_smWz = smWz;
            // The cast yields null when the host is not an SMEBcPlanWz.
            m_Wizard = smWz as SMEBcPlanWz;            
        }

        /// <summary>
        /// Collects the selected mirror from column 1 of every row, in row order. Rows with no
        /// choice, or whose item has no mirrorInfo, are skipped, so the list can be shorter than
        /// the row count, and an empty grid gives an empty list.
        /// </summary>
        public List<SMSnapMirror> GetDisasterRecoveryMirrors()
        {
            List<SMSnapMirror> list = new List<SMSnapMirror>();
            foreach (DataGridViewRow row in smMirrors.gridBcMirrors.Rows)
            {
                SmComboUIItem item = row.Cells[1].Value as SmComboUIItem;
                if (item != null && item.mirrorInfo != null)
                {
                    list.Add(item.mirrorInfo);
                }
            }

            return list;
        }

        /// <summary>
        /// Rows are appended to whatever the grid already holds. A null layout, or a layout with no
        /// volume list, stops the load with a warning.
        /// </summary>
        public void LoadMirrorInfo(SMExchangeStorageLayOut exLayout)
        {
            try
            {
                if (exLayout == null || exLayout.listWAFLVolumes == null)
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ERRORTHEEXCHAN_194"), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);                    
                    return;
                }
                List<string> WAFLdests = exLayout.GetExVolumes();                
                // The server agent is used in preference to the plain agent. If neither is
                // present, an error is shown and the count check below decides whether to
                // continue.
                if (m_Wizard.agentExSvr != null)
                {
                    // The out argument replaces volMirrorInfo with the agent's result for the
                    // listed volumes.
                    m_Wizard.agentExSvr.iBCRepl.GetSnapMirrorInfoforVolumes(WAFLdests, out volMirrorInfo);
                }
                else if (m_Wizard.agent != null)
                {
                    m_Wizard.agent.iBCRepl.GetSnapMirrorInfoforVolumes(WAFLdests, out volMirrorInfo);
                }
                else
                {
                    MessageBox.Show (StringTable.GetString("SMBCSNAPIN_FAILEDTORETRIE_318"),SMEBCConstants._title, 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                if (volMirrorInfo == null || volMirrorInfo.Count <= 0)
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTORETRIE_318"), SMEBCConstants._title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    
                    return;
                }

                // Each volume gets one row: column 0 holds its name and column 1 a drop-down of
                // its mirrors. Columns 2 to 4 are added only when a mirror ends up selected.
                foreach (SMVolumeSnapMirrorInfo mirrorInfo in volMirrorInfo)
                {
                    SMExObjectType eType = exLayout.GetVolumeType(mirrorInfo.strWaflVolume);
                    DataGridViewTextBoxCell txtVol = new DataGridViewTextBoxCell();
                    txtVol.Value = mirrorInfo.strWaflVolume;

                    DataGridViewComboBoxCell cmSnapMirror = new DataGridViewComboBoxCell();
                    cmSnapMirror.DisplayMember = "DisplayMember";
                    cmSnapMirror.ValueMember = "ValueMember";
                    if (mirrorInfo.lunMirrorInfo != null)
                    {
                        foreach (SMSnapMirror mirror in mirrorInfo.lunMirrorInfo)
                        {
                            // Each mirror is stamped with the Exchange object type of the volume
                            // it belongs to.
                            mirror.eExObjectType = eType;
                            SmComboUIItem item = new SmComboUIItem(mirror);
                            cmSnapMirror.Items.Add(item);                                                             
                            //Set style of drop down 
                            cmSnapMirror.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;                                         
                            // Value is overwritten on each pass, so the last mirror listed ends up
                            // preselected. For example, with mirrors A, B and C, C is shown.
                            cmSnapMirror.Value = item;
                        }
                    }
                   
                    DataGridViewRow row = new DataGridViewRow();
                    row.Cells.Add(txtVol);
                    row.Cells.Add(cmSnapMirror);

                    // When lunMirrorInfo is null or empty, Value stays null and the row gets only
                    // two cells. ActionNext will then report that volume.
                    SmComboUIItem uiItem = cmSnapMirror.Value as SmComboUIItem;
                    if (uiItem != null && uiItem.mirrorInfo != null)
                    {                        
                        DataGridViewTextBoxCell txtStatus = new DataGridViewTextBoxCell();
                        txtStatus.Value = SMMirrorStatusHelper.GetStatus(uiItem.mirrorInfo.eSnapMirrorStatus);

                        DataGridViewTextBoxCell txtLag = new DataGridViewTextBoxCell();
                        txtLag.Value = SMMirrorStatusHelper.GetLag(uiItem.mirrorInfo.nLag);
                        
                        DataGridViewTextBoxCell txtState = new DataGridViewTextBoxCell();
                        txtState.Value = SMMirrorStatusHelper.GetState(uiItem.mirrorInfo.eSnapMirrorState);
                   
                        row.Cells.Add(txtStatus);
                        row.Cells.Add(txtLag);
                        row.Cells.Add(txtState);
                    }
                    // The row keeps the volume's full mirror info in its Tag.
                    row.Tag = mirrorInfo;
                    smMirrors.gridBcMirrors.Rows.Add(row);
                }

            }
            catch (Exception ex)
            {
                SMEBCExceptionHandler.ProcessExceptionEx(ex, StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_308"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }           
        }

        public void ActionNext()
        {            
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                List<string> invalidVolumes = new List<string>();

                //verify all volumes have a mirror selected
                foreach (DataGridViewRow row in smMirrors.gridBcMirrors.Rows)
                {
                    // A row without a selected item is reported by its volume name from column 0.
                    SmComboUIItem item = row.Cells[1].Value as SmComboUIItem;
                    if (item == null)
                    {
                        invalidVolumes.Add(row.Cells[0].Value as string);
                    }
                }
                
                if (invalidVolumes.Count > 0)
                {
                    string msg = StringTable.GetString("SMBCSNAPIN_THEFOLLOWINGEX_380");
                    foreach (string volName in invalidVolumes)
                    {
                        // Each name is added in brackets on its own line. For example, volumes v1
                        // and v2 give "[v1]\n[v2]\n" after the header text.
                        msg += "[" + volName + "]\n";
                    }                    

                    MessageBox.Show(msg, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The list can still be empty if every selected item lacks mirrorInfo, because the
                // check above only tests for an item.
                m_Wizard.drMirrors.listMirrors = GetDisasterRecoveryMirrors();
                if (m_Wizard.drMirrors == null ||
                    m_Wizard.drMirrors.listMirrors == null || m_Wizard.drMirrors.listMirrors.Count <= 0)
                {
                    MessageBox.Show(StringTable.GetString("SMBCSNAPIN_FAILEDTOINITIA_196") + 
                                    StringTable.GetString("SMBCSNAPIN_LISTOFSNAPMIRR_195"),SMEBCConstants._title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The DR LUNs are worked out from the Exchange layout and the mirrors just chosen.
                m_Wizard.drLuns = m_Wizard.exLayout.GetExDRLuns(m_Wizard.drMirrors);

                SMWzPageMetadata meta = this.Tag as SMWzPageMetadata;
                // If the next page is already linked, it is simply shown. Otherwise, on the first
                // pass, the host initiators page is filled and then added after this page.
                if (meta.m_wzNext != null)
                {
                    //Hide the current panel                
                    meta.m_panelCurrent.Visible = false;

                    //Show the next wizard page
                    m_smWz.ShowWizardPage(meta.m_wzNext);
                }
                else
                {
                    //Hide the current panel                
                    meta.m_panelCurrent.Visible = false;

                    // Initialize host initiators wizard page
                    m_Wizard.ctlSelInit.InitializeHostInitiatorsInfo();

                    //Dynamically Add the next page
                    m_smWz.AddtoWizard(this, m_Wizard.ctlSelInit);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURRE_179") + 
                            StringTable.GetString("SMBCSNAPIN_DETAILS_137")+ SMBCMsgHandler.FormatEx(ex),SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // Resetting the cursor in finally covers the early returns and the error path as
                // well.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Going back runs no validation and keeps the current grid choices. The metadata in Tag is
        /// expected to be present.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata meta = this.Tag as SMWzPageMetadata;                       
            //Hide the current panel                
            meta.m_panelCurrent.Visible = false;
                        
            m_smWz.ShowWizardPage(meta.m_wzPrev,true);
        }

        public bool ActionCancel()
        {
            //Continue with cancel
            return true;
        }

        public bool ActionFinish()
        {
            //Continue with finish
            return true;
        }

        /// <summary>
        /// If the NEXT logic is set up via AddtoWizard, then this will be true
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata meta = this.Tag as SMWzPageMetadata;
                if (meta == null)
                {
                    return false;
                }

                if (meta.m_wzNext == null)
                {
                    return false;
                }

                return true;
            }
        }

        public void ActionHelp()
        {
            // Opens this page's topic in the product's compiled help file.
            Help.ShowHelp(this, "SnapManager.chm",
                "GUID-141E8E86-AB9F-4585-87C2-69D1AC4EA0FE.html");
        }

        #endregion      
    }
}
