/*
 * Shows the wizard page where one of four backup management groups is chosen with radio buttons,
 * and moves the wizard forward or back. The wizard calls Initialize, which links the page to the
 * shared SMEBackupWz and its agent. The Action methods then use that link and the SMWzPageMetadata
 * kept in Tag. Next always leads to the naming page. Back returns to the page recorded as previous
 * in the metadata.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;
using SMUIBaseLib;

namespace SMEUISnapin
{
    /// <summary>
    /// Backup wizard: the backup management group.
    /// </summary>
    public class SMEWzBackupMgmtGroup : UserControl, ISMWizardPage
    {
        protected SMWizBase m_smWz;
        /// <summary>
        /// Null when Initialize received a wizard that is not an SMEBackupWz; NextPage then throws,
        /// and ActionNext reports that as an error message.
        /// </summary>
        public SMEBackupWz m_Wizard;
        public SMEAgent m_Agent;

        /// <summary>
        /// The four radio buttons share this control as parent, so Windows Forms lets only one of
        /// them be checked at a time.
        /// </summary>
        public Label labelGroup;
        public RadioButton radioStandard;
        public RadioButton radioDaily;
        public RadioButton radioWeekly;
        public RadioButton radioAll;

        public SMEWzBackupMgmtGroup()
        {
            InitializeComponent();
            // The Action methods cast Tag back to SMWzPageMetadata, so Tag must keep this object
            // for navigation to work.
            this.Tag = new SMWzPageMetadata(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelGroup = new Label();
            this.labelGroup.Location = new Point(16, 16);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Size = new Size(420, 24);
            this.labelGroup.Text = "Backup management group:";
            this.radioStandard = new RadioButton();
            this.radioStandard.Location = new Point(16, 48);
            this.radioStandard.Name = "radioStandard";
            this.radioStandard.Size = new Size(420, 24);
            this.radioStandard.Text = "Standard";
            this.radioDaily = new RadioButton();
            this.radioDaily.Location = new Point(16, 80);
            this.radioDaily.Name = "radioDaily";
            this.radioDaily.Size = new Size(420, 24);
            this.radioDaily.Text = "Daily";
            this.radioWeekly = new RadioButton();
            this.radioWeekly.Location = new Point(16, 112);
            this.radioWeekly.Name = "radioWeekly";
            this.radioWeekly.Size = new Size(420, 24);
            this.radioWeekly.Text = "Weekly";
            this.radioAll = new RadioButton();
            this.radioAll.Location = new Point(16, 144);
            this.radioAll.Name = "radioAll";
            this.radioAll.Size = new Size(420, 24);
            this.radioAll.Text = "All";
            this.Controls.Add(this.labelGroup);
            this.Controls.Add(this.radioStandard);
            this.Controls.Add(this.radioDaily);
            this.Controls.Add(this.radioWeekly);
            this.Controls.Add(this.radioAll);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEWzBackupMgmtGroup";
            this.Size = new Size(480, 360);
            this.ResumeLayout(false);
        }

        public SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        /// <summary>
        /// Must run before any Action method, because they all read m_smWz or m_Wizard.
        /// </summary>
        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            m_Wizard = smWz as SMEBackupWz;
            if (m_Wizard != null)
            {
                m_Agent = m_Wizard.m_Agent;
            }
        }

        public string PageTitle
        {
            get { return StringTable.GetString("SMEUISNAPIN_MANAGEMENTGROU_195"); }
        }

        public string NavigationID
        {
            get { return StringTable.GetString("SMEUISNAPIN_MANAGEMENTGROU_195"); }
        }

        /// <summary>
        /// Back, Next and Cancel are offered; Help and Finish are not, since this page never ends
        /// the wizard.
        /// </summary>
        public bool ShowBack { get { return true; } }
        public bool ShowNext { get { return true; } }
        public bool ShowCancel { get { return true; } }
        public bool ShowHelp { get { return false; } }
        public bool ShowFinish { get { return false; } }

        /// <summary>
        /// Sets no default, so the page can be left with no group chosen.
        /// </summary>
        public void OnActivatePage()
        {
        }

        /// <summary>
        /// A null next page leaves this page showing; otherwise this page is hidden and the next
        /// one is handed to the wizard. Any exception is shown to the user rather than passed on.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                Control ctlNext = NextPage();
                if (ctlNext == null)
                {
                    return;
                }
                SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
                pageData.m_panelCurrent.Visible = false;
                m_smWz.AddtoWizard(this, ctlNext);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1903") + ex.Message,
                    StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The page that follows this one.
        /// </summary>
        private Control NextPage()
        {
            return m_Wizard.ctlBkNaming;
        }

        /// <summary>
        /// Not wrapped in a try, unlike ActionNext, so errors here reach the caller.
        /// </summary>
        public void ActionBack()
        {
            SMWzPageMetadata pageData = this.Tag as SMWzPageMetadata;
            pageData.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(pageData.m_wzPrev, true);
        }

        public void ActionHelp()
        {
        }

        /// <summary>
        /// Always agrees to cancel; there is nothing to undo on this page.
        /// </summary>
        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }
    }
}
