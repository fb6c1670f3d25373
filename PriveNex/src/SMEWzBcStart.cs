/*
 * Presents the first page of a wizard as a user control: three labels whose text and layout come
 * from resources, plus the page contract the host wizard calls. The constructor attaches an
 * SMWzPageMetadata to Tag. Initialize must run before the page is shown, because PageTitle,
 * OnActivatePage and ActionNext read the wizard references it stores. On activation one label is
 * filled in with the plan's application name. On Next the page goes to the page its metadata
 * names, or else adds the wizard's details page after itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SMBCUILib;
using SMUIBaseLib;
using SMEStrings;
using Microsoft.Win32;

namespace PriveNex
{
    public class SMEWzBcStart : UserControl, ISMWizardPageEx
    {
        #region public methods

        public SMEWzBcStart()
        {
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();
            // The metadata rides on Tag so ActionNext and IsNextSet can read this page's
            // navigation state by casting Tag back.
            SMWzPageMetadata m1 = new SMWzPageMetadata(this);
            this.Tag = m1;
        }

        #endregion

        #region public data elements

        public SMWizBaseEx WzBase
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

        public string PageTitle
        {
            get
            {
                string strPageTitle = m_Wizard._title(string.Empty);
                return strPageTitle;
            }
        }

        public void OnActivatePage()
        {
            try
            {
               // Any exception here, including a null m_Wizard when Initialize was not given an
               // SMEBcWz, is swallowed and the label keeps its current text.
               if (null != m_Wizard.plan && !string.IsNullOrEmpty(m_Wizard.plan.strAppName))
                {
                    // The label's own text is the format string and the result overwrites it, so a
                    // later activation passes the already formatted text to Format.
                    labelFailover.Text = string.Format(labelFailover.Text,m_Wizard.plan.strAppName);
                }
            }
            catch (Exception)
            {
            }
        }
        public Boolean ShowHelp
        {
            get
            {               
                return true;
            }
        }

        /// <summary>
        /// Back and Finish stay hidden, so from this page the user can only move forward or cancel.
        /// </summary>
        public Boolean ShowBack
        {
            get
            {
                return false;
            }
        }

        public Boolean ShowNext
        {
            get
            {
                return true;
            }
        }

        public Boolean ShowFinish
        {
            get
            {
                return false;
            }
        }

        public Boolean ShowCancel
        {
            get
            {
                return true;
            }
        }

        public void Initialize(SMWizBaseEx smWz)
        {
            m_smWz = smWz;
            // The cast yields null when the wizard is not an SMEBcWz, leaving m_Wizard null while
            // m_smWz is still set.
            this.m_Wizard = smWz as SMEBcWz;
        }

        public void ActionNext()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                SMWzPageMetadata meta = this.Tag as SMWzPageMetadata;
                // meta is not checked for null here; if Tag holds no metadata the access throws
                // and the error box below reports it.
                if (meta.m_wzNext != null)
                {
                    meta.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(meta.m_wzNext);
                }
                else // if not set, we shall set it to the details page
                {
                    meta.m_panelCurrent.Visible = false;
                    // With no next page recorded, the wizard's details page is attached after this
                    // page through AddtoWizard.
                    m_smWz.AddtoWizard(this, m_Wizard.ctlBcExDetails);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show((StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_249") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") + ex.Message),
                SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // Restores the normal cursor whether navigation succeeded or failed.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        public void ActionBack()
        {
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            // do nothing
            return true;
        }

        /// <summary>
        /// True only when Tag holds metadata whose next page is set.
        /// </summary>
        private bool IsNextSet
        {
            get
            {
                SMWzPageMetadata meta = this.Tag as SMWzPageMetadata;

                if (meta == null)
                    return false;

                if (meta.m_wzNext == null)
                    return false;
                else
                    return true;
            }
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapManager.chm", "GUID-141E8E86-AB9F-4585-87C2-69D1AC4EA0FE.html");
        }

        #endregion

        #region private data elements
        protected SMWizBaseEx m_smWz;
        public SMEBcWz m_Wizard;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelFailover;
        private System.Windows.Forms.Label labelPlannedFailover;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzBcStart));
            this.label1 = new System.Windows.Forms.Label();
            this.labelFailover = new System.Windows.Forms.Label();
            this.labelPlannedFailover = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelFailover
            // 
            resources.ApplyResources(this.labelFailover, "labelFailover");
            this.labelFailover.Name = "labelFailover";
            // 
            // labelPlannedFailover
            // 
            resources.ApplyResources(this.labelPlannedFailover, "labelPlannedFailover");
            this.labelPlannedFailover.Name = "labelPlannedFailover";
            // 
            // SMEWzBcStart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.labelPlannedFailover);
            this.Controls.Add(this.labelFailover);
            this.Controls.Add(this.label1);
            this.Name = "SMEWzBcStart";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
