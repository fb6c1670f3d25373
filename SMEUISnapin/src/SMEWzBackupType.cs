/*
 * Offers a choice between full and copy-only backup inside the backup wizard, then moves the
 * wizard on. Initialize takes the SMEBackupWz host and copies its provider and agent. ActionNext
 * runs the primary copy-backup check, hides the current panel, and adds either the secondary copy
 * options page or the management group page after this one. ActionBack returns to the previous
 * page. Navigation reads the SMWzPageMetadata kept in Tag, so the constructor must run first.
 * Initialize must run before ActionNext and ActionBack, because both dereference m_smWz and
 * m_Wizard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SMUIBaseLib;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Wizard page for choosing a full or copy-only backup. Next is refused until the primary
    /// copy-backup check passes, then goes on to the secondary copy options page or the management
    /// group page.
    /// </summary>
    public class SMEWzBackupType : UserControl, ISMWizardPage
    {
        /// <summary>
        /// Set by Initialize or by WzBase. ActionNext and ActionBack both navigate through it, so
        /// it must be set before either runs.
        /// </summary>
        protected SMWizBase m_smWz;
        /// <summary>
        /// The same object as m_smWz, cast to SMEBackupWz. ActionNext reads the secondary options
        /// page and the management group page from it.
        /// </summary>
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;
        public SMEBkUpTreeProvider m_Provider;
        public SMEWzRstBkupData m_pageData = new SMEWzRstBkupData();
        /// <summary>
        /// Passed by ref to the primary copy-backup check, which may change it. Because it is a
        /// field, its value carries over between Next attempts on this page.
        /// </summary>
        public bool m_bPrimaryCopyBackupWarned = false;

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.TableLayoutPanel tableRst;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.GroupBox groupBoxBackupType;
        private System.Windows.Forms.Label labelFullBackupDesc;
        private System.Windows.Forms.Label labelCopyBackupDesc;
        public System.Windows.Forms.RadioButton rdbtnFullBackupType;
        public System.Windows.Forms.RadioButton rdbtnCopyBackupType;

        public SMEWzBackupType()
        {
            SMEStrings.StringTable.InitializeCulture(null);

            InitializeComponent();

            // ActionNext, ActionBack and IsNextSet read this metadata back from Tag, so Tag must
            // keep it.
            SMWzPageMetadata m = new SMWzPageMetadata(this);
            this.Tag = m;
        }

        public SMEWzRstBkupData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        #region ISMWizardPage Members

        /// <summary>
        /// Does nothing, so coming back to the page keeps the user's radio selection. Only
        /// Initialize resets it to full backup.
        /// </summary>
        public void OnActivatePage()
        {
        }

        public SMWizBase WzBase
        {
            get
            {
                return m_smWz;
            }
            set
            {
                m_smWz = value;
            }
        }

        public string NavigationID
        {
            get
            {
                // This and PageTitle are looked up in the string table on every read rather than
                // cached.
                return SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPTYPE_4120");
            }
        }

        public string PageTitle
        {
            get
            {
                return SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPTYPE_4121"); ;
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

        public void Initialize(SMWizBase smWz)
        {
            this.m_smWz = smWz;
            this.m_Wizard = this.m_smWz as SMEBackupWz;
            // smWz must be an SMEBackupWz. Any other type makes the cast yield null, and this line
            // throws.
            m_Provider = m_Wizard.m_Provider;
            this.m_Agent = m_Wizard.m_Agent;

            // Full backup is preselected every time the page is initialized.
            rdbtnFullBackupType.Checked = true;
        }

        public bool ValidatePageSettings()
        {
            // A false result keeps the wizard on this page, and ActionNext returns without moving
            // on.
            if (!SMEBkCopyRemote.IsContinueOnPrimaryCopyBackup(ref this.m_bPrimaryCopyBackupWarned, this.rdbtnCopyBackupType, this))
            {
                return false;
            }

            return true;
        }

        public void ActionNext()
        {
            try
            {
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // If Tag holds anything other than SMWzPageMetadata, m is null and hiding the
                // panel below throws. The catch then reports the error.
                SMWzPageMetadata m = this.Tag as SMWzPageMetadata;

                if (!this.ValidatePageSettings())
                {
                    return;
                }

                // The route depends on whether the copy-backup checkbox on the secondary options
                // page is Enabled, not on whether it is checked.
                bool bIsSecondary = false;
                // If the secondary options page or its checkbox is null, this throws and the catch
                // reports it.
                if (m_Wizard.ctlBkCopySecondaryOpt.chkboxCopyBackup.Enabled)
                {
                    bIsSecondary = true;
                }

                // The current panel is hidden in both branches before the next page is added.
                m.m_panelCurrent.Visible = false;
                if (bIsSecondary)
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctlBkCopySecondaryOpt);
                }
                else
                {
                    m_smWz.AddtoWizard(this, m_Wizard.ctlBkMgmtGroup);
                }
            }
            catch (System.Exception exception)
            {
                // The error is reported and the wizard stays on this page.
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1845") + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_542") + exception.Message, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            finally
            {
                // This runs on every exit, including the early return after failed validation, so
                // the wait cursor is always reset.
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        public void ActionBack()
        {
            // Unlike ActionNext, there is no try block here, so a missing Tag or an unset m_smWz
            // throws to the caller.
            SMWzPageMetadata m = this.Tag as SMWzPageMetadata;
            m.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(m.m_wzPrev, true);
        }

        /// <summary>
        /// Returns true with no check of its own, and ActionFinish does the same.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        private bool IsNextSet
        {
            get
            {
                // True only when Tag holds page metadata whose m_wzNext is set. A missing Tag
                // gives false instead of throwing.
                SMWzPageMetadata m = this.Tag as SMWzPageMetadata;

                if (m == null)
                {
                    return false;
                }
                if (m.m_wzNext == null)
                {
                    return false;
                }

                return true;
            }
        }

        public void ActionHelp()
        {
            // Opens a fixed topic page under SME_ONLINEHELP_URL.
            Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL, @"GUID-BAF6D428-DFBA-4779-9AC3-1099735E738D.html");
        }

        private void tableRst_Paint(object sender, PaintEventArgs e)
        {

        }

        public void InitializeControl()
        {

        }

        #endregion

        /// <summary>
        /// The container is disposed only on an explicit dispose and only if one was created. Base
        /// disposal runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the control tree with layout suspended, taking text and positions from the
        /// resources. tableRst holds panel1 in row 0 and panel2 in row 1. Both radio buttons sit in
        /// groupBoxBackupType, so checking one unchecks the other.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzBackupType));
            this.tableRst = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBoxBackupType = new System.Windows.Forms.GroupBox();
            this.labelFullBackupDesc = new System.Windows.Forms.Label();
            this.labelCopyBackupDesc = new System.Windows.Forms.Label();
            this.rdbtnFullBackupType = new System.Windows.Forms.RadioButton();
            this.rdbtnCopyBackupType = new System.Windows.Forms.RadioButton();
            this.labelWarning = new System.Windows.Forms.Label();
            this.tableRst.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBoxBackupType.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableRst
            // 
            resources.ApplyResources(this.tableRst, "tableRst");
            this.tableRst.Controls.Add(this.panel1, 0, 0);
            this.tableRst.Controls.Add(this.panel2, 0, 1);
            this.tableRst.Name = "tableRst";
            this.tableRst.Paint += new System.Windows.Forms.PaintEventHandler(this.tableRst_Paint);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBoxBackupType);
            this.panel2.Controls.Add(this.labelWarning);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // groupBoxBackupType
            // 
            this.groupBoxBackupType.Controls.Add(this.labelFullBackupDesc);
            this.groupBoxBackupType.Controls.Add(this.labelCopyBackupDesc);
            this.groupBoxBackupType.Controls.Add(this.rdbtnFullBackupType);
            this.groupBoxBackupType.Controls.Add(this.rdbtnCopyBackupType);
            resources.ApplyResources(this.groupBoxBackupType, "groupBoxBackupType");
            this.groupBoxBackupType.Name = "groupBoxBackupType";
            this.groupBoxBackupType.TabStop = false;
            // 
            // labelFullBackupDesc
            // 
            resources.ApplyResources(this.labelFullBackupDesc, "labelFullBackupDesc");
            this.labelFullBackupDesc.Name = "labelFullBackupDesc";
            // 
            // labelCopyBackupDesc
            // 
            resources.ApplyResources(this.labelCopyBackupDesc, "labelCopyBackupDesc");
            this.labelCopyBackupDesc.Name = "labelCopyBackupDesc";
            // 
            // rdbtnFullBackupType
            // 
            resources.ApplyResources(this.rdbtnFullBackupType, "rdbtnFullBackupType");
            this.rdbtnFullBackupType.Name = "rdbtnFullBackupType";
            this.rdbtnFullBackupType.TabStop = true;
            this.rdbtnFullBackupType.UseVisualStyleBackColor = true;
            // 
            // rdbtnCopyBackupType
            // 
            resources.ApplyResources(this.rdbtnCopyBackupType, "rdbtnCopyBackupType");
            this.rdbtnCopyBackupType.Name = "rdbtnCopyBackupType";
            this.rdbtnCopyBackupType.TabStop = true;
            this.rdbtnCopyBackupType.UseVisualStyleBackColor = true;
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // SMEWzBackupType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableRst);
            this.Name = "SMEWzBackupType";
            this.tableRst.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBoxBackupType.ResumeLayout(false);
            this.groupBoxBackupType.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
